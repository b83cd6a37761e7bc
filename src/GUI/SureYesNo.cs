/*
 * Shows one localized question for a numeric id and, once it is answered, runs the action that id
 * stands for. Show stores the id in a field and Hide switches on it, so a second Show before Hide
 * replaces the pending question and its action. The bridge ids pause play while the box is open
 * and the editor id blocks map clicks; Hide undoes both whichever answer is given.
 */
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// Yes/no question. Hide(false) is yes, Hide(true) is no (Escape always answers no).
    /// Ids: 0 quit the game, 2/3 repair the top/bottom bridge, 4/5/6
    /// overwrite save slot 0/1/2, 7 leave the editor (both editors).
    /// </summary>
    public class SureYesNo : MonoBehaviour
    {
        public GameObject Main;
        public Text Question;

        /// <summary>
        /// Remembered from Show; Hide reads it to know which action the answer belongs to.
        /// </summary>
        int id;

        public void Show(int id)
        {
            this.id = id;
            // Ids without a case, such as 1, leave the previous question's text in place.
            switch (id)
            {
                case 0:
                    this.Question.text = GoogleDocRetriever.GetLocalizedText("5000");
                    break;
                case 2:
                case 3:
                    // The cost is read here and again in Hide, so the shown price and the charged
                    // price both come from FlowManager.BridgeRepairCost.
                    this.Question.text = GoogleDocRetriever.GetLocalizedText("5002") + " " + GameManager.FlowManager.BridgeRepairCost + " " + GoogleDocRetriever.GetLocalizedText("160");
                    break;
                case 4:
                case 5:
                case 6:
                    this.Question.text = GoogleDocRetriever.GetLocalizedText("5003");
                    break;
                case 7:
                    this.Question.text = GoogleDocRetriever.GetLocalizedText("5004");
                    // The map under the box must not take the answering click.
                    GameManager.LevelEditor.SetMapTileBlocked = true;
                    break;
            }
            this.Main.SetActive(true);

            // Questions asked during play pause it, so Escape reaches this box and not the options.
            if (id == 2 || id == 3)
            {
                GameManager.CurrentGameState = GameManager.GameState.Pause;
            }
        }

        public void Hide(bool cancel)
        {
            // Closed first on every path, so the box never stays over whatever window the answer
            // opens.
            this.Main.SetActive(false);
            switch (this.id)
            {
                case 0:
                    if (!cancel)
                    {
                        // Written first so the play time is kept.
                        GameManager.FileManager.UpdateConfigFile();
                        Application.Quit();
                        break;
                    }
                    // No reopens the main menu and makes it the current main window again.
                    GameManager.GuiReference.MainMenu.SetActive(true);
                    GameManager.FlowManager.CurrentMainWindow = GameManager.GuiReference.MainMenu;
                    break;
                case 2:
                case 3:
                    if (!cancel)
                    {
                        // SpendGold reports whether the player could pay. Only then is the flag
                        // set, the bridges updated, and both the savegame and the farm file
                        // written, so the repair is kept even without a later save.
                        if (GameManager.BattleManager.PlayerCharacter.SpendGold(GameManager.FlowManager.BridgeRepairCost))
                        {
                            if (this.id == 2)
                            {
                                GameManager.FlowManager.CurrentSaveGame.RepairedBridgeTop = true;
                            }
                            else
                            {
                                GameManager.FlowManager.CurrentSaveGame.RepairedBridgeBottom = true;
                            }
                            GameManager.FlowManager.CurrentSaveGame.UpdateBridges();
                            GameManager.FileManager.UpdateSavegameFile();
                            GameManager.FileManager.UpdateSavegameFileMap();
                        }
                        else
                        {
                            // Not enough gold: no flag is set, nothing is saved, and the sad
                            // message stays for 3 seconds.
                            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1370"), 3f);
                        }
                    }
                    // Runs for yes and no alike, ending the pause that Show started.
                    GameManager.CurrentGameState = GameManager.GameState.Playing;
                    // Closed into running play: the answering click must not act on the bridge again.
                    GameManager.PlayerInput.mouseHold = 0.2f;
                    break;
                case 4:
                case 5:
                case 6:
                    if (!cancel)
                    {
                        // Yes starts character creation for the slot that matches this id: 4 is
                        // slot 0, 5 is slot 1 and 6 is slot 2.
                        GameManager.GuiReference.CharakterErstellung.Show(this.id - 4);
                        break;
                    }
                    // No goes back to the profile list without touching the slot.
                    GameManager.GuiReference.ProfileSelection.Show();
                    break;
                case 7:
                    // Unblocked before the cancel check, so the map takes clicks again whichever
                    // answer was given.
                    GameManager.LevelEditor.SetMapTileBlocked = false;
                    if (cancel)
                    {
                        break;
                    }
                    if (GameManager.LevelEditor.PlayerEditor)
                    {
                        // Back to the farm without the unsaved edits; saving is its own button.
                        GameManager.GuiReference.PlayerEditorUI.Main.SetActive(false);
                        // The editor and battle resets come before Setup and LoadLevel, which
                        // rebuild the farm from the profile's map.sav, or from the template when
                        // the profile has none.
                        GameManager.LevelEditor.Reset();
                        GameManager.BattleManager.Reset();
                        GameManager.BattleManager.Setup(false);
                        GameManager.FileManager.LoadLevel("map", true);
                        break;
                    }
                    // The developer editor goes back to the main menu and its background instead
                    // of to play.
                    GameManager.LevelEditor.Reset();
                    GameManager.BattleManager.Reset();
                    GameManager.GuiReference.EditorUI.Hide();
                    GameManager.GuiReference.MainMenu.SetActive(true);
                    GameManager.GuiReference.MainMenuBackground.SetActive(true);
                    break;
            }
        }
    }
}
