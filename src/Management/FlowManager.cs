using System.Collections.Generic;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using UnityEngine;

namespace Selnotor.Harvest.Management
{
    /// <summary>
    /// Game-wide state: the three save slots and the active one, settings, flags, the name
    /// lists, and all tuning values of the game in one place.
    /// </summary>
    public class FlowManager
    {
        public enum ControlTypes
        {
            keyboard = 1,
            mouse = 2,
            controller = 3
        }

        public SaveGame CurrentSaveGame;
        public SaveGame[] SaveGames = new SaveGame[3];

        public ControlTypes CurrentControlType = ControlTypes.keyboard;
        public GameObject CurrentMainWindow;
        public bool MouseOverButton;
        public bool Tutorial;
        public bool Cheatmode;
        public bool SkipAllTutorials;
        public float GameTimePlayed;

        public bool VSync { get; private set; }

        public List<string> Names_Male = new List<string>();
        public List<string> Names_Male_Russian = new List<string>();
        public List<string> Names_Female = new List<string>();
        public List<string> Names_Female_Russian = new List<string>();

        #region Tuning
        // Time: a full day lasts DaySeconds at timeScale 1 (sleep runs at 18).
        public float DaySeconds = 1200f;

        // Player needs, per second, on a 0..100 scale. Sleep gain must beat EnergyPerSecond, and
        // the three comfort values must differ (PlayerCharacter compares them with ==).
        public float EnergyPerSecond = 0.08f;
        public float HungerPerSecond = 0.1f;
        public float SleepComfyFloor = 0.2f;
        public float SleepComfyBench = 0.3f;
        public float SleepComfyBed = 0.5f;
        public float SleepNightBonus = 0.2f;

        // Hunger restored by eating.
        public float Hungerwert_Apple = 15f;
        public float Hungerwert_Karotte = 20f;
        public float Hungerwert_Fish = 35f;
        public float Hungerwert_Tomate = 20f;
        public float Hungerwert_Egg = 25f;
        public float Hungerwert_Strauch_Beeren = 10f;

        // Crops grow only while watered.
        public float BeetRequiredSeconds = 300f;
        public float KarottenRequiredSeconds = 360f;
        public float KohlRequiredSeconds = 420f;
        public float KuerbisseRequiredSeconds = 600f;
        public float TomateRequiredSeconds = 480f;
        public int WateredSecondsByRain = 600;
        public int WateredSecondsByWatering = 300;

        // Animals and timed food.
        public int AnimalsSecondsByFeeding = 600;
        public int AnimalsSecondsByWatering = 300;
        public float PigProductionRequiredSeconds = 600f;
        public float CowProductionRequiredSeconds = 600f;
        public float ChickenProductionRequiredSeconds = 400f;
        public float StrauchBeerenRequiredSeconds = 600f;
        public float BienenbaumRequiredSeconds = 1200f;

        // Shop sale prices in gold.
        public int AppleValue = 5;
        public int BeetValue = 8;
        public int EggValue = 6;
        public int FishValue = 12;
        public int WoodValue = 4;
        public int LogValue = 6;
        public int CarrotValue = 8;
        public int CabbageValue = 10;
        public int PumpkinValue = 15;
        public int MilkValue = 10;
        public int PralinesValue = 20;
        public int TomatoValue = 9;
        public int SchweineReitenValue = 10;

        // Tools and stores.
        public int TierFutterMax = 10;
        public int Bucket1Loads = 8;
        public int Bucket2Loads = 16;
        public int WassertrogFuellungen = 20;
        public int Generator1MaxEnergy = 100;
        public int Generator2MaxEnergy = 200;

        // Gold for a new game, the wheel of fortune prizes and a bridge repair.
        public int StartGold = 100;
        public int GluecksradGold1 = 20;
        public int GluecksradGold2 = 60;
        public int BridgeRepairCost = 150;

        // What one click of the player's farm editor costs, per hand object.
        public Dictionary<string, int> EditorPrices = new Dictionary<string, int>()
        {
            { "basicFloor", 2 }, { "boden", 2 }, { "path", 5 }, { "feld", 10 },
            { "water", 20 }, { "waterBorder", 20 }, { "waterEdge", 20 }, { "waterEdge2", 20 },
            { "trees", 15 }, { "scarecrow", 10 }, { "signBuild", 5 }, { "plants", 3 }, { "stones", 3 }, { "waterDecoration", 5 },
            { "zaun", 4 }, { "zaunecke", 4 }, { "zauntor", 10 },
            { "bed", 30 }, { "lumber", 40 }, { "forestEntrance", 50 }, { "goldchest", 50 }, { "futtermaschine", 40 },
            { "zeichentisch", 40 }, { "wassertrog", 25 }, { "laden", 100 }, { "lager", 60 }, { "generator", 80 },
            { "gluecksrad", 80 }, { "spawn", 10 }, { "strauchBeeren", 20 },
            { "playerHouse1", 300 }, { "laterne", 15 }, { "huehnerstall", 80 },
            { "pig", 60 }, { "cow", 80 }, { "chicken", 30 },
            { "delete", 1 }
        };
        #endregion

        public void SetVSync(bool on)
        {
            VSync = on;
            QualitySettings.vSyncCount = on ? 1 : 0;
        }

        public string RandomName(bool male)
        {
            List<string> names = GetNames(male);
            return names[Random.Range(0, names.Count)];
        }

        /// <summary>
        /// Like RandomName, but avoids names already held by a villager, carrier or the
        /// profile's own characters; once every name is taken, any name is returned.
        /// </summary>
        public string RandomNameUniqueNPC(bool male)
        {
            List<string> used = new List<string>();
            used.AddRange(GameManager.BattleManager.NPCRelationList.Select(n => n.Name));
            used.AddRange(GameManager.BattleManager.NPCs.Select(n => n.Name));
            used.AddRange(GameManager.BattleManager.Postboten.Select(n => n.Name));
            used.Add(CurrentSaveGame.PlayerName);
            used.Add(CurrentSaveGame.GrandpaName);
            used.Add(CurrentSaveGame.LoveInterestMaleName);
            used.Add(CurrentSaveGame.LoveInterestFemaleName);

            List<string> free = GetNames(male).Where(n => !used.Contains(n)).ToList();
            if (free.Count == 0)
            {
                return RandomName(male);
            }
            return free[Random.Range(0, free.Count)];
        }

        private List<string> GetNames(bool male)
        {
            if (GoogleDocRetriever.Instance.CurrentLanguage == Languages.Russian)
            {
                return male ? Names_Male_Russian : Names_Female_Russian;
            }
            return male ? Names_Male : Names_Female;
        }
    }
}
