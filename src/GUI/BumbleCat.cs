using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The hint cat. It goes away by itself after the given time, counted in real seconds, so it
    /// also does while the player sleeps at a higher time scale. 999999 seconds means until Hide.
    /// </summary>
    public class BumbleCat : MonoBehaviour
    {
        public GameObject Main;
        public Text CatText;
        public Image CatImage;

        float hideIn;

        /// <summary>
        /// mood is "sad", "thumbsUp" or "jumping". Called every frame while the player sleeps, so it
        /// only sets values.
        /// </summary>
        public void Show(string mood, string text, float seconds)
        {
            this.CatText.text = text;
            switch (mood)
            {
                case "thumbsUp":
                    this.CatImage.sprite = GameManager.PrefabManager.BumbleCatThumbsUp;
                    break;
                case "jumping":
                    this.CatImage.sprite = GameManager.PrefabManager.BumbleCatJump;
                    break;
                default:
                    this.CatImage.sprite = GameManager.PrefabManager.BumbleCatSad;
                    break;
            }
            this.hideIn = seconds;
            this.Main.SetActive(true);
        }

        public void Hide()
        {
            this.Main.SetActive(false);
        }

        void Update()
        {
            if (!this.Main.activeInHierarchy)
            {
                return;
            }
            // Real seconds, so the message also hides while the game is slowed or paused.
            this.hideIn -= Time.unscaledDeltaTime;
            if (this.hideIn < 0f)
            {
                this.Main.SetActive(false);
            }
        }
    }
}
