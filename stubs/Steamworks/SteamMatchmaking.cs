// Stand-in for the Steam client / Steamworks.NET binding: lobbies on this machine. The local user is
// the only member, so chat sent to a lobby comes back to the sender as a LobbyChatMsg_t.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    internal class SteamChatEntry
    {
        public CSteamID User;
        public EChatEntryType Type;
        public byte[] Data;

        public string Text { get { return System.Text.Encoding.UTF8.GetString(Data); } }
    }

    internal class SteamLobby
    {
        public CSteamID Id;
        public readonly List<CSteamID> Members = new List<CSteamID>();
        /// <summary>Every message sent to the lobby; the chat id is the index.</summary>
        public readonly List<SteamChatEntry> Chat = new List<SteamChatEntry>();
    }

    public static class SteamMatchmaking
    {
        /// <summary>Every lobby created since the last Reset, by id; a lobby stays after it is left.</summary>
        internal static readonly Dictionary<ulong, SteamLobby> Lobbies = new Dictionary<ulong, SteamLobby>();

        const ulong FirstLobbyId = 2000001;

        /// <summary>
        /// Creates the lobby with the local user in it, and queues the LobbyCreated_t call result for
        /// the returned handle and the LobbyEnter_t callback.
        /// </summary>
        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            SteamLobby lobby = new SteamLobby
            {
                Id = new CSteamID(FirstLobbyId + (ulong)Lobbies.Count)
            };
            lobby.Members.Add(SteamFriends.LocalUser);
            Lobbies[lobby.Id.m_SteamID] = lobby;
            Console.WriteLine("Steam: lobby " + lobby.Id + " created (" + eLobbyType + ", up to " + cMaxMembers + " members)");

            SteamAPICall_t call = SteamAPI.NewCall();
            SteamAPI.QueueCallResult(new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = lobby.Id.m_SteamID }, call);
            SteamAPI.QueueCallback(new LobbyEnter_t { m_ulSteamIDLobby = lobby.Id.m_SteamID, m_EChatRoomEnterResponse = 1 });
            return call;
        }

        public static void LeaveLobby(CSteamID steamIDLobby)
        {
            SteamLobby lobby;
            if (Lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) && lobby.Members.Remove(SteamFriends.LocalUser))
                Console.WriteLine("Steam: left lobby " + steamIDLobby);
        }

        /// <summary>0 for an unknown lobby.</summary>
        public static int GetNumLobbyMembers(CSteamID steamIDLobby)
        {
            SteamLobby lobby;
            return Lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) ? lobby.Members.Count : 0;
        }

        public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
        {
            return Lobbies[steamIDLobby.m_SteamID].Members[iMember];
        }

        /// <summary>The member who has been in the lobby longest (its creator while there); Nil for an empty or unknown lobby.</summary>
        public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
        {
            return GetNumLobbyMembers(steamIDLobby) > 0 ? Lobbies[steamIDLobby.m_SteamID].Members[0] : CSteamID.Nil;
        }

        /// <summary>
        /// Stores the first cubMsgBody bytes as a chat entry and queues a LobbyChatMsg_t for it to the
        /// members. False when the local user is not in that lobby.
        /// </summary>
        public static bool SendLobbyChatMsg(CSteamID steamIDLobby, byte[] pvMsgBody, int cubMsgBody)
        {
            SteamLobby lobby;
            if (!Lobbies.TryGetValue(steamIDLobby.m_SteamID, out lobby) || !lobby.Members.Contains(SteamFriends.LocalUser))
                return false;

            byte[] data = new byte[cubMsgBody];
            Array.Copy(pvMsgBody, data, cubMsgBody);
            SteamChatEntry entry = new SteamChatEntry { User = SteamFriends.LocalUser, Type = EChatEntryType.k_EChatEntryTypeChatMsg, Data = data };
            lobby.Chat.Add(entry);
            Console.WriteLine("Steam: chat in lobby " + steamIDLobby + ": " + entry.Text);

            foreach (CSteamID member in lobby.Members)
            {
                SteamAPI.QueueCallback(new LobbyChatMsg_t
                {
                    m_ulSteamIDLobby = steamIDLobby.m_SteamID,
                    m_iChatID = (uint)(lobby.Chat.Count - 1)
                });
            }
            return true;
        }

        /// <summary>
        /// Copies the entry's bytes (at most cubData) into pvData and returns how many were copied.
        /// </summary>
        public static int GetLobbyChatEntry(CSteamID steamIDLobby, int iChatID, out CSteamID pSteamIDUser, byte[] pvData, int cubData, out EChatEntryType peChatEntryType)
        {
            SteamChatEntry entry = Lobbies[steamIDLobby.m_SteamID].Chat[iChatID];
            pSteamIDUser = entry.User;
            peChatEntryType = entry.Type;
            int count = Math.Min(entry.Data.Length, cubData);
            Array.Copy(entry.Data, pvData, count);
            return count;
        }
    }
}
