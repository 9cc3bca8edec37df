using UnityEngine;

public class Episode1SlizaFirstActivation : MonoBehaviour
{
    public GameObject objectToDisable;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void PressIt()
    {
        MainPlayer.ForceSLiza();
        if (objectToDisable)
        {
            objectToDisable.SetActive(false);

        }
    }
}
