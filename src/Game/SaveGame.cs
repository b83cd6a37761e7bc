/*
 * Holds one player's saved progress as public fields, together with the operations that act on it.
 * Setup fills the fields from loose loader values, parses the map and weather names into enums,
 * and creates empty inventory, newspaper and quest collections. The three-slot Inventory is read
 * by the check methods and filled by the gain methods, which stack onto a slot of the same type
 * before they take an empty one. The live gain methods also refresh the player character's
 * inventory view. UpdateBridges and UpdateBeehive push repair and rescue flags onto the GUI and
 * the battle grid, so both need those objects to exist.
 */
using System.Collections.Generic;
using Selnotor.Harvest.Extensions;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;

namespace Selnotor.Harvest.Game
{
    /// <summary>
    /// Fields are public and unvalidated, so gameplay code reads and writes them directly; most are
    /// assigned only in Setup within this class.
    /// </summary>
    public class SaveGame
    {
        public string PlayerName;
        public string GrandpaName;
        public string LoveInterestMaleName;
        public string LoveInterestFemaleName;
        public int ModelID;
        public bool Male;
        public bool LoveInterestIsMale;
        public float CurrentTime;
        public int PlayerCaughtFish;
        public int GoldCollectedAllTime;
        public float Energy;
        public float Hunger;
        public float Life;
        public int PlayerGold;
        public int DaysPassed;
        public int BucketVersion;
        public int GeneratorVersion;
        public int RemainingWater;
        public int RemainingEnergy;
        public int RemainingTierfutter;
        public bool UsedWheelofFortune;

        public bool SellCabagge;
        public bool SellCarrots;
        public bool SellPumpkins;
        public bool SellTomato;
        public bool SellBeet;
        public bool SellFish;
        public bool SellEggs;
        public bool SellMilk;
        public bool SellApples;
        public bool SellWood;
        public bool SellLogs;
        public bool SellPralines;

        /// <summary>
        /// Integer counts per good, set only in Setup here. The Sell flags above and these counts
        /// cover the same twelve goods in the same order.
        /// </summary>
        public int CabaggeLager;
        public int CarrotsLager;
        public int PumpkinsLager;
        public int TomatoLager;
        public int BeetLager;
        public int FishLager;
        public int EggsLager;
        public int MilkLager;
        public int ApplesLager;
        public int WoodLager;
        public int LogsLager;
        public int PralinesLager;

        /// <summary>
        /// Three slots, indexed 0 to 2, as created by Setup, where null means empty. Every method
        /// below indexes the slots by hand, so the size cannot change without editing each of them.
        /// </summary>
        public Item[] Inventory;
        public List<string> NewspaperRead;

        public bool RepairedBridgeTop;
        public bool RepairedBridgeBottom;
        public bool BridgeBuilt;
        public bool EscortDone;
        public bool BeesRescued;
        public bool FishingTutorial;
        public bool ChildTutorial;
        public bool LarsSavedForest;
        public bool LoveInterestIntroduction;
        public bool ThirstTutorial;
        public bool HungerTutorial;
        public bool TierfutterTutorial;
        public bool GeneratorTutorial;
        public bool PigFedTutorial;
        public bool KuhfladenTutorial;
        public string CurrentNewspaperID;
        public int GridPositionX;
        public int GridPositionY;
        public List<Quest> Quests;
        public BattleManager.MapTypes CurrentMap;
        public WeatherSystem.WeatherTypes NextWeather;
        public WeatherSystem.WeatherTypes CurrentWeather;

        /// <summary>
        /// Save folder path. Setup turns the marker "new" into a freshly numbered folder.
        /// </summary>
        public string FolderName;

        public float BeeTreeTime;

        /// <summary>
        /// The long positional list must be passed in exactly this order. Many neighbouring
        /// parameters share a type, so a swap still compiles. Inventory, NewspaperRead and Quests
        /// are replaced with empty containers, so loaded items, read newspapers or quests have to
        /// be added after this call.
        /// </summary>
        public void Setup(string name, string grandpa, string loveinterestMale, string loveinterestFemale, bool male,
            int modelid, int gold, int goldCollectedAllTime, int caughtFish, int daysPassed, bool fishingTut, bool childTut, bool loveInterestIsMale,
            bool cabagge, bool carrots, bool pumpkins, bool tomato, bool beet,
            bool fish, bool eggs, bool milk, bool apples, bool wood, bool logs, bool pralines, bool bridgebuilt, bool escortdone, bool repaired1, bool repaired2,
            int life, bool larsSaved, bool loveIntroduced, bool thirstTutorial, bool hungerTutorial, bool tuerfutterTutorial, bool generatorTutorial, bool pigfedTutorial, bool kuhfladenTutorial,
            string currentWeather, string nextWeather, string newspaperID, float energy, float hunger, int bucketVersion, int generatorVersion,
            int remainingWater, int remainingEnergy, int remainingTierfutter, bool usedWheel, int cabbageLager, int carrotsLager, int pumpkinsLager,
            int tomatoLager, int beetLager, int fishLager, int eggsLager, int milkLager, int applesLager, int woodLager, int logLager, 
            int pralinesLager, string map, int gposX, int gposY, float currentTime, string foldername, bool beesRescued, float beeTree)
        {
            Inventory = new Item[3];
            NewspaperRead = new List<string>();
            Quests = new List<Quest>();
            BridgeBuilt = bridgebuilt;
            EscortDone = escortdone;
            CabaggeLager = cabbageLager;
            CarrotsLager = carrotsLager;
            PumpkinsLager = pumpkinsLager;
            TomatoLager = tomatoLager;
            BeetLager = beetLager;
            FishLager = fishLager;
            EggsLager = eggsLager;
            MilkLager = milkLager;
            ApplesLager = applesLager;
            WoodLager = woodLager;
            LogsLager = logLager;
            PralinesLager = pralinesLager;
            // Enum.Parse with ignoreCase true accepts a stored name in any letter case. It throws
            // ArgumentException for a name that is not a MapTypes member, which leaves the rest of
            // Setup undone.
            CurrentMap = (BattleManager.MapTypes)System.Enum.Parse(typeof(BattleManager.MapTypes), map, true);
            GridPositionX = gposX;
            GridPositionY = gposY;
            CurrentTime = currentTime;
            BeeTreeTime = beeTree;

            // Random.Range with int bounds excludes the upper bound. A new save therefore gets a
            // folder such as "/data4821/", with a number from 1 to 999998.
            if (foldername.Equals("new")) { FolderName = "/data" + Random.Range(1, 999999) + "/"; }
            else { FolderName = foldername; }
            // Parsed the same case-insensitive way as the map, so both weather strings must name
            // WeatherTypes members.
            CurrentWeather = (WeatherSystem.WeatherTypes)System.Enum.Parse(typeof(WeatherSystem.WeatherTypes), currentWeather, true);
            NextWeather = (WeatherSystem.WeatherTypes)System.Enum.Parse(typeof(WeatherSystem.WeatherTypes), nextWeather, true);
            CurrentNewspaperID = newspaperID;
            Energy = energy;
            Hunger = hunger;
            BucketVersion = bucketVersion;
            GeneratorVersion = generatorVersion;
            RemainingWater = remainingWater;
            RemainingEnergy = remainingEnergy;
            UsedWheelofFortune = usedWheel;
            RemainingTierfutter = remainingTierfutter;
            PlayerName = name;
            GrandpaName = grandpa;
            LoveInterestMaleName = loveinterestMale;
            LoveInterestFemaleName = loveinterestFemale;
            LoveInterestIntroduction = loveIntroduced;
            Male = male;
            ModelID = modelid;

            // The stored gold is lowered by a fixed 3972 and floored at zero. A passed 5000
            // becomes 1028, while 3000 would give -972 and is clamped to 0. GoldCollectedAllTime
            // is copied without this adjustment.
            PlayerGold = gold - 3972;
            if (PlayerGold < 0) { PlayerGold = 0; }
            GoldCollectedAllTime = goldCollectedAllTime;

            PlayerCaughtFish = caughtFish;
            DaysPassed = daysPassed;
            FishingTutorial = fishingTut;
            ChildTutorial = childTut;
            LoveInterestIsMale = loveInterestIsMale;
            // Life arrives as an int and is widened to the float field.
            Life = life;
            LarsSavedForest = larsSaved;
            BeesRescued = beesRescued;

            RepairedBridgeTop = repaired1;
            RepairedBridgeBottom = repaired2;
            SellCabagge = cabagge;
            SellCarrots = carrots;
            SellPumpkins = pumpkins;
            SellTomato = tomato;
            SellBeet = beet;
            SellFish = fish;
            SellEggs = eggs;
            SellMilk = milk;
            SellApples = apples;
            SellWood = wood;
            SellLogs = logs;
            SellPralines = pralines;

            ThirstTutorial = thirstTutorial;
            HungerTutorial = hungerTutorial;
            TierfutterTutorial = tuerfutterTutorial;
            GeneratorTutorial = generatorTutorial;
            PigFedTutorial = pigfedTutorial;
            KuhfladenTutorial = kuhfladenTutorial;
        }

        /// <summary>
        /// Reports full only when no slot can take the item: any empty slot, or any slot already
        /// holding the same stackable type, gives false. With slots Fish, Apple, Egg, asking for
        /// Apple returns false at slot 1, and asking for Milk returns true.
        /// </summary>
        public bool CheckInventoryFull(Item.ItemTypes item)
        {
            int foundEmptySlot = -99;
            if (Inventory[2] == null) { foundEmptySlot = 2; }
            else { if (Inventory[2].Type == item) { return false; } }
            if (Inventory[1] == null) { foundEmptySlot = 1; }
            else { if (Inventory[1].Type == item) { return false; } }
            if (Inventory[0] == null) { foundEmptySlot = 0; }
            else { if (Inventory[0].Type == item) { return false; } }
            if (foundEmptySlot == -99) { return true; }
            return false;
        }

        /// <summary>
        /// Needs one slot of the type that holds at least amount. Amounts are not summed across
        /// slots, so two slots of 3 each still fail a request for 5.
        /// </summary>
        public bool CheckItemInInventory(Item.ItemTypes item, int amount)
        {
            if (Inventory[0] != null && Inventory[0].Type == item && Inventory[0].Amount >= amount) { return true; }
            if (Inventory[1] != null && Inventory[1].Type == item && Inventory[1].Amount >= amount) { return true; }
            if (Inventory[2] != null && Inventory[2].Type == item && Inventory[2].Amount >= amount) { return true; }
            return false;
        }

        /// <summary>
        /// Takes the amount from the first slot of the type, searching 0, 1, 2, and returns true on
        /// that match without checking how much it holds. Call CheckItemInInventory first when the
        /// stock must cover the request.
        /// </summary>
        public bool RemoveItemFromInventory(Item.ItemTypes item, int amount)
        {
            if (Inventory[0] != null && Inventory[0].Type == item) { Inventory[0].RemoveAmount(amount); return true; }
            if (Inventory[1] != null && Inventory[1].Type == item) { Inventory[1].RemoveAmount(amount); return true; }
            if (Inventory[2] != null && Inventory[2].Type == item) { Inventory[2].RemoveAmount(amount); return true; }
            return false;
        }

        /// <summary>
        /// Loader variant that neither shows the gain nor touches the player character, so it works
        /// before one exists. The passed Item object itself is stored in the slot. When all slots
        /// hold other types, the units are not stored.
        /// </summary>
        public void GainItemStartUp(Item item, int amount)
        {
            // Each iteration adds one unit: to a matching stack if there is one, otherwise to a
            // new slot, which later iterations stack onto.
            for (int i = 0; i < amount; i++)
            {
                int foundEmptySlot = -99;
                // Slots are scanned 2, 1, 0, and foundEmptySlot keeps the last empty one seen, so
                // a new stack lands at the lowest free index. With slot 0 empty, slot 1 Fish and
                // slot 2 empty, an Apple goes into slot 0.
                if (Inventory[2] == null) { foundEmptySlot = 2; }
                else { if (Inventory[2].Type == item.Type) { Inventory[2].AddAmount(1, false); continue; } }
                if (Inventory[1] == null) { foundEmptySlot = 1; }
                else { if (Inventory[1].Type == item.Type) { Inventory[1].AddAmount(1, false); continue; } }
                if (Inventory[0] == null) { foundEmptySlot = 0; }
                else { if (Inventory[0].Type == item.Type) { Inventory[0].AddAmount(1, false); continue; } }
                // A matching stack anywhere wins over an empty slot, because each match leaves
                // through continue before this line.
                if (foundEmptySlot != -99) { Inventory[foundEmptySlot] = item; }
            }
        }

        /// <summary>
        /// Repeats the single-unit GainItem, so each unit refreshes the inventory view. With every
        /// slot held by other types, the full-inventory message appears once per unit.
        /// </summary>
        public void GainItem(Item item, bool show, int amount)
        {
            for(int i = 0; i < amount; i++)
            {
                GainItem(item, show);
            }
        }

        /// <summary>
        /// Adds one unit with the same scan order as GainItemStartUp. Stacking works without a
        /// player character, but filling an empty slot and the full message both need
        /// PlayerCharacter. With no player, only existing stacks grow.
        /// </summary>
        public void GainItem(Item item, bool show)
        {
            int foundEmptySlot = -99;
            if (Inventory[2] == null) { foundEmptySlot = 2; }
            else { if (Inventory[2].Type == item.Type) { Inventory[2].AddAmount(1, show); if (GameManager.BattleManager.PlayerCharacter != null) { GameManager.BattleManager.PlayerCharacter.UpdateInventory(); } return; } }
            if (Inventory[1] == null) { foundEmptySlot = 1; }
            else { if (Inventory[1].Type == item.Type) { Inventory[1].AddAmount(1, show); if (GameManager.BattleManager.PlayerCharacter != null) { GameManager.BattleManager.PlayerCharacter.UpdateInventory(); } return; } }
            if (Inventory[0] == null) { foundEmptySlot = 0; }
            else { if (Inventory[0].Type == item.Type) { Inventory[0].AddAmount(1, show); if (GameManager.BattleManager.PlayerCharacter != null) { GameManager.BattleManager.PlayerCharacter.UpdateInventory(); } return; } }

            if (GameManager.BattleManager.PlayerCharacter != null)
            {
                // BumbleCat shows the localized text "960" in its sad state for 5 seconds, and no
                // slot changes.
                if (foundEmptySlot == -99) { GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("960"), 5f); }
                else
                {
                    // The slot is written through GameManager.FlowManager.CurrentSaveGame rather
                    // than this instance. The item therefore lands here only when this object is
                    // the current save game.
                    GameManager.FlowManager.CurrentSaveGame.Inventory[foundEmptySlot] = item;
                    GameManager.BattleManager.PlayerCharacter.UpdateInventory();
                }
            }
        }

        /// <summary>
        /// Despite the name, no slot changes: the text is only added to the player character's
        /// SCTList, which needs a player character present.
        /// </summary>
        public void GainItem(string item)
        {
            GameManager.BattleManager.PlayerCharacter.SCTList.Add(item);
        }

        /// <summary>
        /// Shows the text at once as a popup parented under the player's ObjectParent, bypassing
        /// SCTList; the Popup prefab must carry a TextMesh.
        /// </summary>
        public void GainItemShowDirect(string item)
        {
            GameObject popupClone = Object.Instantiate(GameManager.PrefabManager.Popup,
                            GameManager.BattleManager.PlayerCharacter.ObjectParent.transform, false) as GameObject;
            popupClone.GetComponent<TextMesh>().text = item;
        }

        /// <summary>
        /// Syncs both bridges, cells 13 to 14 of row 41 and 14 to 16 of row 30, with their repair
        /// flags. Unrepaired bridges get interactables on their cells. Repaired ones lose those
        /// interactables, one movement block each for players and enemies, and floor colliders.
        /// </summary>
        public void UpdateBridges()
        {
            // Either unrepaired branch clears this, so it stays true only when both bridges are
            // repaired.
            bool achiev = true;
            GameManager.GuiReference.BridgeTopDamaged.SetActive(!RepairedBridgeTop);
            GameManager.GuiReference.BridgeTopComplete.SetActive(RepairedBridgeTop);
            GameManager.GuiReference.BridgeBottomDamaged.SetActive(!RepairedBridgeBottom);
            GameManager.GuiReference.BridgeBottomComplete.SetActive(RepairedBridgeBottom);
            if (!RepairedBridgeTop)
            {
                achiev = false;
                // Interactables are created only when missing or where the water under the bridge
                // holds the tile, so repeated calls do not replace existing ones.
                if (GameManager.BattleManager.Spielfeld[13, 41].Interactable == null || GameManager.BattleManager.Spielfeld[13, 41].Interactable.Identifier.Equals("water"))
                {
                    GameManager.BattleManager.Spielfeld[13, 41].Interactable = new Interactable("bridgeTop", 13, 41, 1, 1, 0, 0, GameManager.Direction.Down, false, 0, false);
                }
                if (GameManager.BattleManager.Spielfeld[14, 41].Interactable == null || GameManager.BattleManager.Spielfeld[14, 41].Interactable.Identifier.Equals("water"))
                {
                    GameManager.BattleManager.Spielfeld[14, 41].Interactable = new Interactable("bridgeTop", 14, 41, 1, 1, 0, 0, GameManager.Direction.Down, false, 0, false);
                }
            }
            else
            {
                // The interactables are cleared whatever they were. The block counters are
                // decremented rather than zeroed, which leaves any other block on the same cell in
                // place.
                GameManager.BattleManager.Spielfeld[13, 41].Interactable = null;
                GameManager.BattleManager.Spielfeld[14, 41].Interactable = null;
                GameManager.BattleManager.Spielfeld[13, 41].MovementBlocked--;
                GameManager.BattleManager.Spielfeld[13, 41].MovementBlockedEnemies--;
                GameManager.BattleManager.Spielfeld[14, 41].MovementBlocked--;
                GameManager.BattleManager.Spielfeld[14, 41].MovementBlockedEnemies--;
                // Each floor and its Collider child is checked for null first, so a cell without
                // them is skipped.
                if (GameManager.BattleManager.Spielfeld[14, 41].Floor != null && GameManager.BattleManager.Spielfeld[14, 41].Floor.gameObject.GetChildByName("Collider") != null) { Object.Destroy(GameManager.BattleManager.Spielfeld[14, 41].Floor.gameObject.GetChildByName("Collider").gameObject); }
                if (GameManager.BattleManager.Spielfeld[13, 41].Floor != null && GameManager.BattleManager.Spielfeld[13, 41].Floor.gameObject.GetChildByName("Collider") != null) { Object.Destroy(GameManager.BattleManager.Spielfeld[13, 41].Floor.gameObject.GetChildByName("Collider").gameObject); }
            }
            if (!RepairedBridgeBottom)
            {
                achiev = false;
                if (GameManager.BattleManager.Spielfeld[14, 30].Interactable == null || GameManager.BattleManager.Spielfeld[14, 30].Interactable.Identifier.Equals("water"))
                {
                    GameManager.BattleManager.Spielfeld[14, 30].Interactable = new Interactable("bridgeBottom", 14, 30, 1, 1, 0, 0, GameManager.Direction.Down, false, 0, false);
                }
                if (GameManager.BattleManager.Spielfeld[15, 30].Interactable == null || GameManager.BattleManager.Spielfeld[15, 30].Interactable.Identifier.Equals("water"))
                {
                    GameManager.BattleManager.Spielfeld[15, 30].Interactable = new Interactable("bridgeBottom", 15, 30, 1, 1, 0, 0, GameManager.Direction.Down, false, 0, false);
                }
                if (GameManager.BattleManager.Spielfeld[16, 30].Interactable == null || GameManager.BattleManager.Spielfeld[16, 30].Interactable.Identifier.Equals("water"))
                {
                    GameManager.BattleManager.Spielfeld[16, 30].Interactable = new Interactable("bridgeBottom", 16, 30, 1, 1, 0, 0, GameManager.Direction.Down, false, 0, false);
                }
            }
            else
            {
                GameManager.BattleManager.Spielfeld[14, 30].Interactable = null;
                GameManager.BattleManager.Spielfeld[15, 30].Interactable = null;
                GameManager.BattleManager.Spielfeld[16, 30].Interactable = null;
                GameManager.BattleManager.Spielfeld[14, 30].MovementBlocked--;
                GameManager.BattleManager.Spielfeld[14, 30].MovementBlockedEnemies--;
                GameManager.BattleManager.Spielfeld[15, 30].MovementBlocked--;
                GameManager.BattleManager.Spielfeld[15, 30].MovementBlockedEnemies--;
                GameManager.BattleManager.Spielfeld[16, 30].MovementBlocked--;
                GameManager.BattleManager.Spielfeld[16, 30].MovementBlockedEnemies--;
                Object.Destroy(GameManager.BattleManager.Spielfeld[14, 30].Floor.gameObject.GetChildByName("Collider").gameObject);
                Object.Destroy(GameManager.BattleManager.Spielfeld[16, 30].Floor.gameObject.GetChildByName("Collider").gameObject);
            }
            // The achievement is requested on every call made while both repairs are done.
            if (achiev) { GameManager.SteamController.SetAchievement("bothBridges"); }
        }

        public void UpdateBeehive()
        {
            // Shows the beehive object exactly when BeesRescued is true.
            GameManager.GuiReference.Bienenstock.SetActive(BeesRescued);
        }
    }
}
