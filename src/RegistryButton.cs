/*
 * Once a second, relabels the child Text with this object's name followed by the registry's extra
 * button text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegistryButton : MonoBehaviour
{
    public ZL_RegistryBrowser registry;
    float updateInterval = 1;

    void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // updateInterval starts at 1, so the first label update comes one second after the
        // component starts.
        if (updateInterval > 0)
        {
            updateInterval -= Time.deltaTime;
            if (updateInterval <= 0)
            {
                UpdateButt();
                updateInterval = 1;
            }
        }
    }

    void UpdateButt()
    {
        GetComponentInChildren<Text>().text = name + " " + registry.GetButtonExtraText();
    }
}
