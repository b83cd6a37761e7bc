/*
 * Models one game item, either as a counted stack in the save game's inventory or as an object
 * lying on a cell of the battle grid. The one-argument constructor builds an inventory stack of
 * one and decides from the type whether it can be consumed. The grid constructor claims an empty
 * cell, spawns a scene object for eggs and droppings, and registers the item in the battle's floor
 * list. Pickup reverses that registration, turning a floor egg into a fresh inventory stack. Use
 * and RemoveAmount consume stacks, and Delete clears inventory slots, the scene object and the
 * player's inventory display.
 */
using System;
using Selnotor.Harvest.General;

using Selnotor.Harvest.Game;
using UnityEngine;
using UnityEngine.UI;

using Selnotor.Harvest.Management;

namespace Selnotor.Harvest.Game {
    public class Item {

        /// <summary>
        /// Scene object for a floor item; only the grid constructor assigns it, and only for Egg or
        /// Kackhaufen, so it stays null for inventory stacks and Delete checks for that.
        /// </summary>
        public GameObject gameObject;
        public ItemTypes Type;
        /// <summary>
        /// Stack size shown as "x" plus this value; the inventory constructor starts it at 1, while
        /// the grid constructor leaves it at 0.
        /// </summary>
        public int Amount;
        /// <summary>
        /// Set only by the inventory constructor; Kackhaufen has no case there, so it stays false.
        /// </summary>
        public bool Usable;
        /// <summary>
        /// Label bound by SetInventoryImage; while it is null, SetAmount changes nothing on screen.
        /// </summary>
        public Text AmountText;

        /// <summary>
        /// Cell indices into Spielfeld, set only by the grid constructor; Pickup uses them to clear
        /// the same cell again.
        /// </summary>
        public int GridPositionX;
        public int GridPositionY;

        public Item(ItemTypes type) {
            this.Type = type;
            this.Amount = 1;

            // The five consumable types here (Fish, Karotten, Tomate, Apple, Egg) match the cases
            // in Use and the ones that show the key hint in SetInventoryImage, so a new consumable
            // must be added to all three switches.
            switch (type) {
                case ItemTypes.Fish:
                    Usable = true;
                    break;
                case ItemTypes.Pralinen:
                    Usable = false;
                    break;
                case ItemTypes.Beet:
                    Usable = false;
                    break;
                case ItemTypes.Karotten:
                    Usable = true;
                    break;
                case ItemTypes.Kohl:
                    Usable = false;
                    break;
                case ItemTypes.Kuerbis:
                    Usable = false;
                    break;
                case ItemTypes.Tomate:
                    Usable = true;
                    break;
                case ItemTypes.Apple:
                    Usable = true;
                    break;
                case ItemTypes.Holz:
                    Usable = false;
                    break;
                case ItemTypes.Holzscheit:
                    Usable = false;
                    break;
                case ItemTypes.Milk:
                    Usable = false;
                    break;
                case ItemTypes.Egg:
                    Usable = true;
                    break;
            }
        }

        /// <summary>
        /// If the cell already holds an item, nothing is assigned or registered, and the object
        /// keeps default fields: Type Pralinen and positions 0.
        /// </summary>
        public Item(ItemTypes type, int gridposX, int gridposY) {
            if (GameManager.BattleManager.Spielfeld[gridposX, gridposY].ItemOnFloor == null) {
                this.Type = type;
                this.GridPositionX = gridposX;
                this.GridPositionY = gridposY;
                // The cell points back to this item so a second item cannot be placed there, and
                // Pickup can later set it to null.
                GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].ItemOnFloor = this;
                if (type == ItemTypes.Egg) {
                    // The local position set next overrides the spawn position. For example, with
                    // UnitsPerField 2 and cell (3, 5), the egg sits at (6, 0.004, 10) under the
                    // interactable parent.
                    gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.EggOnFloor, GameManager.GuiReference.InteractableParent, true);
                    gameObject.transform.localPosition = new Vector3(GridPositionX * GameManager.BattleManager.UnitsPerField, 0.004f, GridPositionY * GameManager.BattleManager.UnitsPerField);
                } else if (type == ItemTypes.Kackhaufen) {
                    gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.Kackhaeufchen, GameManager.GuiReference.InteractableParent, true);
                    gameObject.transform.localPosition = new Vector3(GridPositionX * GameManager.BattleManager.UnitsPerField, 0.013f, GridPositionY * GameManager.BattleManager.UnitsPerField);
                }
                // Registered for every type that reaches this point, even one with no prefab
                // branch and therefore no scene object.
                GameManager.BattleManager.ItemsOnFloor.Add(this);
            }
        }

        /// <summary>
        /// Only valid for floor items, because it clears the Spielfeld cell at GridPositionX/Y.
        /// </summary>
        public void Pickup() {
            switch (Type) {
                case ItemTypes.Egg:
                    // With a full inventory, the method returns before unregistering, so the egg
                    // stays on the floor and can be picked up later.
                    if (GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(ItemTypes.Egg)) {
                        return;
                    }
                    GameManager.SteamController.IncreaseStat("eggs", 1);
                    GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Eier);
                    // A new stack is created instead of moving this instance, because this one
                    // carries the floor state and is deleted below.
                    Item item = new Item(ItemTypes.Egg);
                    GameManager.FlowManager.CurrentSaveGame.GainItem(item, true);
                    break;
                case ItemTypes.Kackhaufen:
                    GameManager.BattleManager.Kackhaufen++;
                    // Equality means the achievement call happens once, when the counter passes
                    // from 9 to 10, and not on later pickups.
                    if (GameManager.BattleManager.Kackhaufen == 10)
                        GameManager.SteamController.SetAchievement("poo");
                    break;
            }

            // Droppings, and any other type, fall straight through to this cleanup, which detaches
            // the item from both the floor list and its cell.
            GameManager.BattleManager.ItemsOnFloor.Remove(this);
            GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].ItemOnFloor = null;
            // A floor item is not in an inventory slot, so Delete here only destroys the scene
            // object and refreshes the inventory display.
            Delete();
        }

        /// <summary>
        /// Each food raises satiety by a hunger value from FlowManager, then heals a fixed amount
        /// (Fish 10, Apple 7, Karotten 5, Tomate and Egg 2), then uses up one unit; other types do
        /// nothing and keep their amount.
        /// </summary>
        public void Use() {
            switch (Type) {
                case ItemTypes.Apple:
                    GameManager.BattleManager.PlayerCharacter.Eat(GameManager.FlowManager.Hungerwert_Apple);
                    GameManager.BattleManager.PlayerCharacter.Heal(7);
                    RemoveAmount(1);
                    break;
                case ItemTypes.Karotten:
                    GameManager.BattleManager.PlayerCharacter.Eat(GameManager.FlowManager.Hungerwert_Karotte);
                    GameManager.BattleManager.PlayerCharacter.Heal(5);
                    RemoveAmount(1);
                    break;

                case ItemTypes.Fish:
                    GameManager.BattleManager.PlayerCharacter.Eat(GameManager.FlowManager.Hungerwert_Fish);
                    GameManager.BattleManager.PlayerCharacter.Heal(10);
                    RemoveAmount(1);
                    break;

                case ItemTypes.Tomate:
                    GameManager.BattleManager.PlayerCharacter.Eat(GameManager.FlowManager.Hungerwert_Tomate);
                    GameManager.BattleManager.PlayerCharacter.Heal(2);
                    RemoveAmount(1);
                    break;
                case ItemTypes.Egg:
                    GameManager.BattleManager.PlayerCharacter.Eat(GameManager.FlowManager.Hungerwert_Egg);
                    GameManager.BattleManager.PlayerCharacter.Heal(2);
                    RemoveAmount(1);
                    break;
            }
        }

        /// <summary>
        /// The gain message is sent before the count changes, and it names only the type, never the
        /// amount added.
        /// </summary>
        public void AddAmount(int amount, bool show){
            if (show) ShowGain(true);
            Amount += amount;
            SetAmount();
        }

        /// <summary>
        /// From Amount 1, removing 1 gives 0, and the stack is deleted from its slot without a
        /// label update; from 3 it gives 2 and the label reads "x2".
        /// </summary>
        public void RemoveAmount(int amount){
            Amount -= amount;
            if (Amount < 1) {
                Delete();
                return;
            }
            SetAmount();
        }

        /// <summary>
        /// Builds a "+ " or "- " prefix plus the localized item name and hands that text to the
        /// save game's string overload of GainItem; Kackhaufen has no case, so no message appears.
        /// </summary>
        public void ShowGain(bool isGained) {
            string sign;
            if (isGained)
                sign = "+ ";
            else
                sign = "- ";
            switch (Type) {
                case ItemTypes.Apple:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1040"));
                    break;
                case ItemTypes.Beet:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1050"));
                    break;
                case ItemTypes.Fish:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1060"));
                    break;
                case ItemTypes.Holz:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1070"));
                    break;
                case ItemTypes.Holzscheit:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1080"));
                    break;
                case ItemTypes.Karotten:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1090"));
                    break;
                case ItemTypes.Kohl:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1100"));
                    break;
                case ItemTypes.Kuerbis:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1110"));
                    break;
                case ItemTypes.Milk:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1120"));
                    break;
                case ItemTypes.Pralinen:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1130"));
                    break;
                case ItemTypes.Tomate:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1140"));
                    break;
                case ItemTypes.Egg:
                    GameManager.FlowManager.CurrentSaveGame.GainItem(sign + GoogleDocRetriever.GetLocalizedText("1150"));
                    break;
            }
        }

        public void SetAmount() {
            if (AmountText != null) {
                // Amount 3 gives "x3".
                AmountText.text = "x" + Amount;
            }
        }

        /// <summary>
        /// Binding the text first lets the current count show right away. The taste object is
        /// switched on only for the consumable types, and Kackhaufen leaves the sprite and hint
        /// unchanged.
        /// </summary>
        public void SetInventoryImage(Image target, GameObject taste, Text text) {
            AmountText = text;
            SetAmount();
            switch (Type) {
                case ItemTypes.Fish:
                    target.sprite = GameManager.PrefabManager.FishItem;
                    taste.SetActive(true);
                    break;
                case ItemTypes.Pralinen:
                    target.sprite = GameManager.PrefabManager.PralinenItem;
                    taste.SetActive(false);
                    break;
                case ItemTypes.Karotten:
                    target.sprite = GameManager.PrefabManager.KarottenItem;
                    taste.SetActive(true);
                    break;
                case ItemTypes.Kohl:
                    target.sprite = GameManager.PrefabManager.KohlItem;
                    taste.SetActive(false);
                    break;
                case ItemTypes.Kuerbis:
                    target.sprite = GameManager.PrefabManager.KuerbisItem;
                    taste.SetActive(false);
                    break;
                case ItemTypes.Tomate:
                    target.sprite = GameManager.PrefabManager.TomatenItem;
                    taste.SetActive(true);
                    break;
                case ItemTypes.Beet:
                    target.sprite = GameManager.PrefabManager.BeetItem;
                    taste.SetActive(false);
                    break;
                case ItemTypes.Apple:
                    target.sprite = GameManager.PrefabManager.ApfelSprite;
                    taste.SetActive(true);
                    break;
                case ItemTypes.Holz:
                    target.sprite = GameManager.PrefabManager.HolzSprite;
                    taste.SetActive(false);
                    break;
                case ItemTypes.Holzscheit:
                    target.sprite = GameManager.PrefabManager.HolzScheitSprite;
                    taste.SetActive(false);
                    break;
                case ItemTypes.Milk:
                    target.sprite = GameManager.PrefabManager.MilkSprite;
                    taste.SetActive(false);
                    break;
                case ItemTypes.Egg:
                    target.sprite = GameManager.PrefabManager.EggSprite;
                    taste.SetActive(true);
                    break;
            }
        }

        public void Delete() {
            // Only the three slots 0 to 2 are checked, in order, and only the first slot holding
            // this exact instance is cleared.
            if (GameManager.FlowManager.CurrentSaveGame.Inventory[0] == this)
                GameManager.FlowManager.CurrentSaveGame.Inventory[0] = null;
            else if (GameManager.FlowManager.CurrentSaveGame.Inventory[1] == this)
                GameManager.FlowManager.CurrentSaveGame.Inventory[1] = null;
            else if (GameManager.FlowManager.CurrentSaveGame.Inventory[2] == this)
                GameManager.FlowManager.CurrentSaveGame.Inventory[2] = null;
            if (gameObject != null)
                UnityEngine.Object.Destroy(gameObject);
            // Guarded because deletion can happen while no player character exists.
            if(GameManager.BattleManager.PlayerCharacter!=null)
                GameManager.BattleManager.PlayerCharacter.UpdateInventory();
        }


        /// <summary>
        /// Declaration order sets the numeric values, so Pralinen is the default value and is what
        /// an unplaced grid item ends up with. Kackhaufen exists only as a floor item: it has no
        /// sprite, usability or gain message.
        /// </summary>
        public enum ItemTypes {
            Pralinen,
            Fish,
            Beet,
            Karotten,
            Kohl,
            Kuerbis,
            Tomate,
            Apple,
            Holz,
            Holzscheit,
            Milk,
            Egg,
            Kackhaufen
        }
    }
}
