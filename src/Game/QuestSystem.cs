/*
 * Owns the day's three quests in the save game and connects gameplay events to them. Setup builds
 * a fixed set of quests for the first four days and random ones later, then shows the quest area
 * in the font for the current language. AufgabeErfuellt takes each reported action, advances the
 * quest of that type and saves. When a quest finishes, QuestErfuellt removes it and pays a bonus
 * once the list is empty. RefreshTexts rebinds the remaining quests to the UI slots and reloads
 * their text without touching progress.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Selnotor.Harvest.Management;
using System.Linq;
using Selnotor.Harvest.General;

namespace Selnotor.Harvest.Game
{
	public class QuestSystem
	{
		public enum QuestTypes
		{
			none,
			Angeln,
			Generator,
			Melken,
			Eier,
			Trog,
			Gluecksrad,
			Shop,
			Rueben,
			Karotten,
			Kohl,
			Kuerbis,
			Tomate,
			Pralinen,
			Bewaessern,
			Ernten
		}

		public void Setup ()
		{
			// The list is replaced before any quest is built, so SetRandomQuest's duplicate check
			// only sees today's quests.
			GameManager.FlowManager.CurrentSaveGame.Quests = new List<Quest> ();
			// DaysPassed 0 to 3 gets a fixed set of quest types; any other value gets random ones.
			switch (GameManager.FlowManager.CurrentSaveGame.DaysPassed) {
			case 0:
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (1, QuestTypes.Bewaessern));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (2, QuestTypes.Trog));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (3, QuestTypes.Karotten));
				break;
			case 1:
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (1, QuestTypes.Trog));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (2, QuestTypes.Angeln));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (3, QuestTypes.Kohl));
				// Days 1 and 3 both include an Angeln quest; the hint is shown only while
				// FishingTutorial is false.
				if (!GameManager.FlowManager.CurrentSaveGame.FishingTutorial) {
					GameManager.GuiReference.BumbleCat.Show ("sad", GoogleDocRetriever.GetLocalizedText ("1780"), 5);
				}
				break;
			case 2:
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (1, QuestTypes.Shop));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (2, QuestTypes.Melken));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (3, QuestTypes.Ernten));
				break;
			case 3:
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (1, QuestTypes.Angeln));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (2, QuestTypes.Rueben));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (3, QuestTypes.Gluecksrad));
				if (!GameManager.FlowManager.CurrentSaveGame.FishingTutorial) {
					GameManager.GuiReference.BumbleCat.Show ("sad", GoogleDocRetriever.GetLocalizedText ("1780"), 5);
				}
				break;
			default:
				// Each quest is added before the next one is constructed, so the three random
				// types come out distinct.
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (1));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (2));
				GameManager.FlowManager.CurrentSaveGame.Quests.Add (new Quest (3));
				break;
			}

			GameManager.GuiReference.BattleUI.QuestArea.SetActive (true);
			CheckFont ();
		}

		public void CheckFont ()
		{
			// Russian text gets a smaller title (37 instead of 52) and smaller quest lines (30
			// instead of 38), plus its own font.
			if (GoogleDocRetriever.Instance.CurrentLanguage == Languages.Russian) {
				GameManager.GuiReference.BattleUI.QuestAreaTitle.fontSize = 37;
				GameManager.GuiReference.BattleUI.Quest1.fontSize = 30;
				GameManager.GuiReference.BattleUI.Quest2.fontSize = 30;
				GameManager.GuiReference.BattleUI.Quest3.fontSize = 30;
				GameManager.GuiReference.BattleUI.Quest1.font = GameManager.PrefabManager.FontRussian;
				GameManager.GuiReference.BattleUI.Quest2.font = GameManager.PrefabManager.FontRussian;
				GameManager.GuiReference.BattleUI.Quest3.font = GameManager.PrefabManager.FontRussian;
			} else {
				GameManager.GuiReference.BattleUI.QuestAreaTitle.fontSize = 52;
				GameManager.GuiReference.BattleUI.Quest1.fontSize = 38;
				GameManager.GuiReference.BattleUI.Quest2.fontSize = 38;
				GameManager.GuiReference.BattleUI.Quest3.fontSize = 38;
				GameManager.GuiReference.BattleUI.Quest1.font = GameManager.PrefabManager.FontStandardEngcomica;
				GameManager.GuiReference.BattleUI.Quest2.font = GameManager.PrefabManager.FontStandardEngcomica;
				GameManager.GuiReference.BattleUI.Quest3.font = GameManager.PrefabManager.FontStandardEngcomica;
			}
		}

		/// <summary>
		/// All three markers are hidden because none of the quests shown at this point is complete.
		/// </summary>
		public void ShowQuestArea ()
		{
			GameManager.GuiReference.BattleUI.QuestArea.SetActive (true);
			CheckFont ();
			GameManager.GuiReference.BattleUI.QuestMarker1.SetActive (false);
			GameManager.GuiReference.BattleUI.QuestMarker2.SetActive (false);
			GameManager.GuiReference.BattleUI.QuestMarker3.SetActive (false);
		}

		public void RefreshTexts ()
		{
			// Quests are rebound by list position, so after one is removed the later ones move up
			// into the lower slots.
			for (int i = 0; i < GameManager.FlowManager.CurrentSaveGame.Quests.Count; i++) {
				GameManager.FlowManager.CurrentSaveGame.Quests [i].SetObjects (i + 1);
				// onlyText true reloads the description and reward while keeping remaining and
				// maximum.
				GameManager.FlowManager.CurrentSaveGame.Quests [i].SetCorrectValues (true, true);
				GameManager.FlowManager.CurrentSaveGame.Quests [i].UpdateText ();
			}
		}

		/// <summary>
		/// Reached from Quest.CheckRemaining when a quest's count hits zero.
		/// </summary>
		public void QuestErfuellt (Quest quest)
		{
			GameManager.SteamController.IncreaseStat ("quests", 1);
			GameManager.MusicMono.PlaySound (GameManager.MusicMono.QuestErfuellt, true);
			GameManager.FlowManager.CurrentSaveGame.Quests.Remove (quest);
			// An empty list means all of the day's quests are done, which earns the achievement
			// and 100 extra gold.
			if (GameManager.FlowManager.CurrentSaveGame.Quests.Count == 0) {
				GameManager.SteamController.SetAchievement ("dayquest");
				GameManager.BattleManager.PlayerCharacter.GainGold (100);
				GameManager.GuiReference.BattleUI.QuestAreaHide.SetActive (true);
			}
		}

		/// <summary>
		/// Advances at most one quest, the first with the given type, by a single step.
		/// </summary>
		public void AufgabeErfuellt (QuestTypes type)
		{
			if (GameManager.FlowManager.CurrentSaveGame.Quests != null) {
				if (GameManager.FlowManager.CurrentSaveGame.Quests.Any (q => q.Type == type)) {
					GameManager.FlowManager.CurrentSaveGame.Quests.First (q => q.Type == type).Erfuellt ();
				}
			}
			// Both save files are updated even when no quest matched; because this comes after
			// Erfuellt, a removal from QuestErfuellt is already in the list when it is saved.
			GameManager.FileManager.UpdateSavegameFile ();
			GameManager.FileManager.UpdateSavegameFileMap ();
		}
	}
}
