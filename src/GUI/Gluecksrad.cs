using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The prize wheel, once a day. Game.Gluecksrad spins it; this window pays the prize and tears
    /// the wheel down when closed.
    /// </summary>
    public class Gluecksrad : MonoBehaviour
    {
        public GameObject Main;
        public Transform Slider;
        public Text Text;

        bool finished;

        public void Show()
        {
            this.Main.SetActive(true);
            GameManager.GuiReference.BattleUI.Hide();
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.gluecksrad;
            this.finished = false;
            GameManager.BattleManager.Gluecksrad.Setup();
        }

        /// <summary>
        /// Game.Gluecksrad calls this every frame once the wheel stands still; only the first call
        /// pays.
        /// </summary>
        public void Finished(Selnotor.Harvest.Game.Gluecksrad.SlotType won)
        {
            if (this.finished)
            {
                return;
            }
            this.finished = true;
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.normal;
            GameManager.FlowManager.CurrentSaveGame.UsedWheelofFortune = true;

            string result = string.Empty;
            switch (won)
            {
                case Selnotor.Harvest.Game.Gluecksrad.SlotType.niete:
                    result = GoogleDocRetriever.GetLocalizedText("5060");
                    break;
                case Selnotor.Harvest.Game.Gluecksrad.SlotType.gold1:
                    GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.GluecksradGold1);
                    result = "+ " + GameManager.FlowManager.GluecksradGold1 + " " + GoogleDocRetriever.GetLocalizedText("160");
                    break;
                case Selnotor.Harvest.Game.Gluecksrad.SlotType.gold2:
                    GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.GluecksradGold2);
                    result = "+ " + GameManager.FlowManager.GluecksradGold2 + " " + GoogleDocRetriever.GetLocalizedText("160");
                    break;
                case Selnotor.Harvest.Game.Gluecksrad.SlotType.tierfutter:
                    GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter = GameManager.FlowManager.TierFutterMax;
                    result = GoogleDocRetriever.GetLocalizedText("5061");
                    break;
                case Selnotor.Harvest.Game.Gluecksrad.SlotType.pralinen:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Pralinen), true);
                    result = "+ " + GoogleDocRetriever.GetLocalizedText("1130");
                    break;
                case Selnotor.Harvest.Game.Gluecksrad.SlotType.apple:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Apple), true);
                    result = "+ " + GoogleDocRetriever.GetLocalizedText("1040");
                    break;
            }
            GameManager.BattleManager.PlayerCharacter.UpdateInventory();
            this.Text.gameObject.SetActive(true);
            this.Text.text = result;
        }

        public void Hide()
        {
            this.Main.SetActive(false);
            // Removes the slots and saves.
            GameManager.BattleManager.Gluecksrad.Delete();
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.normal;
            GameManager.GuiReference.BattleUI.Show();
        }
    }
}
