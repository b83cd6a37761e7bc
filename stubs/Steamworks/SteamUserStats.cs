// Stand-in for the Steam client / Steamworks.NET binding: the user's stats and achievements, kept in
// memory for this process and printed to standard output as they are set.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        /// <summary>Stat values as last set; a stat never set reads as 0.</summary>
        public static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();

        /// <summary>Names of the achievements set.</summary>
        public static readonly HashSet<string> Achievements = new HashSet<string>();

        public static bool GetStat(string pchName, out int pData)
        {
            Stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            Stats[pchName] = nData;
            Console.WriteLine("Steam: stat " + pchName + " = " + nData);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            Achievements.Add(pchName);
            Console.WriteLine("Steam: achievement " + pchName);
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }
    }
}
