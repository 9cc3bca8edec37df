/*
 * Component with empty Start and Update; it has no runtime effect.
 */
using UnityEngine;

public class MagazineInteractable : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
