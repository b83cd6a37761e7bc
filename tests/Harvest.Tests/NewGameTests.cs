/*
 * Drives the game through scripted GameRun input and checks starting a new game, the wagon intro,
 * refusing to continue a free slot, continuing a saved slot and the two save files: the slot line
 * in Savegame.sav and the farm's map.sav in the slot's folder. Each test builds its own GameRun in
 * a using block. Calling run.Start again in the same block restarts the game on the same data
 * folder, which is how saving and reloading are checked. After such a restart the tests fetch the
 * save game and BattleManager again from GameManager before asserting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using Xunit;

namespace Harvest.Tests
{
	/// <summary>New game, intro, continue and the save files (issue 3).</summary>
	public class NewGameTests
	{

		/// <summary>
		/// Joins the data folder, the slot's FolderName and the file name with no separators, so
		/// FolderName has to carry its own slashes, as the "/data" check below expects. With no
		/// current save game this throws a NullReferenceException.
		/// </summary>
		static string FarmFile(GameRun run)
		{
			return File.ReadAllText(run.Data + GameManager.FlowManager.CurrentSaveGame.FolderName + "map.sav");
		}

		[Fact]
		public void NewGameWritesTheSlotAndTheFarmAndTheIntroEndsAsleepInTheHouse()
		{
			using (GameRun run = new GameRun().Start())
			{
				run.Do("click 4", "click 11 0");
				Assert.Contains("window CharakterErstellung", run.Host.Screen());
				// Setting the name field directly before the last click creates the slot. Whatever
				// the earlier clicks chose, the asserts below need a non-male player with model 1.
				run.Do("click 9 8", "click 9 0", "set GuiReference.CharakterErstellung.PlayerName.text Anna", "click 9 2");

				SaveGame game = GameManager.FlowManager.SaveGames[0];
				Assert.Same(game, GameManager.FlowManager.CurrentSaveGame);
				Assert.False(game.Male);
				Assert.Equal(1, game.ModelID);
				string[] slot = run.Slot();
				// A current slot line has 71 comma fields. Index 0 is the player name and 68 the
				// folder name.
				Assert.Equal(71, slot.Length);
				Assert.Equal("Anna", slot[0]);
				Assert.Equal(game.FolderName, slot[68]);
				Assert.StartsWith("/data", game.FolderName);
				Assert.Contains(",playerHouse1,", FarmFile(run));
				Assert.Equal(GameManager.GameScene.Singleplayer, GameManager.CurrentGameScene);
				// The farm editor only saves a farm whose roads join the door and the shop to the village exit.
				List<Vector2> road;
				// Both searches end at 45,39, the tile that the forest test below also reaches as
				// the village exit. Arguments are start x, y and then goal x, y.
				Assert.True(GameManager.Pathfinding.findPathNPCsOnlyRoads(18, 42, 45, 39, out road, null));
				Assert.True(GameManager.Pathfinding.findPathNPCsOnlyRoads(19, 38, 45, 39, out road, null));

				// The wagon ride's lines come by themselves; a plain click does not skip them, Esc does.
				run.Do("frames 30");
				// After 30 frames the first intro line is showing without any input.
				Assert.Equal(GoogleDocRetriever.GetDialogue("Intro1", false), GameManager.GuiReference.Dialog.DialogText.text);
				run.Do("mouse 0");
				// A mouse click only moves the tutorial to step 1. Escape jumps to step 6, where
				// grandpa speaks and the player stands at 18,41.
				Assert.Equal(1, GameManager.TutorialManager.Step);
				run.Do("key Escape");
				Assert.Equal(6, GameManager.TutorialManager.Step);
				Assert.Equal(game.GrandpaName, GameManager.GuiReference.Dialog.NameLabel.text);
				Assert.Equal(new[] { 18, 41 }, new[] { game.GridPositionX, game.GridPositionY });
				run.Do("mouse 0");
				Assert.Equal(7, GameManager.TutorialManager.Step);
				Assert.Equal(GoogleDocRetriever.GetDialogue("Intro6", false), GameManager.GuiReference.Dialog.DialogText.text);

				// Six more clicks run through the remaining intro lines. The 30 frames after them
				// let the end of the intro play out, after which the player is asleep in the house
				// at 2,3 with no cinema or fade overlay left open.
				for (int i = 0; i < 6; i++)
					run.Do("mouse 0");
				run.Do("frames 30");
				Assert.Equal(PlayerCharacter.PlayerStatus.asleep, GameManager.BattleManager.PlayerCharacter.CurrentStatus);
				Assert.Equal(BattleManager.MapTypes.house, game.CurrentMap);
				Assert.Equal(new[] { 2, 3 }, new[] { game.GridPositionX, game.GridPositionY });
				Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
				Assert.False(GameManager.GuiReference.Dialog.Main.activeInHierarchy);
				Assert.True(GameManager.GuiReference.BattleUI.Main.activeInHierarchy);
				Assert.False(GameManager.GuiReference.CinemaMode.activeInHierarchy || GameManager.GuiReference.FadeIn.activeInHierarchy || GameManager.GuiReference.FadeInOut.activeInHierarchy);
				// Field 61 of the slot line holds the current map's name.
				Assert.Equal("house", run.Slot()[61]);
				// The farm file's grandpa line, the one starting "N,opa,", must hold 19,43 as
				// neighbouring fields.
				Assert.Contains(",19,43,", FarmFile(run).Split('\n').First(l => l.StartsWith("N,opa,")));
			}
		}

		[Fact]
		public void BackAndTheOverwriteQuestionKeepTheOldSlot()
		{
			// NewGame("Anna") fills the first slot before start-up. The file is captured so the
			// steps below can show it stays unchanged.
			using (GameRun run = new GameRun().NewGame("Anna"))
			{
				run.Start();
				string saved = run.File("Savegame.sav");
				run.Do("click 4", "click 11 1", "click 9 3");
				Assert.Contains("window ProfileSelection", run.Host.Screen());
				// Escape from character creation leads back to profile selection without creating
				// a slot.
				run.Do("click 11 1", "key Escape");
				Assert.Contains("window ProfileSelection", run.Host.Screen());
				Assert.DoesNotContain("window CharakterErstellung", run.Host.Screen());

				// Picking the taken slot asks first. Answer 14 1 keeps Anna and the file
				// unchanged, while 14 0 below goes on to character creation and overwrites the
				// slot.
				run.Do("click 11 0");
				Assert.Contains("window SureYesNo", run.Host.Screen());
				run.Do("click 14 1");
				Assert.Contains("window ProfileSelection", run.Host.Screen());
				Assert.Equal("Anna", GameManager.FlowManager.SaveGames[0].PlayerName);
				Assert.Equal(saved, run.File("Savegame.sav"));

				run.Do("click 11 0", "click 14 0");
				Assert.Contains("window CharakterErstellung", run.Host.Screen());
				run.Do("set GuiReference.CharakterErstellung.PlayerName.text Bea", "click 9 2");
				Assert.Equal("Bea", run.Slot()[0]);
			}
		}

		[Fact]
		public void AFreeSlotCannotBeContinued()
		{
			// On a fresh data folder the first slot is free. Its continue button shows as
			// disabled, and clicking it leaves no current save game and the menu scene in place.
			using (GameRun run = new GameRun().Start())
			{
				run.Do("click 4");
				Assert.Contains("button 12 1 (disabled)", run.Host.Screen());
				run.Do("click 12 1");
				Assert.Contains("window ProfileSelection", run.Host.Screen());
				Assert.Null(GameManager.FlowManager.CurrentSaveGame);
				Assert.Equal(GameManager.GameScene.Menu, GameManager.CurrentGameScene);
			}
		}

		[Fact]
		public void ContinueRestoresTheSavedGame()
		{
			// Sets many kinds of state on the farm, quits to the menu so that both files are
			// saved, restarts, continues the slot and checks that each value came back.
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				SaveGame game = GameManager.FlowManager.CurrentSaveGame;
				BattleManager bm = GameManager.BattleManager;
				Assert.Equal(BattleManager.MapTypes.main, game.CurrentMap);
				Assert.Equal(new[] { 18, 43 }, new[] { game.GridPositionX, game.GridPositionY });
				// Walking right for 30 frames changes x, and that value is kept for the check
				// after the reload. y must stay 43.
				run.Do("axis Horizontal 1 30");
				int x = game.GridPositionX;

				game.PlayerGold = 345;
				// A stack of 5 (slip S5: stacks of 3 or more loaded as 2).
				game.GainItemStartUp(new Item(Item.ItemTypes.Holz), 5);
				game.GainItemStartUp(new Item(Item.ItemTypes.Apple), 1);
				game.CurrentTime = 0.6f;
				game.CurrentWeather = WeatherSystem.WeatherTypes.Rain;
				game.NextWeather = WeatherSystem.WeatherTypes.Thunder;
				game.Quests.Add(new Quest(QuestSystem.QuestTypes.Angeln, 2));
				game.NewspaperRead.Add(game.CurrentNewspaperID);
				// The field at 21,44 gets a cabbage seed with a maturing time, so crop saving is
				// covered.
				Interactable feld = bm.Fields.First(f => f.GridPositionX == 21 && f.GridPositionY == 44);
				feld.Saat = new Saat(Saat.SaatTypes.Kohl, feld, true);
				feld.Saat.MaturedInSeconds = 123f;
				// A trough is placed at 30,30 and filled to 3, so an interactable's fill value is
				// saved too.
				GameManager.LevelEditor.SetMapTile(30, 30, "wassertrog", 0, GameManager.Direction.Down);
				bm.Spielfeld[30, 30].Interactable.FillUp(3);
				Animal pig = bm.Animals.First(a => a.AnimalType == Animal.AnimalTypes.Pig);
				pig.Name = "Rosa";
				// A hungry pig is saved below 0, which only the templates' -1 marks as fed.
				pig.FeedSeconds = -0.25f;
				pig.WateredSeconds = 42f;
				// After the reload this villager is found by name rather than by index 7.
				NPC villager = bm.NPCRelationList[7];
				villager.RelationValue = 12;
				string villagerName = villager.Name;

				// Escape and then the options' main-menu button save both files, as the options
				// tests also check.
				run.Do("key Escape", "click 5 4");

				run.Start();
				// The first slot's continue button loads it, and two frames let the loading
				// finish.
				run.Do("click 4", "click 12 0", "frames 2");
				game = GameManager.FlowManager.CurrentSaveGame;
				bm = GameManager.BattleManager;
				Assert.Same(GameManager.FlowManager.SaveGames[0], game);
				Assert.Equal("345", GameManager.GuiReference.BattleUI.Gold.text);
				Assert.Equal(new[] { "Holz 5", "Apple 1" }, game.Inventory.Where(i => i != null).Select(i => i.Type + " " + i.Amount).ToArray());
				Assert.Equal("x5", GameManager.GuiReference.BattleUI.Inventar1Amount.text);
				Assert.Equal(0.6f, game.CurrentTime, 2);
				Assert.True(bm.DayNightCycle.isDay);
				Assert.Equal(WeatherSystem.WeatherTypes.Rain, game.CurrentWeather);
				Assert.Equal(WeatherSystem.WeatherTypes.Thunder, game.NextWeather);
				Assert.Equal(QuestSystem.QuestTypes.Angeln, game.Quests.Single().Type);
				Assert.Equal(2, game.Quests.Single().remaining);
				Assert.Equal(new[] { game.CurrentNewspaperID }, game.NewspaperRead.ToArray());
				Assert.Equal(BattleManager.MapTypes.main, game.CurrentMap);
				Assert.Equal(new[] { x, 43 }, new[] { game.GridPositionX, game.GridPositionY });
				// x*2 and 86 = 43*2 show that the world position is twice the grid position.
				Assert.Equal(new Vector3(x * 2f, 0.056f, 86f), bm.PlayerCharacter.gameObject.transform.position);
				Saat crop = bm.Spielfeld[21, 44].Interactable.Saat;
				Assert.Equal(Saat.SaatTypes.Kohl, crop.SaatTyp);
				Assert.Equal(123f, crop.MaturedInSeconds, 0);
				Assert.Equal(3, bm.Spielfeld[30, 30].Interactable.FillValue);
				pig = bm.Animals.First(a => a.AnimalType == Animal.AnimalTypes.Pig);
				Assert.Equal("Rosa", pig.Name);
				Assert.Equal(-0.25f, pig.FeedSeconds, 2);
				Assert.Equal(42f, pig.WateredSeconds, 0);
				Assert.Equal(3, bm.Animals.Count);
				Assert.Equal(50, bm.NPCRelationList.Count);
				Assert.Equal(12, bm.NPCRelationList.Single(n => n.Name == villagerName).RelationValue);
				// Apart from the mail carriers and the villagers, the only NPCs are opa and
				// angler, in that order.
				Assert.Equal(new[] { "opa", "angler" }, bm.NPCs.Where(n => !bm.Postboten.Contains(n) && !bm.NPCRelationList.Contains(n)).Select(n => n.Identifier).ToArray());
				// The village starts with its first two villagers (no more come in the rain).
				Assert.Equal(2, bm.NPCs.Count(n => bm.NPCRelationList.Contains(n)));
				// There are two mail carriers: the first is female, the second male.
				Assert.Equal(new[] { false, true }, bm.Postboten.Select(n => n.Male).ToArray());
			}
		}

		[Fact]
		public void TheAutosaveWritesBothFilesAfter300Seconds()
		{
			// The farm file is deleted and 5600 frames pass without it coming back, so no autosave
			// has run yet. Within 600 more frames it must have run.
			using (GameRun run = new GameRun().NewGame())
			{
				string farm = run.Data + GameManager.FlowManager.CurrentSaveGame.FolderName + "map.sav";
				File.Delete(farm);
				run.Do("frames 5600");
				Assert.False(File.Exists(farm));
				// Savegame.sav is deleted as well, so the Slot() check below can only pass if the
				// autosave rewrote it.
				File.Delete(Path.Combine(run.Data, "Savegame.sav"));
				run.Do("frames 600");
				Assert.True(File.Exists(farm));
				Assert.Equal(GameManager.FlowManager.CurrentSaveGame.PlayerName, run.Slot()[0]);
			}
		}

		[Fact]
		public void TheFarmFileIsOnlyWrittenOnTheFarmAndAForestSaveGoesOnAtTheVillageExit()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				BattleManager bm = GameManager.BattleManager;
				bm.Animals.First(a => a.AnimalType == Animal.AnimalTypes.Pig).Name = "Rosa";
				// Entering the forest saves the farm first, so the pig's new name is already in
				// map.sav. The slot then records the forest at 2,2, and the farm animals are gone
				// from the list.
				bm.EnterForest(false);
				SaveGame game = GameManager.FlowManager.CurrentSaveGame;
				Assert.Equal(BattleManager.MapTypes.forest, game.CurrentMap);
				Assert.Contains(",Rosa,", FarmFile(run));
				Assert.Equal("forest", run.Slot()[61]);
				Assert.Equal(new[] { 2, 2 }, new[] { game.GridPositionX, game.GridPositionY });
				Assert.Empty(bm.Animals);

				// Saving in the forest leaves the farm file alone.
				string farm = FarmFile(run);
				// A zero AutoSave counter lets the autosave run on the next frame.
				bm.AutoSave = 0f;
				run.Do("frames 1");
				Assert.Equal(farm, FarmFile(run));

				// Continued after a restart, the game goes on at the village exit of the farm as it was left.
				run.Start();
				// Continuing a forest save starts on the main map at the village exit 45,39. The
				// farm is loaded back from map.sav, so the renamed pig returns.
				run.Do("click 4", "click 12 0", "frames 2");
				game = GameManager.FlowManager.CurrentSaveGame;
				Assert.Equal(BattleManager.MapTypes.main, game.CurrentMap);
				Assert.Equal(new[] { 45, 39 }, new[] { game.GridPositionX, game.GridPositionY });
				Assert.Equal("Rosa", GameManager.BattleManager.Animals.First(a => a.AnimalType == Animal.AnimalTypes.Pig).Name);
			}
		}
	}
}
