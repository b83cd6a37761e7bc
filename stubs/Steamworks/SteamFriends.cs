// Stand-in for the Steam client / Steamworks.NET binding: the local user's name and the overlay, which
// only prints what it would show (no page is fetched).
using System;

namespace Steamworks
{
    public static class SteamFriends
    {
        /// <summary>The local user, the only member of lobbies created here.</summary>
        public static readonly CSteamID LocalUser = new CSteamID(1000001);

        const string PersonaName = "Player";

        public static string GetPersonaName()
        {
            return PersonaName;
        }

        /// <summary>The local user's name; other users are unknown here.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return steamIDFriend == LocalUser ? PersonaName : string.Empty;
        }

        public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
        {
            Console.WriteLine("Steam: overlay invite dialog for lobby " + steamIDLobby);
        }

        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
            Console.WriteLine("Steam: overlay web page " + pchURL);
        }
    }
}
