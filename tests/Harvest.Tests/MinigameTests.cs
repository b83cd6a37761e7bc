/*
 * Plays the farm's minigames (fishing, tree felling, wood cutting, the generator and the wheel) by
 * sending GameRun input commands and reading GUI widgets, scene objects and the save. Polling
 * helpers step the engine frame by frame until a condition holds, up to a cap, and then assert it,
 * so a test fails instead of hanging when the game never gets there. Fishing needs a fixed order:
 * the caller opens the cast bar with a right click facing water, then Cast, Hook and Reel run in
 * turn, each waiting for the screen the step before leaves. Count and Paid compare inventory, gold
 * and feed with earlier values to name what a round paid.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.GUI;
using Selnotor.Harvest.Management;
using UnityEngine;
using Xunit;

namespace Harvest.Tests
{
	/// <summary>Fishing, trees, wood cutting, the generator and the wheel of fortune (issue 7).</summary>
	public class MinigameTests
	{
		/// <summary>
		/// Read from BattleManager on every use, so it always reflects the game the latest Start
		/// created.
		/// </summary>
		static PlayerCharacter Player { get { return GameManager.BattleManager.PlayerCharacter; } }

		static SaveGame Game { get { return GameManager.FlowManager.CurrentSaveGame; } }

		/// <summary>Puts the player on cell (x, y) and turns them with one frame of the axis (a blocked step), which
		/// shows the action for the thing in front.</summary>
		static void Stand(GameRun run, int x, int y, string turn)
		{
			Player.SetPosition(x, y);
			// turn is a whole command such as "axis Horizontal 1 1"; the step is blocked, so the
			// player only turns.
			run.Do(turn);
		}

		/// <summary>
		/// Builds the exact line the host's screen dump shows for a cat message, so Contains can
		/// match it.
		/// </summary>
		static string Cat(int id) { return "text CatText: " + GoogleDocRetriever.GetLocalizedText(id.ToString()); }

		static int Count(Item.ItemTypes type)
		{
			// Empty slots are skipped and stacks of one type are summed, so an item spread over
			// several slots counts in full.
			return Game.Inventory.Where(i => i != null && i.Type == type).Sum(i => i.Amount);
		}

		static void Until(GameRun run, System.Func<bool> done, int frames)
		{
			// The condition is checked before each frame, so at most frames frames pass; the final
			// assert fails the test when time runs out.
			for (int i = 0; i < frames && !done(); i++)
				run.Do("frames 1");
			Assert.True(done());
		}

		/// <summary>Clicks when the casting marker is in the middle of the bar, then waits for the float.</summary>
		static void Cast(GameRun run)
		{
			FishingAuswurf bar = GameManager.GuiReference.FishingAuswurf;
			// The click must land while the marker is strictly between 0.5 and 0.545; up to 200
			// frames are polled for that.
			Until(run, () => bar.Marker.value > 0.5f && bar.Marker.value < 0.545f, 200);
			run.Do("mouse 0");
			// The cast is done once the bar's main object is hidden.
			Until(run, () => !bar.Main.activeInHierarchy, 40);
		}

		/// <summary>Clicks when the float bobs hard (a bite).</summary>
		static void Hook(GameRun run)
		{
			// Scans every scene object for a float whose WackelnHeftig is enabled; the long cap of
			// 2000 frames covers the wait before a bite.
			Until(run, () => EngineLoop.AllObjects().Any(o => o.GetComponent<SchwimmerMono>() != null && o.GetComponent<SchwimmerMono>().WackelnHeftig.enabled), 2000);
			run.Do("mouse 0");
			Assert.Contains("window FishingFangen", run.Host.Screen());
		}

		/// <summary>Holds the button to move the player's slider towards the fish (or away from it), until fishing
		/// ends.</summary>
		static void Reel(GameRun run, bool follow)
		{
			FishingFangen reel = GameManager.GuiReference.FishingFangen;
			for (int i = 0; i < 1000 && Player.CurrentStatus == PlayerCharacter.PlayerStatus.fishing; i++)
				run.Do(follow == (reel.PlayerSlider.value < reel.FishSlider.value) ? "mouse 0 2" : "frames 1");
			Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);
		}

		[Fact]
		public void WaterWantsTheLessonWhichTheFirstTalkToTheAnglerPlays()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Stand(run, 26, 14, "axis Horizontal 1 1");
				run.Do("mouse 1");
				// Before the fishing lesson, a right click at the water only brings up cat message
				// 420 and fishing does not start.
				Assert.Contains(Cat(420), run.Host.Screen());
				Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);

				Stand(run, 24, 16, "axis Horizontal 1 1");
				run.Do("key Space");
				// Talking to the angler starts tutorial 0 and puts the player in the tutorial
				// status.
				Assert.Equal(0, GameManager.TutorialManager.ID);
				Assert.Equal(PlayerCharacter.PlayerStatus.tutorial, Player.CurrentStatus);
				Assert.Contains("window Dialog", run.Host.Screen());
				for (int i = 0; i < 10 && !Game.FishingTutorial; i++)
					run.Do("mouse 0", "frames 25");
				Assert.True(Game.FishingTutorial);
				// Field 10 of slot 0's line holds FishingTutorial, so finishing the lesson saves
				// it at once.
				Assert.Equal("True", run.File("Savegame.sav").Split('\n')[1].Split(',')[10]);
				// The lesson leaves the player at (26,15).
				Assert.Equal(new[] { 26, 15 }, new[] { Game.GridPositionX, Game.GridPositionY });

				// The release of the last click talks to the angler once more; a click closes that line.
				run.Do("mouse 0", "mouse 1");
				Assert.Contains("window FishingAuswurf", run.Host.Screen());
				Assert.Equal(PlayerCharacter.PlayerStatus.fishing, Player.CurrentStatus);
			}
		}

		[Fact]
		public void AWellTimedCastAndHookCatchAFishAndLettingGoLosesOne()
		{
			using (GameRun run = new GameRun().Start("--steam").NewGame().OnFarm())
			{
				Game.FishingTutorial = true;
				// A single fishing quest; one catch takes its remaining count to 9.
				Game.Quests = new List<Quest> { new Quest(2, QuestSystem.QuestTypes.Angeln) };
				Stand(run, 26, 14, "axis Horizontal 1 1");
				run.Do("mouse 1");
				Assert.Contains("window FishingAuswurf", run.Host.Screen());
				Cast(run);
				Hook(run);
				Reel(run, true);
				Assert.Equal(1, Count(Item.ItemTypes.Fish));
				Assert.Equal(1, Steamworks.SteamUserStats.Stats["fish"]);
				Assert.Equal(9, Game.Quests.Single().remaining);
				Assert.DoesNotContain("window FishingFangen", run.Host.Screen());
				// After the catch the reel window is gone and no float is left in the scene.
				Assert.DoesNotContain(EngineLoop.AllObjects(), o => o.GetComponent<SchwimmerMono>() != null);

				run.Do("frames 10", "mouse 1");
				Cast(run);
				Hook(run);
				Reel(run, false);
				// Reeling away loses the fish: cat message 690, and neither the inventory nor the
				// fish stat changes.
				Assert.Contains(Cat(690), run.Host.Screen());
				Assert.Equal(1, Count(Item.ItemTypes.Fish));
				Assert.Equal(1, Steamworks.SteamUserStats.Stats["fish"]);
			}
		}

		[Fact]
		public void ACastOutsideTheMiddleOrAClickBeforeTheBiteEndsFishing()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Game.FishingTutorial = true;
				Stand(run, 26, 14, "axis Horizontal 1 1");
				// Clicking at once stops the marker far from the middle, which ends fishing with
				// cat message 650.
				run.Do("mouse 1", "mouse 0");
				Assert.Contains(Cat(650), run.Host.Screen());
				Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);
				Assert.DoesNotContain("window FishingAuswurf", run.Host.Screen());

				run.Do("frames 10", "mouse 1");
				Cast(run);
				// A click after the cast but before the bite ends fishing with cat message 680 and
				// removes the float.
				run.Do("mouse 0");
				Assert.Contains(Cat(680), run.Host.Screen());
				Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);
				Assert.DoesNotContain(EngineLoop.AllObjects(), o => o.GetComponent<SchwimmerMono>() != null);
			}
		}

		[Fact]
		public void ThreeHitsFellATreeWhichStandsAgainTheNextDay()
		{
			using (GameRun run = new GameRun().Start("--steam").NewGame().OnFarm())
			{
				Interactable tree = GameManager.BattleManager.Spielfeld[14, 47].Interactable;
				Assert.Equal(Interactable.InteractableTypes.tree, tree.InteractableType);
				Stand(run, 14, 46, "axis Vertical 1 1");
				// One Space and 22 frames per hit, up to 30 tries until three hits land.
				for (int i = 0; i < 30 && tree.Hits < 3; i++)
					run.Do("key Space", "frames 22");
				Assert.Equal(3, Count(Item.ItemTypes.Holz));
				// Three hits give 3 Holz and between 0 and 3 apples, hide the tree and set
				// gameObjectAlternative.
				Assert.InRange(Count(Item.ItemTypes.Apple), 0, 3);
				Assert.False(tree.gameObject.activeInHierarchy);
				Assert.NotNull(tree.gameObjectAlternative);
				Assert.Equal(1, Steamworks.SteamUserStats.Stats["trees"]);

				// Hitting the felled tree again yields no more wood.
				run.Do("key Space", "frames 22");
				Assert.Equal(3, Count(Item.ItemTypes.Holz));

				GameManager.BattleManager.NewDayBegins();
				run.Do("frames 1");
				Assert.True(tree.gameObject.activeInHierarchy);
				// Compared with == null rather than Assert.Null because Unity's overloaded
				// equality reports a destroyed object as null while the reference is still set.
				Assert.True(tree.gameObjectAlternative == null);
				Assert.Equal(0, tree.Hits);
			}
		}

		[Fact]
		public void ASwipeThroughALogTurnsWoodIntoALogAndTheGameEndsAndSaves()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				// These three stacks are used so that, per the check further down, no slot is free
				// for the firewood until the fish is removed.
				Game.GainItemStartUp(new Item(Item.ItemTypes.Holz), 3);
				Game.GainItemStartUp(new Item(Item.ItemTypes.Apple), 1);
				Game.GainItemStartUp(new Item(Item.ItemTypes.Fish), 1);
				Stand(run, 13, 42, "axis Vertical 1 1");
				run.Do("key Space");
				Assert.Equal(PlayerCharacter.PlayerStatus.lumberjack, Player.CurrentStatus);
				Assert.Contains("window WoodCutting", run.Host.Screen());
				Camera camera = GameManager.GuiReference.WoodcuttingCamera;
				Assert.True(camera.gameObject.activeInHierarchy);

				// A log on its way up; a fast upward swipe (250 pixels a frame) through it, where the camera shows it
				// (100 pixels a unit around the screen's middle).
				GameObject log = null;
				void Swipe()
				{
					// Waits for a log (a Wood that is not an apple) that has risen above y -53,
					// storing it in log for the swipe.
					Until(run, () => (log = EngineLoop.AllObjects().FirstOrDefault(o => o.GetComponent<Wood>() != null && !o.GetComponent<Wood>().isApple && o.transform.position.y > -53f)) != null, 100);
					// World offset from the camera times 100, plus the middle (960, 540): a log 1
					// unit right and 2 up of the camera gives (1060, 740).
					Vector3 at = (log.transform.position - camera.transform.position) * 100f + new Vector3(960f, 540f, 0f);
					// Drags from 400 pixels below to 600 above over 4 frames, 1000 pixels in all,
					// i.e. 250 a frame; invariant culture keeps '.' as the decimal point.
					run.Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {0} {2} 4", at.x, at.y - 400, at.y + 600));
					// Again Unity's null check: the cut log has been destroyed.
					Assert.True(log == null);
				}
				// With no slot free for the firewood, the wood stays.
				Swipe();
				Assert.Equal(3, Count(Item.ItemTypes.Holz));
				Assert.Equal(0, Count(Item.ItemTypes.Holzscheit));
				Assert.Contains(Cat(960), run.Host.Screen());

				// Each cut log (this one and any other the swipe met) turns one Holz into a Holzscheit.
				Game.RemoveItemFromInventory(Item.ItemTypes.Fish, 1);
				Swipe();
				// The swipe may meet other logs, so between 1 and 3 Holzscheit, while Holz and
				// Holzscheit still add up to 3.
				Assert.InRange(Count(Item.ItemTypes.Holzscheit), 1, 3);
				Assert.Equal(3, Count(Item.ItemTypes.Holz) + Count(Item.ItemTypes.Holzscheit));

				// The save is deleted first, so its presence afterwards proves that closing with
				// button 13 saved the game.
				File.Delete(Path.Combine(run.Data, "Savegame.sav"));
				run.Do("click 13");
				Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);
				Assert.DoesNotContain("window WoodCutting", run.Host.Screen());
				Assert.False(camera.gameObject.activeInHierarchy);
				Assert.True(File.Exists(Path.Combine(run.Data, "Savegame.sav")));

				// Reopening after 25 frames and pressing Esc also leaves the minigame.
				run.Do("frames 25", "key Space", "frames 5", "key Escape");
				Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);
				Assert.DoesNotContain("window WoodCutting", run.Host.Screen());
			}
		}

		/// <summary>Opens the generator and answers each zone with the button it shows (or the other one for the
		/// zones in wrong), until the round is over.</summary>
		static void Generator(GameRun run, params int[] wrong)
		{
			// Fully qualified because this helper's own name, Generator, hides the type.
			Selnotor.Harvest.GUI.Generator dial = GameManager.GuiReference.Generator;
			Stand(run, 22, 37, "axis Vertical -1 1");
			run.Do("key Space");
			Assert.Equal(PlayerCharacter.PlayerStatus.generator, Player.CurrentStatus);
			int zone = 0;
			for (int i = 0; i < 400 && Player.CurrentStatus == PlayerCharacter.PlayerStatus.generator; i++)
			{
				// Between zones the button is hidden, so a frame passes; the loop runs up to 400
				// times, until the generator status ends.
				if (!dial.MouseButton.gameObject.activeInHierarchy)
				{
					run.Do("frames 1");
					continue;
				}
				bool left = dial.MouseButton.sprite == GameManager.PrefabManager.MouseButton0;
				// zone counts answered buttons from 0; for zones listed in wrong the other button
				// is pressed, e.g. a left-button zone in wrong gets "mouse 1".
				run.Do(left != wrong.Contains(zone++) ? "mouse 0" : "mouse 1");
			}
			Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);
			Assert.DoesNotContain("window Generator", run.Host.Screen());
		}

		[Fact]
		public void AFullRoundOnTheGeneratorPaysItsEnergyAndTheQuestOnce()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Game.Quests = new List<Quest> { new Quest(1, QuestSystem.QuestTypes.Generator), new Quest(2, QuestSystem.QuestTypes.Trog), new Quest(3, QuestSystem.QuestTypes.Karotten) };
				Generator(run);
				Assert.True(Game.GeneratorTutorial);
				Assert.Equal(GameManager.FlowManager.Generator1MaxEnergy, Game.RemainingEnergy);
				// Gold rises from 100 to 160 and the generator quest is removed; after 40 more
				// frames it is still 160, so nothing is paid twice.
				Assert.Equal(160, Game.PlayerGold);
				Assert.DoesNotContain(Game.Quests, q => q.Type == QuestSystem.QuestTypes.Generator);
				Assert.Contains(Cat(5051), run.Host.Screen());
				run.Do("frames 40");
				Assert.Equal(160, Game.PlayerGold);

				// Esc gives up a round: nothing is paid.
				Game.RemainingEnergy = 10;
				// Esc in the middle of a round keeps the energy at the 10 set before and shows cat
				// message 5052.
				run.Do("frames 25", "key Space", "frames 10", "key Escape");
				Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);
				Assert.DoesNotContain("window Generator", run.Host.Screen());
				Assert.Equal(10, Game.RemainingEnergy);
				Assert.Contains(Cat(5052), run.Host.Screen());
			}
		}

		[Fact]
		public void AWrongButtonLeavesItsZoneRedAndTheEnergyShort()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Game.Quests = new List<Quest> { new Quest(1, QuestSystem.QuestTypes.Generator) };
				Generator(run, 0);
				int zones = GameManager.GuiReference.Generator.Lights.Count(l => l.gameObject.activeInHierarchy);
				Assert.Same(GameManager.PrefabManager.GeneratorRed, GameManager.GuiReference.Generator.Lights[0].sprite);
				// Integer arithmetic: each active light is one zone and the missed one costs its
				// share, e.g. a maximum of 100 over 4 zones gives 100 * 3 / 4 = 75.
				Assert.Equal(GameManager.FlowManager.Generator1MaxEnergy * (zones - 1) / zones, Game.RemainingEnergy);
				Assert.Equal(1, Game.Quests.Single().remaining);
				// The quest is not finished and no gold is paid.
				Assert.Equal(100, Game.PlayerGold);
			}
		}

		/// <summary>What the wheel paid, from the game before and after: gold, feed or an item, or nothing.</summary>
		static string Paid(int gold, int feed, int pralinen, int apples)
		{
			List<string> paid = new List<string>();
			// Gold reports a difference, while feed reports its new value because the baseline
			// passed in is 0, giving "feed 10".
			if (Game.PlayerGold != gold) paid.Add("gold " + (Game.PlayerGold - gold));
			if (Game.RemainingTierfutter != feed) paid.Add("feed " + Game.RemainingTierfutter);
			if (Count(Item.ItemTypes.Pralinen) != pralinen) paid.Add("pralinen " + (Count(Item.ItemTypes.Pralinen) - pralinen));
			if (Count(Item.ItemTypes.Apple) != apples) paid.Add("apple " + (Count(Item.ItemTypes.Apple) - apples));
			// More than one change gives a joined string that matches no key in the test's table,
			// so that would fail too.
			return paid.Count == 0 ? "nothing" : string.Join(", ", paid);
		}

		[Fact]
		public void TheWheelPaysOnePrizeADay()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Stand(run, 24, 37, "axis Vertical -1 1");
				run.Do("key Space");
				Assert.Equal(PlayerCharacter.PlayerStatus.gluecksrad, Player.CurrentStatus);
				Assert.Contains("window Gluecksrad", run.Host.Screen());
				run.Do("mouse 0", "frames 20", "mouse 0");
				// The spin may take up to 600 frames to finish and return the player to normal.
				Until(run, () => Player.CurrentStatus == PlayerCharacter.PlayerStatus.normal, 600);
				Assert.True(Game.UsedWheelofFortune);

				string paid = Paid(100, 0, 0, 0);
				Dictionary<string, string> texts = new Dictionary<string, string>
				{
					{ "nothing", GoogleDocRetriever.GetLocalizedText("5060") },
					{ "gold 20", "+ 20 " + GoogleDocRetriever.GetLocalizedText("160") },
					{ "gold 60", "+ 60 " + GoogleDocRetriever.GetLocalizedText("160") },
					{ "feed 10", GoogleDocRetriever.GetLocalizedText("5061") },
					{ "pralinen 1", "+ " + GoogleDocRetriever.GetLocalizedText("1130") },
					{ "apple 1", "+ " + GoogleDocRetriever.GetLocalizedText("1040") },
				};
				Assert.Contains(paid, texts.Keys);
				Assert.Contains("text Text: " + texts[paid], run.Host.Screen());
				run.Do("frames 40");
				// After 40 more frames the outcome is the same, so the prize is paid once.
				Assert.Equal(paid, Paid(100, 0, 0, 0));

				run.Do("click 8");
				Assert.DoesNotContain("window Gluecksrad", run.Host.Screen());
				// The close button leaves its click for the next press, so it takes two.
				run.Do("frames 20", "key Space", "key Space");
				// The wheel does not open a second time on the same day; cat message 640 is shown
				// instead.
				Assert.Contains(Cat(640), run.Host.Screen());
				Assert.DoesNotContain("window Gluecksrad", run.Host.Screen());

				// A new day resets the wheel, so the same press opens it again.
				GameManager.BattleManager.NewDayBegins();
				run.Do("frames 100", "key Space");
				Assert.Contains("window Gluecksrad", run.Host.Screen());
			}
		}
	}
}
