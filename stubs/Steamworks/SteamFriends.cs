// Stands in for Steamworks.NET's SteamFriends: the signed-in user's persona name.
namespace Steamworks
{
    public static class SteamFriends
    {
        // The stand-in session's user name; a host may change it before the game logs in.
        public static string PersonaName = "Player";

        public static string GetPersonaName()
        {
            return PersonaName;
        }
    }
}
