/*
 * Checks start-up and the main menu: the default and stored config, converting an old save file,
 * the quit question, the on-screen log, the F5 scene switch, and text tables with a bad line.
 * Tests write files into run.Data before calling run.Start so that start-up finds them, and read
 * logged messages from run.Output. EngineLoop.SystemLanguage is static, so the test that changes
 * it sets English back in a finally block.
 */
using System.IO;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using Xunit;

namespace Harvest.Tests
{
	/// <summary>Start-up, main menu, on-screen log and scene switch (the build issue's jobs).</summary>
	public class StartupTests
	{
		[Fact]
		public void FirstStartWritesDefaultConfigInTheSystemLanguage()
		{
			// Set before Start so that the first start picks German for the default config.
			EngineLoop.SystemLanguage = SystemLanguage.German;
			try
			{
				using (GameRun run = new GameRun().Start())
				{
					// The default fields are language, volumes of 50, play time 0, True, False and
					// control type 1.
					Assert.Equal("de_50_50_50_50_0_True_False_1_", run.File("config.sav").Trim());
					Assert.Equal(Languages.German, GameManager.GoogleDocRetriever.CurrentLanguage);
					Assert.Contains("window MainMenu", run.Host.Screen());
					Assert.True(GameManager.FlowManager.Names_Male.Count >= 50 && GameManager.FlowManager.Names_Female.Count >= 50);
					Assert.Same(GameManager.MusicMono.MainTheme, GameManager.MusicMono.MusicSource.clip);
				}
			}
			finally { EngineLoop.SystemLanguage = SystemLanguage.English; }
		}

		[Fact]
		public void StoredConfigIsAppliedAndABrokenOneReplaced()
		{
			using (GameRun run = new GameRun())
			{
				// Russian, sound 30, music 70, play time 123, VSync off and control type 2.
				File.WriteAllText(Path.Combine(run.Data, "config.sav"), "ru_30_70_50_50_123_False_False_2_\n");
				run.Start();
				Assert.Equal(Languages.Russian, GameManager.GoogleDocRetriever.CurrentLanguage);
				Assert.Equal(0.3f, GameManager.MusicMono.VolumeSound, 3);
				Assert.Equal(0.7f, GameManager.MusicMono.VolumeMusic, 3);
				Assert.False(GameManager.FlowManager.VSync);
				Assert.Equal(FlowManager.ControlTypes.mouse, GameManager.FlowManager.CurrentControlType);
				Assert.True(GameManager.FlowManager.GameTimePlayed >= 123f);

				// A line with an unknown language and a volume that is not a number is replaced by
				// the English default.
				File.WriteAllText(Path.Combine(run.Data, "config.sav"), "xx_loud_\n");
				run.Start();
				Assert.Equal("en_50_50_50_50_0_True_False_1_", run.File("config.sav").Trim());
			}
		}

		/// <summary>A version 3 slot line (70 fields) as an older game wrote it.</summary>
		static string OldSlot(string name, int storedGold)
		{
			// Every field starts as False, and only the fields the conversion checks get values.
			// Field 65 holds the read newspapers, 66 the inventory as type_amount cells with
			// "empty" for a free one, 67 the quests and 68 the folder.
			string[] f = new string[70];
			for (int i = 0; i < f.Length; i++) f[i] = "False";
			f[0] = name; f[1] = "Opa"; f[2] = "Tom"; f[3] = "Lisa"; f[4] = "True";
			f[5] = "1"; f[6] = storedGold.ToString(); f[7] = "250"; f[8] = "4"; f[9] = "6";
			f[29] = "87"; f[38] = "Rain"; f[39] = "Sunny"; f[40] = "1"; f[41] = "55.5"; f[42] = "66.25";
			for (int i = 43; i <= 47; i++) f[i] = "1";
			for (int i = 49; i <= 60; i++) f[i] = (i - 48).ToString();
			f[61] = "main"; f[62] = "20"; f[63] = "30"; f[64] = "0.5";
			f[65] = "1;2;"; f[66] = "Holz_5;empty;Fish_1;"; f[67] = "Angeln_2;Trog_1;"; f[68] = "/data42/"; f[69] = "True";
			return string.Join(",", f);
		}

		[Fact]
		public void OldSaveIsReadAndWrittenBackAsVersion4()
		{
			using (GameRun run = new GameRun())
			{
				// A version 3 file with Anna in slot 0, an empty slot 1 and Ben in slot 2.
				File.WriteAllText(Path.Combine(run.Data, "Savegame.sav"), "3\n" + OldSlot("Anna", 4472) + "\n\n" + OldSlot("Ben", 3972) + "\n");
				run.Start();
				// Start-up logs the old version and writes the file back as version 4 with 71
				// fields per slot, keeping the empty middle line.
				Assert.Contains("nicht aktuelle sgameversion: 3", run.Output);

				string[] lines = run.File("Savegame.sav").Split('\n');
				Assert.Equal("4", lines[0].Trim());
				Assert.Equal("", lines[2].Trim());
				string[] anna = lines[1].Trim().Split(',');
				Assert.Equal(71, anna.Length);
				Assert.Equal("Anna", anna[0]);
				Assert.Equal("4472", anna[6]);
				Assert.Equal("87", anna[29]);
				Assert.Equal("Rain", anna[38]);
				Assert.Equal("55.5", anna[41]);
				Assert.StartsWith("Holz_5;", anna[66]);
				Assert.Equal("/data42/", anna[68]);

				// Restarted, the converted file is current and gives the same values back.
				run.Start();
				SaveGame slot = GameManager.FlowManager.SaveGames[0];
				Assert.Contains("aktuelle sgameversion!", run.Output);
				// The loaded PlayerGold is 500, although field 6 held 4472 in both the old and the
				// rewritten file.
				Assert.Equal(500, slot.PlayerGold);
				Assert.Equal(5, slot.Inventory[0].Amount);
				Assert.Null(GameManager.FlowManager.SaveGames[1]);
				Assert.Equal("Ben", GameManager.FlowManager.SaveGames[2].PlayerName);
				Assert.Equal(2, slot.Quests.Count);
				Assert.Equal(new[] { "1", "2" }, slot.NewspaperRead.ToArray());
			}
		}

		[Fact]
		public void MainMenuAsksBeforeQuittingAndOpensTheProfiles()
		{
			using (GameRun run = new GameRun().Start())
			{
				// Escape replaces the main menu with the quit question. Answer 14 1 returns to the
				// menu, and 14 0 below ends the host.
				run.Do("key Escape");
				Assert.Contains("window SureYesNo", run.Host.Screen());
				Assert.DoesNotContain("window MainMenu", run.Host.Screen());
				run.Do("click 14 1");
				Assert.Contains("window MainMenu", run.Host.Screen());

				run.Do("click 4");
				Assert.Contains("window ProfileSelection", run.Host.Screen());
				run.Do("click 10");
				Assert.DoesNotContain("window ProfileSelection", run.Host.Screen());
				Assert.Contains("window MainMenu", run.Host.Screen());

				// An unknown window id is logged instead of opened.
				run.Do("set OpenWindow.id 99", "call OpenWindow.Open");
				Assert.Contains("invalid WindowID: 99", run.Output);

				run.Do("key Escape", "click 14 0");
				Assert.True(run.Host.Ended);
			}
		}

		[Fact]
		public void LoggerShowsTheFiveNewestLines()
		{
			using (GameRun run = new GameRun().Start())
			{
				for (int i = 0; i < 7; i++)
					Debug.Log("line " + i);
				run.Host.Frames(1);
				string[] labels = run.Host.Screen().Where(l => l.StartsWith("label ")).ToArray();
				Assert.Equal(5, labels.Length);
				Assert.EndsWith("line 6", labels[4]);
				Assert.EndsWith("line 2", labels[0]);
			}
		}

		[Fact]
		public void F5SwitchesBetweenTheTwoBuildScenes()
		{
			using (GameRun run = new GameRun().Start())
			{
				// F5 loads build scene 1, which has no GameManager. Pressing it again and waiting
				// two frames returns to scene 0 and its main menu.
				run.Do("key F5");
				Assert.Equal(1, Application.loadedLevel);
				Assert.Null(Object.FindObjectOfType<GameManager>());
				run.Do("key F5", "frames 2");
				Assert.Equal(0, Application.loadedLevel);
				Assert.Contains("window MainMenu", run.Host.Screen());
			}
		}

		[Fact]
		public void AShortLineInATextTableIsSkippedAndTheRestStillLoad()
		{
			using (GameRun run = new GameRun().Start())
			{
				// The four tables are loaded from a copied assets folder whose tables each get an
				// extra first line with too few fields. The counts must then equal a full normal
				// load.
				GoogleDocRetriever texts = GameManager.GoogleDocRetriever;
				System.Action load = () => { texts.SetupGeneralTexts(); texts.SetupNewspapers(); texts.SetupDialogueMaleTexts(); texts.SetupDialogueFemaleTexts(); };
				System.Func<int[]> counts = () => new[] { GoogleDocRetriever.GeneralTexts.Count, GoogleDocRetriever.Newspapers.Count, GoogleDocRetriever.DialoguesMale.Count, GoogleDocRetriever.DialoguesFemale.Count };
				int[] full = counts();
				EditorTests.WithAssetsCopy(assets =>
				{
					foreach (string table in new[] { "general", "newspapers", "dialoguesMale", "dialoguesFemale" })
					{
						string file = Path.Combine(assets, "Resources", "Loka", table + ".txt");
						// The extra line has a key and three more fields, and no entry may be made
						// for its key "short".
						File.WriteAllText(file, "short_a_b_c\n" + File.ReadAllText(file));
					}
					load();
					Assert.Equal(full, counts());
					Assert.False(GoogleDocRetriever.GeneralTexts.ContainsKey("short"));
				});
				// Loading once more after the copy fills the static tables again from the normal
				// assets.
				load();
			}
		}
	}
}
