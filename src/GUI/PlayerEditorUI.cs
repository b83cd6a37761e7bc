using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The player's farm editor at the drawing table. Every placement costs the price of the hand
    /// object, paid from LevelEditor.PlayerGold; saving is OpenWindow 23 and leaving SureYesNo 7.
    /// </summary>
    public class PlayerEditorUI : MonoBehaviour
    {
        public GameObject Main;
        /// <summary>The list of SelectListTile entries to pick the hand object from.</summary>
        public GameObject Selection;
        public Text GoldLabel;
        public Text CostLabel;

        public void Show()
        {
            this.Main.SetActive(true);
            this.CloseSelection();
            this.Update();
            this.SetHandObject("basicFloor");
        }

        /// <summary>
        /// Shows the gold left; LevelEditor calls it after each paid placement.
        /// </summary>
        public void Update()
        {
            this.GoldLabel.text = GameManager.LevelEditor.PlayerGold.ToString();
        }

        /// <summary>
        /// The map takes no clicks while the list is open.
        /// </summary>
        public void OpenSelection()
        {
            this.Selection.SetActive(true);
            GameManager.LevelEditor.SetMapTileBlocked = true;
        }

        public void CloseSelection()
        {
            this.Selection.SetActive(false);
            GameManager.LevelEditor.SetMapTileBlocked = false;
        }

        /// <summary>
        /// Back to the basic tool: the list closes and plain ground is in the hand.
        /// </summary>
        public void SelectBuilder()
        {
            this.CloseSelection();
            this.SetHandObject("basicFloor");
        }

        public void SetHandObject(string id)
        {
            GameManager.GuiReference.EditorUI.SetHandObject(id);
            GameManager.LevelEditor.CurrentCost = GameManager.FlowManager.EditorPrices[id];
            this.CostLabel.text = GameManager.LevelEditor.CurrentCost + " " + GoogleDocRetriever.GetLocalizedText("160");
        }
    }
}
