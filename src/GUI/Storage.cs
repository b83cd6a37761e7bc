/*
 * Backs the shop and storage window. Each button passes a good, and the methods either move single
 * units between the profile's inventory slots and that good's stock counter in the current
 * SaveGame, or flip the good's sell flag. Stock and Sell return refs into the SaveGame object
 * itself, so ++, -- and ! write straight into the profile with nothing to copy back. Every change
 * ends in Refresh, which rebuilds the whole text from the save. Show pauses play and Hide resumes
 * it, so the two are called as a pair.
 */
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The shop's and the storage's window: moves goods between the inventory and the stock in the
    /// save, and switches which goods the villagers may buy. Gold only comes from those sales.
    /// </summary>
    public class Storage : MonoBehaviour
    {
        public GameObject Main;
        /// <summary>One line per good: inventory, stock, for sale or not, and the price.</summary>
        public Text Content;
        /// <summary>The shop's coin effect; set by the shop itself.</summary>
        public GameObject GoldCoin;

        /// <summary>The goods in button order (AdditionalID 0 to 11 of OpenWindow 16, 17, 19, 25, 26).</summary>
        static readonly Item.ItemTypes[] Goods = new Item.ItemTypes[]
        {
            Item.ItemTypes.Kohl, Item.ItemTypes.Karotten, Item.ItemTypes.Kuerbis, Item.ItemTypes.Tomate,
            Item.ItemTypes.Beet, Item.ItemTypes.Fish, Item.ItemTypes.Egg, Item.ItemTypes.Milk,
            Item.ItemTypes.Apple, Item.ItemTypes.Holz, Item.ItemTypes.Holzscheit, Item.ItemTypes.Pralinen
        };

        public void Show()
        {
            this.Main.SetActive(true);
            GameManager.CurrentGameState = GameManager.GameState.Pause;
            // Rebuilt on every opening because the inventory may have changed since the last
            // visit.
            this.Refresh();
        }

        /// <summary>
        /// The stock lives in the savegame, so it is written on closing.
        /// </summary>
        public void Hide()
        {
            this.Main.SetActive(false);
            GameManager.CurrentGameState = GameManager.GameState.Playing;
            GameManager.FileManager.UpdateSavegameFile();
        }

        public void Deposit(Item.ItemTypes type)
        {
            // One unit per call. With none of this type in any slot, nothing changes: no sound
            // plays and the text is not rebuilt.
            if (!GameManager.FlowManager.CurrentSaveGame.CheckItemInInventory(type, 1))
            {
                return;
            }
            GameManager.FlowManager.CurrentSaveGame.RemoveItemFromInventory(type, 1);
            // Stock returns a ref to the save's counter, so this raises the stored value itself;
            // for example, CarrotsLager 4 becomes 5.
            this.Stock(type)++;
            GameManager.MusicMono.PlaySound(GameManager.MusicMono.LagerDeponiert);
            // The player's inventory display is redrawn because a slot just lost a unit.
            GameManager.BattleManager.PlayerCharacter.UpdateInventory();
            this.Refresh();
        }

        /// <summary>
        /// Also empties a good that is split over several slots.
        /// </summary>
        public void DepositAll(Item.ItemTypes type)
        {
            // The loop condition matches Deposit's guard, so every pass removes exactly one unit
            // and the loop must end. For example, 7 carrots in one slot and 3 in another take ten
            // passes.
            while (GameManager.FlowManager.CurrentSaveGame.CheckItemInInventory(type, 1))
            {
                this.Deposit(type);
            }
        }

        /// <summary>
        /// Checked first, because GainItem drops the unit when the inventory is full.
        /// </summary>
        public void Withdraw(Item.ItemTypes type)
        {
            // A stock of 0 returns here, so the counters never go below zero.
            if (this.Stock(type) <= 0 || GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(type))
            {
                return;
            }
            this.Stock(type)--;
            GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(type), true);
            this.Refresh();
        }

        public void WithdrawAll(Item.ItemTypes type)
        {
            // Uses the same two conditions as Withdraw's guard, so every pass moves exactly one
            // unit. It stops at an empty stock or a full inventory; for example, a stock of 5 with
            // room for 2 more moves 2 and leaves 3.
            while (this.Stock(type) > 0 && !GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(type))
            {
                this.Withdraw(type);
            }
        }

        public void SwitchSell(int index)
        {
            // index is the button's position in Goods, 0 to 11; any other value throws
            // IndexOutOfRangeException before anything changes. The ref lets the flag be flipped
            // in place in the save.
            ref bool sell = ref this.Sell(Goods[index]);
            sell = !sell;
            this.Refresh();
        }

        void Refresh()
        {
            // Built from scratch on each call, one line per good in Goods order. The number before
            // the slash is what is carried and the one after it is what is stored, so 3 carried
            // and 5 stored shows as 3 / 5. The label key is picked by the sell flag.
            string content = string.Empty;
            foreach (Item.ItemTypes type in Goods)
            {
                content += this.ItemName(type) + ": " + this.InInventory(type) + " / " + this.Stock(type) + " - "
                    + GoogleDocRetriever.GetLocalizedText(this.Sell(type) ? "5070" : "5071") + " - "
                    + this.Price(type) + " " + GoogleDocRetriever.GetLocalizedText("160") + "\n";
            }
            this.Content.text = content;
        }

        int InInventory(Item.ItemTypes type)
        {
            int amount = 0;
            // Sums Amount over every slot holding this type and skips empty (null) slots, so a
            // good split into slots of 4 and 2 counts as 6.
            foreach (Item item in GameManager.FlowManager.CurrentSaveGame.Inventory)
            {
                if (item != null && item.Type == type)
                {
                    amount += item.Amount;
                }
            }
            return amount;
        }

        ref int Stock(Item.ItemTypes type)
        {
            SaveGame saveGame = GameManager.FlowManager.CurrentSaveGame;
            // Eleven goods have their own case. Pralinen, and any type outside Goods, falls to the
            // default and uses PralinesLager.
            switch (type)
            {
                case Item.ItemTypes.Kohl: return ref saveGame.CabaggeLager;
                case Item.ItemTypes.Karotten: return ref saveGame.CarrotsLager;
                case Item.ItemTypes.Kuerbis: return ref saveGame.PumpkinsLager;
                case Item.ItemTypes.Tomate: return ref saveGame.TomatoLager;
                case Item.ItemTypes.Beet: return ref saveGame.BeetLager;
                case Item.ItemTypes.Fish: return ref saveGame.FishLager;
                case Item.ItemTypes.Egg: return ref saveGame.EggsLager;
                case Item.ItemTypes.Milk: return ref saveGame.MilkLager;
                case Item.ItemTypes.Apple: return ref saveGame.ApplesLager;
                case Item.ItemTypes.Holz: return ref saveGame.WoodLager;
                case Item.ItemTypes.Holzscheit: return ref saveGame.LogsLager;
                default: return ref saveGame.PralinesLager;
            }
        }

        ref bool Sell(Item.ItemTypes type)
        {
            SaveGame saveGame = GameManager.FlowManager.CurrentSaveGame;
            // Same mapping as Stock: the default returns SellPralines both for Pralinen and for
            // any unlisted type.
            switch (type)
            {
                case Item.ItemTypes.Kohl: return ref saveGame.SellCabagge;
                case Item.ItemTypes.Karotten: return ref saveGame.SellCarrots;
                case Item.ItemTypes.Kuerbis: return ref saveGame.SellPumpkins;
                case Item.ItemTypes.Tomate: return ref saveGame.SellTomato;
                case Item.ItemTypes.Beet: return ref saveGame.SellBeet;
                case Item.ItemTypes.Fish: return ref saveGame.SellFish;
                case Item.ItemTypes.Egg: return ref saveGame.SellEggs;
                case Item.ItemTypes.Milk: return ref saveGame.SellMilk;
                case Item.ItemTypes.Apple: return ref saveGame.SellApples;
                case Item.ItemTypes.Holz: return ref saveGame.SellWood;
                case Item.ItemTypes.Holzscheit: return ref saveGame.SellLogs;
                default: return ref saveGame.SellPralines;
            }
        }

        int Price(Item.ItemTypes type)
        {
            // Prices are read live from FlowManager on every Refresh rather than stored in the
            // save, so the shown price follows whatever FlowManager holds at that moment.
            switch (type)
            {
                case Item.ItemTypes.Kohl: return GameManager.FlowManager.CabbageValue;
                case Item.ItemTypes.Karotten: return GameManager.FlowManager.CarrotValue;
                case Item.ItemTypes.Kuerbis: return GameManager.FlowManager.PumpkinValue;
                case Item.ItemTypes.Tomate: return GameManager.FlowManager.TomatoValue;
                case Item.ItemTypes.Beet: return GameManager.FlowManager.BeetValue;
                case Item.ItemTypes.Fish: return GameManager.FlowManager.FishValue;
                case Item.ItemTypes.Egg: return GameManager.FlowManager.EggValue;
                case Item.ItemTypes.Milk: return GameManager.FlowManager.MilkValue;
                case Item.ItemTypes.Apple: return GameManager.FlowManager.AppleValue;
                case Item.ItemTypes.Holz: return GameManager.FlowManager.WoodValue;
                case Item.ItemTypes.Holzscheit: return GameManager.FlowManager.LogValue;
                default: return GameManager.FlowManager.PralinesValue;
            }
        }

        /// <summary>
        /// The goods' own names, the ones their pick-up popups use.
        /// </summary>
        string ItemName(Item.ItemTypes type)
        {
            // The cases follow the alphabetical order of the type names, not Goods order. Pralinen
            // has its own case, so only a type outside Goods reaches the default.
            switch (type)
            {
                case Item.ItemTypes.Apple: return GoogleDocRetriever.GetLocalizedText("1040");
                case Item.ItemTypes.Beet: return GoogleDocRetriever.GetLocalizedText("1050");
                case Item.ItemTypes.Fish: return GoogleDocRetriever.GetLocalizedText("1060");
                case Item.ItemTypes.Holz: return GoogleDocRetriever.GetLocalizedText("1070");
                case Item.ItemTypes.Holzscheit: return GoogleDocRetriever.GetLocalizedText("1080");
                case Item.ItemTypes.Karotten: return GoogleDocRetriever.GetLocalizedText("1090");
                case Item.ItemTypes.Kohl: return GoogleDocRetriever.GetLocalizedText("1100");
                case Item.ItemTypes.Kuerbis: return GoogleDocRetriever.GetLocalizedText("1110");
                case Item.ItemTypes.Milk: return GoogleDocRetriever.GetLocalizedText("1120");
                case Item.ItemTypes.Pralinen: return GoogleDocRetriever.GetLocalizedText("1130");
                case Item.ItemTypes.Tomate: return GoogleDocRetriever.GetLocalizedText("1140");
                default: return GoogleDocRetriever.GetLocalizedText("1150");
            }
        }
    }
}
