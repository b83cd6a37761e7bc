/*
 * Drives the game through GameRun's text commands (key, axis, mouse, click, frames) and checks the
 * house, gates, forest and bridges by reading static GameManager members and the saved files.
 * Every test builds its own GameRun, so it starts a new game in a fresh data folder, and the using
 * block restores the console and deletes that folder afterwards. The game state is global, so
 * collection parallelisation is turned off and tests run one at a time. Stand teleports the player
 * and refreshes what is in front, skipping the walk, and Farm flattens the farm into a sorted
 * string list so two snapshots compare in one check.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using Selnotor.Harvest.Extensions;
using UnityEngine;
using Xunit;

namespace Harvest.Tests
{
	/// <summary>House, gates, forest trips, bridges and the cat lesson (issue 8).</summary>
	public class HouseForestTests
	{
		/// <summary>
		/// Read through FlowManager on every use, so after a second run.Start on the same folder
		/// this returns the reloaded save, not the one from before the restart.
		/// </summary>
		static SaveGame Save { get { return GameManager.FlowManager.CurrentSaveGame; } }
		static PlayerCharacter Player { get { return GameManager.BattleManager.PlayerCharacter; } }
		/// <summary>
		/// Indexed x first, then y, the same order as the GridPositionX/GridPositionY pairs the
		/// tests assert.
		/// </summary>
		static Field Tile(int x, int y) { return GameManager.BattleManager.Spielfeld[x, y]; }

		/// <summary>Puts the player on a tile facing a neighbour, as if walked there.</summary>
		static void Stand(int x, int y, GameManager.DirectionExtended facing)
		{
			Player.SetPosition(x, y);
			Player.SetFacing(facing);
			// Runs after both position and facing are set, so the next Space or LeftControl acts
			// on the tile faced from the new cell.
			Player.CheckInteractables();
		}


		/// <summary>What the farm holds, without what moves by itself (NPCs, animals' places, timers).</summary>
		static List<string> Farm()
		{
			BattleManager bm = GameManager.BattleManager;
			List<string> farm = new List<string>();
			// An opened interactable gets " open" appended, so a gate left open changes the
			// snapshot, e.g. "zauntor@40,24 open".
			farm.AddRange(bm.Interactables.Select(i => i.Identifier + "@" + i.GridPositionX + "," + i.GridPositionY + (i.Opened ? " open" : "")));
			farm.AddRange(bm.Buildings.Select(b => b.BuildingType + "@" + b.GridPositionX + "," + b.GridPositionY));
			// Animals are listed by identifier and name only, leaving out their positions because
			// they move by themselves.
			farm.AddRange(bm.Animals.Select(a => a.Identifier + " " + a.Name));
			// Only fields holding a seed are listed, each as seed type plus its cell.
			farm.AddRange(bm.Fields.Where(f => f.Saat != null).Select(f => f.Saat.SaatTyp + "@" + f.GridPositionX + "," + f.GridPositionY));
			// Sorting makes the comparison independent of the order the lists are rebuilt in after
			// a map change.
			farm.Sort();
			return farm;
		}

		[Fact]
		public void TheDoorLeadsIntoTheHouseAndOutAgain()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				// The door front is read from the map's spawn instead of being written out, so a
				// moved spawn keeps the test valid.
				int[] doorFront = { GameManager.BattleManager.SpawnX, GameManager.BattleManager.SpawnY };
				Assert.Equal(BattleManager.MapTypes.main, Save.CurrentMap);
				Assert.Equal(doorFront, new[] { Save.GridPositionX, Save.GridPositionY });
				run.Do("axis Vertical 1 2", "key Space");
				Assert.Equal(BattleManager.MapTypes.house, Save.CurrentMap);
				Assert.Equal(new[] { 4, 2 }, new[] { Save.GridPositionX, Save.GridPositionY });
				Assert.False(Player.Light.activeInHierarchy);
				// Field 61 of slot 0 holds the current map name, so this shows the map change is
				// written to Savegame.sav at once.
				Assert.Equal("house", run.Slot()[61]);

				// Moving on the axis with -1 lowers y (as in OnFarm), taking the player from (4,2)
				// onto the door at (4,1), where Space leads back out.
				run.Do("axis Vertical -1 3", "key Space");
				Assert.Equal(BattleManager.MapTypes.main, Save.CurrentMap);
				Assert.Equal(doorFront, new[] { Save.GridPositionX, Save.GridPositionY });
				Assert.Equal("main", run.Slot()[61]);
			}
		}

		[Fact]
		public void TheFenceGateOpensAndClosesAndTheGraveyardGateSwings()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Interactable gate = Tile(40, 24).Interactable;
				Transform door = gate.gameObject.GetChildByName("Tor").gameObject.GetChildByName("tuer");
				// MovementBlocked is a count, not a flag: opening lowers it by one and closing
				// restores it, so it is compared with the value read before.
				int blocked = Tile(40, 24).MovementBlocked;
				Stand(40, 25, GameManager.DirectionExtended.South);
				run.Do("key Space");
				Assert.True(gate.Opened);
				Assert.Equal(blocked - 1, Tile(40, 24).MovementBlocked);
				// The xUnit precision argument compares rounded to one decimal place; 270 means
				// the door child stands open, 0 closed.
				Assert.Equal(270f, door.localRotation.eulerAngles.y, 1);
				run.Do("key Space");
				Assert.False(gate.Opened);
				Assert.Equal(blocked, Tile(40, 24).MovementBlocked);
				Assert.Equal(0f, door.localRotation.eulerAngles.y, 1);

				Interactable graveyard = Tile(43, 32).Interactable;
				Transform wing1 = graveyard.gameObject.GetChildByName("tor1"), wing2 = graveyard.gameObject.GetChildByName("tor2");
				Stand(42, 32, GameManager.DirectionExtended.East);
				// After 10 frames the wing lies strictly between 1 and 89 degrees, which shows the
				// graveyard gate swings over several frames instead of jumping.
				run.Do("key Space", "frames 10");
				Assert.True(graveyard.Opened);
				Assert.InRange(wing1.rotation.eulerAngles.y, 1f, 89f);
				run.Do("frames 40");
				Assert.Equal(90f, wing1.rotation.eulerAngles.y, 1);
				Assert.Equal(90f, wing2.rotation.eulerAngles.y, 1);
				// Unlike the fence gate, this tile is checked against absolute values: 0 open, 1
				// closed.
				Assert.Equal(0, Tile(43, 32).MovementBlocked);
				run.Do("axis Horizontal 1 30");
				Assert.Equal(44, Save.GridPositionX);
				Stand(42, 32, GameManager.DirectionExtended.East);
				run.Do("key Space", "frames 50");
				Assert.False(graveyard.Opened);
				Assert.Equal(0f, wing1.rotation.eulerAngles.y, 1);
				Assert.Equal(180f, wing2.rotation.eulerAngles.y, 1);
				Assert.Equal(1, Tile(43, 32).MovementBlocked);
				// Closed, its wings stop the player.
				run.Do("axis Horizontal 1 30");
				Assert.Equal(43, Save.GridPositionX);
				// The world position is checked as well as the grid cell, so the model must not
				// move partly into the closed gate either.
				Assert.True(Player.gameObject.transform.position.x < 86f);
			}
		}

		[Fact]
		public void AGateStaysOpenWhileThePlayerStandsInIt()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Interactable gate = Tile(40, 24).Interactable;
				int blocked = Tile(40, 24).MovementBlocked;
				Stand(40, 25, GameManager.DirectionExtended.South);
				run.Do("key Space");
				// Space is pressed again from inside the gate's own tile; the gate must stay open
				// and its count stay one lower.
				Stand(40, 24, GameManager.DirectionExtended.South);
				run.Do("key Space");
				Assert.True(gate.Opened);
				Assert.Equal(blocked - 1, Tile(40, 24).MovementBlocked);

				Interactable graveyard = Tile(43, 32).Interactable;
				Stand(42, 32, GameManager.DirectionExtended.East);
				run.Do("key Space", "frames 40");
				Stand(43, 32, GameManager.DirectionExtended.East);
				// The 40 frames after each press let the swing finish before the state is read.
				run.Do("key Space", "frames 40");
				Assert.True(graveyard.Opened);
				Assert.Equal(0, Tile(43, 32).MovementBlocked);
			}
		}

		[Fact]
		public void AForestTripOpensAChestOnceKillsAWolfRescuesTheBeesAndComesBackToTheFarmAsItWas()
		{
			using (GameRun run = new GameRun())
			{
				// --steam is passed so Steamworks stats and achievements are recorded; Start comes
				// first because NewGame only starts the host when none is running.
				run.Start("--steam").NewGame().OnFarm();
				// A gate opened just before the trip is part of the farm that is saved on the way in.
				Stand(40, 25, GameManager.DirectionExtended.South);
				run.Do("key Space");
				// Snapshot taken after the gate is opened, so the return trip must bring back the
				// open gate too.
				List<string> farm = Farm();
				Assert.Contains("zauntor@40,24 open", farm);
				Stand(12, 42, GameManager.DirectionExtended.West);
				run.Do("key Space");
				Assert.Equal(BattleManager.MapTypes.forest, Save.CurrentMap);
				Assert.Equal("forest", run.Slot()[61]);
				Assert.Equal(new[] { 2, 2 }, new[] { Save.GridPositionX, Save.GridPositionY });
				// The forest spawns exactly one bear and one wolf; sorting makes the check
				// independent of spawn order.
				Assert.Equal(new[] { "bear", "wolf" }, GameManager.BattleManager.Enemies.Select(e => e.Identifier).OrderBy(n => n));

				// The chest pays once.
				Stand(7, 11, GameManager.DirectionExtended.North);
				int gold = Save.PlayerGold;
				run.Do("key LeftControl");
				// The first use pays between 30 and 74 gold inclusive; the second use pays nothing
				// and the chest stat stays at 1.
				Assert.InRange(Save.PlayerGold - gold, 30, 74);
				gold = Save.PlayerGold;
				run.Do("key LeftControl");
				Assert.Equal(gold, Save.PlayerGold);
				Assert.Equal(1, Steamworks.SteamUserStats.Stats["chests"]);

				// The wolf sees the player, comes within reach, bites, and dies of the sword.
				Enemy wolf = GameManager.BattleManager.Enemies.First(e => e.Identifier == "wolf");
				// Three cells west of the wolf and facing it; 100 frames give it time to notice,
				// close in and bite.
				Stand(wolf.GridPositionX - 3, wolf.GridPositionY, GameManager.DirectionExtended.East);
				run.Do("frames 100");
				Assert.True(wolf.IsCloseToPlayer());
				Assert.True(Save.Life < 100f);
				// Up to six sword strikes 20 frames apart, stopping once its life reaches zero; a
				// dead wolf is removed from Enemies.
				for (int i = 0; i < 6 && wolf.RemainingLife > 0; i++)
					run.Do("key Space", "frames 20");
				Assert.True(wolf.RemainingLife <= 0);
				Assert.DoesNotContain(wolf, GameManager.BattleManager.Enemies);
				Assert.Equal(1, Steamworks.SteamUserStats.Stats["wolves"]);

				// The bees are rescued from their tree.
				Stand(4, 11, GameManager.DirectionExtended.North);
				run.Do("key LeftControl");
				Assert.True(Save.BeesRescued);
				Assert.Contains("bees", Steamworks.SteamUserStats.Achievements);
				// Field 69 of slot 0 holds the rescue flag, so the rescue is saved right away.
				Assert.Equal("True", run.Slot()[69]);
				run.Do("mouse 0");

				// Back at the village exit, on the farm as it was left.
				Stand(2, 2, GameManager.DirectionExtended.West);
				run.Do("key LeftControl");
				Assert.Equal(BattleManager.MapTypes.main, Save.CurrentMap);
				// The forest's exit at (2,2) leads to (45,39) on the main map, not to the farm
				// spawn used after the house.
				Assert.Equal(new[] { 45, 39 }, new[] { Save.GridPositionX, Save.GridPositionY });
				Assert.Empty(GameManager.BattleManager.Enemies);
				// Equal to the snapshot from before the trip, including the open gate, while
				// Enemies is cleared.
				Assert.Equal(farm, Farm());
				Assert.True(GameManager.GuiReference.Bienenstock.activeInHierarchy);
			}
		}

		[Fact]
		public void DyingInTheForestCostsGoldAndWakesThePlayerAtHome()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Save.PlayerGold = 500;
				Stand(12, 42, GameManager.DirectionExtended.West);
				run.Do("key Space");
				Enemy bear = GameManager.BattleManager.Enemies.First(e => e.Identifier == "bear");
				Stand(bear.GridPositionX - 1, bear.GridPositionY, GameManager.DirectionExtended.East);
				// With 6 life beside the bear, 60 frames are enough for a fatal hit.
				Save.Life = 6f;
				run.Do("frames 60");

				// Death costs 150 gold: 500 becomes 350, both in the save and in the gold label.
				Assert.Equal(350, Save.PlayerGold);
				Assert.Equal("350", GameManager.GuiReference.BattleUI.Gold.text);
				// The expected message is built from the same localized lookups, so it does not
				// depend on the language loaded.
				Assert.Equal(GoogleDocRetriever.GetLocalizedText("1380") + " -150 " + GoogleDocRetriever.GetLocalizedText("160"), GameManager.GuiReference.MessageWindow.MessageText.text);
				Assert.Equal(100f, Save.Life);
				Assert.Equal(BattleManager.MapTypes.main, Save.CurrentMap);
				Assert.Equal(new[] { GameManager.BattleManager.SpawnX, GameManager.BattleManager.SpawnY }, new[] { Save.GridPositionX, Save.GridPositionY });
				Assert.Empty(GameManager.BattleManager.Enemies);
			}
		}

		[Fact]
		public void ABrokenBridgeIsRepairedForGoldOnYesAndStaysRepairedAfterAContinue()
		{
			using (GameRun run = new GameRun())
			{
				run.Start("--steam").NewGame().OnFarm();
				Save.PlayerGold = 400;
				// Before repair the broken bridge tile blocks movement.
				Assert.Equal(1, Tile(13, 41).MovementBlocked);

				// No leaves it as it is.
				Stand(13, 42, GameManager.DirectionExtended.South);
				run.Do("key Space");
				Assert.Contains("window SureYesNo", run.Host.Screen());
				Assert.Equal(GameManager.GameState.Pause, GameManager.CurrentGameState);
				// The second button of the yes/no window is No: nothing is paid, the game goes
				// back from Pause to Playing, and walking does not get past y 42.
				run.Do("click 14 1");
				Assert.False(Save.RepairedBridgeTop);
				Assert.Equal(400, Save.PlayerGold);
				Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
				run.Do("frames 20", "axis Vertical -1 30");
				Assert.Equal(42, Save.GridPositionY);

				// Yes pays and repairs: the bridge can be walked on.
				Stand(13, 42, GameManager.DirectionExtended.South);
				// Yes costs 150 (400 becomes 250), removes the bridge's interactable and frees
				// both tiles (13,41) and (14,41).
				run.Do("key Space", "click 14 0");
				Assert.True(Save.RepairedBridgeTop);
				Assert.Equal(250, Save.PlayerGold);
				Assert.True(GameManager.GuiReference.BridgeTopComplete.activeInHierarchy);
				Assert.False(GameManager.GuiReference.BridgeTopDamaged.activeInHierarchy);
				Assert.Null(Tile(13, 41).Interactable);
				Assert.Equal(0, Tile(13, 41).MovementBlocked);
				Assert.Equal(0, Tile(14, 41).MovementBlocked);
				Assert.Equal("True", run.Slot()[27]);
				// Field 27 of slot 0 holds the top bridge flag; field 6 holds the gold plus 3972,
				// not the plain gold.
				Assert.Equal((250 + 3972).ToString(), run.Slot()[6]);
				run.Do("frames 20", "axis Vertical -1 30");
				Assert.True(Save.GridPositionY < 42);
				// The achievement needs both bridges, so it is still missing after the first.
				Assert.DoesNotContain("bothBridges", Steamworks.SteamUserStats.Achievements);

				Stand(15, 31, GameManager.DirectionExtended.South);
				run.Do("key Space", "click 14 0");
				Assert.True(Save.RepairedBridgeBottom);
				// The second bridge costs another 150: 250 becomes 100, and only now is
				// bothBridges unlocked.
				Assert.Equal(100, Save.PlayerGold);
				Assert.Contains("bothBridges", Steamworks.SteamUserStats.Achievements);

				// Continued, both bridges stay repaired and walkable.
				run.Start("--steam").Do("click 4", "click 12 0");
				Assert.True(Save.RepairedBridgeTop && Save.RepairedBridgeBottom);
				Assert.Equal(0, Tile(13, 41).MovementBlocked);
				Assert.Equal(0, Tile(15, 30).MovementBlocked);
				Assert.Null(Tile(15, 30).Interactable);
			}
		}

		[Fact]
		public void TooLittleGoldRepairsNothing()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				// One gold short of the 150 a repair costs: nothing is paid or repaired, the
				// interactable stays and the cat explains.
				Save.PlayerGold = 149;
				Stand(13, 42, GameManager.DirectionExtended.South);
				run.Do("key Space", "click 14 0");
				Assert.False(Save.RepairedBridgeTop);
				Assert.Equal(149, Save.PlayerGold);
				Assert.NotNull(Tile(13, 41).Interactable);
				Assert.Equal(GoogleDocRetriever.GetLocalizedText("1370"), GameManager.GuiReference.BumbleCat.CatText.text);
			}
		}

		[Fact]
		public void TheFirstWayOutOfTheHousePlaysTheCatLessonWhereTheCatIsNamed()
		{
			// Only NewGame, without OnFarm, so ChildTutorial stays unset and the first way out
			// starts the lesson.
			using (GameRun run = new GameRun().NewGame())
			{
				// Back to the menu and into the same profile: the lesson does not inherit the intro's state.
				run.Do("key Escape", "click 5 4", "click 4", "click 12 0");
				// The same walk and door use as OnFarm, but with the lesson not yet marked as
				// played.
				run.Do("axis Horizontal 1 15", "axis Vertical -1 30", "key Space");
				// Lesson 2 is running with the cat in the tree shown and the game paused.
				Assert.Equal(2, GameManager.TutorialManager.ID);
				Assert.True(GameManager.GuiReference.CatInTree.activeInHierarchy);
				Assert.Equal(GameManager.GameState.Pause, GameManager.CurrentGameState);

				// Clicks move the lesson on until step 10, with at most 12 tries.
				for (int i = 0; i < 12 && GameManager.TutorialManager.Step < 10; i++)
					run.Do("mouse 0", "frames 20");
				Assert.Equal(10, GameManager.TutorialManager.Step);
				Assert.Contains("window Eingabe", run.Host.Screen());
				// By step 10 the lesson has handed over 2 Holz and 1 apple.
				Assert.True(Save.CheckItemInInventory(Item.ItemTypes.Holz, 2));
				Assert.True(Save.CheckItemInInventory(Item.ItemTypes.Apple, 1));
				// The name box waits for its button; clicks do not move the lesson on.
				run.Do("mouse 0", "frames 20");
				Assert.Equal(10, GameManager.TutorialManager.Step);

				// The name is typed into the input and button 15 confirms it; only this moves the
				// lesson to step 11 and names the cat.
				run.Do("set GuiReference.Eingabe.NameInput.text Mimi", "click 15");
				Assert.Equal("Mimi", GameManager.BattleManager.Animals.First(a => a.AnimalType == Animal.AnimalTypes.Cat).Name);
				Assert.Equal(11, GameManager.TutorialManager.Step);

				for (int i = 0; i < 10 && GameManager.FlowManager.Tutorial; i++)
					run.Do("mouse 0", "frames 20");
				Assert.False(GameManager.FlowManager.Tutorial);
				Assert.True(Save.ChildTutorial);
				Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
				// Finishing the lesson leaves three quests, clears the tutorial, sets
				// ChildTutorial and resumes play.
				Assert.Equal(3, Save.Quests.Count);
				Assert.Equal(GoogleDocRetriever.GetLocalizedText("370"), GameManager.GuiReference.BumbleCat.CatText.text);
				// Field 11 of slot 0 holds ChildTutorial.
				Assert.Equal("True", run.Slot()[11]);
				// The path is built by plain string concatenation, so it only resolves if
				// FolderName brings its own separators; the cat's line in map.sav must carry the
				// new name.
				Assert.Contains(",Mimi,", File.ReadAllLines(run.Data + Save.FolderName + "map.sav").First(l => l.StartsWith("A,cat,")));
			}
		}
	}
}
