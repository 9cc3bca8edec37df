/*
 * Charging enemy that does nothing while dead or staggered. In the standard state it looks for
 * elements first and then enemies, and a find starts a charge. The charge turns toward the
 * target's horizontal direction, holds for one second, then drives forward along that fixed
 * direction until chargeTime runs out and standard AI resumes.
 */
using UnityEngine;

public class ControllerElephant : Controller_BaseEnemy
{
 private float chargeTime;
 private Vector3 chargeDirection;
 private float shittyWaitTime;
	private ActorRatOld actorRat;

 public override void UpdateController()
 {
		if(!actor.IsAlive())
			return; 
		
		if (actor.OnStaggerState())
   return;

  if (ai_State == AI_STANDARD)
  {
   UpdateStandardState();
   return;
  }

  if (ai_State == AI_HOSTILE)
  {
   UpdateHostileState();
   return;
  }
 }

 public override void UpdateStandardState()
 {
		if(ListenWatchFeelForElements()){
				InitHostileState();
				return;
		}
		
  if (ListenWatchFeel())
  {
   InitHostileState();
   return;
  }

  ListenGeneral();
 }

 internal override void InitHostileState()
 {

	 // The ActorRatOld component is fetched on the first charge; its animator is needed for the
	 // trigger below.
	 if(!actorRat){
			actorRat = GetComponent<ActorRatOld>();
	 }
  base.InitHostileState();
		chargeDirection = target.transform.position - transform.position;
  
  chargeDirection.y = 0;
  
		// A quarter of the flattened distance: a target 8 units away gives a 2 second charge.
		chargeTime = chargeDirection.magnitude * 0.25f;
		
		Vector3 point = transform.position + chargeDirection * 10;
		
		shittyWaitTime = 1;
		
		actor.SetActorLookToTarget(point);
		
		actorRat.animator.SetTrigger("SetExtra");
 }
	
	private void LootAtDir(Vector3 dir){
		
		Vector3 point = transform.position + dir * 10;
		
		actor.SetActorLookToTarget(point);
	}

 public override void UpdateHostileState()
 {
		if(shittyWaitTime > 0){
		LootAtDir(chargeDirection);
		shittyWaitTime -= Time.deltaTime;
			return;
		}
		
		Vector3 point = transform.position + chargeDirection * 10;
		
		actor.SetActorLookToTarget(point);
		// The direction was fixed at the start, so a moving target is not followed.
		actor.SetActorByControl(0, 1.5f);
		
		chargeTime -= Time.deltaTime;
		
		if(chargeTime < 0){
			actor.SetActorByControl(0, 0);
			SetStandardAI();
		}
			
  
 }
}
