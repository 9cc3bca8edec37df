/*
 * Spawns money pickups for an amount scaled by the player's bonus ratio and rounded up, split
 * greedily into hundreds, twenties and single units.
 */
using UnityEngine;

public class FiDaPuti : MonoBehaviour
{
    public static FiDaPuti instance;

  
    internal static void DropMoney(int moneyToDrop, Vector3 position)
    {

        moneyToDrop = (Mathf.CeilToInt(moneyToDrop * MainPlayer.GetMoneyBonusRatio()));
        // With 257 after scaling: two hundreds leave 57, two twenties leave 17, so 17 single bills
        // are spawned.
        var hundredBills = subtract(ref moneyToDrop, 100);
        var twentyBills = subtract(ref moneyToDrop, 20);

        for (int i = 0; i < moneyToDrop; i++)
        {
            Object.Instantiate(Resources.Load("misc/Money Bill1"), position, Quaternion.identity);
        }

        for (int i = 0; i < twentyBills; i++)
        {
            Object.Instantiate(Resources.Load("misc/Money Bill2"), position, Quaternion.identity);
        }

        for (int i = 0; i < hundredBills; i++)
        {
            Object.Instantiate(Resources.Load("misc/Money Bill3"), position, Quaternion.identity);
        }
    }

    private static int subtract(ref int money, int amount)
    {
        // Returns how many whole amounts fit and leaves the remainder in money.
        var subtracted = money / amount;

        money = money % amount;

        return subtracted;

    }
}
