/*
 * Confirmation popup for a purchase. It adds a "Buy ...?" title, the player's current funds and
 * the funds left after paying the discounted price. For example, 500 in funds and a discounted
 * price of 120 shows 380.
 */
using UnityEngine;
using UnityEngine.UI;

public class EShopPurchasePopup : EShopProductShowBase
{
    public Text buyTitle;

    public Text playerFunds;

    public Text fundsAfterPurchase;

    internal override void GetData(EshopData edata)
    {
        base.GetData(edata);
        buyTitle.text = "Buy " + StringMap.getText(e.productObject.name) + "?";
        float fundsValue = MainPlayer.instance.GetFundsValue();
        float priceFor = NewShopSystem.instance.GetPriceFor(e.price);
        float fundsLeft = fundsValue - priceFor;
        playerFunds.text = fundsValue.ToString() ?? "";
        fundsAfterPurchase.text = fundsLeft.ToString() ?? "";
    }

    private void Update()
    {
        // Re-armed every frame, the same as on the other shop screens.
        MoneyCounter.timeouf = 0.5f;
    }
}
