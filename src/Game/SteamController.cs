/*
 * Keeps a set of Steam user stats as running totals and pushes them to Steam, and unlocks
 * achievements. Every public method first checks GameManager.GuiReference.SteamVersion and does
 * nothing when it is false. IncreaseStat reads a cached count and falls back to
 * SteamUserStats.GetStat the first time a stat is touched. It then adds the increment, writes the
 * sum to the cache and to SteamUserStats.SetStat, and calls StoreStats so each change is uploaded
 * at once. GetStat only reads a stat and writes it to the Unity log.
 */
using UnityEngine;
using Steamworks;
using System.Collections.Generic;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.Management;
using Selnotor.Harvest;

namespace Selnotor.Harvest.Game
{
    public class SteamController
    {
        /// <summary>
        /// Cached running totals for the named stats. -99 marks a value not yet read from Steam,
        /// and IncreaseStat checks for it before the first increment.
        /// </summary>
        private int fish = -99;
        private int gold = -99;
        private int named = -99;
        private int trees = -99;
        private int chests = -99;
        private int newspaper = -99;
        private int harvest = -99;
        private int bush = -99;
        private int eggs = -99;
        private int milk = -99;
        private int wares = -99;
        private int wolves = -99;
        private int quests = -99;
        private int pigs = -99;

        static Dictionary<string, int> kg, kh;

        /// <summary>
        /// Reads the stat's current value from Steam and logs it with its name. The value is
        /// neither cached nor returned.
        /// </summary>
        public void GetStat(string stat)
        {
            if (GameManager.GuiReference.SteamVersion)
            {
                int currVal = 0;

                bool ret = Steamworks.SteamUserStats.GetStat(stat, out currVal);

                Debug.Log("getstat " + stat + " :" + currVal);
            }
        }

        public void IncreaseStat(string stat, int amount)
        {
            //statistics 
            //https://partner.steamgames.com/doc/store/application/stats

            if (GameManager.GuiReference.SteamVersion)
            {

                int currVal = 0;

                // Maps the stat name to its cache field. A name outside this list leaves currVal
                // at 0, so it skips the Steam read below, is stored as just amount, and is not
                // cached.
                switch (stat)
                {

                    case "fish":
                        currVal = fish;
                        break;
                    case "gold":
                        currVal = gold;
                        break;
                    case "named":
                        currVal = named;
                        break;
                    case "trees":
                        currVal = this.trees;
                        break;
                    case "chests":
                        currVal = chests;
                        break;
                    case "newspaper":
                        currVal = newspaper;
                        break;
                    case "harvest":
                        currVal = harvest;
                        break;
                    case "bush":
                        currVal = bush;
                        break;
                    case "eggs":
                        currVal = eggs;
                        break;
                    case "milk":
                        currVal = milk;
                        break;
                    case "wares":
                        currVal = wares;
                        break;
                    case "wolves":
                        currVal = wolves;
                        break;
                    case "quests":
                        currVal = quests;
                        break;
                    case "pigs":
                        currVal = pigs;
                        break;
                }

                // On first use, a stat loads its current Steam value so the increment adds to that
                // rather than to the sentinel. Example: fish cache -99, Steam holds 12, amount 3:
                // currVal becomes 12, then 15, and 15 is cached and sent. The next call with
                // amount 1 gives 16 without another read.
                if (currVal == -99)
                    Steamworks.SteamUserStats.GetStat(stat, out currVal);

                currVal += amount;

                // Writes the new total back so later calls continue from it. The names here must
                // match the read switch above, or the cache and Steam drift apart.
                switch (stat)
                {

                    case "fish":
                        fish = currVal;
                        break;
                    case "gold":
                        gold = currVal;
                        break;
                    case "named":
                        named = currVal;
                        break;
                    case "trees":
                        trees = currVal;
                        break;
                    case "chests":
                        chests = currVal;
                        break;
                    case "newspaper":
                        newspaper = currVal;
                        break;
                    case "harvest":
                        harvest = currVal;
                        break;
                    case "bush":
                        bush = currVal;
                        break;
                    case "eggs":
                        eggs = currVal;
                        break;
                    case "milk":
                        milk = currVal;
                        break;
                    case "wares":
                        wares = currVal;
                        break;
                    case "wolves":
                        wolves = currVal;
                        break;
                    case "quests":
                        quests = currVal;
                        break;
                    case "pigs":
                        pigs = currVal;
                        break;
                }
                // SetStat only changes the local value and StoreStats sends it to Steam, so both
                // run after every increment.
                Steamworks.SteamUserStats.SetStat(stat, currVal);

                Steamworks.SteamUserStats.StoreStats();
            }
        }

        /// <summary>
        /// Marks the achievement as reached and stores it at once, following the same pattern as
        /// IncreaseStat.
        /// </summary>
        public void SetAchievement(string achievement)
        {
            if (GameManager.GuiReference.SteamVersion)
            {
                                               
                Steamworks.SteamUserStats.SetAchievement(achievement);

                Steamworks.SteamUserStats.StoreStats();
            }
        }
    }

}
