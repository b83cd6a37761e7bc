/*
 * Drives whole game runs through GameRun's scripted steps ("key", "axis", "frames", "call", "set")
 * and checks the cheat window, save-game values, Steam stats, overlay log lines and the lobby
 * chat. The flags given to Start ("--debug", "--steam") choose which build is imitated. Several
 * tests play the same script with and without a flag to show that a feature depends on it. Results
 * are read back from GameManager's managers, the host's screen dump and the run's collected
 * output. Each run lives in a using block and ends with it.
 */
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Harvest.Tests
{
	/// <summary>Cheats, Steam stats and the lobby chat (the cheats-and-Steam issue's jobs).</summary>
	public class CheatsSteamTests
	{
		/// <summary>
		/// Reads the current hour from the battle manager's day-night cycle, so the cheat test can
		/// compare it before and after the keys.
		/// </summary>
		static int Hour() { return GameManager.BattleManager.DayNightCycle.GetHour(); }

		[Fact]
		public void CheatKeysWorkOnlyInADevelopmentBuild()
		{
			using (GameRun run = new GameRun().Start("--debug").NewGame())
			{
				// Pressed before cheat mode is on, G leaves the starting 100 gold untouched.
				run.Do("key G");
				Assert.Equal(100, GameManager.FlowManager.CurrentSaveGame.PlayerGold);

				// With Q turning cheat mode on, the four keys together end with 500 more gold (100
				// to 600), hour 4 and time scale 2.
				run.Do("key Q", "key G", "key F7", "key F2");
				Assert.Contains("window CheatMode", run.Host.Screen());
				Assert.Equal(600, GameManager.FlowManager.CurrentSaveGame.PlayerGold);
				Assert.Equal(4, Hour());
				Assert.Equal(2f, Time.timeScale);

				// Q again ends cheat mode: the keys do nothing then.
				run.Do("key Q", "key G");
				// Gold stays at 600, so G had no effect once Q closed cheat mode.
				Assert.DoesNotContain("window CheatMode", run.Host.Screen());
				Assert.Equal(600, GameManager.FlowManager.CurrentSaveGame.PlayerGold);
			}
			// The same keys in a run started without "--debug": no Cheats object exists, and gold,
			// hour and time scale keep their values.
			using (GameRun run = new GameRun().Start().NewGame())
			{
				int hour = Hour();
				run.Do("key Q", "key G", "key F7", "key F2");
				Assert.Null(Object.FindObjectOfType<Cheats>());
				Assert.DoesNotContain("window CheatMode", run.Host.Screen());
				Assert.Equal(100, GameManager.FlowManager.CurrentSaveGame.PlayerGold);
				Assert.Equal(hour, Hour());
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void RefillItemFloorAndTutorialCheats()
		{
			using (GameRun run = new GameRun().Start("--debug", "--steam").NewGame().OnFarm())
			{
				// Life and the wheel flag are set to spoiled values first, so the refill cheats
				// have something to undo.
				SaveGame game = GameManager.FlowManager.CurrentSaveGame;
				game.Life = 20;
				game.UsedWheelofFortune = true;
				// Cast flattens the field grid. The floors that block enemy movement are collected
				// before the keys, so the later check can see each of them switched off.
				Field[] blocked = GameManager.BattleManager.Spielfeld.Cast<Field>().Where(f => f.Floor != null && f.MovementBlockedEnemies > 0).ToArray();
				Assert.NotEmpty(blocked);

				run.Do("key Q", "key F", "key M", "key N", "key T");
				Assert.Equal(100f, game.Life);
				Assert.False(game.UsedWheelofFortune);
				Assert.Equal(GameManager.FlowManager.Generator1MaxEnergy, game.RemainingEnergy);
				Assert.Equal(GameManager.FlowManager.TierFutterMax, game.RemainingTierfutter);
				Assert.Equal(GameManager.FlowManager.Bucket1Loads, game.RemainingWater);
				// The inventory is compared slot by slot as "type amount" strings, so both order
				// and amounts count.
				Assert.Equal(new[] { "Holz 100", "Apple 50", "Holzscheit 100" }, game.Inventory.Select(i => i.Type + " " + i.Amount));
				Assert.Equal(95, SteamUserStats.Stats["chests"]);
				// activeInHierarchy being false means each such floor's object is deactivated, and
				// the Floor reference is still there.
				Assert.All(blocked, f => Assert.False(f.Floor.gameObject.activeInHierarchy));
				Assert.True(GameManager.FlowManager.SkipAllTutorials);
				Assert.Contains("skip all tutorials active", run.Output);
			}
		}

		/// <summary>
		/// After OnFarm: walks from (18,42) onto the field at (21,44), sows cabbage (420 s), waters it twice with the cheats' water
		/// and speed, and harvests it.
		/// </summary>
		static void Harvest(GameRun run)
		{
			// Each watering round steps left for 12 frames and back right for 12, which leaves the
			// player facing east onto the field again before Space, as on the first approach.
			run.Do("frames 40", "axis Horizontal 1 20", "axis Vertical 1 20", "axis Horizontal 1 12", "axis Vertical 1 12", "axis Horizontal 1 12", "key Q", "key F",
				"key Space", "frames 40", "key Space", "key F4", "frames 420", "key F1",
				"axis Horizontal -1 12", "axis Horizontal 1 12", "key Space", "key F4", "frames 200", "key F1",
				"axis Horizontal -1 12", "axis Horizontal 1 12", "key Space", "frames 30");
			// Only the first inventory slot is checked; the harvested cabbage is expected to land
			// there.
			Assert.Equal(Item.ItemTypes.Kohl, GameManager.FlowManager.CurrentSaveGame.Inventory[0].Type);
		}

		[Fact]
		public void AHarvestRaisesTheHarvestStatInTheSteamBuild()
		{
			using (GameRun run = new GameRun().Start("--debug", "--steam").NewGame().OnFarm())
			{
				Harvest(run);
				// The stat counts this single harvest, and the write also shows up as a log line
				// in the run's output.
				Assert.Equal(1, SteamUserStats.Stats["harvest"]);
				Assert.Contains("Steam: stat harvest = 1", run.Output);
			}
		}

		/// <summary>After OnFarm the player walks from (18,43) to (27,37) and uses the board east of it.</summary>
		[Fact]
		public void TheLeaderboardBoardOpensTheOverlayPageOnlyInTheSteamBuild()
		{
			// One walk script serves both runs, so the only difference between them is the
			// "--steam" flag.
			string[] walk = { "axis Vertical -1 14", "axis Horizontal 1 100", "axis Vertical -1 40", "axis Horizontal 1 30", "axis Vertical -1 30", "axis Horizontal 1 5", "key Space" };
			using (GameRun run = new GameRun().Start("--steam").NewGame().OnFarm())
			{
				run.Do(walk);
				// In the Steam run, using the board opens a leaderboard page in the Steam overlay;
				// this is seen only as a log line.
				Assert.Contains("Steam: overlay web page http://steamcommunity.com/stats/649790/leaderboards/2305637/", run.Output);
			}
			using (GameRun run = new GameRun().Start().NewGame().OnFarm())
			{
				run.Do(walk);
				// Without Steam the player still reaches and faces the board, as its name label
				// shows, but nothing is sent to the overlay.
				Assert.Contains("text ObjektNameLabel: Leaderboards", run.Host.Screen());
				Assert.DoesNotContain("Steam: overlay", run.Output);
			}
		}

		[Fact]
		public void ChatSentIntoALobbyComesBackIntoTheChatAndAnEmptyOneIsNotSent()
		{
			using (GameRun run = new GameRun().Start())
			{
				// The script creates a lobby, fills the input field and sends its text, then sends
				// an empty message. The two "frames 2" steps let what was sent come back before
				// the checks.
				run.Do("call SteamMatchmakingTest.CreateLobby", "frames 2",
					"set GuiReference.BattleUI.InputField.text hello there",
					"call SteamMatchmakingTest.SendLobbyChatMessage \"hello there\" true",
					"call SteamMatchmakingTest.SendLobbyChatMessage \"\" true", "frames 2");
				// The lobby id's string forms the prefix of every chat log line for this lobby.
				string lobby = GameManager.SteamMatchmaking.m_Lobby.ToString();
				string chat = "Steam: chat in lobby " + lobby + ": ";
				// Only this lobby's chat lines are kept: first the join notice sent on entering,
				// then the message. The empty message adds no line.
				Assert.Equal(new[] { "sm777_join_Player_", "Player: hello there" }, run.Output.Split('\n').Where(l => l.StartsWith(chat)).Select(l => l.Substring(chat.Length)));
				// The raw join notice appears in the chat window as a readable join line.
				Assert.Equal("Player has joined the game.\nPlayer: hello there\n", GameManager.GuiReference.BattleUI.ChatText);
				// Sending clears the input field.
				Assert.Equal("", GameManager.GuiReference.BattleUI.InputField.text);
				Assert.Equal("Player\n", GameManager.GuiReference.BattleUI.PlayersLabel.text);

				// After inviting and leaving, the chat ends with a leave line and the players list
				// is empty.
				run.Do("call SteamMatchmakingTest.InvitePlayer", "call SteamMatchmakingTest.LeaveLobby", "frames 2");
				Assert.Contains("Steam: overlay invite dialog for lobby " + lobby, run.Output);
				Assert.Contains("Steam: left lobby " + lobby, run.Output);
				Assert.EndsWith("Player: hello there\nPlayer has left the game.\n", GameManager.GuiReference.BattleUI.ChatText);
				Assert.Equal("", GameManager.GuiReference.BattleUI.PlayersLabel.text);
			}
		}

		[Fact]
		public void ALobbyEnteredWhileTheYesNoDialogIsOpenIsLeftAtOnce()
		{
			using (GameRun run = new GameRun().Start())
			{
				// The yes/no dialog is opened directly, before any lobby exists.
				GameManager.GuiReference.SureYesNo.Main.SetActive(true);
				run.Do("call SteamMatchmakingTest.CreateLobby", "frames 2");
				// The lobby entered while the dialog is open is left at once, so the chat holds
				// only the leave line.
				Assert.Contains("Steam: left lobby", run.Output);
				Assert.Equal("Player has left the game.\n", GameManager.GuiReference.BattleUI.ChatText);
			}
		}
	}
}
