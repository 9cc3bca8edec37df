using UnityEngine;

public class Glue : MonoBehaviour
{
	public Transform glueTo;
	// Start is called before the first frame update
	void Awake()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (!glueTo)
		{
			Destroy(gameObject);
			return;
		}
		transform.position = glueTo.position;
		transform.rotation = glueTo.rotation;
	}
}
