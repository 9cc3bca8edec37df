/*
 * Holds the registered Controllers of one character category and the element categories it looks
 * for. It also precomputes every other category as its enemy groups, which CharacterSetup scans
 * when searching for targets.
 */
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
		
		int count = 0;
		foreach (CharacterSetup.CharacterCategory category in System.Enum.GetValues(typeof(CharacterSetup.CharacterCategory))){
   count++;
		}
		
		// Sized one less than the enum count because the own category is left out; the nine
		// categories in CharacterSetup give eight enemy groups.
		enemieGroups = new CharacterSetup.CharacterCategory[count - 1];
		
		count = 0;
		foreach (CharacterSetup.CharacterCategory category in System.Enum.GetValues(typeof(CharacterSetup.CharacterCategory)))
  {
   if(category == cc)//Skip our own kind
    continue;
				
			enemieGroups[count] = category;
				count++;
  }
 }

 internal void AddChar(Controller controller)
 {
  // No duplicate check: a controller added twice stays listed once after a single RemoveChar,
  // since List.Remove drops only the first match.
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
