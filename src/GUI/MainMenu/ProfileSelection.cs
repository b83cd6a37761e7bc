using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI.MainMenu
{
    /// <summary>
    /// The three save slots. Each slot has a "new game" button (OpenWindow 11) and a "continue"
    /// button (OpenWindow 12) under Main; continue only works on a filled slot.
    /// </summary>
    public class ProfileSelection : MonoBehaviour
    {
        public GameObject Main;
        public Text Profile1;
        public Text Profile2;
        public Text Profile3;

        public void Show()
        {
            this.Main.SetActive(true);
            // OpenWindow checks interactable before it continues a slot.
            foreach (OpenWindow button in this.Main.GetComponentsInChildren<OpenWindow>(true))
            {
                if (button.id == 12)
                {
                    button.GetComponent<Button>().interactable = GameManager.FlowManager.SaveGames[button.AdditionalID] != null;
                }
            }
            this.Profile1.text = this.Summary(GameManager.FlowManager.SaveGames[0]);
            this.Profile2.text = this.Summary(GameManager.FlowManager.SaveGames[1]);
            this.Profile3.text = this.Summary(GameManager.FlowManager.SaveGames[2]);
        }

        /// <summary>
        /// Only closes the panel; every caller goes on to another screen itself.
        /// </summary>
        public void Hide()
        {
            this.Main.SetActive(false);
        }

        /// <summary>
        /// Continues a saved game: the save becomes current, the battle is set up and then the
        /// player's farm is loaded.
        /// </summary>
        public void SelectProfile(int slot)
        {
            GameManager.FlowManager.CurrentSaveGame = GameManager.FlowManager.SaveGames[slot];
            GameManager.FlowManager.Tutorial = false;

            GameManager.LevelEditor.Reset();
            GameManager.BattleManager.Reset();
            GameManager.BattleManager.Setup(false);

            // A game saved in the forest goes on at the forest exit, as leaving the forest does.
            bool inForest = GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forest || GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forestEscort;
            GameManager.FileManager.LoadLevel("map", true);
            if (inForest)
            {
                GameManager.BattleManager.PlayerCharacter.SetPosition(45, 39);
                GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
            }
        }

        string Summary(SaveGame saveGame)
        {
            if (saveGame == null)
            {
                return GoogleDocRetriever.GetLocalizedText("5030");
            }
            return saveGame.PlayerName + " - " + GoogleDocRetriever.GetLocalizedText("5031") + " " + saveGame.DaysPassed + " - " + saveGame.PlayerGold + " " + GoogleDocRetriever.GetLocalizedText("160");
        }
    }
}
