/*
 * Acts as a pressable entry: PressIt sends the message name, with the string parameter, to
 * objectToSend. Feed and GetUpgradeFeed set its icon, parameter and object name before that
 * happens.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractableObject : MonoBehaviour {

    public GameObject objectToSend;

    public string message = "functionToCall";
    public string parameter = "none";

    public Image icon;
    // Use this for initialization
    void Start () {
		
	}
    public void Feed(string p, Sprite icon)
    {
        // Falls back to an Image on this object when none is assigned, so the sprite can still be
        // set.
        if (!this.icon)
        {
            this.icon = GetComponent<Image>();
        }
        this.icon.sprite = icon;
        parameter = p;
        name = p; ;
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void PressIt() {
        // A disabled component ignores presses.
        if (!enabled) {
            return;
        }
        objectToSend.SendMessage(message, parameter);
    }

    internal void GetUpgradeFeed(UpgradeData udata)
    {
        if (!icon)
        {
            icon = GetComponent<Image>();
        }
        parameter = "" + udata.upgradeType;
        icon.sprite = udata.icon;

        Text text = GetComponentInChildren<Text>();
        // Builds rich text with the upgrade type in bold, then the price after a dollar sign, then
        // the description on a new line at size 24.
        string totalText = "<b>" + udata.upgradeType + "</b>  $ " + udata.price +
                "\n <size=24>" + udata.description + "</size>";
        text.text = totalText;
        name = "BUY " + udata.upgradeType.ToString();
    }
}
