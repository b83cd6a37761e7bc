using Selnotor.Harvest.Game;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The casting bar, the first stage of fishing. Showing it starts fishing; Fishing closes it
    /// itself at the next stage.
    /// </summary>
    public class FishingAuswurf : MonoBehaviour
    {
        public GameObject Main;
        /// <summary>The cast's strength, 0 to 1.</summary>
        public Slider Marker;

        public void Show()
        {
            this.Main.SetActive(true);
            GameManager.GuiReference.BattleUI.Hide();
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.fishing;
            GameManager.BattleManager.Fishing.Setup(Fishing.FishingScenes.Auswurf);
        }

        public void Position(float position)
        {
            this.Marker.value = position;
        }
    }
}
