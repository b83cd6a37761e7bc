using System;
using System.IO;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using Xunit;

namespace Harvest.Tests
{
	/// <summary>The player's farm editor at the drawing table and the developer level editor.</summary>
	public class EditorTests
	{
		/// <summary>
		/// Runs the test on a temp copy of the Assets folder beside the binaries: SaveEditorLevel writes the
		/// template to Application.dataPath (EngineLoop.AssetsPath), which must not be the shipped copy.
		/// </summary>
		internal static void WithAssetsCopy(Action<string> test)
		{
			string original = EngineLoop.AssetsPath;
			string copy = Path.Combine(Path.GetTempPath(), "harvest-assets-" + Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(original, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(copy, Path.GetRelativePath(original, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
			EngineLoop.AssetsPath = copy;
			try { test(copy); }
			finally
			{
				EngineLoop.AssetsPath = original;
				Directory.Delete(copy, true);
			}
		}

		static string Cat(string id) { return "text CatText: " + GoogleDocRetriever.GetLocalizedText(id); }

		static SaveGame Save { get { return GameManager.FlowManager.CurrentSaveGame; } }

		/// <summary>From (3,3) in the house to (7,5), facing the drawing table at (7,6), and Action1 (Space).</summary>
		static readonly string[] UseDrawingTable = { "axis Horizontal 1 60", "axis Vertical 1 45", "key Space" };

		/// <summary>
		/// A new game with the cat lesson done, as the lesson leaves the save; the player uses the drawing table and
		/// the farm editor opens.
		/// </summary>
		static GameRun InFarmEditor(GameRun run)
		{
			run.NewGame();
			Save.ChildTutorial = true;
			run.Do(UseDrawingTable);
			Assert.Contains("window PlayerEditorUI", run.Host.Screen());
			return run;
		}

		static string MapFile(GameRun run) { return run.File(Save.FolderName.Trim('/') + "/map.sav"); }

		[Fact]
		public void DrawingTableWaitsForTheCatLesson()
		{
			using (GameRun run = new GameRun().Start().NewGame())
			{
				run.Do(UseDrawingTable);
				Assert.Contains(Cat("1660"), run.Host.Screen());
				Assert.Equal(GameManager.GameScene.Singleplayer, GameManager.CurrentGameScene);
			}
		}

		[Fact]
		public void FarmEditorPlacementIsPaidSavedAndKeptOnLeaving()
		{
			using (GameRun run = InFarmEditor(new GameRun().Start()))
			{
				Assert.Contains("text GoldLabel: 100", run.Host.Screen());
				// A road tile (5 gold), turned once, on (25,33): world point (50,66).
				run.Do("click 22", "tile wolf", "tile path", "over 50 66", "frames 1", "mouse 1", "mouse 0");
				// Enemies are the level editor's alone.
				Assert.Contains("tile wolf is not on screen", run.Output);
				Floor road = GameManager.BattleManager.Spielfeld[25, 33].Floor;
				Assert.Equal("path", road.Identifier);
				Assert.Equal(GameManager.Direction.Left, road.FaceDirection);
				// Its piece is turned by its neighbour, the road on (26,33), alone.
				Assert.Equal(90, Math.Round(road.gameObject.transform.eulerAngles.y));
				Assert.Contains("text GoldLabel: 95", run.Host.Screen());

				// Fences on (21,31) and (20,32), then (20,31) between them: a corner, 3 x 4 gold.
				run.Do("click 22", "tile zaun", "over 42 62", "frames 1", "mouse 0", "over 40 64", "frames 1", "mouse 0", "over 40 62", "frames 1", "mouse 0");
				Decoration corner = GameManager.BattleManager.Spielfeld[20, 31].Decoration;
				Assert.Equal("zaunecke", corner.Identifier);
				Assert.Same(GameManager.GuiReference.DecorationParent, corner.gameObject.transform.parent);
				Assert.Contains("text GoldLabel: 83", run.Host.Screen());

				run.Do("click 23");
				Assert.Contains(Cat("1670"), run.Host.Screen());
				Assert.Equal((83 + 3972).ToString(), run.File("Savegame.sav").Split('\n')[1].Split(',')[6]);
				Assert.Contains(MapFile(run).Split('\n'), l => l.StartsWith("P,25,33,path,") && l.Trim().EndsWith(",Left"));

				run.Do("click 20");
				Assert.Contains("window SureYesNo", run.Host.Screen());
				run.Do("click 14 0");
				Assert.Contains("window BattleUI", run.Host.Screen());
				Assert.Equal(GameManager.GameScene.Singleplayer, GameManager.CurrentGameScene);
				Assert.Equal("path", GameManager.BattleManager.Spielfeld[25, 33].Floor.Identifier);
				Assert.Equal(83, Save.PlayerGold);
			}
		}

		[Fact]
		public void FarmEditorRefusesWhatGoldCannotPayAndASaveWithoutRoad()
		{
			using (GameRun run = InFarmEditor(new GameRun().Start()))
			{
				string savegame = run.File("Savegame.sav");
				string map = MapFile(run);

				// The house costs 300 of the 100 gold.
				run.Do("click 22", "tile playerHouse1", "over 50 66", "frames 1", "mouse 0");
				Assert.Contains(Cat("1370"), run.Host.Screen());
				Assert.Contains("text GoldLabel: 100", run.Host.Screen());
				Assert.DoesNotContain(GameManager.BattleManager.Buildings, b => b.GridPositionX == 25 && b.GridPositionY == 33);

				// Grass may not cover the water on (12,30): nothing changes and nothing is paid.
				run.Do("click 22", "tile basicFloor", "over 24 60", "frames 1", "mouse 0");
				Assert.Equal("water", GameManager.BattleManager.Spielfeld[12, 30].Floor.Identifier);
				Assert.Contains("text GoldLabel: 100", run.Host.Screen());

				// Grass on (26,39) cuts the only road from the house door (18,42) to the village exit.
				run.Do("click 22", "tile basicFloor", "over 52 78", "frames 1", "mouse 0", "click 23");
				Assert.Contains(Cat("1690"), run.Host.Screen());
				Assert.Equal(savegame, run.File("Savegame.sav"));
				Assert.Equal(map, MapFile(run));

				// Esc asks too; yes leaves without the cut.
				run.Do("key Escape");
				Assert.Contains("window SureYesNo", run.Host.Screen());
				run.Do("click 14 0");
				Assert.Equal("path", GameManager.BattleManager.Spielfeld[26, 39].Floor.Identifier);
				Assert.Equal(100, Save.PlayerGold);
			}
		}

		[Fact]
		public void LevelEditorEditsSavesAndReopensATemplate()
		{
			WithAssetsCopy(assets =>
			{
				using (GameRun run = new GameRun().Start())
				{
					run.Do("click 1 " + (int)GameManager.DevLevel.House, "frames 1");
					Assert.Contains("window EditorUI", run.Host.Screen());
					Assert.Equal(GameManager.GameScene.Editor, GameManager.CurrentGameScene);
					Assert.Contains(run.Host.Screen(), l => l.StartsWith("tiles ") && l.EndsWith(" wolf bear"));

					// A pick on the list, with the pointer still on it: the next press is the list's, not the floor's below.
					run.Do("over 6 8", "frames 1");
					Floor floor = GameManager.BattleManager.Spielfeld[3, 4].Floor;
					run.Do("call SelectListTile.OnPointerEnter", "call SelectListTile.OnPointerClick", "mouse 0", "call SelectListTile.OnPointerExit");
					Assert.Same(floor, GameManager.BattleManager.Spielfeld[3, 4].Floor);

					// A lantern, turned once, on tile (3,4): world point (6,8) with two units per tile.
					run.Do("tile laterne", "over 6 8", "frames 1", "mouse 1", "mouse 0");
					Assert.Contains("text Koordinaten: 3,4", run.Host.Screen());
					Assert.Equal(new Vector3(6f, 0.1f, 8f), GameManager.LevelEditor.HandObjectGO.transform.localPosition);
					Building lantern = GameManager.BattleManager.Buildings.Single(b => b.GridPositionX == 3 && b.GridPositionY == 4);
					Assert.Equal("laterne", lantern.Identifier);
					Assert.Equal(GameManager.Direction.Left, lantern.FaceDirection);

					run.Do("click 2 1");
					Assert.Contains("P,3,4,laterne,0,Left", File.ReadAllLines(Path.Combine(assets, "Resources", "Levels", "house1.txt")));

					run.Do("click 2 0");
					Assert.Contains("window MainMenu", run.Host.Screen());
					Assert.Empty(GameManager.BattleManager.Buildings);

					run.Do("click 1 " + (int)GameManager.DevLevel.House, "frames 1");
					lantern = GameManager.BattleManager.Buildings.Single(b => b.GridPositionX == 3 && b.GridPositionY == 4);
					Assert.Equal(GameManager.Direction.Left, lantern.FaceDirection);
				}
			});
		}
	}
}
