/*
 * Central registry and perception queries for characters. The constructor builds one CharacterList
 * per CharacterCategory and one ElementList per ElementCategory, and Controllers and ElementParts
 * add and remove themselves by their category. The query methods walk those lists and filter
 * candidates through LazyDistanceCheck, a strict Dis2d distance test, a forward view cone and, for
 * the AI queries, a physics raycast. Every query returns the first match in list order, not the
 * nearest one. TurnNearbyAnimalsIntoFriendly moves nearby animal controllers into the Player
 * category, which makes them targets for every other category.
 */
using System.Collections.Generic;
using UnityEngine;
using zl;

public class CharacterSetup
{
 public enum CharacterCategory{
   Player,
   Zombie,
   Sewer,
   Waifu,
   Military,
   Raider,
   Demon,
   Alien,
   Pickup
 }

 public enum ElementCategory
 {
  Common,
  Firearm,
  Meat,
  XXX
 }
 
 /// <summary>
 /// Keyed by every CharacterCategory value, so lookups by a controller's category always find a
 /// list.
 /// </summary>
 Dictionary<CharacterCategory, CharacterList> charList;
	internal Dictionary<ElementCategory, ElementList> elementList;

 public static CharacterSetup instance;

 /// <summary>
 /// Countdown for the editor-only report in LookForInterest; the report starts when the countdown
 /// is below zero, and starting it resets the countdown to 15.
 /// </summary>
 private float nextDebug = 10;
 private string debugText = "";

 /// <summary>
 /// Shared 64-slot buffer returned by LookForActors. Each call overwrites it, so callers must read
 /// the first len entries before calling again.
 /// </summary>
 private Actor[] actorsQuery = new Actor[64]; 
 public CharacterSetup(){
 
		//Create instanced lists
		charList = new Dictionary<CharacterCategory, CharacterList>();
		elementList = new Dictionary<ElementCategory, ElementList>();
  foreach (CharacterCategory cc in System.Enum.GetValues(typeof(CharacterCategory))){
   charList.Add(cc, new CharacterList(cc));
  }
		foreach (ElementCategory cc in System.Enum.GetValues(typeof(ElementCategory))){
   elementList.Add(cc, new ElementList(cc));
  }
  
  // Only Sewer, Demon and Alien get elements of interest. Every other category keeps an empty
  // list, so LookForElements returns false for them.
  charList[CharacterCategory.Sewer].AddTargetElement(ElementCategory.Meat);
  charList[CharacterCategory.Demon].AddTargetElement(ElementCategory.Meat);
		
  charList[CharacterCategory.Alien].AddTargetElement(ElementCategory.XXX);
		
		
		//End of list creation
  
  instance = this;
 }

 /// <summary>
 /// Files the controller under its current characterCategory. RemoveChar looks up the same field,
 /// so the category must not change between the two calls.
 /// </summary>
 internal void AddChar(Controller controller)
 {
  charList[controller.characterCategory].AddChar(controller);
 }
 
 internal void RemoveChar(Controller controller)
 {
  charList[controller.characterCategory].RemoveChar(controller);
 }

	internal void AddElement(ElementPart element)
	{
	 elementList[element.category].AddChar(element);
	}
 
 internal void RemoveElement(ElementPart element)
 {
  elementList[element.category].RemoveChar(element);
 }
 
	/// <summary>
	/// Walks elementsOfInterest in order, then each element list in order. It returns the first
	/// element that is non-null, initialized, alive, within viewDistance, inside the view cone and
	/// hit by the raycast.
	/// </summary>
	internal bool LookForElements(Controller controller, out ElementPart target, float viewDistance)
 {
  CharacterList cl = charList[controller.characterCategory];

  for (int u = 0; u < cl.elementsOfInterest.Count; u++)
  {
    ElementCategory cc = cl.elementsOfInterest[u];
    
    ElementList pList = elementList[cc];
    
    for (int i = 0; i < pList.elements.Count; i++)
    {
     ElementPart character = pList.elements[i];
     
     if (character == null)
      continue;

     if (!character.initialized)
      continue;
     if (!character.IsAlive())
      continue;

     Vector3 charPos = character.transform.position;

     // LazyDistanceCheck is applied ahead of the exact Dis2d comparison below.
     if (!Utils.LazyDistanceCheck(controller.transform.position, charPos, viewDistance))
      continue;

     float distance = Utils.Dis2d(controller.transform.position, charPos);

     // Strict comparison: a candidate at exactly viewDistance is rejected.
     if (distance >= viewDistance)
      continue;

     if (!ViewConeTest(controller, character.transform, viewDistance))
      continue;
     if (!RaycastViewTestElement(controller, character, viewDistance))
      continue;

     target = character;

     return true;
    }
  }
		

  target = null;
  return false;
 }
	
	/// <summary>
	/// Scans every enemy group of the controller's category and returns the actor of the first
	/// living controller that is in range, in the cone and raycast-visible. On a miss, target is
	/// set to null.
	/// </summary>
	internal bool LookForInterest(Controller controller, out Actor target, float viewDistance)
 {
  CharacterList cl = charList[controller.characterCategory];
		
		
		//Debug stuff
  bool lookForReport = false;
  if (Application.isEditor && nextDebug < 0f)
  {
   nextDebug = 15f;
   debugText = "-new a.i report=-";
   lookForReport = true;
  }
		
		Vector3 controllerPos = controller.transform.position;

  foreach (var cc in cl.enemieGroups)
  {
   if(lookForReport)
   debugText += "\n-category " + cc + " has " + cl.characters.Count + " characters";
  
   var pList = charList[cc];
   
   foreach (var character in pList.characters)
   {
    
    Transform ctr = character.transform;

    Vector3 charPos = ctr.position;

    if (!Utils.LazyDistanceCheck(controllerPos, charPos, viewDistance))
     continue;

    if (character == null)
     continue;

    if (!character.IsAlive())
     continue;

    float distance = Utils.Dis2d(controllerPos, charPos);

    if (distance >= viewDistance)
     continue;

    if (!ViewConeTest(controller, ctr, viewDistance))
     continue;

    if (!RaycastViewTest(controller, character, viewDistance))
     continue;

    target = character.actor;
    return true;
   }
  }
		

  target = null;
  return false;
 }

 /// <summary>
 /// Always scans the Player category's enemy groups, whatever category the given actor belongs to.
 /// It applies only the distance and view cone tests, with no raycast.
 /// </summary>
 internal Actor[] LookForActors(Actor player, out int len, float viewDistance)
 {
  CharacterList cl = charList[CharacterCategory.Player];

  Vector3 playerPos = player.transform.position;
  
  len = 0;
  int count = 0;

  foreach (var cc in cl.enemieGroups)
  {
   var pList = charList[cc];
   
   foreach (var character in pList.characters)
   {
    
    Transform ctr = character.transform;

    Vector3 charPos = ctr.position; 

    if (!Utils.LazyDistanceCheck(playerPos, charPos, viewDistance))
     continue;

    if (character == null)
     continue;

    if (!character.IsAlive())
     continue;

    float distance = Utils.Dis2d(playerPos, charPos);

    if (distance >= viewDistance)
     continue;

    if (!ViewConeTest(player.transform, ctr, viewDistance))
     continue;

    actorsQuery[count] = character.actor;
    count++;
    // len is updated with every hit, so it is correct on both the early return and the final one.
    len = count;
    
    if (count >= actorsQuery.Length)
    {
     return actorsQuery;
    }
   }
  }
		
  
  return actorsQuery;
 }
	

 /// <summary>
 /// Uses only distance and a raycast, not the view cone, so a target behind the controller still
 /// counts as in view. Actors with elementFlag are raycast against the Actor itself, and others
 /// against their controller.
 /// </summary>
 internal bool CheckIfTargetIsInView(Controller controller, Actor target, float viewDistance){
		

  Vector3 controllerPos = controller.transform.position;
  Vector3 charPos = target.transform.position;

  if (!Utils.LazyDistanceCheck(controllerPos, charPos, viewDistance))
   return false;
		
		
		float distance = Utils.Dis2d(controllerPos, charPos);
		
  if (distance < viewDistance)
  {
			if(target.elementFlag){
   if (!RaycastViewTest(controller, target, viewDistance))
    return false;
   else
    return true;
   }else{
			if(!RaycastViewTest(controller, target.controller, viewDistance))
    return false;
   else
    return true;
   }
  }
		return false;
 }

 /// <summary>
 /// The prey counts as visible only if the first collider hit belongs to it: the collider's
 /// attached rigidbody object if there is one, otherwise the collider's own object. A ray that hits
 /// nothing within viewDistance returns false.
 /// </summary>
 private bool RaycastViewTest(Actor hunter, Actor prey, float viewDistance)
 {
  RaycastHit r;

  if (Physics.Raycast(hunter.GetCenterPos(), prey.GetCenterPos() - hunter.GetCenterPos(), out r, viewDistance,
   LayerData.LayersToIgnoreGeneral()))
  {
   if (r.collider.attachedRigidbody != null)
   {
    return (r.collider.attachedRigidbody.gameObject == prey.gameObject);
   }

   return (r.collider.gameObject == prey.gameObject);
  }

  return false;
 }

 /// <summary>
 /// Same hit rule as above, with the ray starting at the hunter controller's actor centre.
 /// </summary>
 private bool RaycastViewTest(Controller hunter, Actor prey, float viewDistance)
 {
  RaycastHit r;

  if (Physics.Raycast(hunter.actor.GetCenterPos(), prey.GetCenterPos() - hunter.actor.GetCenterPos(), out r, viewDistance,
   LayerData.LayersToIgnoreGeneral()))
  {
   if (r.collider.attachedRigidbody != null)
   {
    return (r.collider.attachedRigidbody.gameObject == prey.gameObject);
   }

   return (r.collider.gameObject == prey.gameObject);
  }

  return false;
 }
 
 /// <summary>
 /// Aims at the prey's actor centre but compares the hit with the prey controller's gameObject.
 /// </summary>
 private bool RaycastViewTest(Controller hunter, Controller prey, float viewDistance)
 {
  RaycastHit r;

  if (Physics.Raycast(hunter.actor.GetCenterPos(), prey.actor.GetCenterPos() - hunter.actor.GetCenterPos(), out r, viewDistance,
   LayerData.LayersToIgnoreGeneral()))
  {
   if (r.collider.attachedRigidbody != null)
   {
    return (r.collider.attachedRigidbody.gameObject == prey.gameObject);
   }

   return (r.collider.gameObject == prey.gameObject);
  }

  return false;
 }
	
	/// <summary>
	/// Masks with DefaultHitableLayers instead of LayersToIgnoreGeneral. It aims at the element's
	/// actor centre but compares the hit with the ElementPart's own gameObject.
	/// </summary>
	internal bool RaycastViewTestElement(Controller hunter, ElementPart prey, float viewDistance)
 {
  RaycastHit r;
		
			Vector3 pos = hunter.actor.GetCenterPos();
  if (Physics.Raycast(pos, prey.GetActor().GetCenterPos() - pos, out r, viewDistance,
   LayerData.DefaultHitableLayers()))
  {
   if (r.collider.attachedRigidbody != null)
   {
    return (r.collider.attachedRigidbody.gameObject == prey.gameObject);
   }

   return (r.collider.gameObject == prey.gameObject);
  }

  return false;
 }

 /// <summary>
 /// Passes when the cosine between the hunter's forward and the 3D direction to the prey is above
 /// 0.4, about 66 degrees either side. Prey straight ahead gives 1 and passes; prey directly beside
 /// gives 0 and fails.
 /// </summary>
 internal bool ViewConeTest(Controller hunter, Transform prey, float viewDistance)
 {

  float dot = Vector3.Dot((prey.position - hunter.transform.position).normalized,
   hunter.transform.forward);

  if (dot > 0.4f)
  {
   return true;
  }

  return false;
 }
 
 /// <summary>
 /// Same cone test for a plain Transform; hunter.transform on a Transform is that same transform.
 /// </summary>
 internal bool ViewConeTest(Transform hunter, Transform prey, float viewDistance)
 {

  float dot = Vector3.Dot((prey.position - hunter.transform.position).normalized,
   hunter.transform.forward);

  if (dot > 0.4f)
  {
   return true;
  }

  return false;
 }

 /// <summary>
 /// Gathers the animals first and re-registers them afterwards, because moving controllers between
 /// lists while foreach runs over those lists would throw.
 /// </summary>
 internal void TurnNearbyAnimalsIntoFriendly(Vector3 position)
 {
		List<Controller> animalsG = new List<Controller>();

  foreach (CharacterCategory chari in System.Enum.GetValues(typeof(CharacterCategory)))
  {
   CharacterList cl = charList[chari];

   foreach (var ch in cl.characters)
   {
    // Only LazyDistanceCheck is used here, without the Dis2d test that the view queries add.
    if (!Utils.LazyDistanceCheck(position, ch.transform.position, 32f))
     continue;

    if (!ch.isAnimal)
     continue;

				animalsG.Add(ch);
   }
  }
		
		foreach(var an in animalsG)//Animal characters within 32 meters
		{
   // Removal has to happen before the category changes, since RemoveChar finds the list through
   // characterCategory.
   Controller.characterSystem.RemoveChar(an);

   an.characterCategory = CharacterCategory.Player;
   Controller.characterSystem.AddChar(an);

   // ResetTargetHunt is empty in Controller; what it resets depends on the subclass.
   an.ResetTargetHunt();
  }


 }
}
