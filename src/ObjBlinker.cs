using UnityEngine;

public class ObjBlinker : MonoBehaviour
{
	public float blinkInterval = 0.1f;
	public GameObject objToBlink;

	private float fu;
	private bool blinkState;
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		fu -= Time.deltaTime;
		if (fu < 0f)
		{
			fu += blinkInterval;
			blinkState = !blinkState;
			objToBlink.SetActive(blinkState);
		}
	}
}
