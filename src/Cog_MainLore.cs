using UnityEngine;

/// <summary>
/// the main place for lore in the computer. will add messages if they are not added before, when you called these mdeath police
/// </summary>
public class Cog_MainLore : MonoBehaviour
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
