using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// Sound, music, vsync, control type and language. The widgets are set at start-up while the
    /// panel is still closed, and every change is written to config.sav.
    /// </summary>
    public class Options : MonoBehaviour
    {
        public GameObject Main;
        public bool OpenedFromBattle;
        /// <summary>Set when a widget changed; OptionsMono then calls UpdateToggle a frame later.</summary>
        public bool ToggleNextFrame;

        public Toggle VSyncToggle;
        public Slider VolumeSlider;
        public Slider MusicVolumeSlider;
        public Toggle MouseToggle;
        public Toggle KeyboardToggle;

        public GameObject FlagGerman;
        public GameObject FlagEnglish;
        public GameObject FlagRussian;
        public GameObject FlagFrench;

        public void Show(bool fromBattle)
        {
            this.OpenedFromBattle = fromBattle;
            this.Main.SetActive(true);
            if (fromBattle)
            {
                GameManager.CurrentGameState = GameManager.GameState.Pause;
            }

            GameManager.MusicMono.SetCorrectSlider();
            this.VSyncToggle.isOn = GameManager.FlowManager.VSync;
            this.MouseToggle.isOn = GameManager.FlowManager.CurrentControlType == FlowManager.ControlTypes.mouse;
            this.KeyboardToggle.isOn = GameManager.FlowManager.CurrentControlType == FlowManager.ControlTypes.keyboard;
            this.UpdateFlags();
        }

        /// <summary>
        /// Hide(true) is the "main menu" button: from a running game it saves both files and leaves
        /// for the main menu. Opened from the menu, both variants only close the panel.
        /// </summary>
        public void Hide(bool quit)
        {
            this.Main.SetActive(false);
            GameManager.FileManager.UpdateConfigFile();

            // Button 0/3 hid the main menu, and the Escape path does not bring it back.
            if (!this.OpenedFromBattle)
            {
                GameManager.GuiReference.MainMenu.SetActive(true);
                GameManager.FlowManager.CurrentMainWindow = GameManager.GuiReference.MainMenu;
                return;
            }
            if (!quit)
            {
                GameManager.CurrentGameState = GameManager.GameState.Playing;
                return;
            }
            GameManager.FileManager.UpdateSavegameFile();
            GameManager.FileManager.UpdateSavegameFileMap();
            GameManager.BattleManager.QuitToMainMenu();
            // Play hides the cursor for keyboard control; the menu needs it back.
            Cursor.SetCursor(GameManager.GuiReference.CursorMain, new Vector2(0f, 0f), CursorMode.Auto);
            GameManager.FlowManager.CurrentMainWindow = GameManager.GuiReference.MainMenu;
            Time.timeScale = 1f;
        }

        public void UpdateToggle()
        {
            // Cleared first, otherwise OptionsMono calls this every frame.
            this.ToggleNextFrame = false;
            GameManager.FlowManager.SetVSync(this.VSyncToggle.isOn);
            GameManager.MusicMono.SetVolume("Sound", this.VolumeSlider.value);
            GameManager.MusicMono.SetVolume("Music", this.MusicVolumeSlider.value);
            // Buttons 27 and 28 have already changed the control type.
            this.MouseToggle.isOn = GameManager.FlowManager.CurrentControlType == FlowManager.ControlTypes.mouse;
            this.KeyboardToggle.isOn = GameManager.FlowManager.CurrentControlType == FlowManager.ControlTypes.keyboard;
            // In play the cursor shows only for mouse control, as BattleManager.Setup sets it.
            if (GameManager.CurrentGameScene == GameManager.GameScene.Singleplayer)
            {
                Cursor.SetCursor(this.MouseToggle.isOn ? GameManager.GuiReference.CursorMain : GameManager.GuiReference.CursorHidden, new Vector2(0f, 0f), CursorMode.Auto);
            }
            GameManager.FileManager.UpdateConfigFile();
        }

        /// <summary>
        /// Marks the current language. Runs after every language change, also at start-up, so in a
        /// running game it also relabels the texts the game built itself.
        /// </summary>
        public void UpdateFlags()
        {
            Languages language = GoogleDocRetriever.Instance.CurrentLanguage;
            this.FlagGerman.SetActive(language == Languages.German);
            this.FlagEnglish.SetActive(language == Languages.English);
            this.FlagRussian.SetActive(language == Languages.Russian);
            this.FlagFrench.SetActive(language == Languages.French);

            if (GameManager.CurrentGameScene != GameManager.GameScene.Singleplayer)
            {
                return;
            }
            GameManager.BattleManager.QuestSystem.RefreshTexts();
            GameManager.BattleManager.QuestSystem.CheckFont();
            if (GameManager.GuiReference.Mailbox.NewspaperID != null)
            {
                DocObject newspaper = GoogleDocRetriever.GetNewsPapers()[GameManager.GuiReference.Mailbox.NewspaperID];
                GameManager.GuiReference.Mailbox.SetText(GameManager.GuiReference.Mailbox.NewspaperID, newspaper.GetText1(), newspaper.GetBonus1());
            }
        }
    }
}
