/*
 * Runs a timing minigame in which a slider sweeps once around a circle from 0 to 360 degrees.
 * Setup carves the circle into up to seven GeneratorArea targets, and each target requires a
 * randomly chosen mouse button. Update advances the slider and shows the required button while it
 * is inside an unblocked area. It counts a mistake when the slider leaves an area that was not
 * cleared. Clicked forwards presses to the area under the slider, which locks itself after its
 * first press; reaching 360 or calling Cancel hands the mistake count and the areas to the GUI,
 * and Delete destroys the area objects and saves.
 */
using Selnotor.Harvest.Management;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Selnotor.Harvest.Game
{
    public class Generator
    {
        /// <summary>
        /// Degrees per second; at 42, one full sweep of 360 degrees takes about 8.6 seconds.
        /// </summary>
        public float ProgressSpeed = 42f;
        public float CurrentPosition = 0f;

        int remainingArea;
        /// <summary>
        /// Possible area widths in degrees; size1 is also the least remaining space that still lets
        /// Setup place another area.
        /// </summary>
        int size1 = 20;
        int size2 = 25;
        int size3 = 30;

        /// <summary>
        /// Area whose button was last shown, set by GeneratorArea.ShowButton and nulled once its
        /// outcome is counted, so each uncleared area is penalized only once.
        /// </summary>
        public GeneratorArea LastGenerator;
        private float showTimer;
        private int mistakes;

        List<GeneratorArea> Generators;

        public void Update()
        {
            CurrentPosition += ProgressSpeed * Time.deltaTime;

            // After a full turn, the result goes to the GUI and the rest of this frame's logic is
            // skipped.
            if (CurrentPosition >= 360)
            {
                GameManager.GuiReference.Generator.Finished(mistakes, Generators);
                return;
            }

            // Gaps of at least 20 degrees separate areas, so at most one area contains the
            // position, and First below finds the same area that Any matched. Areas already
            // pressed are blocked and fall through to the else branch, which hides the button
            // prompt.
            if (Generators.Any(g => g.IsInArea(CurrentPosition) && !g.blocked))
            {
                GameManager.GuiReference.Generator.Success.gameObject.SetActive(false);
                Generators.First(g => g.IsInArea(CurrentPosition)).ShowButton();

            }
            else
            {
                GameManager.GuiReference.Generator.MouseButton.gameObject.SetActive(false);
                // The slider has left the last shown area without a correct press, so its light
                // turns red and one mistake is counted. Nulling LastGenerator stops the same area
                // from being counted again next frame; a wrong press already nulls it in Clicked.
                if(LastGenerator != null && !LastGenerator.Cleared)
                {
                    GameManager.GuiReference.Generator.Lights[LastGenerator.ID].sprite = GameManager.PrefabManager.GeneratorRed;
                    mistakes++;
                    GameManager.MusicMono.PlaySound(GameManager.MusicMono.GeneratorFail);
                    LastGenerator = null;
                }
                showTimer -= Time.deltaTime;
                if (showTimer < 0)
                {
                    GameManager.GuiReference.Generator.Success.gameObject.SetActive(false);
                }
            }
            // Rotating by 360 minus the position is the same as rotating by minus the position,
            // which matches GeneratorArea rotating each arc by minus its center angle.
            GameManager.GuiReference.Generator.Slider.localRotation = Quaternion.Euler(0, 0, 360f - CurrentPosition);
        }

        public void Cancel()
        {
            foreach(GeneratorArea g in Generators)
            {
                g.Cleared = false;
            }
            GameManager.GuiReference.Generator.Finished(mistakes, Generators);
        }

        public void Clicked(int button)
        {
            // Presses while the slider is between areas are ignored and cost nothing.
            if (Generators.Any(g => g.IsInArea(CurrentPosition)))
            {
                // False means the area's first press used the wrong button. The area has already
                // turned its light red, so only the mistake and the fail sound are added here.
                if (!Generators.First(g => g.IsInArea(CurrentPosition)).Clicked(button))
                {
                    LastGenerator = null;
                    mistakes++;
                    GameManager.MusicMono.PlaySound(GameManager.MusicMono.GeneratorFail);
                }
            }
        }

        public void Setup()
        {
            showTimer = 0;
            mistakes = 0;
            LastGenerator = null;
            CurrentPosition = 0f;
            remainingArea = 360;
            Generators = new List<GeneratorArea>();

            int countArea = 0;
            for(int i = 0; i < 7; i++)
            {
                GameManager.GuiReference.Generator.Lights[i].gameObject.SetActive(true);
                GameManager.GuiReference.Generator.Lights[i].sprite = GameManager.PrefabManager.GeneratorEmpty;
            }

            // Each pass takes a random gap and then an area. The loop ends when 20 degrees or less
            // remain, when a gap leaves less than the smallest width, or after seven areas (IDs 0
            // to 6, one per light).
            while (remainingArea > size1)
            {
                if(countArea > 6)
                {
                    break;
                }
                //generate random area to next
                int nextArea;
                if (Generators.Count == 0)
                {
                    //first area
                    nextArea = UnityEngine.Random.Range(20, 50);
                }
                else
                {
                    nextArea = UnityEngine.Random.Range(20, 50);
                }

                if(nextArea > remainingArea)
                {
                    nextArea = remainingArea;
                }

                remainingArea -= nextArea;
                if(remainingArea < size1)
                {
                    break;
                }
                
                int size = 0;
                int randomsize;
                // Redraws the width until it fits; at least size1 remains at this point, so the
                // 20-degree width always fits and the loop can end.
                do
                {
                    randomsize = UnityEngine.Random.Range(1, 4);
                    switch (randomsize)
                    {
                        case 1:
                            size = size1;
                            break;
                        case 2:
                            size = size2;
                            break;
                        case 3:
                            size = size3;
                            break;
                    }
                } while (size > remainingArea);
                switch (randomsize)
                {
                    case 1:
                        // The area starts where the gap ended. Example: a gap of 30 leaves 330, so
                        // the area starts at 360 - 330 = 30, and with width 25 it covers 30 to 55
                        // before remainingArea drops to 305.
                        Generators.Add(new GeneratorArea(id: countArea, version: 1, startpos: (360 - remainingArea), si: size));
                        break;
                    case 2:
                        Generators.Add(new GeneratorArea(id: countArea, version: 2, startpos: (360 - remainingArea), si: size));
                        break;
                    case 3:
                        Generators.Add(new GeneratorArea(id: countArea, version: 3, startpos: (360 - remainingArea), si: size));
                        break;
                }
                remainingArea -= size;

                countArea++;
            }
            for (int i = countArea; i < 7; i++)
            {
                GameManager.GuiReference.Generator.Lights[i].gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Returns at once if Setup has never run; otherwise it destroys each area's UI object,
        /// empties the list and writes both savegame files.
        /// </summary>
        public void Delete()
        {
            if (Generators == null)
                return;

            foreach(GeneratorArea g in Generators)
            {
                UnityEngine.Object.Destroy(g.gameObject);
            }
            Generators.Clear();

            GameManager.FileManager.UpdateSavegameFile();
            GameManager.FileManager.UpdateSavegameFileMap();
        }

    }
    /// <summary>
    /// One target arc: its UI object, its span in degrees, the button it requires, and flags for
    /// whether it was pressed at all (blocked) and pressed correctly (Cleared).
    /// </summary>
    public class GeneratorArea
    {
        public GameObject gameObject;

        int StartPosition;
        int size;
        public bool Cleared;
        int Button;
        public bool blocked;
        public int ID;

        public GeneratorArea(int id, int version, int startpos, int si)
        {
            ID = id;
            if (version == 1)
            {
                gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.GeneratorArea1, GameManager.GuiReference.GeneratorAreaParent, true);
            }
            else if (version == 2)
            {
                gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.GeneratorArea2, GameManager.GuiReference.GeneratorAreaParent, true);
            }
            else
            {
                gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.GeneratorArea3, GameManager.GuiReference.GeneratorAreaParent, true);
            }
            StartPosition = startpos;
            size = si;
            // Int Range excludes the upper bound, so the required button is 0 or 1.
            Button = UnityEngine.Random.Range(0, 2);
            gameObject.transform.localPosition = new Vector3(0, 0, 0);
            // Turns the arc to its negated center angle to match the slider; for example, start 30
            // with width 25 gives -42.5 degrees.
            gameObject.transform.localRotation = Quaternion.Euler(0, 0, (startpos + (size / 2f)) * -1f);
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }


        public bool IsInArea(float value)
        {
            if (value >= StartPosition && value <= StartPosition + size)
                return true;

            return false;
        }

        public void ShowButton()
        {
            GameManager.BattleManager.Generator.LastGenerator = this;
            if (Button == 0)
            {
                GameManager.GuiReference.Generator.MouseButton.sprite = GameManager.PrefabManager.MouseButton0;
            }
            else if (Button == 1)
            {
                GameManager.GuiReference.Generator.MouseButton.sprite = GameManager.PrefabManager.MouseButton1;
            }
            else
            {
                GameManager.GuiReference.Generator.MouseButton.sprite = GameManager.PrefabManager.MouseButton2;
            }
            GameManager.GuiReference.Generator.MouseButton.gameObject.SetActive(true);
        }

        public bool Clicked(int button)
        {
            if (blocked)
            {
                return true; //prevents missclicks, if correct button was already pressed.
            }
            if (button == 0 && Button == 0)
            {
                Cleared = true;
            }
            if (button == 1 && Button == 1)
            {
                Cleared = true;
            }
            if (button == 2 && Button == 2)
            {
                Cleared = true;
            }

            // The first press locks the area whatever its outcome, so a wrong press can't be
            // corrected by pressing again.
            blocked = true;
            if (!Cleared)
            {
                GameManager.GuiReference.Generator.Lights[this.ID].sprite = GameManager.PrefabManager.GeneratorRed;
                return false;
            }

            GameManager.MusicMono.PlaySound(GameManager.MusicMono.GeneratorSuccess);
            GameManager.GuiReference.Generator.Lights[this.ID].sprite = GameManager.PrefabManager.GeneratorGreen;
            GameManager.GuiReference.Generator.MouseButton.gameObject.SetActive(false);
            return true;
        }
    }
}
