/*
 * Base driver for a character. While enabled, it is registered in a shared static CharacterSetup
 * under its characterCategory, and each frame it passes xInput and yInput to its Actor. Subclasses
 * override UpdateController and the empty virtual hooks. They can call ListenWatchFeel or
 * ListenWatchFeelForElements, which search on random timers and store what they find in target.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using UnityEngine;

public class Controller : MonoBehaviour
{
 public float viewDistance = 8f;
    public CharacterSetup.CharacterCategory characterCategory;
    public static CharacterSetup characterSystem;
    internal float xInput;
    internal float yInput;
    internal Actor actor;

 public bool isAnimal;
 public bool hiMobilityEnabled;

 public Actor target;
 
 private float interestCheckTimer;
 private float elementCheckTimer;
 internal bool isTrappedByJellyfish;

 private void Awake() 
 {
  // The first controller to wake creates the shared CharacterSetup; later ones reuse it.
  if(characterSystem == null){
     characterSystem = new CharacterSetup();
    }
    
    actor = GetComponent<Actor>();
 }
 private void OnEnable() {
    if(characterSystem == null){
     characterSystem = new CharacterSetup();
    }
    
  // Registration follows enable and disable, so a disabled character drops out of every perception
  // query.
  characterSystem.AddChar(this);
 }

 private void OnDisable()
 {
  characterSystem.RemoveChar(this);
 }


    void Update()
    {
  UpdateController();
 }
 
 public virtual void UpdateController(){
				actor.SetActorByControl(xInput, yInput);
 } 

 /// <summary>
 /// Returns false without searching until the timer runs out, then re-arms it with zl.Utils.Random
 /// over 0.125 to 0.65. A search miss sets target to null through the out parameter.
 /// </summary>
 public virtual bool ListenWatchFeel(){
    interestCheckTimer -= Time.deltaTime;
    if(interestCheckTimer > 0f){
     return false;
    }
    interestCheckTimer = zl.Utils.Random(0.125f,0.65f);
    
    if(characterSystem.LookForInterest(this, out target, viewDistance)){
     return true;
    }
    
    return false;
 }
 
 /// <summary>
 /// Unlike ListenWatchFeel, a miss here leaves target unchanged; a hit stores the element's actor.
 /// </summary>
 public virtual bool ListenWatchFeelForElements(){
    elementCheckTimer -= Time.deltaTime;
    if(elementCheckTimer > 0f){
     return false;
    }
    elementCheckTimer = zl.Utils.Random(0.25f,0.75f);
    
    ElementPart e;
    if(characterSystem.LookForElements(this, out e, viewDistance)){
     target = e.GetActor();
     return true;
    }
    
    return false;
 }

 public virtual void SignMeleeSwing(){
 }

 internal bool IsAlive()
 {
  return actor.IsAlive();
 }

 internal virtual void RegisterDamage(float damage, Vector3 contactPoint, Actor attacker)
 {
 }
 
 internal  virtual void EquipedThis(PickupBase pk)
 {
 }

 internal  virtual void GetBulletFiredJustBecause(Bullet btest)
 {
 }

 public virtual void ResetMovement()
 {
 }

 public virtual void ResetTargetHunt()
 {
 }

 internal virtual void SetTrappedByJellyfish(bool v)
 {
  isTrappedByJellyfish = v; 
 }

 internal virtual void ForceJellyfishExit()
 {
 }
}
