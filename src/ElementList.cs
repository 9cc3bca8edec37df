/*
 * Per-ElementCategory registry of ElementParts that CharacterSetup fills and LookForElements
 * scans; each AddChar or RemoveChar call adds or removes one entry.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ElementList
{
 public CharacterSetup.ElementCategory[] enemieGroups;
 public List<ElementPart> elements = new List<ElementPart>();
	private CharacterSetup.ElementCategory cc;
 public ElementList(CharacterSetup.ElementCategory cc){
		
		this.cc = cc;
		
	}

 internal void AddChar(ElementPart e)
 {
  elements.Add(e);
 }
 
 internal void RemoveChar(ElementPart e)
 {
  elements.Remove(e);
 }

}
