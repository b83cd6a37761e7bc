/*
 * Tracks one counted task that the player works down to zero for a gold reward, and shows its
 * progress in one of three quest slots of the battle UI. A constructor picks or receives a type,
 * and SetCorrectValues turns that type into a target count, a reward and a localized description.
 * Erfuellt counts down once per reported action. At zero, CheckRemaining shows the marker, pays
 * the reward and hands the quest to QuestSystem.QuestErfuellt, which removes it from the save
 * game's quest list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Selnotor.Harvest.Management;
using System.Linq;
using Selnotor.Harvest.General;

namespace Selnotor.Harvest.Game
{
	public class Quest
	{
		public QuestSystem.QuestTypes Type;
		/// <summary>
		/// The count still to do; maximum is the target, so shown progress is maximum minus
		/// remaining.
		/// </summary>
		public int remaining;
		public int maximum;
		public int reward;

		/// <summary>
		/// Text and Haken point at the UI slot chosen by SetObjects; Haken is made visible once the
		/// quest is complete.
		/// </summary>
		public Text Text;
		public GameObject Haken;
		/// <summary>
		/// The localized description, filled only when SetCorrectValues runs with tex true;
		/// UpdateText prefixes it to the counter.
		/// </summary>
		private string text;

		/// <summary>
		/// Binds no UI objects and fetches no text, so only Type, reward, maximum and the given
		/// remaining are set.
		/// </summary>
		public Quest (QuestSystem.QuestTypes type, int remain)
		{
			Type = type;
			SetCorrectValues (false, false);
			remaining = remain;
		}

		/// <summary>
		/// Draws a random type that no current quest already has, with the slot's marker hidden.
		/// </summary>
		public Quest (int id)
		{
			SetObjects (id);
			Haken.SetActive (false);
			SetRandomQuest ();
			UpdateText ();
		}

		public Quest (int id, QuestSystem.QuestTypes type)
		{
			SetObjects (id);
			Haken.SetActive (false);
			Type = type;
			SetCorrectValues (true, false);
			UpdateText ();
		}

		/// <summary>
		/// Restores saved progress: SetCorrectValues sets maximum to the type's default, then
		/// remaining is overwritten, so Karotten with remain 1 shows 3/4.
		/// </summary>
		public Quest (int id, QuestSystem.QuestTypes type, int remain)
		{
			SetObjects (id);
			Type = type;
			SetCorrectValues (true, false);
			remaining = remain;
			UpdateText ();
		}

		/// <summary>
		/// An id other than 1, 2 or 3 matches no case and leaves Text and Haken as they were.
		/// </summary>
		public void SetObjects (int id)
		{
			switch (id) {
			case 1:
				Text = GameManager.GuiReference.BattleUI.Quest1;
				Haken = GameManager.GuiReference.BattleUI.QuestMarker1;
				GameManager.GuiReference.BattleUI.Quest1Area.SetActive (true);
				break;
			case 2:
				Text = GameManager.GuiReference.BattleUI.Quest2;
				Haken = GameManager.GuiReference.BattleUI.QuestMarker2;
				GameManager.GuiReference.BattleUI.Quest2Area.SetActive (true);
				break;
			case 3:
				Text = GameManager.GuiReference.BattleUI.Quest3;
				Haken = GameManager.GuiReference.BattleUI.QuestMarker3;
				GameManager.GuiReference.BattleUI.Quest3Area.SetActive (true);
				break;
			}
		}

		public void SetRandomQuest ()
		{
			// Each type appears as many times as its weight, so with 38 entries Melken is drawn 4
			// times in 38 and Trog 2 times in 38.
			List<QuestSystem.QuestTypes> types = new List<QuestSystem.QuestTypes> ();

			types.Add (QuestSystem.QuestTypes.Angeln);
			types.Add (QuestSystem.QuestTypes.Angeln);
			types.Add (QuestSystem.QuestTypes.Angeln);
			types.Add (QuestSystem.QuestTypes.Eier);
			types.Add (QuestSystem.QuestTypes.Eier);
			types.Add (QuestSystem.QuestTypes.Eier);
			int generatorEnergy;
			// The generator's energy limit depends on which generator version the save game has.
			if (GameManager.FlowManager.CurrentSaveGame.GeneratorVersion == 0) {
				generatorEnergy = GameManager.FlowManager.Generator1MaxEnergy;
			} else {
				generatorEnergy = GameManager.FlowManager.Generator2MaxEnergy;
			}
			// Generator joins the pool only while stored energy is below that limit, raising the
			// pool to 39 entries.
			if (GameManager.FlowManager.CurrentSaveGame.RemainingEnergy < generatorEnergy) {
				types.Add (QuestSystem.QuestTypes.Generator);
			}
			types.Add (QuestSystem.QuestTypes.Gluecksrad);
			types.Add (QuestSystem.QuestTypes.Gluecksrad);
			types.Add (QuestSystem.QuestTypes.Karotten);
			types.Add (QuestSystem.QuestTypes.Karotten);
			types.Add (QuestSystem.QuestTypes.Karotten);
			types.Add (QuestSystem.QuestTypes.Kohl);
			types.Add (QuestSystem.QuestTypes.Kohl);
			types.Add (QuestSystem.QuestTypes.Kohl);
			types.Add (QuestSystem.QuestTypes.Kuerbis);
			types.Add (QuestSystem.QuestTypes.Kuerbis);
			types.Add (QuestSystem.QuestTypes.Kuerbis);
			types.Add (QuestSystem.QuestTypes.Melken);
			types.Add (QuestSystem.QuestTypes.Melken);
			types.Add (QuestSystem.QuestTypes.Melken);
			types.Add (QuestSystem.QuestTypes.Melken);
			types.Add (QuestSystem.QuestTypes.Rueben);
			types.Add (QuestSystem.QuestTypes.Rueben);
			types.Add (QuestSystem.QuestTypes.Rueben);
			types.Add (QuestSystem.QuestTypes.Shop);
			types.Add (QuestSystem.QuestTypes.Shop);
			types.Add (QuestSystem.QuestTypes.Shop);
			types.Add (QuestSystem.QuestTypes.Tomate);
			types.Add (QuestSystem.QuestTypes.Tomate);
			types.Add (QuestSystem.QuestTypes.Tomate);
			types.Add (QuestSystem.QuestTypes.Trog);
			types.Add (QuestSystem.QuestTypes.Trog);
			types.Add (QuestSystem.QuestTypes.Bewaessern);
			types.Add (QuestSystem.QuestTypes.Bewaessern);
			types.Add (QuestSystem.QuestTypes.Bewaessern);
			types.Add (QuestSystem.QuestTypes.Ernten);
			types.Add (QuestSystem.QuestTypes.Ernten);
			types.Add (QuestSystem.QuestTypes.Ernten);

			// Random.Range with ints excludes its upper bound, so the index is always valid; the
			// draw repeats until no quest already in the save game's list has the same type.
			do {
				int id = UnityEngine.Random.Range (0, types.Count);
				Type = types [id];
			} while(GameManager.FlowManager.CurrentSaveGame.Quests.Any (q => q.Type == Type));

			SetCorrectValues (true, false);
		}

		/// <summary>
		/// tex decides whether the localized description is fetched, and onlyText keeps remaining
		/// and maximum so saved progress survives; reward is always reset. Type none matches no
		/// case, leaving every value unchanged.
		/// </summary>
		public void SetCorrectValues (bool tex, bool onlyText)
		{
			switch (Type) {
			case QuestSystem.QuestTypes.Angeln:
				if (!onlyText) {
					remaining = 10;
					maximum = remaining;
				}
				reward = 50;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1200");
				break;
			case QuestSystem.QuestTypes.Bewaessern:
				if (!onlyText) {
					remaining = 5;
					maximum = remaining;
				}
				reward = 20;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1210");
				break;
			case QuestSystem.QuestTypes.Eier:
				if (!onlyText) {
					remaining = 5;
					maximum = remaining;
				}
				reward = 30;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1220");
				break;
			case QuestSystem.QuestTypes.Ernten:
				if (!onlyText) {
					remaining = 5;
					maximum = remaining;
				}
				reward = 30;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1230");
				break;
			case QuestSystem.QuestTypes.Generator:
				if (!onlyText) {
					remaining = 1;
					maximum = remaining;
				}
				reward = 60;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1240");
				break;
			case QuestSystem.QuestTypes.Gluecksrad:
				if (!onlyText) {
					remaining = 1;
					maximum = remaining;
				}
				reward = 35;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1250");
				break;
			case QuestSystem.QuestTypes.Karotten:
				if (!onlyText) {
					remaining = 4;
					maximum = remaining;
				}
				reward = 40;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1260");
				break;
			case QuestSystem.QuestTypes.Kohl:
				if (!onlyText) {
					remaining = 2;
					maximum = remaining;
				}
				reward = 40;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1270");
				break;
			case QuestSystem.QuestTypes.Kuerbis:
				if (!onlyText) {
					remaining = 2;
					maximum = remaining;
				}
				reward = 30;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1280");
				break;
			case QuestSystem.QuestTypes.Melken:
				if (!onlyText) {
					remaining = 3;
					maximum = remaining;
				}
				reward = 40;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1290");
				break;
			case QuestSystem.QuestTypes.Pralinen:
				if (!onlyText) {
					remaining = 1;
					maximum = remaining;
				}
				reward = 35;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1300");
				break;
			case QuestSystem.QuestTypes.Rueben:
				if (!onlyText) {
					remaining = 3;
					maximum = remaining;
				}
				reward = 35;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1310");
				break;
			case QuestSystem.QuestTypes.Shop:
				if (!onlyText) {
					remaining = 10;
					maximum = remaining;
				}
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1320");
				reward = 80;
				break;
			case QuestSystem.QuestTypes.Tomate:
				if (!onlyText) {
					remaining = 5;
					maximum = remaining;
				}
				reward = 35;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1330");
				break;
			case QuestSystem.QuestTypes.Trog:
				if (!onlyText) {
					remaining = 2;
					maximum = remaining;
				}
				reward = 35;
				if (tex)
					text = GoogleDocRetriever.GetLocalizedText ("1340");
				break;
			}
		}

		public void UpdateText ()
		{
			// With maximum 10 and remaining 7 this shows the description followed by 3/10.
			Text.text = text + " " + (maximum - remaining) + "/" + maximum;
		}

		public void Erfuellt ()
		{
			// Once the count reaches zero, further reports are ignored, so the reward and removal
			// happen only once.
			if (remaining < 1)
				return;

			remaining--;
			CheckRemaining ();
		}

		public void CheckRemaining ()
		{
			// The marker and gold come before QuestErfuellt removes this quest from the list; the
			// final text drops the counter.
			if (remaining == 0) {
				Haken.SetActive (true);
				GameManager.BattleManager.PlayerCharacter.GainGold (reward);
				GameManager.BattleManager.QuestSystem.QuestErfuellt (this);
				Text.text = text;
			} else {
				UpdateText ();
			}
		}
	}
}
