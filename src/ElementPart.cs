/*
 * Registers an actor with the shared CharacterSetup as an element of a category while enabled, and
 * removes it when disabled. CheckInit creates the CharacterSetup if needed and flags the actor;
 * OnEnable calls it because OnEnable runs before Start.
 */
using UnityEngine;

public class ElementPart : MonoBehaviour
{
	public CharacterSetup.ElementCategory category;
	internal bool initialized;
	Actor actor;


	private void Start()
	{
		CheckInit();
	}

	private void CheckInit()
	{
		if (!initialized)
		{
			if (Controller.characterSystem == null)
			{
				Controller.characterSystem = new CharacterSetup();
			}

			actor = GetComponent<Actor>();
			actor.elementFlag = true;
			initialized = true;
		}
	}

	private void OnEnable()
	{
		CheckInit();

		Controller.characterSystem.AddElement(this);
	}

	void OnDisable()
	{
		Controller.characterSystem.RemoveElement(this);
	}

	public bool IsAlive()
	{
		return actor.IsAlive();
	}

	void Update()
	{

	}

	internal Actor GetActor()
	{
		return actor;
	}
}
