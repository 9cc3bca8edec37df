using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharacterList
{
 public CharacterSetup.CharacterCategory[] enemieGroups;
 public List<Controller> characters = new List<Controller>();
	internal List<CharacterSetup.ElementCategory> elementsOfInterest = new List<CharacterSetup.ElementCategory>();
	private CharacterSetup.CharacterCategory cc;
 public CharacterList(CharacterSetup.CharacterCategory cc){
		
		this.cc = cc;
		
		int lenSong = 0;
		foreach (CharacterSetup.CharacterCategory cc2 in System.Enum.GetValues(typeof(CharacterSetup.CharacterCategory))){
   lenSong++;
		}
		
		enemieGroups = new CharacterSetup.CharacterCategory[lenSong - 1];
		
		lenSong = 0;
		foreach (CharacterSetup.CharacterCategory cc2 in System.Enum.GetValues(typeof(CharacterSetup.CharacterCategory)))
  {
   if(cc2 == cc)//Skip our own kind
    continue;
				
			enemieGroups[lenSong] = cc2;
				lenSong++;
  }
 }

 internal void AddChar(Controller controller)
 {
  characters.Add(controller);
 }
 
 internal void RemoveChar(Controller controller)
 {
  characters.Remove(controller);
 }
	
	internal void AddTargetElement(CharacterSetup.ElementCategory e)
	{
		elementsOfInterest.Add(e);
	}
}
