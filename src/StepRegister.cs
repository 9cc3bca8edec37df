/*
 * Registers a quake of strength 1 at this object's position.
 */
using UnityEngine;

public class StepRegister : MonoBehaviour
{
	public void ElephantFootStep()
	{
		MainPlayer.RegisterQuake(1f, base.transform.position);
	}
}
