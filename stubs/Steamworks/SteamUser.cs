// Stand-in for the Steam client / Steamworks.NET binding: the local user's id.
namespace Steamworks
{
    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return SteamFriends.LocalUser;
        }
    }
}
