/*
 * Developer hotkeys that exist only in the editor or in debug builds. Q toggles a cheat mode and
 * its on-screen marker. While cheat mode is on, other keys change the time scale, set the
 * day-night time, skip tutorials, refill the player's resources, add gold and items, or hide
 * enemy-blocked floor tiles.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Selnotor.Harvest.Management;
using Selnotor.Harvest.Game;

namespace Selnotor.Harvest.General
{
    public class Cheats : MonoBehaviour
    {
        void Start()
        {
            // In other builds the object destroys itself at startup, so none of the hotkeys are
            // read there.
            if (!Application.isEditor && !Debug.isDebugBuild)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }

        void Update()
        {

            // Skips every key check on frames without a new key press.
            if (!Input.anyKeyDown)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                GameManager.FlowManager.Cheatmode = !GameManager.FlowManager.Cheatmode;
                GameManager.GuiReference.CheatMode.SetActive(GameManager.FlowManager.Cheatmode);
                // Returning here keeps the Q press from also being read as a cheat command in the
                // same frame.
                return;
            }

            if (GameManager.FlowManager.Cheatmode)
            {
                //cheat commands
                if (Input.GetKeyDown(KeyCode.F1))
                {
                    // F1 to F5 set Time.timeScale, which scales Time.deltaTime and therefore every
                    // speed computed from it, such as the minigame sliders.
                    Time.timeScale = 1;
                }
                if (Input.GetKeyDown(KeyCode.F2))
                {
                    Time.timeScale = 2;
                }
                if (Input.GetKeyDown(KeyCode.F3))
                {
                    Time.timeScale = 3;
                }
                if (Input.GetKeyDown(KeyCode.F4))
                {
                    Time.timeScale = 15;
                }
                if (Input.GetKeyDown(KeyCode.F5))
                {
                    Time.timeScale = 40;
                }
                if (Input.GetKeyDown(KeyCode.F6))
                {
                    // F6 to F10 jump the day-night cycle to fixed time values.
                    GameManager.BattleManager.DayNightCycle.SetTime(0);
                }
                if (Input.GetKeyDown(KeyCode.F7))
                {
                    GameManager.BattleManager.DayNightCycle.SetTime(0.2f);
                }
                if (Input.GetKeyDown(KeyCode.F8))
                {
                    GameManager.BattleManager.DayNightCycle.SetTime(0.32f);
                }
                if (Input.GetKeyDown(KeyCode.F9))
                {
                    GameManager.BattleManager.DayNightCycle.SetTime(0.6f);
                }
                if (Input.GetKeyDown(KeyCode.F10))
                {
                    GameManager.BattleManager.DayNightCycle.SetTime(0.8f);
                }

                if (Input.GetKeyDown(KeyCode.T))
                {
                    //sets skipalltutorials
                    GameManager.FlowManager.SkipAllTutorials = true;
                    UnityEngine.Debug.Log("skip all tutorials active");
                }
                if (Input.GetKeyDown(KeyCode.F))
                {
                    // Marks the wheel of fortune as unused again; after the life refill, energy,
                    // tierfutter and water are refilled to the maximum values held by FlowManager.
                    GameManager.FlowManager.CurrentSaveGame.UsedWheelofFortune = false;
                    //sets player life to 100 no matter what
                    GameManager.BattleManager.PlayerCharacter.SetStats(100, 100);
                    GameManager.FlowManager.CurrentSaveGame.Life = 100;
                    GameManager.FlowManager.CurrentSaveGame.RemainingEnergy = GameManager.FlowManager.Generator1MaxEnergy;
                    GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter = GameManager.FlowManager.TierFutterMax;
                    GameManager.FlowManager.CurrentSaveGame.RemainingWater = GameManager.FlowManager.Bucket1Loads;
                }
                if (Input.GetKeyDown(KeyCode.G))
                {
                    // Adds 500 gold and shows the coin indicator.
                    GameManager.BattleManager.PlayerCharacter.GainGold(500);
                    GameManager.BattleManager.PlayerCharacter.GoldCoin.SetActive(true);
                }
                if (Input.GetKeyDown(KeyCode.N))
                {
                    //deletes all tiles with enemies
                    for (int x = 0; x < GameManager.BattleManager.Spielfeld.GetLength(0); x++)
                    {
                        for (int y = 0; y < GameManager.BattleManager.Spielfeld.GetLength(1); y++)
                        {
                            // Only the floor object of each tile with a MovementBlockedEnemies
                            // count above zero is deactivated; the tile itself stays in Spielfeld.
                            if (GameManager.BattleManager.Spielfeld[x, y].Floor != null && GameManager.BattleManager.Spielfeld[x, y].MovementBlockedEnemies > 0)
                            {
                                GameManager.BattleManager.Spielfeld[x, y].Floor.gameObject.SetActive(false);
                            }
                        }
                    }
                }

                if (Input.GetKeyDown(KeyCode.M))
                {
                    // Adds 100 Holz, 50 Apple and 100 Holzscheit items, and raises the Steam stat
                    // chests by 95.
                    GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Holz), false, 100);
                    GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Apple), false, 50);
                    GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Holzscheit), false, 100);

                    GameManager.SteamController.IncreaseStat("chests", 95);
                }
            }

        }
    }
}
