// Stands in for Steamworks.NET's SteamUser: the signed-in user's Steam ID.
namespace Steamworks
{
    public static class SteamUser
    {
        // The stand-in session's user ID; a host may change it before the game logs in.
        public static CSteamID SteamID = new CSteamID(76561197960287930UL);

        public static CSteamID GetSteamID()
        {
            return SteamID;
        }
    }
}
