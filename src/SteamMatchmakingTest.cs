/*
 * Runs Steam lobby matchmaking through Steamworks.NET for a single lobby whose ID is kept in
 * m_Lobby. OnEnable registers the callbacks and call results, and Start publishes the instance on
 * GameManager. The public methods create, invite to, leave and chat in the lobby. Lobby chat also
 * carries control messages shaped like sm777_<kind>_<name>_, which OnLobbyChatMsg splits on '_'
 * and turns into battle UI chat entries. Any other text is shown as plain chat. m_Lobby is set by
 * lobby creation and entry and reset to Nil on leave.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using Selnotor.Harvest.Management;
using Selnotor.Harvest.General;

using UnityEngine.SocialPlatforms;

public class SteamMatchmakingTest : MonoBehaviour {

	/// <summary>
	/// Runs on every enable and recreates each registration, storing it in a field. LobbyEnter_t is
	/// registered twice: as a broadcast callback and as a call result. The delegate signature picks
	/// which OnLobbyEnter overload each one uses.
	/// </summary>
	public void OnEnable() {
		m_FavoritesListChanged = Steamworks.Callback<Steamworks.FavoritesListChanged_t>.Create(OnFavoritesListChanged);
		m_LobbyInvite = Steamworks.Callback<Steamworks.LobbyInvite_t>.Create(OnLobbyInvite);
		m_LobbyEnter = Steamworks.Callback<Steamworks.LobbyEnter_t>.Create(OnLobbyEnter);
		m_LobbyDataUpdate = Steamworks.Callback<Steamworks.LobbyDataUpdate_t>.Create(OnLobbyDataUpdate);
		m_LobbyChatUpdate = Steamworks.Callback<Steamworks.LobbyChatUpdate_t>.Create(OnLobbyChatUpdate);
		m_LobbyChatMsg = Steamworks.Callback<Steamworks.LobbyChatMsg_t>.Create(OnLobbyChatMsg);
		m_LobbyGameCreated = Steamworks.Callback<Steamworks.LobbyGameCreated_t>.Create(OnLobbyGameCreated);
		m_LobbyKicked = Steamworks.Callback<Steamworks.LobbyKicked_t>.Create(OnLobbyKicked);
		m_FavoritesListAccountsUpdated = Steamworks.Callback<Steamworks.FavoritesListAccountsUpdated_t>.Create(OnFavoritesListAccountsUpdated);
		
		OnLobbyEnterCallResult = Steamworks.CallResult<Steamworks.LobbyEnter_t>.Create(OnLobbyEnter);
		OnLobbyMatchListCallResult = Steamworks.CallResult<Steamworks.LobbyMatchList_t>.Create(OnLobbyMatchList);
		OnLobbyCreatedCallResult = Steamworks.CallResult<Steamworks.LobbyCreated_t>.Create(OnLobbyCreated);
	}

    void Start() {
        GameManager.SteamMatchmaking = this;
    }

	public void CreateLobby() {
        GameManager.GuiReference.BattleUI.ChatText = string.Empty;
		// Asks for a friends-only lobby with at most 2 members. Binding the returned handle to
		// OnLobbyCreatedCallResult routes the answer to OnLobbyCreated.
		Steamworks.SteamAPICall_t handle = Steamworks.SteamMatchmaking.CreateLobby(Steamworks.ELobbyType.k_ELobbyTypeFriendsOnly, 2);
		OnLobbyCreatedCallResult.Set(handle);
		print("SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, 1) : " + handle);
	}

	public void InvitePlayer() {
		Steamworks.SteamFriends.ActivateGameOverlayInviteDialog(m_Lobby);
    }

	public void LeaveLobby() {
		// The leave notice goes out while m_Lobby still names the lobby. Because name is false, no
		// persona prefix is added and the input field is left alone.
		SendLobbyChatMessage("sm777_leave_" + Steamworks.SteamFriends.GetPersonaName() + "_", false);
		Steamworks.SteamMatchmaking.LeaveLobby(m_Lobby);
        m_Lobby = Steamworks.CSteamID.Nil;
		print("SteamMatchmaking.LeaveLobby(" + m_Lobby + ")");
	}

	/// <summary>
	/// Empty text or a single space is dropped. name = true marks text the user typed: it gets a
	/// "persona: " prefix, and the input field is cleared after sending. The length sent is the
	/// UTF-8 byte count, not the character count.
	/// </summary>
	public void SendLobbyChatMessage(string text, bool name) {

        if (text.Equals(string.Empty) || text.Equals(" "))
            return;

        if (name) {
            text = Steamworks.SteamFriends.GetPersonaName() + ": " + text;
        }
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
		Steamworks.SteamMatchmaking.SendLobbyChatMsg(m_Lobby, bytes, bytes.Length);
        if (name) {
            GameManager.GuiReference.BattleUI.InputField.text = string.Empty;
        }
	}

	private void OnFavoritesListChanged(Steamworks.FavoritesListChanged_t pCallback) {
		Debug.Log("[" + Steamworks.FavoritesListChanged_t.k_iCallback + " - FavoritesListChanged] - " + pCallback.m_nIP + " -- " + pCallback.m_nQueryPort + " -- " + pCallback.m_nConnPort + " -- " + pCallback.m_nAppID + " -- " + pCallback.m_nFlags + " -- " + pCallback.m_bAdd + " -- " + pCallback.m_unAccountId);
	}

	private void OnLobbyInvite(Steamworks.LobbyInvite_t pCallback) {
		Debug.Log("[" + Steamworks.LobbyInvite_t.k_iCallback + " - LobbyInvite] - " + pCallback.m_ulSteamIDUser + " -- " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulGameID);
        GameManager.GuiReference.BattleUI.AddChatEntry(GoogleDocRetriever.GetLocalizedText("260"));
    }

	/// <summary>
	/// Stores the lobby ID first so that LeaveLobby has a target. Since &amp;&amp; binds tighter
	/// than ||, the test reads (options open and opened from battle) or the yes/no dialog is
	/// visible. In that case the lobby is left at once and no join notice is sent.
	/// </summary>
	private void OnLobbyEnter(Steamworks.LobbyEnter_t pCallback) {
			m_Lobby = new Steamworks.CSteamID(pCallback.m_ulSteamIDLobby);
        if (GameManager.GuiReference.Options.Main.activeInHierarchy && GameManager.GuiReference.Options.OpenedFromBattle || GameManager.GuiReference.SureYesNo.Main.activeInHierarchy) {
            LeaveLobby();
            return;
                }
                Debug.Log("[" + Steamworks.LobbyEnter_t.k_iCallback + " - LobbyEnter] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_rgfChatPermissions + " -- " + pCallback.m_bLocked + " -- " + pCallback.m_EChatRoomEnterResponse);
                SendLobbyChatMessage("sm777_join_" + Steamworks.SteamFriends.GetPersonaName() + "_", false);
	}

	/// <summary>
	/// Call result path: it only records the lobby and clears the chat text, and it sends no join
	/// notice.
	/// </summary>
	private void OnLobbyEnter(Steamworks.LobbyEnter_t pCallback, bool bIOFailure) {
		m_Lobby = new Steamworks.CSteamID(pCallback.m_ulSteamIDLobby);
        GameManager.GuiReference.BattleUI.ChatText = string.Empty;
	}

	private void OnLobbyDataUpdate(Steamworks.LobbyDataUpdate_t pCallback) {
		Debug.Log("[" + Steamworks.LobbyDataUpdate_t.k_iCallback + " - LobbyDataUpdate] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulSteamIDMember + " -- " + pCallback.m_bSuccess);
        // Any lobby data change refreshes the player list in the battle UI.
        GameManager.GuiReference.BattleUI.UpdatePlayers();
    }

	private void OnLobbyChatUpdate(Steamworks.LobbyChatUpdate_t pCallback) {
		Debug.Log("[" + Steamworks.LobbyChatUpdate_t.k_iCallback + " - LobbyChatUpdate] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulSteamIDUserChanged + " -- " + pCallback.m_ulSteamIDMakingChange + " -- " + pCallback.m_rgfChatMemberStateChange);
	}

	private void OnLobbyChatMsg(Steamworks.LobbyChatMsg_t pCallback) {
	
        Steamworks.CSteamID lobbyid = new Steamworks.CSteamID(pCallback.m_ulSteamIDLobby);
		Steamworks.CSteamID steamIDUser;
		// GetLobbyChatEntry copies the entry into this 4096-byte buffer. chatSize is not used
		// afterwards, so the whole buffer is decoded.
		byte[] Data = new byte[4096];
		Steamworks.EChatEntryType pChatEntryType;
			int chatSize = Steamworks.SteamMatchmaking.GetLobbyChatEntry(lobbyid, (int)pCallback.m_iChatID, out steamIDUser, Data, Data.Length, out pChatEntryType);

		
		string result = System.Text.Encoding.UTF8.GetString(Data);
		// TrimEnd removes every trailing copy of the last character. Example: "hi" in the buffer
		// decodes to "hi" followed by 4094 '\0' characters; the last character is '\0', so the
		// result is "hi".
		result = result.TrimEnd(result[result.Length - 1]);
		// Example: "sm777_join_Player_" splits into ["sm777", "join", "Player", ""], so
		// msgSplit[2] holds the name.
		string[] msgSplit = result.Split('_');
		
		// A bare "sm777" has only one part and goes to the plain-chat branch below.
		if (msgSplit[0].Equals("sm777") && msgSplit.Length > 1) {
			switch (msgSplit[1]) {
			// A join or leave message without a name part falls through to default and shows the
			// raw text.
			case "join":
				if (msgSplit.Length < 3)
					goto default;
				Debug.Log("join");
				GameManager.GuiReference.BattleUI.AddChatEntry(msgSplit[2] + GoogleDocRetriever.GetLocalizedText("280"));
				// The bool from UpdatePlayers only chooses whether to log here. The player list is
				// refreshed either way.
				if (GameManager.GuiReference.BattleUI.UpdatePlayers()) {
					Debug.Log("isowner and 2 members, send data");
					}
				break;
			case "leave":
				if (msgSplit.Length < 3)
					goto default;
				GameManager.GuiReference.BattleUI.AddChatEntry(msgSplit[2] + GoogleDocRetriever.GetLocalizedText("270"));
				GameManager.GuiReference.BattleUI.UpdatePlayers();
				break;
			
			// init needs no name part. It refreshes players, and the return value only chooses a
			// log line.
			case "init":
				if (GameManager.GuiReference.BattleUI.UpdatePlayers()) {
					Debug.Log("I am the lobby owner so I don't care for this msg");
				}
				else {
					Debug.Log("I have to initialize");
				}
					
				break;
			default:
				GameManager.GuiReference.BattleUI.AddChatEntry(result);
				break;
			}
		}
		else {
			// Ordinary chat has its underscores shown as spaces. Example: "good_game" becomes
			// "good game".
			result = result.Replace('_', ' ');
			GameManager.GuiReference.BattleUI.AddChatEntry(result);
		}
	}

	private void OnLobbyGameCreated(Steamworks.LobbyGameCreated_t pCallback) {
		Debug.Log("[" + Steamworks.LobbyGameCreated_t.k_iCallback + " - LobbyGameCreated] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulSteamIDGameServer + " -- " + pCallback.m_unIP + " -- " + pCallback.m_usPort);
	}

	private void OnLobbyMatchList(Steamworks.LobbyMatchList_t pCallback, bool bIOFailure) {
		Debug.Log("[" + Steamworks.LobbyMatchList_t.k_iCallback + " - LobbyMatchList] - " + pCallback.m_nLobbiesMatching);
	}

	private void OnLobbyKicked(Steamworks.LobbyKicked_t pCallback) {
		Debug.Log("[" + Steamworks.LobbyKicked_t.k_iCallback + " - LobbyKicked] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulSteamIDAdmin + " -- " + pCallback.m_bKickedDueToDisconnect);
	}

	private void OnLobbyCreated(Steamworks.LobbyCreated_t pCallback, bool bIOFailure) {
		Debug.Log("[" + Steamworks.LobbyCreated_t.k_iCallback + " - LobbyCreated] - " + pCallback.m_eResult + " -- " + pCallback.m_ulSteamIDLobby);
		// On IO failure or a non-OK result, m_Lobby keeps whatever it held before.
		if (bIOFailure || pCallback.m_eResult != Steamworks.EResult.k_EResultOK) { return; }
		m_Lobby = new Steamworks.CSteamID(pCallback.m_ulSteamIDLobby);
	}

	private void OnFavoritesListAccountsUpdated(Steamworks.FavoritesListAccountsUpdated_t pCallback) {
		Debug.Log("[" + Steamworks.FavoritesListAccountsUpdated_t.k_iCallback + " - FavoritesListAccountsUpdated] - " + pCallback.m_eResult);
	}

	/// <summary>
	/// The lobby used by chat, invite and leave. It holds Nil after LeaveLobby until a create or
	/// enter result sets it again.
	/// </summary>
	public Steamworks.CSteamID m_Lobby;

	/// <summary>
	/// These hold the callback registrations made in OnEnable.
	/// </summary>
	protected Steamworks.Callback<Steamworks.FavoritesListChanged_t> m_FavoritesListChanged;
	protected Steamworks.Callback<Steamworks.LobbyInvite_t> m_LobbyInvite;
	protected Steamworks.Callback<Steamworks.LobbyEnter_t> m_LobbyEnter;
	protected Steamworks.Callback<Steamworks.LobbyDataUpdate_t> m_LobbyDataUpdate;
	protected Steamworks.Callback<Steamworks.LobbyChatUpdate_t> m_LobbyChatUpdate;
	protected Steamworks.Callback<Steamworks.LobbyChatMsg_t> m_LobbyChatMsg;
	protected Steamworks.Callback<Steamworks.LobbyGameCreated_t> m_LobbyGameCreated;
	protected Steamworks.Callback<Steamworks.LobbyKicked_t> m_LobbyKicked;
	protected Steamworks.Callback<Steamworks.FavoritesListAccountsUpdated_t> m_FavoritesListAccountsUpdated;

	/// <summary>
	/// Call result bindings; a request's handle must be Set on one of these for its handler to run.
	/// </summary>
	public Steamworks.CallResult<Steamworks.LobbyEnter_t> OnLobbyEnterCallResult;
	private Steamworks.CallResult<Steamworks.LobbyMatchList_t> OnLobbyMatchListCallResult;
	private Steamworks.CallResult<Steamworks.LobbyCreated_t> OnLobbyCreatedCallResult;
}
