using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// A message the player confirms with the close button, e.g. what the pizza or a death cost.
    /// </summary>
    public class MessageWindow : MonoBehaviour
    {
        public GameObject Main;
        public Text MessageText;

        public void Show(string text, Color color)
        {
            this.MessageText.text = text;
            this.MessageText.color = color;
            this.Main.SetActive(true);
        }

        public void Hide()
        {
            this.Main.SetActive(false);
        }
    }
}
