// Stand-in for the Steam client / Steamworks.NET binding: the callback structs the game handles, with
// the fields it reads. The k_iCallback numbers are picked here; the game only logs them.
namespace Steamworks
{
    /// <summary>
    /// Payloads of the matchmaking callbacks and call results that SteamAPI.RunCallbacks hands to
    /// the registered handlers, with fewer fields than the Steamworks.NET structs of the same
    /// names.
    /// </summary>
    public struct FavoritesListChanged_t
    {
        public const int k_iCallback = 1;
        public uint m_nIP;
        public uint m_nQueryPort;
        public uint m_nConnPort;
        public uint m_nAppID;
        public uint m_nFlags;
        public bool m_bAdd;
        public uint m_unAccountId;
    }

    public struct LobbyInvite_t
    {
        public const int k_iCallback = 2;
        public ulong m_ulSteamIDUser;
        public ulong m_ulSteamIDLobby;
        public ulong m_ulGameID;
    }

    public struct LobbyEnter_t
    {
        public const int k_iCallback = 3;
        public ulong m_ulSteamIDLobby;
        public uint m_rgfChatPermissions;
        public bool m_bLocked;
        /// <summary>1: entered.</summary>
        public uint m_EChatRoomEnterResponse;
    }

    public struct LobbyDataUpdate_t
    {
        public const int k_iCallback = 4;
        public ulong m_ulSteamIDLobby;
        public ulong m_ulSteamIDMember;
        public bool m_bSuccess;
    }

    public struct LobbyChatUpdate_t
    {
        public const int k_iCallback = 5;
        public ulong m_ulSteamIDLobby;
        public ulong m_ulSteamIDUserChanged;
        public ulong m_ulSteamIDMakingChange;
        public uint m_rgfChatMemberStateChange;
    }

    /// <summary>
    /// Unlike Steamworks.NET's LobbyChatMsg_t, this struct has no k_iCallback id and no sender or
    /// entry-type field.
    /// </summary>
    public struct LobbyChatMsg_t
    {
        public ulong m_ulSteamIDLobby;
        public uint m_iChatID;
    }

    public struct LobbyGameCreated_t
    {
        public const int k_iCallback = 6;
        public ulong m_ulSteamIDLobby;
        public ulong m_ulSteamIDGameServer;
        public uint m_unIP;
        public ushort m_usPort;
    }

    public struct LobbyMatchList_t
    {
        public const int k_iCallback = 7;
        public uint m_nLobbiesMatching;
    }

    public struct LobbyKicked_t
    {
        public const int k_iCallback = 8;
        public ulong m_ulSteamIDLobby;
        public ulong m_ulSteamIDAdmin;
        public bool m_bKickedDueToDisconnect;
    }

    public struct LobbyCreated_t
    {
        public const int k_iCallback = 9;
        public EResult m_eResult;
        public ulong m_ulSteamIDLobby;
    }

    public struct FavoritesListAccountsUpdated_t
    {
        public const int k_iCallback = 10;
        public EResult m_eResult;
    }
}
