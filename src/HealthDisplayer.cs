/*
 * Mirrors the main player's health, armor and special-charge state onto HUD bars and texts each
 * frame. It waits until ActorPlayerStub.mainPlayer exists and caches it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HealthDisplayer : MonoBehaviour
{
    public Text healthText;
    public Image healthBar;
    public Image armorBar;
    public Image slizaBar;

    public GameObject slizaKeyInstruction;

    ActorPlayerStub actor;

    public TextMeshProUGUI armorTextoNw;
    public TextMeshProUGUI armorMaxTextoNw;
    public Image catChargeBall;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(actor == null)
        {
            // The first frame that finds a player only caches it, so the HUD updates start on the
            // following frame.
            actor = ActorPlayerStub.mainPlayer;
            return;
        }

        CatHud.SetVisible(actor.IsBakenekoPresent());

        slizaBar.gameObject.SetActive(actor.IsSLizaPossible());
        slizaBar.fillAmount = actor.currentSLizaChargeValue();
        // The key hint appears only when the transformation is available and the charge is full (1
        // or more).
        bool showSlizaKey = actor.IsSLizaTransformationAvailable() && actor.currentSLizaChargeValue() >= 1;

        slizaKeyInstruction.SetActive(showSlizaKey);

        // When health is below 0 the clamp raises it to 0; otherwise the value shows unchanged.
        float actualHealth = Mathf.Clamp(actor.health, 0, actor.health);        
        healthText.text = actualHealth.ToString();
        healthBar.fillAmount = Mathf.Clamp01(actor.health / actor.startingHealth);

        // The current-armor text is hidden entirely when the player has no armor capacity.
        armorTextoNw.gameObject.SetActive(actor.maxArmor > 0);
        armorTextoNw.text = actor.armorPoints.ToString();
        armorMaxTextoNw.text = "/" + actor.maxArmor.ToString();
        if (armorBar)
        {
            armorBar.fillAmount = Mathf.Clamp01((actor.armorPoints+0f) / (actor.maxArmor+0f));
        }
    }   
}
