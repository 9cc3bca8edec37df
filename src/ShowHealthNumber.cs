/*
 * Each frame writes the target actor's health, floored at zero, into a UI text, defaulting the
 * target to the main player.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowHealthNumber : MonoBehaviour
{
	public Actor targetActor;

	public Text text;

	private void Start()
	{
		if (targetActor == null)
		{
			targetActor = ActorPlayerStub.GetMainPlayer();
		}
	}

	private void Update()
	{
		float num = 0f;
		if ((bool)targetActor)
		{
			num = targetActor.health;
			if (num < 0f)
			{
				num = 0f;
			}
		}
		text.text = num.ToString() ?? "";
	}
}
