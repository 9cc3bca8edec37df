/*
 * Gives static access to the death, victory and loading screens through the single instance set in
 * Awake, forwarding each call to the assigned screen component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralHud : MonoBehaviour
{
    public static GeneralHud instance;
    public DeathScreen deathScreen;

    private void Awake()
    {
        instance = this;
        // The loading screen starts hidden. The progress default of 1 is still passed to it while
        // hidden.
        ShowLoading(false);
    }

    public LoadStageScreen loadStageScreen;
    public void ShowLoading(bool showIt, float progress = 1)
    {
        loadStageScreen.gameObject.SetActive(showIt);
        loadStageScreen.ShowLoading(progress);
    }

    public static void CallDeathScreen(string title, string subtitle, string description, bool overrideMoneyValyes = true)
    {
        instance.deathScreen.CallDeathScreen(title, subtitle, description, overrideMoneyValyes);
    }

    public static void CallVictoryScreen(string title, string subtitle, string description)
    {
        instance.deathScreen.CallVictoryScreen(title, subtitle, description);        
    }

    public static void CloseDeathScreen()
    {
        instance.deathScreen.CloseDeathScreen();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
