// Stands in for Steamworks.NET's SteamAPI: starts and ends an in-memory Steam client session (no licence or restart check).
namespace Steamworks
{
    public static class SteamAPI
    {
        // Always succeeds: the stand-in session needs no running Steam client.
        public static bool Init()
        {
            return true;
        }

        // Callbacks are delivered at once by Callback<T>.Dispatch, so there is nothing queued here.
        public static void RunCallbacks()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
