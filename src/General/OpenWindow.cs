/*
 * Turns every UI button click into a game action. Each button carries an id that picks a feature
 * group and an AdditionalID that picks the variant inside it, and Open dispatches on that pair
 * through one switch. A click plays the click sound and then calls Open. Pointer enter and exit
 * keep FlowManager.MouseOverButton in step with the cursor. Many close actions also set
 * PlayerInput.mouseHold to 0.2 and, when a player character exists, its movementBlocked to 0.01,
 * which briefly holds back mouse input and movement right after the window closes.
 */
using Selnotor.Harvest.Management;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Selnotor.Harvest.General
{
  public class OpenWindow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
	{
		/// <summary>
		/// Selects the feature group in Open. Values 0 to 28 each have a case, 3 among them doing
		/// nothing, and any other value only logs a message.
		/// </summary>
		public int id;
		/// <summary>
		/// Its meaning depends on id: a menu entry, a language, a profile slot, a dialog answer or
		/// an item index. Values that a case does not list do nothing.
		/// </summary>
		public int AdditionalID;

		/// <summary>
		/// The sound plays before Open, so it is heard even for ids that end up doing nothing.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			GameManager.MusicMono.PlaySound(GameManager.MusicMono.Click, false);
			this.Open();
		}

    public void Open()
    {
      // Cleared on every click as well as in OnPointerExit, so the flag is false after any button
      // action, whatever happens to the pointer afterwards.
      GameManager.FlowManager.MouseOverButton = false;
      switch (this.id)
      {
        case 0:
          // Main menu entries: 0 asks for confirmation through SureYesNo dialog 0, 3 opens the
          // options and 4 opens the credits. Each of these hides the main menu first, and other
          // values leave it visible.
          switch (this.AdditionalID)
          {
            case 0:
              GameManager.GuiReference.MainMenu.SetActive(false);
              GameManager.GuiReference.SureYesNo.Show(0);
              break;
            case 3:
              GameManager.GuiReference.MainMenu.SetActive(false);
              GameManager.GuiReference.Options.Show(false);
              break;
            case 4:
              GameManager.GuiReference.MainMenu.SetActive(false);
              GameManager.GuiReference.Credits.Show();
              break;
          }
          break;
        case 1:
          // Hides both main menu layers and hands AdditionalID unchanged to the level editor
          // setup.
          GameManager.GuiReference.MainMenu.SetActive(false);
          GameManager.GuiReference.MainMenuBackground.SetActive(false);
          GameManager.LevelEditor.Setup(this.AdditionalID);
          break;
        case 2:
          // AdditionalID 0 leaves the editor: editor and battle state are reset and the editor UI
          // is hidden before the main menu and its background come back. 1 saves the editor level
          // and keeps the editor open.
          if (this.AdditionalID == 0)
          {
            GameManager.LevelEditor.Reset();
            GameManager.BattleManager.Reset();
            GameManager.GuiReference.EditorUI.Hide();
            GameManager.GuiReference.MainMenu.SetActive(true);
            GameManager.GuiReference.MainMenuBackground.SetActive(true);
            break;
          }
          if (this.AdditionalID != 1)
            break;
          GameManager.FileManager.SaveEditorLevel();
          break;
        // Accepted id with no action beyond clearing MouseOverButton.
        case 3:
          break;
        case 4:
          GameManager.GuiReference.MainMenu.SetActive(false);
          GameManager.GuiReference.ProfileSelection.Show();
          break;
        case 5:
          // Options window: 0 closes it with Hide(false) and 4 with Hide(true). 1, 2, 3 and 5
          // switch the language to German, English, Russian and French, then refresh the flag
          // display so the selection shows at once.
          switch (this.AdditionalID)
          {
            case 0:
              GameManager.GuiReference.Options.Hide(false);
              GameManager.PlayerInput.mouseHold = 0.2f;
              // The null check lets the same close path work when no player character exists. This
              // pattern repeats in ids 7, 8, 15 and 18.
              if (GameManager.BattleManager.PlayerCharacter != null)
              {
                GameManager.BattleManager.PlayerCharacter.movementBlocked = 0.01f;
                break;
              }
              break;
            case 1:
              GameManager.GoogleDocRetriever.ChangeLanguage(Languages.German, false);
              GameManager.GuiReference.Options.UpdateFlags();
              break;
            case 2:
              GameManager.GoogleDocRetriever.ChangeLanguage(Languages.English, false);
              GameManager.GuiReference.Options.UpdateFlags();
              break;
            case 3:
              GameManager.GoogleDocRetriever.ChangeLanguage(Languages.Russian, false);
              GameManager.GuiReference.Options.UpdateFlags();
              break;
            case 5:
              GameManager.GoogleDocRetriever.ChangeLanguage(Languages.French, false);
              GameManager.GuiReference.Options.UpdateFlags();
              break;
            case 4:
              GameManager.GuiReference.Options.Hide(true);
              break;
          }
          break;
        case 6:
          // Closing the credits restores CurrentMainWindow together with showing the main menu. Id
          // 10 does the same when leaving profile selection.
          GameManager.FlowManager.CurrentMainWindow = GameManager.GuiReference.MainMenu;
          GameManager.GuiReference.MainMenu.SetActive(true);
          GameManager.GuiReference.Credits.Hide();
          break;
        case 7:
          GameManager.GuiReference.MessageWindow.Hide();
          GameManager.PlayerInput.mouseHold = 0.2f;
          if (GameManager.BattleManager.PlayerCharacter != null)
          {
            GameManager.BattleManager.PlayerCharacter.movementBlocked = 0.01f;
            break;
          }
          break;
        case 8:
          GameManager.GuiReference.Gluecksrad.Hide();
          GameManager.PlayerInput.mouseHold = 0.2f;
          if (GameManager.BattleManager.PlayerCharacter != null)
          {
            GameManager.BattleManager.PlayerCharacter.movementBlocked = 0.01f;
            break;
          }
          break;
        case 9:
          // Character creation: 0 and 1 call Next with true or false, and 2 and 3 close with
          // Hide(false) or Hide(true). 4 to 6 fill a name box from RandomName, passing false for
          // the female love interest and true for the male one and the grandpa. 7 and 8 call
          // SetMale with true or false.
          if (this.AdditionalID == 0)
          {
            GameManager.GuiReference.CharakterErstellung.Next(true);
            break;
          }
          if (this.AdditionalID == 1)
          {
            GameManager.GuiReference.CharakterErstellung.Next(false);
            break;
          }
          if (this.AdditionalID == 2)
          {
            GameManager.GuiReference.CharakterErstellung.Hide(false);
            break;
          }
          if (this.AdditionalID == 3)
          {
            GameManager.GuiReference.CharakterErstellung.Hide(true);
            break;
          }
          if (this.AdditionalID == 4)
          {
            GameManager.GuiReference.CharakterErstellung.LoveInterestFemale.text = GameManager.FlowManager.RandomName(false);
            break;
          }
          if (this.AdditionalID == 5)
          {
            GameManager.GuiReference.CharakterErstellung.LoveInterestMale.text = GameManager.FlowManager.RandomName(true);
            break;
          }
          if (this.AdditionalID == 6)
          {
            GameManager.GuiReference.CharakterErstellung.Grandpa.text = GameManager.FlowManager.RandomName(true);
            break;
          }
          if (this.AdditionalID == 7)
          {
            GameManager.GuiReference.CharakterErstellung.SetMale(true);
            break;
          }
          if (this.AdditionalID != 8)
            break;
          GameManager.GuiReference.CharakterErstellung.SetMale(false);
          break;
        case 10:
          GameManager.GuiReference.MainMenu.SetActive(true);
          GameManager.GuiReference.ProfileSelection.Hide();
          GameManager.FlowManager.CurrentMainWindow = GameManager.GuiReference.MainMenu;
          break;
        case 11:
          // Profile selection closes for every slot value, including unlisted ones, before the
          // slot is examined.
          GameManager.GuiReference.ProfileSelection.Hide();
          switch (this.AdditionalID)
          {
            // An empty slot, null in SaveGames, goes straight to character creation for that slot
            // index. A used slot first asks through SureYesNo dialog 4, 5 or 6, one per slot 0, 1
            // and 2.
            case 0:
              if (GameManager.FlowManager.SaveGames[0] == null)
              {
                GameManager.GuiReference.CharakterErstellung.Show(this.AdditionalID);
                break;
              }
              GameManager.GuiReference.SureYesNo.Show(4);
              break;
            case 1:
              if (GameManager.FlowManager.SaveGames[1] == null)
              {
                GameManager.GuiReference.CharakterErstellung.Show(this.AdditionalID);
                break;
              }
              GameManager.GuiReference.SureYesNo.Show(5);
              break;
            case 2:
              if (GameManager.FlowManager.SaveGames[2] == null)
              {
                GameManager.GuiReference.CharakterErstellung.Show(this.AdditionalID);
                break;
              }
              GameManager.GuiReference.SureYesNo.Show(6);
              break;
          }
          break;
        case 12:
          // This handler runs whether or not the Button is interactable, so the flag is checked
          // here to keep disabled profile buttons from selecting anything.
          if (!this.gameObject.GetComponent<UnityEngine.UI.Button>().interactable)
            break;
          GameManager.GuiReference.ProfileSelection.Hide();
          // Profile selection is hidden before SelectProfile is called.
          GameManager.GuiReference.ProfileSelection.SelectProfile(this.AdditionalID);
          break;
        case 13:
          UnityEngine.Debug.Log((object) "test");
          // Only mouse input is held after the delete. No movement block is set here, unlike the
          // window close cases.
          GameManager.BattleManager.Lumberjack.Delete();
          GameManager.PlayerInput.mouseHold = 0.2f;
          break;
        case 14:
          // AdditionalID 0 answers the open confirmation dialog with Hide(false), and every other
          // value answers with Hide(true).
          if (this.AdditionalID == 0)
          {
            GameManager.GuiReference.SureYesNo.Hide(false);
            break;
          }
          GameManager.GuiReference.SureYesNo.Hide(true);
          break;
        case 15:
          GameManager.GuiReference.Eingabe.Hide();
          GameManager.PlayerInput.mouseHold = 0.2f;
          if (GameManager.BattleManager.PlayerCharacter != null)
          {
            GameManager.BattleManager.PlayerCharacter.movementBlocked = 0.01f;
            break;
          }
          break;
        case 16:
          // Item index mapping, for example 5 to Fish and 9 to Holz. The same index order is used
          // by withdraw (17), deposit all (25) and withdraw all (26), so a new item type must be
          // added at the same index in all four switches.
          switch (this.AdditionalID)
          {
            case 0:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Kohl);
              break;
            case 1:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Karotten);
              break;
            case 2:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Kuerbis);
              break;
            case 3:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Tomate);
              break;
            case 4:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Beet);
              break;
            case 5:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Fish);
              break;
            case 6:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Egg);
              break;
            case 7:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Milk);
              break;
            case 8:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Apple);
              break;
            case 9:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Holz);
              break;
            case 10:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Holzscheit);
              break;
            case 11:
              GameManager.GuiReference.Storage.Deposit(Selnotor.Harvest.Game.Item.ItemTypes.Pralinen);
              break;
          }
          break;
        case 17:
          switch (this.AdditionalID)
          {
            case 0:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Kohl);
              break;
            case 1:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Karotten);
              break;
            case 2:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Kuerbis);
              break;
            case 3:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Tomate);
              break;
            case 4:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Beet);
              break;
            case 5:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Fish);
              break;
            case 6:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Egg);
              break;
            case 7:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Milk);
              break;
            case 8:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Apple);
              break;
            case 9:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Holz);
              break;
            case 10:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Holzscheit);
              break;
            case 11:
              GameManager.GuiReference.Storage.Withdraw(Selnotor.Harvest.Game.Item.ItemTypes.Pralinen);
              break;
          }
          break;
        case 18:
          GameManager.GuiReference.Storage.Hide();
          GameManager.PlayerInput.mouseHold = 0.2f;
          if (GameManager.BattleManager.PlayerCharacter != null)
          {
            GameManager.BattleManager.PlayerCharacter.movementBlocked = 0.01f;
            break;
          }
          break;
        case 19:
          // AdditionalID is passed through unchanged, so the storage window decides what each
          // value means.
          GameManager.GuiReference.Storage.SwitchSell(this.AdditionalID);
          break;
        case 20:
          GameManager.GuiReference.SureYesNo.Show(7);
          break;
        case 21:
          GameManager.GuiReference.PlayerEditorUI.CloseSelection();
          break;
        case 22:
          GameManager.GuiReference.PlayerEditorUI.OpenSelection();
          break;
        case 23:
          List<Vector2> howToGo = new List<Vector2>();
          // Both road-only path searches must succeed, each with endpoint arguments fixed in the
          // code. The first one to fail shows its own localized message, 1690 or 1700, for 3
          // seconds and returns before anything is saved.
          if (!GameManager.Pathfinding.findPathNPCsOnlyRoads(18, 42, 45, 39, out howToGo, null))
          {
            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1690"), 3f);
            return;
          }
          if (!GameManager.Pathfinding.findPathNPCsOnlyRoads(19, 38, 45, 39, out howToGo, null))
          {
            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1700"), 3f);
            return;
          }
          // The achievement is granted at 5 or more placed items, before saving. The editor's gold
          // then becomes the save's gold, and the save file and its map file are written in that
          // order.
          if (GameManager.LevelEditor.placedItems >= 5)
            GameManager.SteamController.SetAchievement("5editor");
          GameManager.FlowManager.CurrentSaveGame.PlayerGold = GameManager.LevelEditor.PlayerGold;
          GameManager.FileManager.UpdateSavegameFile();
          GameManager.FileManager.UpdateSavegameFileMap();
          // This confirmation uses text 1670 and is shown only after both writes.
          GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1670"), 3f);
          break;
        case 24:
          GameManager.GuiReference.PlayerEditorUI.SelectBuilder();
          break;
        case 25:
          switch (this.AdditionalID)
          {
            case 0:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Kohl);
              break;
            case 1:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Karotten);
              break;
            case 2:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Kuerbis);
              break;
            case 3:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Tomate);
              break;
            case 4:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Beet);
              break;
            case 5:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Fish);
              break;
            case 6:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Egg);
              break;
            case 7:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Milk);
              break;
            case 8:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Apple);
              break;
            case 9:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Holz);
              break;
            case 10:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Holzscheit);
              break;
            case 11:
              GameManager.GuiReference.Storage.DepositAll(Selnotor.Harvest.Game.Item.ItemTypes.Pralinen);
              break;
          }
          break;
        case 26:
          switch (this.AdditionalID)
          {
            case 0:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Kohl);
              break;
            case 1:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Karotten);
              break;
            case 2:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Kuerbis);
              break;
            case 3:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Tomate);
              break;
            case 4:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Beet);
              break;
            case 5:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Fish);
              break;
            case 6:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Egg);
              break;
            case 7:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Milk);
              break;
            case 8:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Apple);
              break;
            case 9:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Holz);
              break;
            case 10:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Holzscheit);
              break;
            case 11:
              GameManager.GuiReference.Storage.WithdrawAll(Selnotor.Harvest.Game.Item.ItemTypes.Pralinen);
              break;
          }
          break;
        case 27:
          // 27 and 28 set the control type to mouse or keyboard. They do not refresh the options
          // UI directly: they set ToggleNextFrame, which the main OptionsMono instance picks up in
          // its Update.
          GameManager.FlowManager.CurrentControlType = Management.FlowManager.ControlTypes.mouse;
          GameManager.GuiReference.Options.ToggleNextFrame = true;
          break;
        case 28:
          GameManager.FlowManager.CurrentControlType = Management.FlowManager.ControlTypes.keyboard;
          GameManager.GuiReference.Options.ToggleNextFrame = true;
          break;
        default:
          // Unknown ids are logged, with no other action taken.
          Debug.Log((object) ("invalid WindowID: " + (object) this.id + "!"));
          break;
      }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
      // This is one shared flag, so it reflects the most recent enter or exit event among all
      // OpenWindow buttons.
      GameManager.FlowManager.MouseOverButton = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
      GameManager.FlowManager.MouseOverButton = false;
    }
  }
}
