using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The reeling stage of fishing: the player's slider, the fish and the catch progress, all
    /// driven by Fishing.
    /// </summary>
    public class FishingFangen : MonoBehaviour
    {
        public GameObject Main;
        public Slider PlayerSlider;
        public Slider FishSlider;
        /// <summary>Fishing sets its height to 773 times the progress.</summary>
        public RectTransform Progress;

        public void Show()
        {
            this.Main.SetActive(true);
        }

        public void Hide()
        {
            this.Main.SetActive(false);
        }

        public void SliderPosition(float position)
        {
            this.PlayerSlider.value = position;
        }

        public void FishPosition(float position)
        {
            this.FishSlider.value = position;
        }
    }
}
