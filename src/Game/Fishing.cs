/*
 * Runs a three-phase fishing minigame as a plain class: its owner calls
 * Setup(FishingScenes.Auswurf) to begin, then Update every frame and Clicked on each click. In
 * Auswurf a marker sweeps a bar until a click lands near its centre; after a one-second wait Setup
 * moves on to Anbeissen, which spawns the Schwimmer object and makes it wobble hard at random
 * moments that a click must catch. A hit moves to Fangen, where holding the mouse keeps a slider
 * near a wandering fish until progress fills. Every success and failure leaves through EndFishing,
 * which calls Delete and restores the player and GUI.
 */
using UnityEngine;
using System;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using Selnotor.Harvest.GUI;
using Selnotor.Harvest.GUI.MainMenu;
using Selnotor.Harvest.Extensions;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

namespace Selnotor.Harvest.Game
{
    public class Fishing
    {
        public enum FishingScenes { Auswurf, Anbeissen, Fangen }


        /// <summary>
        /// Marker position on the Auswurf bar, moving between about 0 and 1.
        /// </summary>
        public float CurrentPosition = 0;
        /// <summary>
        /// At 0.73 per second, one sweep from 0 to 1 takes about 1.37 s.
        /// </summary>
        public float ProgressSpeedAuswurf = 0.73f;
        public FishingScenes CurrentScene;
        bool ProgressForward = false;

        /// <summary>
        /// Set by a good Auswurf click. It freezes the marker and starts the WaitTimer countdown
        /// toward Anbeissen.
        /// </summary>
        bool pause;
        /// <summary>
        /// Shared by two phases: the one-second delay after a good cast, and the time until the
        /// next bite roll in Anbeissen.
        /// </summary>
        float WaitTimer;
        /// <summary>
        /// 2 for the narrow centre window, 1 for the wider window, reset to 0 by Setup.
        /// </summary>
        int bonus;

        GameObject Schwimmer;
        /// <summary>
        /// Seconds of hard wobble left. While it is above 0, a click in Anbeissen counts as a hit.
        /// </summary>
        float SchwimmerWackelt;
        SchwimmerMono SchwimmerMono;

        /// <summary>
        /// Both positions are clamped to 0..1 each Fangen frame after they move.
        /// </summary>
        float fishPosition;
        float fishSpeedMin = 0.2f;
        float fishSpeedMax = 0.8f;
        float progress;
        float sliderPosition;
        /// <summary>
        /// Slider speeds per second: up while the button is held, down otherwise.
        /// </summary>
        float fangenMouseMultiplikatorUp = 0.8f;
        float fangenMouseMultiplikatorDown = 0.7f;
        /// <summary>
        /// Starting from the Fangen value of 0.2, unbroken contact needs about 0.8 / 0.089 ≈ 9 s to
        /// reach 1.
        /// </summary>
        float progressUp = 0.089f;//nach 11s
        /// <summary>
        /// Unbroken misses from 0.2 reach 0, and fail, after about 0.2 / 0.06 ≈ 3.3 s.
        /// </summary>
        float progressDown = 0.06f; // nach 16,6s
        /// <summary>
        /// These three fields describe the fish's current movement segment: its direction, the time
        /// left in it, and whether it is standing still.
        /// </summary>
        bool movesUp;
        float stayInOneDirection;
        bool paused;

        public void Update()
        {
            switch (CurrentScene)
            {
                // While the marker moves, nothing else happens. After a good click, WaitTimer
                // counts down and then hands over to Anbeissen.
                case FishingScenes.Auswurf:
                    if (!pause)
                    {
                        if (ProgressForward)
                            CurrentPosition += ProgressSpeedAuswurf * Time.deltaTime;
                        else
                            CurrentPosition -= ProgressSpeedAuswurf * Time.deltaTime;

                        // The direction flips only once a bound has been crossed, so the marker
                        // can overshoot by one frame's step. For example, 0.99 + 0.73 × 0.02 =
                        // 1.0046, and the next frame moves it back down.
                        if (CurrentPosition > 1 || CurrentPosition < 0)
                            ProgressForward = !ProgressForward;

                        // The GUI is only updated while the marker moves, so it stays at the
                        // clicked spot during the wait.
                        GameManager.GuiReference.FishingAuswurf.Position(CurrentPosition);

                    }
                    else if (WaitTimer > 0)
                        WaitTimer -= Time.deltaTime;
                    else
                        Setup(FishingScenes.Anbeissen);

                    break;
                case FishingScenes.Anbeissen:
                    // While the hard wobble runs, WaitTimer is left alone. When the wobble runs
                    // out, the normal wobble animation returns.
                    if (SchwimmerWackelt > 0)
                    {
                        SchwimmerWackelt -= Time.deltaTime;
                        if (SchwimmerWackelt <= 0)
                        {
                            SchwimmerMono.WackelnNormal.enabled = true;
                            SchwimmerMono.WackelnHeftig.enabled = false;
                        }
                    }
                    else
                    {
                        if (WaitTimer > 0)
                            WaitTimer -= Time.deltaTime;
                        else
                        {
                            // Range(0, 100) gives an integer from 0 to 99, so values 51 to 99
                            // start a bite: 49 chances in 100 per roll.
                            if (UnityEngine.Random.Range(0, 100) > 50)
                            {
                                GameManager.MusicMono.PlaySound(GameManager.MusicMono.FishingFishHooked, false);

                                SchwimmerMono.WackelnNormal.enabled = false;
                                SchwimmerMono.WackelnHeftig.enabled = true;
                                SchwimmerWackelt = 2.5f;
                            }
                            // A new 2 to 5 s wait is set whether or not a bite started. The first
                            // wait is the 2 s set in Setup.
                            WaitTimer = UnityEngine.Random.Range(2f, 5f);
                        }
                    }
                    break;
                case FishingScenes.Fangen:

                    stayInOneDirection -= Time.deltaTime;
                    // When a segment ends, one of four equal outcomes is picked: up or down for
                    // 0.4 to 1 s, or a 0.3 to 0.5 s pause for the other two values.
                    if (stayInOneDirection <= 0)
                    {
                        paused = false;
                        int random = UnityEngine.Random.Range(0, 4);
                        if (random == 0)
                        {
                            stayInOneDirection = UnityEngine.Random.Range(0.4f, 1f);
                            movesUp = true;
                        }
                        else if (random == 1)
                        {
                            stayInOneDirection = UnityEngine.Random.Range(0.4f, 1f);
                            movesUp = false;
                        }
                        else
                        {
                            stayInOneDirection = UnityEngine.Random.Range(0.3f, 0.5f);
                            paused = true;
                        }

                    }

                    if (!paused)
                    {
                        if (movesUp)
                            fishPosition += UnityEngine.Random.Range(fishSpeedMin, fishSpeedMax) * Time.deltaTime;
                        else
                            fishPosition -= UnityEngine.Random.Range(fishSpeedMin, fishSpeedMax) * Time.deltaTime;
                    }



                    if (Input.GetMouseButton(0))
                        sliderPosition += fangenMouseMultiplikatorUp * Time.deltaTime;
                    else
                        sliderPosition -= fangenMouseMultiplikatorDown * Time.deltaTime;


                    // Clamping after the movement keeps both values within 0..1 before the overlap
                    // test and the GUI update.
                    if (fishPosition < 0)
                        fishPosition = 0;
                    if (sliderPosition < 0)
                        sliderPosition = 0;

                    if (sliderPosition > 1)
                        sliderPosition = 1;

                    if (fishPosition > 1)
                        fishPosition = 1;


                    //Den Fisch einholen

                    if (fishPosition + 0.15f > sliderPosition && fishPosition < sliderPosition + 0.15f)//berühren sich
                        progress += progressUp * Time.deltaTime;
                    else
                        progress -= progressDown * Time.deltaTime;


                    if (progress > 1)
                    {
                        progress = 1;
                        CaughtFish();
                        // Returning skips the position update, because CaughtFish has already
                        // hidden the Fangen GUI and ended the minigame.
                        return;
                    }
                    else if (progress <= 0)
                    {
                        // On failure the case still falls through to SetCorrectFangenPositions,
                        // which writes once more to the panel that EndFishing has just
                        // deactivated.
                        GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.MinigameFailure, true);
                        EndFishing();
                        GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("690"), 5f);
                    }

                    SetCorrectFangenPositions();
                    break;

            }
        }

        public void Clicked()
        {

            switch (CurrentScene)
            {
                case FishingScenes.Auswurf:

                    // The throw sound plays on every Auswurf click, before the hit is checked.
                    GameManager.MusicMono.PlaySound(GameManager.MusicMono.FishingThrow, false);

                    // The narrow window gives bonus 2 and the wider inclusive window 0.4 to 0.607
                    // gives 1. For example, 0.52 gives 2, 0.45 gives 1 and 0.3 fails. A further
                    // click during the wait tests the frozen position again and restarts the
                    // one-second wait.
                    if (CurrentPosition > 0.4915 && CurrentPosition < 0.554)
                    {
                        pause = true;
                        bonus = 2;
                        WaitTimer = 1;
                    }
                    else if (CurrentPosition >= 0.4 && CurrentPosition <= 0.607)
                    {
                        pause = true;
                        bonus = 1;
                        WaitTimer = 1;
                    }
                    else//failure
                    {
                        GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.MinigameFailure, true);
                        EndFishing();


                        GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("650"), 3f);

                        return;
                    }
                    break;
                // Only clicks during the hard wobble count. There is no Fangen case, so clicks in
                // that phase do nothing here.
                case FishingScenes.Anbeissen:
                    GameManager.MusicMono.PlaySound(GameManager.MusicMono.FishingReel, false);

                    if (SchwimmerWackelt > 0)//hit
                        Setup(FishingScenes.Fangen);
                    else
                    {
                        GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.MinigameFailure, true);
                        EndFishing();

                        GameManager.GuiReference.BumbleCat.Show("sad",GoogleDocRetriever.GetLocalizedText("680"), 3f);

                        return;
                    }
                    break;

            }
        }

        public void SetCorrectFangenPositions()
        {
            GameManager.GuiReference.FishingFangen.SliderPosition(sliderPosition);
            GameManager.GuiReference.FishingFangen.FishPosition(fishPosition);
            // Sets only the bar's height, keeping its width. For example, progress 0.5 gives
            // 386.5.
            GameManager.GuiReference.FishingFangen.Progress.sizeDelta = new Vector2(GameManager.GuiReference.FishingFangen.Progress.sizeDelta.x, 773 * progress);
        }

        /// <summary>
        /// Called from Update when progress passes 1. It records the catch for the stat, plays the
        /// success sound and cheer, completes the fishing quest, closes the minigame through
        /// EndFishing, and adds a Fish item to the current save game.
        /// </summary>
        public void CaughtFish()
        {
            GameManager.SteamController.IncreaseStat("fish", 1);

            GameManager.MusicMono.PlaySound(GameManager.MusicMono.MinigameSuccess, true);
            GameManager.BattleManager.PlayerCharacter.Cheer();

            GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Angeln);

            GameManager.GuiReference.FishingFangen.Hide();
            EndFishing();

            GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Fish), true);



        }

        /// <summary>
        /// The shared exit for success and every failure path. It clears the Schwimmer and the
        /// player's fishing pose through Delete, sets the player status back to normal, hides both
        /// minigame panels, shows the battle UI and writes both save files.
        /// </summary>
        public void EndFishing()
        {
            Delete();
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.normal;


            GameManager.GuiReference.FishingAuswurf.Main.SetActive(false);
            GameManager.GuiReference.FishingFangen.Main.SetActive(false);
            GameManager.GuiReference.BattleUI.Show();
            GameManager.FileManager.UpdateSavegameFile();
            GameManager.FileManager.UpdateSavegameFileMap();



        }

        /// <summary>
        /// Switches to the given phase and prepares it. ProgressForward is reset on every call, so
        /// each Auswurf starts sweeping upward from 0.
        /// </summary>
        public void Setup(FishingScenes scene)
        {
            CurrentScene = scene;
            ProgressForward = true;

            switch (CurrentScene)
            {
                case FishingScenes.Auswurf:
                    GameManager.BattleManager.PlayerCharacter.Animator.SetBool("Angeln", true);
                    GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0f);
                    GameManager.BattleManager.PlayerCharacter.Angel.SetActive(true);
                    CurrentPosition = 0;
                    pause = false;
                    bonus = 0;

                    GameManager.GuiReference.BumbleCat.Show("thumbsUp", GoogleDocRetriever.GetLocalizedText("660"), 999999f);
                    break;
                case FishingScenes.Anbeissen:
                    // The first bite roll comes 2 s after the cast.
                    WaitTimer = 2;
                    GameManager.GuiReference.FishingAuswurf.Main.SetActive(false);

                    GameManager.GuiReference.BumbleCat.Show("thumbsUp", GoogleDocRetriever.GetLocalizedText("670"), 999999f);



                    GameManager.GuiReference.BattleUI.Show();

                    // The Schwimmer goes on the target tile if its floor is water. Otherwise it
                    // goes on the first water neighbour, checked in the order x+1, x-1, y+1, y-1.
                    // First needs a matching Water entry at that cell, otherwise it throws.
                    Transform TransformToSpawnTo;
                    GameManager.Direction direction = GameManager.Direction.Down;
                    bool water00 = false;
                    if (GameManager.BattleManager.Spielfeld[GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX, GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY].Floor.Identifier == "water")
                        TransformToSpawnTo = GameManager.BattleManager.PlayerCharacter.CurrentTarget.gameObject.transform;
                    else if (GameManager.BattleManager.Spielfeld[GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX + 1, GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY].Floor.Identifier == "water")
                        TransformToSpawnTo = GameManager.BattleManager.Water.First(i => i.GridPositionX == (GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX + 1) && i.GridPositionY == GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY).gameObject.transform;
                    else if (GameManager.BattleManager.Spielfeld[GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX - 1, GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY].Floor.Identifier == "water")
                        TransformToSpawnTo = GameManager.BattleManager.Water.First(i => i.GridPositionX == (GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX - 1) && i.GridPositionY == GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY).gameObject.transform;
                    else if (GameManager.BattleManager.Spielfeld[GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX, GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY + 1].Floor.Identifier == "water")
                        TransformToSpawnTo = GameManager.BattleManager.Water.First(i => i.GridPositionX == (GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX) && i.GridPositionY == GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY + 1).gameObject.transform;
                    else if (GameManager.BattleManager.Spielfeld[GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX, GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY - 1].Floor.Identifier == "water")
                        TransformToSpawnTo = GameManager.BattleManager.Water.First(i => i.GridPositionX == (GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX) && i.GridPositionY == GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY - 1).gameObject.transform;
                    else//hook is ontop of water, calculate where its located
                    {
                        // No neighbour floor is water, so the Schwimmer stays on the target and
                        // its child is offset half a tile. The direction comes from the first side
                        // without a wasser entry in Water, checked in the order y-1 (Up), y+1
                        // (Down), x+1 (Left), x-1 (Right). If all four sides have one, it stays
                        // Down.
                        water00 = true;

                        if (!GameManager.BattleManager.Water.Any(i => i.GridPositionX == GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX && i.GridPositionY == (GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY - 1) && i.InteractableType == Interactable.InteractableTypes.wasser))
                        {
                            direction = GameManager.Direction.Up;
                        }
                        else if (!GameManager.BattleManager.Water.Any(i => i.GridPositionX == GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX && i.GridPositionY == (GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY + 1) && i.InteractableType == Interactable.InteractableTypes.wasser))
                        {
                            direction = GameManager.Direction.Down;
                        }
                        else if (!GameManager.BattleManager.Water.Any(i => i.GridPositionX == (GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX + 1) && i.GridPositionY == GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY && i.InteractableType == Interactable.InteractableTypes.wasser))
                        {
                            direction = GameManager.Direction.Left;
                        }
                        else if (!GameManager.BattleManager.Water.Any(i => i.GridPositionX == (GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionX - 1) && i.GridPositionY == GameManager.BattleManager.PlayerCharacter.CurrentTarget.GridPositionY && i.InteractableType == Interactable.InteractableTypes.wasser))
                        {
                            direction = GameManager.Direction.Right;
                        }

                        TransformToSpawnTo = GameManager.BattleManager.PlayerCharacter.CurrentTarget.gameObject.transform;
                    }



                    // It is parented to the chosen tile, then its local position is reset so it
                    // sits at the tile's origin whatever its world placement was.
                    Schwimmer = UnityEngine.GameObject.Instantiate(GameManager.PrefabManager.FishingSchwimmer, TransformToSpawnTo, true);

                    Schwimmer.transform.localPosition = new Vector3(0, 0, 0);
                    if (water00)
                    {
                        switch (direction)
                        {
                            case GameManager.Direction.Down:
                                // Each direction moves only the child named schwimmer, by 0.5
                                // along z for Down or Up and along x for Left or Right.
                                Schwimmer.GetChildByName("schwimmer").transform.localPosition = new Vector3(0, 0, -0.5f);
                                break;

                            case GameManager.Direction.Left:
                                Schwimmer.GetChildByName("schwimmer").transform.localPosition = new Vector3(-0.5f, 0, 0);
                                break;
                            case GameManager.Direction.Right:
                                Schwimmer.GetChildByName("schwimmer").transform.localPosition = new Vector3(0.5f, 0, 0);
                                break;
                            case GameManager.Direction.Up:
                                Schwimmer.GetChildByName("schwimmer").transform.localPosition = new Vector3(0, 0, 0.5f);
                                break;
                        }



                    }
                    else
                        Schwimmer.transform.localPosition = new Vector3(0, 0, 0);

                    Schwimmer.transform.localScale = new Vector3(1, 1, 1);
                    // Cached so Update can switch between the normal and hard wobble animations.
                    SchwimmerMono = Schwimmer.GetComponent<SchwimmerMono>();



                    break;
                case FishingScenes.Fangen:
                    GameManager.GuiReference.FishingFangen.Show();

                    // Slider 0 and fish 0.2 do not overlap, since 0.2 is not below 0.15, so
                    // progress starts falling until the player raises the slider.
                    fishPosition = 0.2f;
                    sliderPosition = 0;
                    progress = 0.2f;

                    SetCorrectFangenPositions();

                    GameManager.GuiReference.BumbleCat.Show("thumbsUp", GoogleDocRetriever.GetLocalizedText("671"), 999999f);


                    break;
            }
        }
        /// <summary>
        /// Undoes what the phases set up: it destroys the Schwimmer if one exists, hides the rod,
        /// ends the fishing animation by playing Grounded, and hides the message shown by Setup.
        /// </summary>
        public void Delete()
        {
            if (Schwimmer != null)
                UnityEngine.Object.Destroy(Schwimmer.gameObject);


            GameManager.BattleManager.PlayerCharacter.Angel.SetActive(false);
            GameManager.BattleManager.PlayerCharacter.Animator.SetBool("Angeln", false);
            GameManager.BattleManager.PlayerCharacter.Animator.Play("Grounded");

            GameManager.GuiReference.BumbleCat.Hide();

        }
    }
}
