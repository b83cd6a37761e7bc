using System.Collections.Generic;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The generator's timing dial. Game.Generator drives the lights, the button hint and the
    /// pointer; this window starts a round and pays out the energy at the end.
    /// </summary>
    public class Generator : MonoBehaviour
    {
        public GameObject Main;
        /// <summary>One light per zone; Game.Generator uses indexes 0 to 6.</summary>
        public Image[] Lights;
        public Image MouseButton;
        public Image Success;
        public Transform Slider;

        public void Show()
        {
            this.Main.SetActive(true);
            GameManager.GuiReference.BattleUI.Hide();
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.generator;
            GameManager.BattleManager.Generator.Setup();

            if (!GameManager.FlowManager.CurrentSaveGame.GeneratorTutorial)
            {
                GameManager.GuiReference.BumbleCat.Show("thumbsUp", GoogleDocRetriever.GetLocalizedText("5050"), 7f);
                GameManager.FlowManager.CurrentSaveGame.GeneratorTutorial = true;
            }
        }

        /// <summary>
        /// Game.Generator calls this every frame once the pointer has gone round, so it only acts
        /// while the generator status is still set. The energy is the generator's maximum times the
        /// share of cleared zones; a full round also counts for the generator quest.
        /// </summary>
        public void Finished(int mistakes, List<GeneratorArea> areas)
        {
            if (GameManager.BattleManager.PlayerCharacter.CurrentStatus != PlayerCharacter.PlayerStatus.generator)
            {
                return;
            }
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.normal;

            int cleared = areas.Count(a => a.Cleared);
            bool allCleared = cleared == areas.Count;
            if (cleared > 0)
            {
                int maxEnergy = GameManager.FlowManager.CurrentSaveGame.GeneratorVersion == 0 ? GameManager.FlowManager.Generator1MaxEnergy : GameManager.FlowManager.Generator2MaxEnergy;
                int energy = maxEnergy * cleared / areas.Count;
                if (energy > GameManager.FlowManager.CurrentSaveGame.RemainingEnergy)
                {
                    GameManager.FlowManager.CurrentSaveGame.RemainingEnergy = energy;
                }
            }
            if (allCleared)
            {
                GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Generator);
            }

            // Removes the zones and saves both files.
            GameManager.BattleManager.Generator.Delete();

            this.Main.SetActive(false);
            GameManager.GuiReference.BattleUI.Show();
            if (allCleared)
            {
                GameManager.GuiReference.BumbleCat.Show("thumbsUp", GoogleDocRetriever.GetLocalizedText("5051"), 3f);
            }
            else
            {
                GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("5052"), 3f);
            }
        }
    }
}
