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
		float health = 0f;
		if (targetActor)
		{
			health = targetActor.health;
			if (health < 0f)
			{
				health = 0f;
			}
		}
		text.text = health.ToString();
	}
}
