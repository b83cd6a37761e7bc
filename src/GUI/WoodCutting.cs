using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The log-slicing minigame. Main holds the spawners, the blade and the labels; each sliced log
    /// turns one Holz from the inventory into a Holzscheit, each sliced apple is an apple.
    /// </summary>
    public class WoodCutting : MonoBehaviour
    {
        public GameObject Main;
        public Text ComboLabel;

        // Set by the spawners in their Start, not by the scene.
        [System.NonSerialized]
        public WoodSpawner WoodSpawnerScript;
        [System.NonSerialized]
        public AppleSpawner AppleSpawnerScript;

        int combo;

        public void Show()
        {
            this.Main.SetActive(true);
        }

        public void Hide()
        {
            this.Main.SetActive(false);
        }

        /// <summary>
        /// A new swipe starts a new combo.
        /// </summary>
        public void NewCut()
        {
            this.combo = 0;
            this.ComboLabel.text = string.Empty;
        }

        public void Cut()
        {
            if (GameManager.FlowManager.CurrentSaveGame.CheckItemInInventory(Item.ItemTypes.Holz, 1))
            {
                // As a harvest does: with no room for the firewood, the wood stays.
                if (GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(Item.ItemTypes.Holzscheit))
                {
                    GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("960"), 3f);
                }
                else
                {
                    GameManager.FlowManager.CurrentSaveGame.RemoveItemFromInventory(Item.ItemTypes.Holz, 1);
                    GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Holzscheit), true);
                }
            }
            this.CountCut();
        }

        public void CutApple()
        {
            GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Apple), true);
            this.CountCut();
        }

        void CountCut()
        {
            this.combo++;
            if (this.combo > 1)
            {
                this.ComboLabel.text = "x" + this.combo;
            }
        }
    }
}
