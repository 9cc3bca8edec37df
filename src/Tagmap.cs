using UnityEngine;

/*
 * mapping memory database with static variables for easy clean up and ordering
 * consider this script as the right way to memory keys.
 */

public class Tagmap : MonoBehaviour
{
    public static string NUM_PLAYER_DEATH = "NumPlayerDeath";
    public static string NUM_CITY_ENTERED = "NumCityEntered";
    public static string CHAT_PREFIX = "Chat_Saved_ID_";
}
