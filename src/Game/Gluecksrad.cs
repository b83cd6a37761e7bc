/*
 * Runs a wheel-of-fortune minigame with ten 36-degree slots. Setup draws ten prizes without
 * replacement from a fixed pool and creates a slot object for each. Clicks move the wheel through
 * three states: idle, spinning at constant speed, and braking toward a randomly chosen slot
 * center. When the remaining distance is used up, Update converts the final angle into a slot
 * index and reports the prize, an achievement and a quest step. Delete destroys the slot objects
 * and saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;

namespace Selnotor.Harvest.Game
{
    public class Gluecksrad
    {
        public float ProgressSpeed = 200f;
        public float ProgressSpeedEnding;
        public float CurrentPosition = 0f;
        int sizePerSlot = 36;

        int remainingArea;
        /// <summary>
        /// 0 means idle, 1 means spinning at constant speed and 2 means braking; only Clicked
        /// advances it.
        /// </summary>
        int started;
        float stopInDegrees;

        public enum SlotType
        {
            niete,
            gold1,
            gold2,
            tierfutter,
            pralinen,
            apple
        }

        List<SlotType> slots;

        public void Update()
        {
            if(started == 1)
            {
                CurrentPosition += ProgressSpeed * Time.deltaTime;
                SetCorrectPosition();
                return;
            }
            else if(started == 2)
            {
                // Takes off 10 percent of the speed per second, scaled by frame time, so braking
                // slows gradually instead of linearly.
                ProgressSpeedEnding -= ProgressSpeedEnding * 0.1f * Time.deltaTime;

                if(ProgressSpeedEnding < 12f)
                {
                    ProgressSpeedEnding = 12f; //minimum speed for a nice animation
                }

                CurrentPosition += ProgressSpeedEnding * Time.deltaTime;
                stopInDegrees -= ProgressSpeedEnding * Time.deltaTime;

                Debug.Log("progressspeed:" + ProgressSpeedEnding);

                Debug.Log("stop in degrees:" + stopInDegrees);

                // The last step overshoots the target by minus stopInDegrees, so adding that
                // negative remainder back puts the position exactly on the target.
                if (stopInDegrees <= 0)
                {
                    //its time to set the exact position
                    CurrentPosition += stopInDegrees;

                    // Keeps the position positive so the index computed below can't go negative.
                    if (CurrentPosition < 1)
                    {
                        CurrentPosition = 1;
                    }

                    SetCorrectPosition();

                    // Maps the angle to an index by rounding up: 126 degrees gives ceil(3.5) = 4,
                    // and any position above 324 gives 10, which wraps to index 0.
                    int index = Mathf.CeilToInt(CurrentPosition / sizePerSlot);

                    if (index > 9)
                    {
                        index = 0;
                    }

                    SlotType won = slots[index];

                    GameManager.GuiReference.Gluecksrad.Finished(won);
                    GameManager.SteamController.SetAchievement("wheelOfFortune");
                    GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Gluecksrad);
                }
                else
                {
                    SetCorrectPosition();
                }

            }
        }

        public void SetCorrectPosition()
        {
            if (CurrentPosition >= 360)
            {
                CurrentPosition -= 360;
            }

            GameManager.GuiReference.Gluecksrad.Slider.localRotation = Quaternion.Euler(0, 0, 360f - CurrentPosition);
        }

        public void Clicked()
        {
            // Each click advances the state once; clicks after braking has begun are ignored.
            if (started < 2)
            {
                started++;
            }
            else
            {
                return;
            }

            if(started == 1)
            {
                GameManager.GuiReference.Gluecksrad.Text.gameObject.SetActive(true);
                GameManager.GuiReference.Gluecksrad.Text.text = GoogleDocRetriever.GetLocalizedText("590");
            }
            else
            {
                GameManager.GuiReference.Gluecksrad.Text.gameObject.SetActive(false);
                ProgressSpeedEnding = ProgressSpeed;

                // Traveling 1080 - CurrentPosition brings the total angle to three whole turns,
                // and the added 36 per random step plus 18 ends on a slot center. Example: from
                // 100 degrees with a draw of 3, the wheel travels 1106 degrees and stops at 1206,
                // which wraps to 126.
                stopInDegrees = 1080 - CurrentPosition + (UnityEngine.Random.Range(0, 10) * 36) + 18f; 
            }
        }

        /// <summary>
        /// Collects every slot object Setup creates so that Delete can destroy them.
        /// </summary>
        List<GameObject> objectlist = new List<GameObject>();

        public void Setup()
        {
            GameManager.GuiReference.Gluecksrad.Text.gameObject.SetActive(true);
            started = 0;
            CurrentPosition = 0f;
            remainingArea = 360;
            slots = new List<SlotType>();

            // Prize pool of 13 entries, weighted by repeats: four gold1, three tierfutter, two
            // each of niete and apple, and one each of gold2 and pralinen.
            List<SlotType> list = new List<SlotType>();
            list.Add(SlotType.pralinen);
            list.Add(SlotType.gold2);
            list.Add(SlotType.gold1);
            list.Add(SlotType.gold1);
            list.Add(SlotType.gold1);
            list.Add(SlotType.gold1);
            list.Add(SlotType.tierfutter);
            list.Add(SlotType.tierfutter);
            list.Add(SlotType.tierfutter);
            list.Add(SlotType.niete);
            list.Add(SlotType.niete);
            list.Add(SlotType.apple);
            list.Add(SlotType.apple);

            // 36 fits into 360 exactly ten times, so ten slots are made and three pool entries go
            // unused.
            while (remainingArea >= sizePerSlot)
            {
                GameObject obj = UnityEngine.Object.Instantiate(GameManager.PrefabManager.GluecksradSlot, GameManager.GuiReference.GluecksradSlotParent, true);
                objectlist.Add(obj);
                objectlist[objectlist.Count - 1].transform.localPosition = new Vector3(0, 0, 0);

                // Sets the slot's angle: the first slot, with 360 remaining, gets -18 degrees, the
                // next gets 18, and later slots follow in 36-degree steps.
                objectlist[objectlist.Count - 1].transform.localRotation = Quaternion.Euler(0, 0, (float)(360 - remainingArea -((float)sizePerSlot / 2f)));

                objectlist[objectlist.Count - 1].transform.localScale = new Vector3(1, 1, 1);

                int r = UnityEngine.Random.Range(0, list.Count);
                SlotType nextslot = list[r];

                switch (nextslot)
                {
                    case SlotType.niete:
                        obj.GetComponent<Image>().sprite = GameManager.PrefabManager.GluecksradNiete;
                        break;
                    case SlotType.apple:
                        obj.GetComponent<Image>().sprite = GameManager.PrefabManager.GluecksradApple;
                        break;
                    case SlotType.gold1:
                        obj.GetComponent<Image>().sprite = GameManager.PrefabManager.GluecksradGold1;
                        break;
                    case SlotType.gold2:
                        obj.GetComponent<Image>().sprite = GameManager.PrefabManager.GluecksradGold2;
                        break;
                    case SlotType.pralinen:
                        obj.GetComponent<Image>().sprite = GameManager.PrefabManager.GluecksradPraline;
                        break;
                    case SlotType.tierfutter:
                        obj.GetComponent<Image>().sprite = GameManager.PrefabManager.GluecksradTierfutter;
                        break;
                }

                slots.Add(nextslot);
                // Removing one copy of the drawn type draws without replacement, so each type
                // appears at most as often as it is listed.
                list.Remove(nextslot);


                remainingArea -= sizePerSlot;
                SetCorrectPosition();
            }
        }

        public void Delete()
        {
            foreach (GameObject g in objectlist)
            {
                UnityEngine.Object.Destroy(g);
            }

            objectlist.Clear();

            GameManager.FileManager.UpdateSavegameFile();
        }
    }
}
