using UnityEngine;

/// <summary>
/// Cog master, it talks to other cogs. Do something about it.
/// 
/// 
/// more stuff, uwu. i've come a long way.
/// </summary>
public class CogMaster : MonoBehaviour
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
