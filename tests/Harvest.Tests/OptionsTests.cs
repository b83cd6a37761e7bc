/*
 * Checks the options window, the credits, quitting, and leaving a running game through scripted
 * GameRun input. Results are read from the GUI, the managers and config.sav. config.sav is one
 * line of underscore-separated fields; as these tests read it, field 0 is the language code, 1 and
 * 2 the sound and music volume, 5 the play time, 6 the VSync setting and 8 the control type (2
 * after choosing mouse, 1 after the other choice). Several tests call run.Start again in the same
 * block to show that a setting survives a restart through the file.
 */
using System.Globalization;
using System.IO;
using Selnotor.Harvest.General;
using Selnotor.Harvest.GUI;
using Selnotor.Harvest.Management;
using UnityEngine;
using Xunit;

namespace Harvest.Tests
{
	/// <summary>Options, credits, quitting the game and leaving a running game (issue 4's jobs).</summary>
	public class OptionsTests
	{
		/// <summary>
		/// The trailing underscore leaves an empty last element after the split.
		/// </summary>
		static string[] Config(GameRun run)
		{
			return run.File("config.sav").Trim().Split('_');
		}

		[Fact]
		public void LanguageButtonSwitchesLabelsAndFlagsAndIsBackAfterARestart()
		{
			using (GameRun run = new GameRun().Start())
			{
				// Button 5 1 switches to German, and the flags show the new choice at once.
				// Leaving options with 5 0 writes "de" as field 0.
				run.Do("click 0 3", "click 5 1");
				Options options = GameManager.GuiReference.Options;
				Assert.True(options.FlagGerman.activeInHierarchy);
				Assert.False(options.FlagEnglish.activeInHierarchy);

				run.Do("click 5 0");
				Assert.Contains("window MainMenu", run.Host.Screen());
				Assert.Contains("text Label10: Hauptmenü", run.Host.Screen());
				Assert.Equal("de", Config(run)[0]);

				// After the restart German is read back from the file before any options window is
				// opened.
				run.Start();
				Assert.Equal(Languages.German, GameManager.GoogleDocRetriever.CurrentLanguage);
				Assert.Contains("text Label10: Hauptmenü", run.Host.Screen());
				run.Do("click 0 3");
				Assert.True(GameManager.GuiReference.Options.FlagGerman.activeInHierarchy);
			}
		}

		[Fact]
		public void SlidersVSyncAndControlTypeReachTheGameAndComeBackAfterARestart()
		{
			using (GameRun run = new GameRun().Start())
			{
				// The lowest music step (1) is silence.
				run.Do("click 0 3", "set GuiReference.Options.VolumeSlider.value 30", "set GuiReference.Options.MusicVolumeSlider.value 1",
					"set GuiReference.Options.VSyncToggle.isOn False", "call OptionsMono.OnPointerUp");
				// Slider value 30 becomes volume 0.3, and the thunder sound follows the sound
				// volume.
				Assert.Equal(0.3f, GameManager.MusicMono.VolumeSound, 3);
				Assert.Equal(0.3f, GameManager.GuiReference.Liquidum.ThundersSoundVolume, 3);
				Assert.Equal(0f, GameManager.MusicMono.VolumeMusic);
				Assert.False(GameManager.FlowManager.VSync);
				Assert.Equal(0, QualitySettings.vSyncCount);
				Assert.False(GameManager.GuiReference.Options.ToggleNextFrame);

				// Option 27 chooses mouse control, and the mouse and keyboard toggles flip as a
				// pair.
				run.Do("click 27");
				Assert.Equal(FlowManager.ControlTypes.mouse, GameManager.FlowManager.CurrentControlType);
				Assert.True(GameManager.GuiReference.Options.MouseToggle.isOn);
				Assert.False(GameManager.GuiReference.Options.KeyboardToggle.isOn);

				run.Do("key Escape");
				Assert.Contains("window MainMenu", run.Host.Screen());
				Assert.DoesNotContain("window Options", run.Host.Screen());
				string[] config = Config(run);
				// Music is stored as 0, not as its slider value 1. Fields 3 and 4 were not touched
				// and stay 50.
				Assert.Equal(new[] { "en", "30", "0", "50", "50" }, config[..5]);
				Assert.Equal(new[] { "False", "False", "2" }, config[6..9]);

				// After the restart the volumes, the slider, VSync and the control type all come
				// back from the file.
				run.Start();
				Assert.Equal(0.3f, GameManager.MusicMono.VolumeSound, 3);
				Assert.Equal(0f, GameManager.MusicMono.VolumeMusic);
				Assert.Equal(30f, GameManager.GuiReference.Options.VolumeSlider.value, 3);
				Assert.False(GameManager.FlowManager.VSync);
				Assert.False(GameManager.GuiReference.Options.VSyncToggle.isOn);
				Assert.Equal(FlowManager.ControlTypes.mouse, GameManager.FlowManager.CurrentControlType);
			}
		}

		[Fact]
		public void CreditsReturnToTheMainMenuByButtonAndByEscape()
		{
			using (GameRun run = new GameRun().Start())
			{
				// The credits replace the main menu. Both the button and Escape bring the menu
				// back and make it the current main window.
				run.Do("click 0 4");
				Assert.Contains("window Credits", run.Host.Screen());
				Assert.DoesNotContain("window MainMenu", run.Host.Screen());
				run.Do("click 6");
				Assert.Contains("window MainMenu", run.Host.Screen());
				Assert.DoesNotContain("window Credits", run.Host.Screen());

				run.Do("click 0 4", "key Escape");
				Assert.Contains("window MainMenu", run.Host.Screen());
				Assert.DoesNotContain("window Credits", run.Host.Screen());
				Assert.Same(GameManager.GuiReference.MainMenu, GameManager.FlowManager.CurrentMainWindow);
			}
		}

		[Fact]
		public void QuittingWritesThePlayTimeCountedOnTheStoredOne()
		{
			using (GameRun run = new GameRun())
			{
				// A stored play time of 100 in field 5, with French as the language. The 101 to
				// 102 range below allows for the time spent in the 20 frames and the quit.
				File.WriteAllText(Path.Combine(run.Data, "config.sav"), "fr_40_60_50_50_100_True_False_1_\n");
				run.Start();
				run.Do("frames 20", "key Escape");
				// Escape in the main menu asks before quitting, in the stored language.
				Assert.Contains("text Question: Veux-tu vraiment quitter le jeu ?", run.Host.Screen());
				run.Do("click 14 0");
				Assert.True(run.Host.Ended);
				string[] config = Config(run);
				Assert.Equal(new[] { "fr", "40", "60" }, config[..3]);
				// The invariant culture keeps the parse independent of the culture of the machine
				// running the test.
				float played = float.Parse(config[5], CultureInfo.InvariantCulture);
				Assert.InRange(played, 101f, 102f);
			}
		}

		[Fact]
		public void InPlayEscapeOpensOptionsWhoseLanguageRelabelsQuestsAndNewspaperAndClosingResumesPlay()
		{
			using (GameRun run = new GameRun().NewGame())
			{
				// A quest and a newspaper are created first so that the language switch has texts
				// to relabel.
				GameManager.BattleManager.QuestSystem.Setup();
				GameManager.GuiReference.Mailbox.NewNewspaper();
				string quest = GameManager.GuiReference.BattleUI.Quest1.text;
				string id = GameManager.GuiReference.Mailbox.NewspaperID;
				string paper = GameManager.GuiReference.Mailbox.NewspaperText.text;

				// During play, Escape opens the options and pauses the game.
				run.Do("key Escape");
				Assert.Contains("window Options", run.Host.Screen());
				Assert.Equal(GameManager.GameState.Pause, GameManager.CurrentGameState);
				run.Do("click 5 1");
				Assert.NotEqual(quest, GameManager.GuiReference.BattleUI.Quest1.text);
				// The newspaper text is rebuilt from the table by its id in the new language.
				Assert.Equal(GoogleDocRetriever.GetNewsPapers()[id].GetText1(), GameManager.GuiReference.Mailbox.NewspaperText.text);
				Assert.NotEqual(paper, GameManager.GuiReference.Mailbox.NewspaperText.text);
				Assert.True(GameManager.GuiReference.Options.FlagGerman.activeInHierarchy);

				run.Do("click 5 0");
				Assert.DoesNotContain("window Options", run.Host.Screen());
				Assert.Contains("window BattleUI", run.Host.Screen());
				Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
				Assert.Equal("de", Config(run)[0]);

				// The first Escape opens the options and the second closes them again, so play
				// resumes.
				run.Do("key Escape", "key Escape");
				Assert.DoesNotContain("window Options", run.Host.Screen());
				Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
			}
		}

		[Fact]
		public void ControlTypeDecidesMouseDragWalkingAndTheCursorInPlay()
		{
			using (GameRun run = new GameRun().NewGame())
			{
				// With the default control type the cursor is hidden and a drag does not move the
				// player.
				Transform player = GameManager.BattleManager.PlayerCharacter.Model.transform;
				Vector3 start = player.position;
				Assert.Same(GameManager.GuiReference.CursorHidden, Cursor.current);
				run.Do("drag 960 540 1300 540 20");
				Assert.Equal(start.x, player.position.x, 3);

				// Mouse control: holding button 0 walks towards the pointer, here to the right, and the camera follows.
				run.Do("key Escape", "click 27", "key Escape");
				Assert.Same(GameManager.GuiReference.CursorMain, Cursor.current);
				run.Do("drag 960 540 1300 540 20");
				// The player has moved more than one unit right, z stays within 0.3 of the start,
				// and the camera's x follows the player.
				Assert.True(player.position.x > start.x + 1f);
				Assert.InRange(player.position.z, start.z - 0.3f, start.z + 0.3f);
				Assert.Equal(GameManager.DirectionExtended.East, GameManager.BattleManager.PlayerCharacter.FaceDirection);
				Assert.Equal(player.position.x, GameManager.GuiReference.MainCamera.transform.position.x, 3);

				// Option 28 switches to the other control type, hides the cursor and writes 1 to
				// field 8.
				run.Do("key Escape", "click 28", "key Escape");
				Assert.Same(GameManager.GuiReference.CursorHidden, Cursor.current);
				Assert.Equal("1", Config(run)[8]);
			}
		}

		[Fact]
		public void QuitToTheMainMenuFromPlaySavesBothFilesAndShowsTheMenu()
		{
			using (GameRun run = new GameRun().NewGame())
			{
				// Both files are deleted, so finding them afterwards shows that quitting wrote
				// them.
				string farm = run.Data + GameManager.FlowManager.CurrentSaveGame.FolderName + "map.sav";
				File.Delete(Path.Combine(run.Data, "Savegame.sav"));
				File.Delete(farm);

				run.Do("key Escape", "click 5 4");
				Assert.Contains("window MainMenu", run.Host.Screen());
				Assert.DoesNotContain("window BattleUI", run.Host.Screen());
				Assert.DoesNotContain("window Options", run.Host.Screen());
				Assert.Equal(GameManager.GameScene.Menu, GameManager.CurrentGameScene);
				Assert.Same(GameManager.GuiReference.CursorMain, Cursor.current);
				Assert.StartsWith("Anna,", run.File("Savegame.sav").Split('\n')[1]);
				Assert.True(File.Exists(farm));

				// The options belong to the menu again, where their main-menu button only closes them.
				run.Do("click 0 3", "click 5 4");
				Assert.Contains("window MainMenu", run.Host.Screen());
			}
		}
	}
}
