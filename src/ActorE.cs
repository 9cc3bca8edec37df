/*
 * Serializable wrapper that holds one Actor reference, set by its constructor.
 */
using UnityEngine;

[System.Serializable]
public class ActorE
{
 public Actor actor;
		
		public ActorE(Actor a){
		actor = a;
		}
}
