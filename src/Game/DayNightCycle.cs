using Selnotor.Harvest.Management;
using UnityEngine;

namespace Selnotor.Harvest.Game
{
    /// <summary>
    /// The time of day is the fraction 0..1 in CurrentSaveGame.CurrentTime (0.5 is noon), so it
    /// is saved with the game. Day is 08:00 to 18:59, the complement of BattleManager.CheckLights.
    /// </summary>
    public class DayNightCycle
    {
        public bool isDay;

        /// <summary>
        /// Called once per playing frame. A full day takes FlowManager.DaySeconds of scaled time;
        /// the time wraps at 1. When day turns to night or back, the lights and the NPCs' jobs
        /// are updated, and the change to day starts a new day.
        /// </summary>
        public void Progress()
        {
            bool wasDay = IsDayHour(GetHour());

            GameManager.FlowManager.CurrentSaveGame.CurrentTime += Time.deltaTime / GameManager.FlowManager.DaySeconds;
            if (GameManager.FlowManager.CurrentSaveGame.CurrentTime >= 1f)
            {
                GameManager.FlowManager.CurrentSaveGame.CurrentTime -= 1f;
            }

            isDay = IsDayHour(GetHour());
            if (isDay != wasDay)
            {
                GameManager.BattleManager.CheckLights();
                for (int i = GameManager.BattleManager.NPCs.Count - 1; i >= 0; i--)
                {
                    GameManager.BattleManager.NPCs[i].CheckJob();
                }
                if (isDay)
                {
                    GameManager.BattleManager.NewDayBegins();
                }
            }
        }

        public int GetHour()
        {
            return (int)(GameManager.FlowManager.CurrentSaveGame.CurrentTime * 24);
        }

        /// <summary>
        /// Jumps to a time of day (load, cheats, tutorial); this never starts a new day.
        /// </summary>
        public void SetTime(float t)
        {
            GameManager.FlowManager.CurrentSaveGame.CurrentTime = t;
            isDay = IsDayHour(GetHour());
            GameManager.BattleManager.CheckLights();
        }

        private bool IsDayHour(int hour)
        {
            return hour >= 8 && hour <= 18;
        }
    }
}
