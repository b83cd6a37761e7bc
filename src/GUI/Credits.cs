using Selnotor.Harvest.Management;
using UnityEngine;

namespace Selnotor.Harvest.GUI
{
    public class Credits : MonoBehaviour
    {
        public GameObject Main;

        public void Show()
        {
            this.Main.SetActive(true);
        }

        /// <summary>
        /// Brings the main menu back itself, because the Escape path does not.
        /// </summary>
        public void Hide()
        {
            this.Main.SetActive(false);
            GameManager.GuiReference.MainMenu.SetActive(true);
            GameManager.FlowManager.CurrentMainWindow = GameManager.GuiReference.MainMenu;
        }
    }
}
