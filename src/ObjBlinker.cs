using UnityEngine;

public class ObjBlinker : MonoBehaviour
{
	public float blinkInterval = 0.1f;
	public GameObject objToBlink;

	private float blinkTimer;
	private bool blinkState;
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		blinkTimer -= Time.deltaTime;
		if (blinkTimer < 0f)
		{
			blinkTimer += blinkInterval;
			blinkState = !blinkState;
			objToBlink.SetActive(blinkState);
		}
	}
}
