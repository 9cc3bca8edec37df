/*
 * Desktop window that adds nothing to the shared InteractableComponent navigation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZL_Desktop : InteractableComponent
{

}
