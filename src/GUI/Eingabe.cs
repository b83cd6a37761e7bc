using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// Name input for an animal: the rescued cat in the cat tutorial (id 0) or an animal the player
    /// talks to. The OK button (OpenWindow 15) applies the name.
    /// </summary>
    public class Eingabe : MonoBehaviour
    {
        public GameObject Main;
        public Text Prompt;
        public InputField NameInput;

        int id;
        Selnotor.Harvest.Game.Animal animal;

        public void Show(int id, string prompt)
        {
            this.id = id;
            this.animal = null;
            this.Prompt.text = prompt;
            this.NameInput.text = string.Empty;
            this.Main.SetActive(true);
        }

        /// <summary>
        /// Replaces the animal's dialog. The game is paused while typing, so the keys and clicks
        /// only reach the input.
        /// </summary>
        public void ShowAnimal(string prompt, Selnotor.Harvest.Game.Animal animal)
        {
            GameManager.GuiReference.Dialog.Hide();
            this.id = -1;
            this.animal = animal;
            this.Prompt.text = prompt;
            this.NameInput.text = animal.Name;
            GameManager.CurrentGameState = GameManager.GameState.Pause;
            this.Main.SetActive(true);
        }

        public void Hide()
        {
            this.Main.SetActive(false);
            // Separators of the save files are left out.
            string newName = this.NameInput.text.Replace(",", string.Empty).Replace(";", string.Empty).Replace("_", string.Empty).Trim();
            if (this.animal != null)
            {
                this.animal.Name = newName;
            }
            else if (this.id == 0)
            {
                GameManager.BattleManager.Animals.First(a => a.AnimalType == Selnotor.Harvest.Game.Animal.AnimalTypes.Cat).Name = newName;
            }
            GameManager.SteamController.IncreaseStat("named", 1);
            this.animal = null;

            // The cat tutorial waits at step 10 until the cat has a name.
            if (GameManager.FlowManager.Tutorial && GameManager.TutorialManager.ID == 2 && GameManager.TutorialManager.Step == 10)
            {
                GameManager.TutorialManager.NextStep();
                return;
            }
            GameManager.CurrentGameState = GameManager.GameState.Playing;
            // Animal names are kept in the map file.
            GameManager.FileManager.UpdateSavegameFileMap();
        }
    }
}
