/*
 * Runs the game's one-time startup on the first frame. It makes the main menu the current window,
 * publishes the save-format version strings, loads or creates the settings file, loads the save
 * slots, starts music and the name lists, and then removes itself. Settings live in config.sav
 * under the file manager's game path as one underscore-separated line whose fields set language,
 * volumes, played time, VSync and control type. Save slots live in Savegame.sav as a version line
 * followed by up to three comma-separated slot lines, each parsed into a SaveGame in the flow
 * manager's three-entry array. Older or unknown save versions are parsed with defaults for the
 * fields they lack, and the file manager is then asked to rewrite the file.
 */
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Selnotor.Harvest.Game
{
	/// <summary>
	/// A MonoBehaviour whose only per-frame work is the guarded startup in Update; the two public
	/// load methods can also be called on their own, and each rebuilds its state from disk.
	/// </summary>
	public class StartGameSetup : MonoBehaviour
	{
		//current save version
		[HideInInspector]
		public string SaveGameVersion;
		/// <summary>
		/// Set to "1" in Update and copied to the GUI reference; nothing in this class reads it
		/// back.
		/// </summary>
		[HideInInspector]
		public string SaveGameMapVersion;
		/// <summary>
		/// Guards Update so the startup body runs a single time.
		/// </summary>
		private bool init = false;

		/// <summary>
		/// Unity calls this every frame, but the work happens on the first call only, and the
		/// component destroys itself at the end of that call.
		/// </summary>
		private void Update()
		{
			if (!init)
			{
				// The main menu becomes the current window before any file is read.
				GameManager.FlowManager.CurrentMainWindow = GameManager.GuiReference.MainMenu;

				string GamePath = GameManager.FileManager.GamePath;

				// These values must reach GuiReference before SetupSavegameFile runs, because that
				// method compares the save file's first line against GuiReference.SaveGameVersion,
				// not against these fields. With "4" here, only a file whose first line is exactly
				// "4" takes the current-format path.
				SaveGameVersion = "4";
				SaveGameMapVersion = "1";
				GameManager.GuiReference.SaveGameVersion = SaveGameVersion;
				GameManager.GuiReference.SaveGameMapVersion = SaveGameMapVersion;

				// Set before the loading calls, so if one of them throws, the startup does not run
				// again on the next frame.
				init = true;

				// Logs one diagnostic line of the form widthxheight(fullscreen) - version label -
				// local time in day-month-year hour:minute:second order.
				Debug.Log(Screen.width + "x" + Screen.height + "(" + Screen.fullScreen.ToString() + ") - " + GameManager.GuiReference.VersionLabel.text + " - " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"));

				// Config comes first, so language, volumes and VSync are applied before the save
				// slots load and before music setup starts; false keeps an existing config.sav.
				SetupConfigFile(false);
				SetupSavegameFile();
				// Music setup runs only after the config step has set both volumes.
				GameManager.MusicMono.SetupGame();

				GoogleDocRetriever.SetupNames_Male();
				GoogleDocRetriever.SetupNames_Female();
				// Destroy on a component takes effect after the current frame, so this Update
				// returns normally and is not called again afterwards.
				Destroy(this);
			}
		}

		/// <summary>
		/// Writes a default settings line when forceFresh is set or config.sav is missing;
		/// otherwise it reads the existing line and applies its values. If reading or parsing
		/// throws, the error is logged and this method calls itself with forceFresh true, which
		/// overwrites the file with defaults. The default branch parses nothing, so the recursion
		/// goes one level deep.
		/// </summary>
		public void SetupConfigFile(bool forceFresh)
		{
			string GamePath = GameManager.FileManager.GamePath;

			if (forceFresh || !File.Exists(GamePath + "/config.sav"))
			{
				// CreateText truncates any existing file, which is how forceFresh replaces a
				// damaged config.
				StreamWriter sw = File.CreateText(GamePath + "/config.sav");
				// Keyboard matches the control code 1 written into field 8 below.
				GameManager.FlowManager.CurrentControlType = FlowManager.ControlTypes.keyboard;

				string currentSystemLanguageShort;
				// Only German, English, Russian and French map to their own code; every other
				// system language is stored and applied as English.
				switch (Application.systemLanguage)
				{
					case SystemLanguage.German:
						currentSystemLanguageShort = "de";
						SetLanguage(Languages.German);
						break;
					case SystemLanguage.English:
						currentSystemLanguageShort = "en";
						SetLanguage(Languages.English);
						break;
					case SystemLanguage.Russian:
						currentSystemLanguageShort = "ru";
						SetLanguage(Languages.Russian);
						break;
					case SystemLanguage.French:
						currentSystemLanguageShort = "fr";
						SetLanguage(Languages.French);
						break;
					default:
						currentSystemLanguageShort = "en";
						SetLanguage(Languages.English);
						break;
				}

				// Field layout by index after Split('_'): 0 language, 1 and 2 the volumes read
				// back as sound and music, 3 and 4 further 50s, 5 played time, 6 VSync, 7 a false
				// flag, 8 control code. For an English system this gives
				// en_50_50_50_50_0_True_False_1_, since bool concatenation writes True and False.
				// The trailing underscore makes Split return a tenth, empty field.
				string newConfigFile = currentSystemLanguageShort + "_" + 50 + "_" + 50 + "_" + 50 + "_" + 50 + "_" + 0 + "_" + true + "_" + false + "_" + 1 + "_";

				// Applies the same 50 values just written, so the running game matches the new
				// file without reading it back.
				GameManager.MusicMono.SetVolume("Music", 50);
				GameManager.MusicMono.SetVolume("Sound", 50);

				// The toggle is set separately so the options screen shows the VSync state the
				// file records.
				GameManager.FlowManager.SetVSync(true);
				GameManager.GuiReference.Options.VSyncToggle.isOn = true;

				sw.WriteLine(newConfigFile);

				sw.Close();
			}
			else
			{
				// Only the first line is used. Any exception inside the try, whether from a
				// missing field, a number that does not parse or an empty file, lands in the
				// catch.
				StreamReader sr = new StreamReader(GamePath + "/config.sav");
				try
				{
					string configLine = sr.ReadLine();
					// An empty file makes ReadLine return null, so this Split throws and the file
					// is recreated through the catch.
					string[] configValues = configLine.Split('_');

					// Unknown codes fall back to English instead of throwing, so a bad field 0
					// alone does not reset the file.
					switch (configValues[0])
					{
						case "de":
							SetLanguage(Languages.German);
							break;
						case "en":
							SetLanguage(Languages.English);
							break;
						case "ru":
							SetLanguage(Languages.Russian);
							break;
						case "fr":
							SetLanguage(Languages.French);
							break;
						default:
							SetLanguage(Languages.English);
							break;
					}

					// Field 1 feeds the sound volume and field 2 the music volume; fields 3 and 4
					// are not read.
					float volume = float.Parse(configValues[1]);
					GameManager.MusicMono.SetVolume("Sound", volume);

					volume = float.Parse(configValues[2]);
					GameManager.MusicMono.SetVolume("Music", volume);

					// Field 5 is the played time, reusing the volume variable. Values above one
					// billion are clamped, so 2500000000 is stored in GameTimePlayed as
					// 1000000000; smaller values pass through unchanged.
					volume = float.Parse(configValues[5]);
					if (volume > 1000000000)
					{
						volume = 1000000000;
					}
					GameManager.FlowManager.GameTimePlayed = volume;

					// Count() > 6 means index 6 exists. A six-field line such as en_50_50_50_50_0
					// turns VSync on here instead of throwing.
					if (configValues.Count() > 6)
					{
						// Convert.ToBoolean accepts True or False in any letter case; any other
						// text throws and sends the file to the catch.
						GameManager.FlowManager.SetVSync(Convert.ToBoolean(configValues[6]));
						// The toggle copies FlowManager.VSync after SetVSync, so it shows whatever
						// SetVSync stored.
						GameManager.GuiReference.Options.VSyncToggle.isOn = GameManager.FlowManager.VSync;
					}
					else
					{
						GameManager.FlowManager.SetVSync(true);
						GameManager.GuiReference.Options.VSyncToggle.isOn = true;
					}

					// Count() > 8 means index 8 exists. Codes 1, 2 and 3 select keyboard, mouse
					// and controller; any other text leaves the current control type as it was. A
					// line too short to hold field 8 resets the control type to keyboard.
					if (configValues.Count() > 8)
					{
						if (configValues[8].Equals("1"))
						{
							GameManager.FlowManager.CurrentControlType = FlowManager.ControlTypes.keyboard;
						}
						else if (configValues[8].Equals("2"))
						{
							GameManager.FlowManager.CurrentControlType = FlowManager.ControlTypes.mouse;
						}
						else if (configValues[8].Equals("3"))
						{
							GameManager.FlowManager.CurrentControlType = FlowManager.ControlTypes.controller;
						}
					}
					else
					{
						GameManager.FlowManager.CurrentControlType = FlowManager.ControlTypes.keyboard;
					}

					// On success the reader is closed here; the catch closes it on its own path.
					sr.Close();
				}
				catch (Exception ex)
				{
					Debug.LogError("\n error load config(create a new one!): " + ex);
					// The reader must be closed before the recursive call, so config.sav is no
					// longer held open when CreateText overwrites it.
					sr.Close();

					SetupConfigFile(true);
				}
			}

			// Runs at the end of every call, so after a recovery it runs twice: once inside the
			// recursive call and once here.
			GameManager.MusicMono.SetCorrectSlider();
		}

		/// <summary>
		/// Clears and reloads the three save slots from Savegame.sav. The first line selects a
		/// parser by version. The current version reads every field. Older or unknown versions
		/// supply defaults for trailing fields and then have the file rewritten. Any exception is
		/// logged and loading stops, with earlier slots kept.
		/// </summary>
		public void SetupSavegameFile()
		{
			string GamePath = GameManager.FileManager.GamePath;
			// A new array on each call drops any slots loaded before. A slot stays null when the
			// file is missing, when its line is short, or when loading stops before reaching it.
			GameManager.FlowManager.SaveGames = new SaveGame[3];

			if (!File.Exists(GamePath + "/Savegame.sav"))
			{
				// No save file means three empty slots, and no file is created here.
				return;
			}
			else
			{
				// Declared outside the try so the catch can close it; it is still null if the
				// constructor throws, hence sr?.Close() there.
				StreamReader sr = null;
				try
				{
					sr = new StreamReader(GamePath + "/Savegame.sav");

					string savegameLine = sr.ReadLine();
					string[] savegameValues;
					// Set only on the older-version path, where it decides whether the file is
					// rewritten after loading.
					bool isOld = false;

					// Compared with the published GuiReference value, which Update sets to "4". An
					// empty file gives a null line here, which throws into the catch.
					if (savegameLine.Equals(GameManager.GuiReference.SaveGameVersion))
					{
						Debug.Log("aktuelle sgameversion!");

						savegameLine = sr.ReadLine();
						// Slot lines map to slots by position: the first line after the version
						// goes to slot 0, the next to slot 1, and the third to slot 2.
						int saveSlotCounter = 0;

						while (savegameLine != null)
						{
							// Stops after slot 2, so lines beyond the third are ignored.
							if (saveSlotCounter > 2)
							{
								break;
							}

							savegameValues = savegameLine.Split(',');

							// A line with fewer than four comma fields, such as a blank line,
							// leaves its slot null but still uses up that slot position. Any
							// longer line must reach index 70 on this path, or the indexing throws
							// and loading stops.
							if (savegameValues.Count() < 4)
							{
								savegameLine = sr.ReadLine();
								saveSlotCounter++;
								continue;
							}

							// Current-format mapping: fields 0 to 64 go into Setup with the
							// conversions shown, 65 holds newspapers, 66 items and 67 quests, and
							// 68 to 70 become the last three Setup arguments.
							GameManager.FlowManager.SaveGames[saveSlotCounter] = new SaveGame();
							GameManager.FlowManager.SaveGames[saveSlotCounter].Setup(savegameValues[0], savegameValues[1], savegameValues[2], savegameValues[3], Convert.ToBoolean(savegameValues[4]),
								Convert.ToInt32(savegameValues[5]), Convert.ToInt32(savegameValues[6]), Convert.ToInt32(savegameValues[7]), Convert.ToInt32(savegameValues[8]), Convert.ToInt32(savegameValues[9]),
								Convert.ToBoolean(savegameValues[10]), Convert.ToBoolean(savegameValues[11]), Convert.ToBoolean(savegameValues[12]), Convert.ToBoolean(savegameValues[13]), Convert.ToBoolean(savegameValues[14]),
								Convert.ToBoolean(savegameValues[15]), Convert.ToBoolean(savegameValues[16]), Convert.ToBoolean(savegameValues[17]), Convert.ToBoolean(savegameValues[18]), Convert.ToBoolean(savegameValues[19]),
								Convert.ToBoolean(savegameValues[20]), Convert.ToBoolean(savegameValues[21]), Convert.ToBoolean(savegameValues[22]), Convert.ToBoolean(savegameValues[23]), Convert.ToBoolean(savegameValues[24]),
								Convert.ToBoolean(savegameValues[25]), Convert.ToBoolean(savegameValues[26]), Convert.ToBoolean(savegameValues[27]), Convert.ToBoolean(savegameValues[28]), Convert.ToInt32(savegameValues[29]),
								Convert.ToBoolean(savegameValues[30]), Convert.ToBoolean(savegameValues[31]), Convert.ToBoolean(savegameValues[32]), Convert.ToBoolean(savegameValues[33]), Convert.ToBoolean(savegameValues[34]),
								Convert.ToBoolean(savegameValues[35]), Convert.ToBoolean(savegameValues[36]), Convert.ToBoolean(savegameValues[37]), savegameValues[38], savegameValues[39],
								savegameValues[40], float.Parse(savegameValues[41]), float.Parse(savegameValues[42]), Convert.ToInt32(savegameValues[43]), Convert.ToInt32(savegameValues[44]), Convert.ToInt32(savegameValues[45]), Convert.ToInt32(savegameValues[46]),
								Convert.ToInt32(savegameValues[47]), Convert.ToBoolean(savegameValues[48]), Convert.ToInt32(savegameValues[49]), Convert.ToInt32(savegameValues[50]), Convert.ToInt32(savegameValues[51]), Convert.ToInt32(savegameValues[52]), Convert.ToInt32(savegameValues[53]),
								Convert.ToInt32(savegameValues[54]), Convert.ToInt32(savegameValues[55]), Convert.ToInt32(savegameValues[56]), Convert.ToInt32(savegameValues[57]), Convert.ToInt32(savegameValues[58]), Convert.ToInt32(savegameValues[59]),
								Convert.ToInt32(savegameValues[60]), savegameValues[61], Convert.ToInt32(savegameValues[62]), Convert.ToInt32(savegameValues[63]), float.Parse(savegameValues[64]), savegameValues[68], Convert.ToBoolean(savegameValues[69]), float.Parse(savegameValues[70]));

							// A semicolon list of newspaper entries. Empty entries and a single
							// space are skipped, so a trailing semicolon adds nothing.
							string[] newspaperSplit = savegameValues[65].Split(';');
							foreach (string s in newspaperSplit)
							{
								if (!s.Equals(string.Empty) && !s.Equals(" "))
								{
									GameManager.FlowManager.SaveGames[saveSlotCounter].NewspaperRead.Add(s);
								}
							}

							string[] savegameItems = savegameValues[66].Split(';');
							// Exactly three item entries are read, so field 66 must have at least
							// three semicolon parts. Each part is either the word empty or
							// Type_count; for example, a part naming an ItemTypes member with
							// count 2 calls GainItemStartUp with a new Item of that type and 2.
							// Type names match case-insensitively.
							for (int i = 0; i < 3; i++)
							{
								string[] savegameItemSplit = savegameItems[i].Split('_');

								if (savegameItemSplit[0].Equals("empty"))
								{
									continue;
								}

								GameManager.FlowManager.SaveGames[saveSlotCounter].GainItemStartUp(new Item((Item.ItemTypes)System.Enum.Parse(typeof(Item.ItemTypes), savegameItemSplit[0], true)), Convert.ToInt32(savegameItemSplit[1]));
							}

							// Each quest entry is Type_number, with the type matched
							// case-insensitively against QuestTypes. Blank entries are split but
							// not used.
							string[] savegameQuests = savegameValues[67].Split(';');
							foreach (string s in savegameQuests)
							{
								string[] savegameQuestSplit = s.Split('_');
								if (!s.Equals(string.Empty) && !s.Equals(" "))
								{
									Quest q = new Quest((QuestSystem.QuestTypes)System.Enum.Parse(typeof(QuestSystem.QuestTypes), savegameQuestSplit[0], true), Convert.ToInt32(savegameQuestSplit[1]));
									GameManager.FlowManager.SaveGames[saveSlotCounter].Quests.Add(q);
								}
							}

							// Advancing the line and the slot together keeps one line per slot.
							savegameLine = sr.ReadLine();
							saveSlotCounter++;
						}//while
					}//if sgv ok
					else
					{
						Debug.Log("nicht aktuelle sgameversion: " + savegameLine);
						isOld = true;
						// Section order in a C# switch does not matter, so the default section
						// listed first runs only when the version line is none of 1, 2 or 3, for
						// example an empty line or any other number.
						switch (savegameLine)
						{
							default:
								Debug.Log("damaged savegame file, most likely tempered by user or playing older version than before");
								savegameLine = sr.ReadLine();
								// Switch sections share one scope, so this declaration also serves
								// the cases below, which only reassign it.
								int saveSlotCounter = 0;
								while (savegameLine != null)
								{
									if (saveSlotCounter > 2)
									{
										break;
									}

									savegameValues = savegameLine.Split(',');

									if (savegameValues.Count() < 4)
									{
										savegameLine = sr.ReadLine();
										saveSlotCounter++;
										continue;
									}

									GameManager.FlowManager.SaveGames[saveSlotCounter] = new SaveGame();
									// Same layout as the current format, except that the last
									// Setup argument is fixed at 1 instead of read from field 70.
									// Lines on this path therefore need fields up to index 69.
									GameManager.FlowManager.SaveGames[saveSlotCounter].Setup(savegameValues[0], savegameValues[1], savegameValues[2], savegameValues[3], Convert.ToBoolean(savegameValues[4]),
										Convert.ToInt32(savegameValues[5]), Convert.ToInt32(savegameValues[6]), Convert.ToInt32(savegameValues[7]), Convert.ToInt32(savegameValues[8]), Convert.ToInt32(savegameValues[9]),
										Convert.ToBoolean(savegameValues[10]), Convert.ToBoolean(savegameValues[11]), Convert.ToBoolean(savegameValues[12]), Convert.ToBoolean(savegameValues[13]), Convert.ToBoolean(savegameValues[14]),
										Convert.ToBoolean(savegameValues[15]), Convert.ToBoolean(savegameValues[16]), Convert.ToBoolean(savegameValues[17]), Convert.ToBoolean(savegameValues[18]), Convert.ToBoolean(savegameValues[19]),
										Convert.ToBoolean(savegameValues[20]), Convert.ToBoolean(savegameValues[21]), Convert.ToBoolean(savegameValues[22]), Convert.ToBoolean(savegameValues[23]), Convert.ToBoolean(savegameValues[24]),
										Convert.ToBoolean(savegameValues[25]), Convert.ToBoolean(savegameValues[26]), Convert.ToBoolean(savegameValues[27]), Convert.ToBoolean(savegameValues[28]), Convert.ToInt32(savegameValues[29]),
										Convert.ToBoolean(savegameValues[30]), Convert.ToBoolean(savegameValues[31]), Convert.ToBoolean(savegameValues[32]), Convert.ToBoolean(savegameValues[33]), Convert.ToBoolean(savegameValues[34]),
										Convert.ToBoolean(savegameValues[35]), Convert.ToBoolean(savegameValues[36]), Convert.ToBoolean(savegameValues[37]), savegameValues[38], savegameValues[39],
										savegameValues[40], float.Parse(savegameValues[41]), float.Parse(savegameValues[42]), Convert.ToInt32(savegameValues[43]), Convert.ToInt32(savegameValues[44]), Convert.ToInt32(savegameValues[45]), Convert.ToInt32(savegameValues[46]),
										Convert.ToInt32(savegameValues[47]), Convert.ToBoolean(savegameValues[48]), Convert.ToInt32(savegameValues[49]), Convert.ToInt32(savegameValues[50]), Convert.ToInt32(savegameValues[51]), Convert.ToInt32(savegameValues[52]), Convert.ToInt32(savegameValues[53]),
										Convert.ToInt32(savegameValues[54]), Convert.ToInt32(savegameValues[55]), Convert.ToInt32(savegameValues[56]), Convert.ToInt32(savegameValues[57]), Convert.ToInt32(savegameValues[58]), Convert.ToInt32(savegameValues[59]),
										Convert.ToInt32(savegameValues[60]), savegameValues[61], Convert.ToInt32(savegameValues[62]), Convert.ToInt32(savegameValues[63]), float.Parse(savegameValues[64]), savegameValues[68], Convert.ToBoolean(savegameValues[69]), 1);

									string[] newspaperSplit = savegameValues[65].Split(';');
									foreach (string s in newspaperSplit)
									{
										if (!s.Equals(string.Empty) && !s.Equals(" "))
										{
											GameManager.FlowManager.SaveGames[saveSlotCounter].NewspaperRead.Add(s);
										}
									}

									string[] savegameItems = savegameValues[66].Split(';');
									for (int i = 0; i < 3; i++)
									{
										string[] savegameItemSplit = savegameItems[i].Split('_');

										if (savegameItemSplit[0].Equals("empty"))
										{
											continue;
										}

										GameManager.FlowManager.SaveGames[saveSlotCounter].GainItemStartUp(new Item((Item.ItemTypes)System.Enum.Parse(typeof(Item.ItemTypes), savegameItemSplit[0], true)), Convert.ToInt32(savegameItemSplit[1]));
									}

									string[] savegameQuests = savegameValues[67].Split(';');
									foreach (string s in savegameQuests)
									{
										string[] savegameQuestSplit = s.Split('_');
										if (!s.Equals(string.Empty) && !s.Equals(" "))
										{
											Quest q = new Quest((QuestSystem.QuestTypes)System.Enum.Parse(typeof(QuestSystem.QuestTypes), savegameQuestSplit[0], true), Convert.ToInt32(savegameQuestSplit[1]));
											GameManager.FlowManager.SaveGames[saveSlotCounter].Quests.Add(q);
										}
									}

									savegameLine = sr.ReadLine();
									saveSlotCounter++;
								}//while
								break;
							// Version 1 lines are read up to field 67; the last three Setup
							// arguments take the defaults "new", false and 1.
							case "1":
								savegameLine = sr.ReadLine();
								saveSlotCounter = 0;

								while (savegameLine != null)
								{
									if (saveSlotCounter > 2)
									{
										break;
									}

									savegameValues = savegameLine.Split(',');

									if (savegameValues.Count() < 4)
									{
										savegameLine = sr.ReadLine();
										saveSlotCounter++;
										continue;
									}

									GameManager.FlowManager.SaveGames[saveSlotCounter] = new SaveGame();
									GameManager.FlowManager.SaveGames[saveSlotCounter].Setup(savegameValues[0], savegameValues[1], savegameValues[2], savegameValues[3], Convert.ToBoolean(savegameValues[4]),
										Convert.ToInt32(savegameValues[5]), Convert.ToInt32(savegameValues[6]), Convert.ToInt32(savegameValues[7]), Convert.ToInt32(savegameValues[8]), Convert.ToInt32(savegameValues[9]),
										Convert.ToBoolean(savegameValues[10]), Convert.ToBoolean(savegameValues[11]), Convert.ToBoolean(savegameValues[12]), Convert.ToBoolean(savegameValues[13]), Convert.ToBoolean(savegameValues[14]),
										Convert.ToBoolean(savegameValues[15]), Convert.ToBoolean(savegameValues[16]), Convert.ToBoolean(savegameValues[17]), Convert.ToBoolean(savegameValues[18]), Convert.ToBoolean(savegameValues[19]),
										Convert.ToBoolean(savegameValues[20]), Convert.ToBoolean(savegameValues[21]), Convert.ToBoolean(savegameValues[22]), Convert.ToBoolean(savegameValues[23]), Convert.ToBoolean(savegameValues[24]),
										Convert.ToBoolean(savegameValues[25]), Convert.ToBoolean(savegameValues[26]), Convert.ToBoolean(savegameValues[27]), Convert.ToBoolean(savegameValues[28]), Convert.ToInt32(savegameValues[29]),
										Convert.ToBoolean(savegameValues[30]), Convert.ToBoolean(savegameValues[31]), Convert.ToBoolean(savegameValues[32]), Convert.ToBoolean(savegameValues[33]), Convert.ToBoolean(savegameValues[34]),
										Convert.ToBoolean(savegameValues[35]), Convert.ToBoolean(savegameValues[36]), Convert.ToBoolean(savegameValues[37]), savegameValues[38], savegameValues[39],
										savegameValues[40], float.Parse(savegameValues[41]), float.Parse(savegameValues[42]), Convert.ToInt32(savegameValues[43]), Convert.ToInt32(savegameValues[44]), Convert.ToInt32(savegameValues[45]), Convert.ToInt32(savegameValues[46]),
										Convert.ToInt32(savegameValues[47]), Convert.ToBoolean(savegameValues[48]), Convert.ToInt32(savegameValues[49]), Convert.ToInt32(savegameValues[50]), Convert.ToInt32(savegameValues[51]), Convert.ToInt32(savegameValues[52]), Convert.ToInt32(savegameValues[53]),
										Convert.ToInt32(savegameValues[54]), Convert.ToInt32(savegameValues[55]), Convert.ToInt32(savegameValues[56]), Convert.ToInt32(savegameValues[57]), Convert.ToInt32(savegameValues[58]), Convert.ToInt32(savegameValues[59]),
										Convert.ToInt32(savegameValues[60]), savegameValues[61], Convert.ToInt32(savegameValues[62]), Convert.ToInt32(savegameValues[63]), float.Parse(savegameValues[64]), "new", false, 1);

									string[] newspaperSplit = savegameValues[65].Split(';');
									foreach (string s in newspaperSplit)
									{
										if (!s.Equals(string.Empty) && !s.Equals(" "))
										{
											GameManager.FlowManager.SaveGames[saveSlotCounter].NewspaperRead.Add(s);
										}
									}

									string[] savegameItems = savegameValues[66].Split(';');
									for (int i = 0; i < 3; i++)
									{
										string[] savegameItemSplit = savegameItems[i].Split('_');

										if (savegameItemSplit[0].Equals("empty"))
										{
											continue;
										}

										GameManager.FlowManager.SaveGames[saveSlotCounter].GainItemStartUp(new Item((Item.ItemTypes)System.Enum.Parse(typeof(Item.ItemTypes), savegameItemSplit[0], true)), Convert.ToInt32(savegameItemSplit[1]));
									}

									string[] savegameQuests = savegameValues[67].Split(';');
									foreach (string s in savegameQuests)
									{
										string[] savegameQuestSplit = s.Split('_');
										if (!s.Equals(string.Empty) && !s.Equals(" "))
										{
											Quest q = new Quest((QuestSystem.QuestTypes)System.Enum.Parse(typeof(QuestSystem.QuestTypes), savegameQuestSplit[0], true), Convert.ToInt32(savegameQuestSplit[1]));
											GameManager.FlowManager.SaveGames[saveSlotCounter].Quests.Add(q);
										}
									}

									savegameLine = sr.ReadLine();
									saveSlotCounter++;
								}//while
								break;
							// Version 2 lines are read exactly like version 1 lines.
							case "2":
								savegameLine = sr.ReadLine();
								saveSlotCounter = 0;
								while (savegameLine != null)
								{
									if (saveSlotCounter > 2)
									{
										break;
									}

									savegameValues = savegameLine.Split(',');

									if (savegameValues.Count() < 4)
									{
										savegameLine = sr.ReadLine();
										saveSlotCounter++;
										continue;
									}

									GameManager.FlowManager.SaveGames[saveSlotCounter] = new SaveGame();
									GameManager.FlowManager.SaveGames[saveSlotCounter].Setup(savegameValues[0], savegameValues[1], savegameValues[2], savegameValues[3], Convert.ToBoolean(savegameValues[4]),
										Convert.ToInt32(savegameValues[5]), Convert.ToInt32(savegameValues[6]), Convert.ToInt32(savegameValues[7]), Convert.ToInt32(savegameValues[8]), Convert.ToInt32(savegameValues[9]),
										Convert.ToBoolean(savegameValues[10]), Convert.ToBoolean(savegameValues[11]), Convert.ToBoolean(savegameValues[12]), Convert.ToBoolean(savegameValues[13]), Convert.ToBoolean(savegameValues[14]),
										Convert.ToBoolean(savegameValues[15]), Convert.ToBoolean(savegameValues[16]), Convert.ToBoolean(savegameValues[17]), Convert.ToBoolean(savegameValues[18]), Convert.ToBoolean(savegameValues[19]),
										Convert.ToBoolean(savegameValues[20]), Convert.ToBoolean(savegameValues[21]), Convert.ToBoolean(savegameValues[22]), Convert.ToBoolean(savegameValues[23]), Convert.ToBoolean(savegameValues[24]),
										Convert.ToBoolean(savegameValues[25]), Convert.ToBoolean(savegameValues[26]), Convert.ToBoolean(savegameValues[27]), Convert.ToBoolean(savegameValues[28]), Convert.ToInt32(savegameValues[29]),
										Convert.ToBoolean(savegameValues[30]), Convert.ToBoolean(savegameValues[31]), Convert.ToBoolean(savegameValues[32]), Convert.ToBoolean(savegameValues[33]), Convert.ToBoolean(savegameValues[34]),
										Convert.ToBoolean(savegameValues[35]), Convert.ToBoolean(savegameValues[36]), Convert.ToBoolean(savegameValues[37]), savegameValues[38], savegameValues[39],
										savegameValues[40], float.Parse(savegameValues[41]), float.Parse(savegameValues[42]), Convert.ToInt32(savegameValues[43]), Convert.ToInt32(savegameValues[44]), Convert.ToInt32(savegameValues[45]), Convert.ToInt32(savegameValues[46]),
										Convert.ToInt32(savegameValues[47]), Convert.ToBoolean(savegameValues[48]), Convert.ToInt32(savegameValues[49]), Convert.ToInt32(savegameValues[50]), Convert.ToInt32(savegameValues[51]), Convert.ToInt32(savegameValues[52]), Convert.ToInt32(savegameValues[53]),
										Convert.ToInt32(savegameValues[54]), Convert.ToInt32(savegameValues[55]), Convert.ToInt32(savegameValues[56]), Convert.ToInt32(savegameValues[57]), Convert.ToInt32(savegameValues[58]), Convert.ToInt32(savegameValues[59]),
										Convert.ToInt32(savegameValues[60]), savegameValues[61], Convert.ToInt32(savegameValues[62]), Convert.ToInt32(savegameValues[63]), float.Parse(savegameValues[64]), "new", false, 1);

									string[] newspaperSplit = savegameValues[65].Split(';');
									foreach (string s in newspaperSplit)
									{
										if (!s.Equals(string.Empty) && !s.Equals(" "))
										{
											GameManager.FlowManager.SaveGames[saveSlotCounter].NewspaperRead.Add(s);
										}
									}

									string[] savegameItems = savegameValues[66].Split(';');
									for (int i = 0; i < 3; i++)
									{
										string[] savegameItemSplit = savegameItems[i].Split('_');

										if (savegameItemSplit[0].Equals("empty"))
										{
											continue;
										}

										GameManager.FlowManager.SaveGames[saveSlotCounter].GainItemStartUp(new Item((Item.ItemTypes)System.Enum.Parse(typeof(Item.ItemTypes), savegameItemSplit[0], true)), Convert.ToInt32(savegameItemSplit[1]));
									}

									string[] savegameQuests = savegameValues[67].Split(';');
									foreach (string s in savegameQuests)
									{
										string[] savegameQuestSplit = s.Split('_');
										if (!s.Equals(string.Empty) && !s.Equals(" "))
										{
											Quest q = new Quest((QuestSystem.QuestTypes)System.Enum.Parse(typeof(QuestSystem.QuestTypes), savegameQuestSplit[0], true), Convert.ToInt32(savegameQuestSplit[1]));
											GameManager.FlowManager.SaveGames[saveSlotCounter].Quests.Add(q);
										}
									}

									savegameLine = sr.ReadLine();
									saveSlotCounter++;
								}//while
								break;
							// Version 3 reads fields 68 and 69 like the current format but fixes
							// the last argument at 1, so its lines need fields up to index 69.
							case "3":
								savegameLine = sr.ReadLine();
								saveSlotCounter = 0;
								while (savegameLine != null)
								{
									if (saveSlotCounter > 2)
									{
										break;
									}

									savegameValues = savegameLine.Split(',');

									if (savegameValues.Count() < 4)
									{
										savegameLine = sr.ReadLine();
										saveSlotCounter++;
										continue;
									}

									GameManager.FlowManager.SaveGames[saveSlotCounter] = new SaveGame();
									GameManager.FlowManager.SaveGames[saveSlotCounter].Setup(savegameValues[0], savegameValues[1], savegameValues[2], savegameValues[3], Convert.ToBoolean(savegameValues[4]),
										Convert.ToInt32(savegameValues[5]), Convert.ToInt32(savegameValues[6]), Convert.ToInt32(savegameValues[7]), Convert.ToInt32(savegameValues[8]), Convert.ToInt32(savegameValues[9]),
										Convert.ToBoolean(savegameValues[10]), Convert.ToBoolean(savegameValues[11]), Convert.ToBoolean(savegameValues[12]), Convert.ToBoolean(savegameValues[13]), Convert.ToBoolean(savegameValues[14]),
										Convert.ToBoolean(savegameValues[15]), Convert.ToBoolean(savegameValues[16]), Convert.ToBoolean(savegameValues[17]), Convert.ToBoolean(savegameValues[18]), Convert.ToBoolean(savegameValues[19]),
										Convert.ToBoolean(savegameValues[20]), Convert.ToBoolean(savegameValues[21]), Convert.ToBoolean(savegameValues[22]), Convert.ToBoolean(savegameValues[23]), Convert.ToBoolean(savegameValues[24]),
										Convert.ToBoolean(savegameValues[25]), Convert.ToBoolean(savegameValues[26]), Convert.ToBoolean(savegameValues[27]), Convert.ToBoolean(savegameValues[28]), Convert.ToInt32(savegameValues[29]),
										Convert.ToBoolean(savegameValues[30]), Convert.ToBoolean(savegameValues[31]), Convert.ToBoolean(savegameValues[32]), Convert.ToBoolean(savegameValues[33]), Convert.ToBoolean(savegameValues[34]),
										Convert.ToBoolean(savegameValues[35]), Convert.ToBoolean(savegameValues[36]), Convert.ToBoolean(savegameValues[37]), savegameValues[38], savegameValues[39],
										savegameValues[40], float.Parse(savegameValues[41]), float.Parse(savegameValues[42]), Convert.ToInt32(savegameValues[43]), Convert.ToInt32(savegameValues[44]), Convert.ToInt32(savegameValues[45]), Convert.ToInt32(savegameValues[46]),
										Convert.ToInt32(savegameValues[47]), Convert.ToBoolean(savegameValues[48]), Convert.ToInt32(savegameValues[49]), Convert.ToInt32(savegameValues[50]), Convert.ToInt32(savegameValues[51]), Convert.ToInt32(savegameValues[52]), Convert.ToInt32(savegameValues[53]),
										Convert.ToInt32(savegameValues[54]), Convert.ToInt32(savegameValues[55]), Convert.ToInt32(savegameValues[56]), Convert.ToInt32(savegameValues[57]), Convert.ToInt32(savegameValues[58]), Convert.ToInt32(savegameValues[59]),
										Convert.ToInt32(savegameValues[60]), savegameValues[61], Convert.ToInt32(savegameValues[62]), Convert.ToInt32(savegameValues[63]), float.Parse(savegameValues[64]), savegameValues[68], Convert.ToBoolean(savegameValues[69]), 1);

									string[] newspaperSplit = savegameValues[65].Split(';');
									foreach (string s in newspaperSplit)
									{
										if (!s.Equals(string.Empty) && !s.Equals(" "))
										{
											GameManager.FlowManager.SaveGames[saveSlotCounter].NewspaperRead.Add(s);
										}
									}

									string[] savegameItems = savegameValues[66].Split(';');
									for (int i = 0; i < 3; i++)
									{
										string[] savegameItemSplit = savegameItems[i].Split('_');

										if (savegameItemSplit[0].Equals("empty"))
										{
											continue;
										}

										GameManager.FlowManager.SaveGames[saveSlotCounter].GainItemStartUp(new Item((Item.ItemTypes)System.Enum.Parse(typeof(Item.ItemTypes), savegameItemSplit[0], true)), Convert.ToInt32(savegameItemSplit[1]));
									}

									string[] savegameQuests = savegameValues[67].Split(';');
									foreach (string s in savegameQuests)
									{
										string[] savegameQuestSplit = s.Split('_');
										if (!s.Equals(string.Empty) && !s.Equals(" "))
										{
											Quest q = new Quest((QuestSystem.QuestTypes)System.Enum.Parse(typeof(QuestSystem.QuestTypes), savegameQuestSplit[0], true), Convert.ToInt32(savegameQuestSplit[1]));
											GameManager.FlowManager.SaveGames[saveSlotCounter].Quests.Add(q);
										}
									}

									savegameLine = sr.ReadLine();
									saveSlotCounter++;
								}//while
								break;
						}
					}

					// Closed before UpdateSavegameFile is called, so this reader no longer holds
					// the file during that call.
					sr.Close();

					// The rewrite runs only when the version line differed from the current one
					// and loading finished without an exception.
					if (isOld)
					{
						GameManager.FileManager.UpdateSavegameFile();
					}
				}
				catch (Exception ex)
				{
					// Errors are only logged, and the file is let go. Slots filled before the
					// failure stay loaded, and the rest stay null.
					Debug.Log("exception: " + ex);
					sr?.Close();
				}
			}
		}

		/// <summary>
		/// Forwards a language to the shared retriever and then refreshes the option flags. If no
		/// retriever exists it only logs and returns, so the flags are not refreshed either.
		/// </summary>
		public void SetLanguage(Languages lang)
		{
			if (GameManager.GoogleDocRetriever == null)
			{
				Debug.Log("retriever not found");
				return;
			}

			// Each case passes the value it matched along with true, and any value outside the
			// four listed falls back to English.
			switch (lang)
			{
				case Languages.German:
					GameManager.GoogleDocRetriever.ChangeLanguage(Languages.German, true);
					break;
				case Languages.English:
					GameManager.GoogleDocRetriever.ChangeLanguage(Languages.English, true);
					break;
				case Languages.Russian:
					GameManager.GoogleDocRetriever.ChangeLanguage(Languages.Russian, true);
					break;
				case Languages.French:
					GameManager.GoogleDocRetriever.ChangeLanguage(Languages.French, true);
					break;
				default:
					GameManager.GoogleDocRetriever.ChangeLanguage(Languages.English, true);
					break;
			}

			GameManager.GuiReference.Options.UpdateFlags();
		}
	}
}
