/*
 * Empty MonoBehaviour: its Start and Update do nothing, so attaching it adds no behaviour.
 */
using UnityEngine;

public class BP_ExtraFiller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
