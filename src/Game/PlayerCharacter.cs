/*
 * Drives the player's avatar in a tile-based farming game. It builds the avatar from a character
 * prefab, runs per-frame upkeep of energy, hunger, floating text and status-specific input, and
 * turns movement and action presses into grid moves, attacks and interactions. Nearly all
 * persistent state (grid position, energy, hunger, life, gold, current map) lives in
 * GameManager.FlowManager.CurrentSaveGame, so the class mostly edits that save object and then
 * refreshes GUI bars and labels. CurrentStatus decides which input handler Update polls, and
 * FallAsleep, WakeUp and map reloads move the avatar between states and tiles. Move and
 * MoveMouseControl end in CheckInteractables, which either notifies nearby objects through IsClose
 * or hides the action prompts and clears the targets that Action and Action2 read.
 */
namespace Selnotor.Harvest.Game
{
    using Selnotor.Harvest.Extensions;
    using Selnotor.Harvest.General;
    using Selnotor.Harvest.Management;
    using Steamworks;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// A plain class with no Unity base type, so other code must call Update once per frame and
    /// Delete when the avatar is discarded; it owns the instantiated prefab and its registered
    /// light.
    /// </summary>
    public class PlayerCharacter
    {
        /// <summary>
        /// Chooses the branch Update runs each frame; tutorial and intro have no branch there, so
        /// Update polls no input while either of them is set.
        /// </summary>
        public enum PlayerStatus
        {
            normal,
            asleep,
            generator,
            gluecksrad,
            fishing,
            lumberjack,
            talking,
            tutorial,
            intro
        }
        #region Properties
        /// <summary>
        /// Root of the instantiated prefab; it carries the Animator, the CapsuleCollider and the
        /// Rigidbody added in the constructor, and its position is what the grid coordinates are
        /// derived from, while rotation is applied to Model instead.
        /// </summary>
        public GameObject gameObject;
        /// <summary>
        /// Child that gets all facing and sleep-pose rotations; MoveMouseControl walks along its
        /// forward vector, so its rotation doubles as the mouse-control heading.
        /// </summary>
        public GameObject Model;
        public string Identifier;
        public GameObject Light;
        public GameObject ZzZ;
        public Animator Animator;
        public GameObject Sword;
        public GameObject Axe;
        public GameObject Taschenlampe;
        public GameObject Giesskanne;
        public GameObject Angel;
        public GameObject Watering;
        public GameObject GoldCoin;
        public GameObject ObjectParent;
        /// <summary>
        /// Last facing set by SetFacing or MoveMouseControl; CheckInteractables reads it to decide
        /// which neighbouring tiles to probe.
        /// </summary>
        public GameManager.DirectionExtended FaceDirection;

        /// <summary>
        /// Overwritten with the current tile's floor Speed at the start of each move, and fed to
        /// the Animator's "Forward" parameter so the walk animation matches the ground.
        /// </summary>
        public float CurrentMovementSpeed;

        /// <summary>
        /// Index into AvailableSaat; Action2 on a field advances it and wraps it back to 0 past the
        /// last entry.
        /// </summary>
        public int AktuelleSaat;
        public List<Saat.SaatTypes> AvailableSaat;

        /// <summary>
        /// Interactable currently offered for actions; CheckInteractables does not clear it, unlike
        /// the NPC and animal targets below.
        /// </summary>
        public Interactable CurrentTarget;
        /// <summary>
        /// Cleared by CheckInteractables whenever nothing is found near the player; Action and
        /// Action2 check it before CurrentTarget.
        /// </summary>
        public Animal CurrentTargetAnimal;
        public NPC CurrentTargetNPC;

        public PlayerStatus CurrentStatus;
        #endregion
        #region Fields
        /// <summary>
        /// Energy gained per second of scaled time while asleep; FallAsleep copies it from exactly
        /// one of FlowManager's floor, bench or bed values, and Sleeping and WakeUp compare it to
        /// those same values with exact equality, so it must only ever be assigned from them.
        /// </summary>
        private float sleepComfy;
        /// <summary>
        /// Seconds of scaled time until the next snore; it starts at 0, so the first snore plays on
        /// the first sleeping frame once the countdown drops below zero.
        /// </summary>
        private float snoringCD;
        /// <summary>
        /// Countdown between stomach rumbles while hunger is below 30, re-armed with a random 15 to
        /// 29 seconds after each rumble.
        /// </summary>
        private float stomachRumblingCD;
        /// <summary>
        /// Countdown between yawns while energy is below 0.3, re-armed with a random 5 to 19
        /// seconds.
        /// </summary>
        private float yawnCD;
        /// <summary>
        /// Decremented in Update and reset by the move methods to the length of the footstep clip
        /// they start, so a new footstep only begins once the previous one has finished.
        /// </summary>
        private float moveSoundCD;
        private bool stomachHasRumbled;

        /// <summary>
        /// First-in, first-out queue of texts; Update turns the front entry into a floating popup
        /// no more often than once every 1.5 seconds.
        /// </summary>
        public List<string> SCTList = new List<string>();

        private Vector3 lastPosition;
        /// <summary>
        /// Seconds left during which Move, MoveMouseControl and the forest attack do nothing; set
        /// by Action after starting an animation and counted down in Update.
        /// </summary>
        public float movementBlocked;

        /// <summary>
        /// Spacing timer for SCTList popups; it keeps falling while the queue is empty, so a newly
        /// queued text appears on the next frame.
        /// </summary>
        private float sctCooldown;
        #endregion
        #region Initializers
        /// <summary>
        /// Chooses the prefab by modelid from the male or female character array, so modelid must
        /// be a valid index into the array for the chosen gender; every child lookup below depends
        /// on the prefab's exact hierarchy names.
        /// </summary>
        public PlayerCharacter(int modelid, bool male)
        {
            if (male)
            {
                // Parents the clone under CharactersParent with worldPositionStays true, keeping
                // the prefab's world placement at the moment of creation.
                this.gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.MaleCharacters[modelid], GameManager.GuiReference.CharactersParent, true) as GameObject;
            }
            else
            {
                this.gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.FemaleCharacters[modelid], GameManager.GuiReference.CharactersParent, true) as GameObject;
            }
            // Starts on the first seed, at normal speed and in normal status.
            this.AktuelleSaat = 0;
            this.CurrentMovementSpeed = 1f;
            // Five seed types in a fixed order; Action2 cycles AktuelleSaat through them in
            // exactly this order.
            this.AvailableSaat = new List<Saat.SaatTypes>();
            this.AvailableSaat.Add(Saat.SaatTypes.Kohl);
            this.AvailableSaat.Add(Saat.SaatTypes.Karotten);
            this.AvailableSaat.Add(Saat.SaatTypes.Beet);
            this.AvailableSaat.Add(Saat.SaatTypes.Kuerbisse);
            this.AvailableSaat.Add(Saat.SaatTypes.Tomate);
            this.CurrentStatus = PlayerStatus.normal;
            this.ObjectParent = this.gameObject.GetChildByName("Objects").gameObject;
            this.Model = gameObject.GetChildByName("Model").gameObject;
            this.Light = this.Model.GetChildByName("basic_rig").gameObject.GetChildByName("light").gameObject;
            this.ZzZ = this.ObjectParent.GetChildByName("zZz").gameObject;

            // Registers the avatar's light with the battle manager's light list; Delete removes
            // the same object again so the list does not keep a destroyed light.
            GameManager.BattleManager.Lights.Add(this.Light);

            this.Animator = this.gameObject.GetComponent<Animator>();
            // Sword, axe, watering can and its water effect hang under the right-hand bone, while
            // the flashlight and fishing rod below hang under the left-hand bone.
            this.Sword = this.Model.GetChildByName("basic_rig").gameObject.GetChildByName("basic_rig Pelvis").gameObject.GetChildByName("basic_rig Spine").gameObject.GetChildByName("basic_rig Spine1").gameObject.GetChildByName("basic_rig R Clavicle").gameObject.GetChildByName("basic_rig UpperArm").gameObject.GetChildByName("basic_rig R Forearm").gameObject.GetChildByName("basic_rig R Hand").gameObject.GetChildByName("Sword").gameObject;
            this.Axe = this.Model.GetChildByName("basic_rig").gameObject.GetChildByName("basic_rig Pelvis").gameObject.GetChildByName("basic_rig Spine").gameObject.GetChildByName("basic_rig Spine1").gameObject.GetChildByName("basic_rig R Clavicle").gameObject.GetChildByName("basic_rig UpperArm").gameObject.GetChildByName("basic_rig R Forearm").gameObject.GetChildByName("basic_rig R Hand").gameObject.GetChildByName("Axe").gameObject;
            this.Taschenlampe = this.Model.GetChildByName("basic_rig").gameObject.GetChildByName("basic_rig Pelvis").gameObject.GetChildByName("basic_rig Spine").gameObject.GetChildByName("basic_rig Spine1").gameObject.GetChildByName("basic_rig L Clavicle").gameObject.GetChildByName("basic_rig L UpperArm").gameObject.GetChildByName("basic_rig L Forearm").gameObject.GetChildByName("basic_rig L Hand").gameObject.GetChildByName("Taschenlampe").gameObject;
            this.Angel = this.Model.GetChildByName("basic_rig").gameObject.GetChildByName("basic_rig Pelvis").gameObject.GetChildByName("basic_rig Spine").gameObject.GetChildByName("basic_rig Spine1").gameObject.GetChildByName("basic_rig L Clavicle").gameObject.GetChildByName("basic_rig L UpperArm").gameObject.GetChildByName("basic_rig L Forearm").gameObject.GetChildByName("basic_rig L Hand").gameObject.GetChildByName("Angel").gameObject;
            this.GoldCoin = this.ObjectParent.GetChildByName("Coins").gameObject;
            // Watering is found inside the Giesskanne child, so renaming or moving the can in the
            // prefab breaks both lookups.
            this.Watering = this.Model.GetChildByName("basic_rig").gameObject.GetChildByName("basic_rig Pelvis").gameObject.GetChildByName("basic_rig Spine").gameObject.GetChildByName("basic_rig Spine1").gameObject.GetChildByName("basic_rig R Clavicle").gameObject.GetChildByName("basic_rig UpperArm").gameObject.GetChildByName("basic_rig R Forearm").gameObject.GetChildByName("basic_rig R Hand").gameObject.GetChildByName("Giesskanne").gameObject.GetChildByName("Wasserwurf").gameObject;
            this.Giesskanne = this.Model.GetChildByName("basic_rig").gameObject.GetChildByName("basic_rig Pelvis").gameObject.GetChildByName("basic_rig Spine").gameObject.GetChildByName("basic_rig Spine1").gameObject.GetChildByName("basic_rig R Clavicle").gameObject.GetChildByName("basic_rig UpperArm").gameObject.GetChildByName("basic_rig R Forearm").gameObject.GetChildByName("basic_rig R Hand").gameObject.GetChildByName("Giesskanne").gameObject;

            // Turns on the capsule so the character has a collider of its own; Collides tests
            // overlaps around the character's position and allows one collider there before
            // reporting a hit.
            gameObject.GetComponent<CapsuleCollider>().enabled = true;

            // A kinematic body with every axis frozen is never moved by the physics solver, so the
            // avatar's transform changes only through the code in this class.
            Rigidbody rb = this.gameObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.constraints = RigidbodyConstraints.FreezeAll;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Per-frame tick; returns true when it forced the player to sleep on the floor or to order
        /// pizza this frame, in which case it stops early and skips the bar refresh at the end,
        /// otherwise false.
        /// </summary>
        public bool Update()
        {
            // Runs every frame regardless of status, so footstep spacing keeps counting down even
            // while the player stands still.
            moveSoundCD -= Time.deltaTime;

            // When the block runs out, the axe held by the battle manager's player character is
            // hidden again, which ends any tool display started alongside the block.
            if (movementBlocked > 0f)
            {
                movementBlocked -= Time.deltaTime;
                if (movementBlocked <= 0f)
                {
                    GameManager.BattleManager.PlayerCharacter.Axe.SetActive(false);
                }
            }

            sctCooldown -= Time.deltaTime;
            // Example: three texts queued in one frame appear 0, 1.5 and 3 seconds apart, each
            // removed from the front of the list as it is shown.
            if (sctCooldown <= 0f && SCTList.Count > 0)
            {
                // The popup is parented to ObjectParent with worldPositionStays false, so it uses
                // the prefab's local offset relative to the character and follows it.
                GameObject popup = UnityEngine.Object.Instantiate(GameManager.PrefabManager.Popup, GameManager.BattleManager.PlayerCharacter.ObjectParent.transform, false);
                TextMesh popupText = popup.GetComponent<TextMesh>();
                popupText.text = SCTList[0];
                SCTList.RemoveAt(0);
                sctCooldown = 1.5f;
            }

            // Only one status handler runs per frame; each minigame status polls its own input and
            // then advances that minigame's own Update.
            switch (this.CurrentStatus)
            {
                case PlayerStatus.normal:
                    GameManager.PlayerInput.CheckInputBattle();
                    break;

                case PlayerStatus.generator:
                    GameManager.PlayerInput.CheckInputGenerator();
                    GameManager.BattleManager.Generator.Update();
                    break;

                case PlayerStatus.gluecksrad:
                    GameManager.PlayerInput.CheckInputGluecksrad();
                    GameManager.BattleManager.Gluecksrad.Update();
                    break;

                case PlayerStatus.lumberjack:
                    GameManager.PlayerInput.CheckInputLumberjack();
                    GameManager.BattleManager.Lumberjack.Update();
                    break;

                case PlayerStatus.fishing:
                    GameManager.PlayerInput.CheckInputFishingAuswurf();
                    GameManager.BattleManager.Fishing.Update();
                    break;

                case PlayerStatus.talking:
                    // The dialog window is reactivated on any frame it has been hidden while
                    // talking, so talking status and a visible dialog stay together.
                    if (!GameManager.GuiReference.Dialog.Main.activeInHierarchy)
                    {
                        GameManager.GuiReference.Dialog.Main.SetActive(true);
                    }
                    GameManager.PlayerInput.CheckInputTalking();
                    break;

                case PlayerStatus.asleep:
                    // Sleeping adds energy and may wake the player before the sleep input is
                    // checked on the same frame.
                    Sleeping();
                    GameManager.PlayerInput.CheckInputSleep();
                    break;
            }

            // Energy drains in every status, including asleep, so Sleeping's gain has to outpace
            // this drain; hunger drains only while awake.
            GameManager.FlowManager.CurrentSaveGame.Energy -= (GameManager.FlowManager.EnergyPerSecond * Time.deltaTime);
            if (this.CurrentStatus != PlayerStatus.asleep)
            {
                GameManager.FlowManager.CurrentSaveGame.Hunger -= (GameManager.FlowManager.HungerPerSecond * Time.deltaTime);
            }

            // Below 0.3 energy the player yawns at random intervals; below zero the outcome
            // depends on status.
            if (GameManager.FlowManager.CurrentSaveGame.Energy < 0.3f)
            {
                if (GameManager.FlowManager.CurrentSaveGame.Energy < 0f)
                {
                    // In normal status running out of energy clamps it to 0 and sends the player
                    // to sleep on the floor (comfort 0), and the frame ends here.
                    if (CurrentStatus == PlayerStatus.normal)
                    {
                        GameManager.FlowManager.CurrentSaveGame.Energy = 0f;
                        this.FallAsleep(0);
                        return true;
                    }
                    else
                    {
                        // In any other status, such as a minigame or dialog, energy is held just
                        // above zero instead, so the activity is not interrupted and the forced
                        // sleep waits until status returns to normal.
                        GameManager.FlowManager.CurrentSaveGame.Energy = 0.1f;
                    }
                }
                yawnCD -= Time.deltaTime;

                if (yawnCD <= 0f)
                {
                    if (GameManager.FlowManager.CurrentSaveGame.Male)
                    {
                        GameManager.MusicMono.PlaySound(GameManager.MusicMono.YawnMale, true);
                    }
                    else
                    {
                        GameManager.MusicMono.PlaySound(GameManager.MusicMono.YawnFemale, true);
                    }
                    // Integer Random.Range excludes its upper bound, so the next yawn comes after
                    // 5 to 19 seconds.
                    yawnCD = UnityEngine.Random.Range(5, 20);
                }
            }

            if (GameManager.FlowManager.CurrentSaveGame.Hunger < 30f)
            {
                if (GameManager.FlowManager.CurrentSaveGame.Hunger < 0f)
                {
                    // In normal status hunger below zero triggers OrderPizza, which refills
                    // hunger, charges gold and moves the player home, and the frame ends here.
                    if (CurrentStatus == PlayerStatus.normal)
                    {
                        this.OrderPizza();
                        return true;
                    }
                    else
                    {
                        // Outside normal status hunger is held at 0.1, postponing the pizza until
                        // the player is free again.
                        GameManager.FlowManager.CurrentSaveGame.Hunger = 0.1f;
                    }
                }

                stomachRumblingCD -= Time.deltaTime;

                if (stomachRumblingCD <= 0f)
                {
                    GameManager.MusicMono.PlaySound(GameManager.MusicMono.StomachRumbling, true);
                    // Integer range again: the next rumble comes 15 to 29 seconds later.
                    stomachRumblingCD = UnityEngine.Random.Range(15, 30);
                }
            }
            // Reached only on frames without a forced sleep or pizza, so the bars show the values
            // after this frame's drain.
            GameManager.GuiReference.BattleUI.UpdateBars(GameManager.FlowManager.CurrentSaveGame.Energy, GameManager.FlowManager.CurrentSaveGame.Hunger);
            return false;
        }

        /// <summary>
        /// Picks the voice by the save's Male flag, not by the constructor's male argument, so both
        /// must agree for the sound to match the model.
        /// </summary>
        public void Cheer()
        {
            if (GameManager.FlowManager.CurrentSaveGame.Male)
            {
                GameManager.MusicMono.PlaySound(GameManager.MusicMono.CheerMale, false);
            }
            else
            {
                GameManager.MusicMono.PlaySound(GameManager.MusicMono.CheerFemale, false);
            }
        }

        /// <summary>
        /// Emergency meal: refills hunger to 100 and charges a fee, then moves the player to the
        /// house map at tile (3,3) facing east.
        /// </summary>
        public void OrderPizza()
        {
            stomachHasRumbled = false;
            GameManager.FlowManager.CurrentSaveGame.Hunger = 100f;
            int gold = 50;
            // The fee is 50 gold unless the player holds more than 50, then 10 percent rounded by
            // Convert.ToInt32; for example 240 gold costs 24, while 30 gold still costs 50.
            if (GameManager.FlowManager.CurrentSaveGame.PlayerGold > 50)
            {
                gold = Convert.ToInt32(GameManager.FlowManager.CurrentSaveGame.PlayerGold * 0.1f);
            }

            GameManager.GuiReference.MessageWindow.Show(GoogleDocRetriever.GetLocalizedText("410") + " -" + gold + " " + GoogleDocRetriever.GetLocalizedText("160"), Color.red);

            // ForcedSpendGold has no balance check, so with 30 gold the 50 fee leaves -20.
            this.ForcedSpendGold(gold);
            // Only the forest maps are torn down and the main map reloaded; from other maps the
            // player is simply repositioned.
            if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forest || GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forestEscort)
            {
                GameManager.LevelEditor.Reset();
                GameManager.BattleManager.Reset();
                GameManager.FileManager.LoadLevel("map", true);
            }
            // The save is marked as the house map after any reload, then the character is placed
            // and the camera recentred on it.
            GameManager.FlowManager.CurrentSaveGame.CurrentMap = BattleManager.MapTypes.house;
            GameManager.BattleManager.PlayerCharacter.FaceDirection = GameManager.DirectionExtended.East;
            GameManager.BattleManager.PlayerCharacter.SetPosition(3, 3);
            GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
        }

        /// <summary>
        /// Subtracts damage from the saved life and plays a random hit sound; returns true when
        /// life reached zero or below and the death penalty and respawn ran, otherwise false.
        /// </summary>
        public bool TakeDamage(int amount)
        {
            GameManager.FlowManager.CurrentSaveGame.Life -= amount;
            if (GameManager.FlowManager.CurrentSaveGame.Male)
            {
                GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.HumanWasHitMale, true);
            }
            else
            {
                GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.HumanWasHitFemale, true);
            }

            if (GameManager.FlowManager.CurrentSaveGame.Life <= 0f)
            {
                // On death hunger and life are refilled to 100, a fee is charged, and the level
                // editor, battle state and main map are reloaded.
                GameManager.FlowManager.CurrentSaveGame.Hunger = 100f;
                int gold = 100;
                // The fee is 100 gold, or 30 percent rounded when the player holds more than 100;
                // for example 500 gold costs 150, and 60 gold costs 100, leaving -40.
                if (GameManager.FlowManager.CurrentSaveGame.PlayerGold > 100)
                {
                    gold = Convert.ToInt32(GameManager.FlowManager.CurrentSaveGame.PlayerGold * 0.3f);
                }

                GameManager.GuiReference.MessageWindow.Show(GoogleDocRetriever.GetLocalizedText("1380") + " -" + gold + " " + GoogleDocRetriever.GetLocalizedText("160"), Color.red);

                this.ForcedSpendGold(gold);

                GameManager.FlowManager.CurrentSaveGame.Life = 100f;
                GameManager.LevelEditor.Reset();
                GameManager.BattleManager.Reset();
                GameManager.FileManager.LoadLevel("map", true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the food value and caps hunger at 100; for example 80 plus 30 ends at 100, and the
        /// surplus is lost.
        /// </summary>
        public void Eat(float hungerValue)
        {
            stomachHasRumbled = false;
            GameManager.MusicMono.PlaySound(GameManager.MusicMono.Eating, true);
            GameManager.FlowManager.CurrentSaveGame.Hunger += hungerValue;
            if (GameManager.FlowManager.CurrentSaveGame.Hunger > 100f)
            {
                GameManager.FlowManager.CurrentSaveGame.Hunger = 100f;
            }
        }

        /// <summary>
        /// Adds to the saved life and caps it at 100, the same ceiling that death and sleep
        /// restore.
        /// </summary>
        public void Heal(int value)
        {
            GameManager.FlowManager.CurrentSaveGame.Life += value;
            if (GameManager.FlowManager.CurrentSaveGame.Life > 100f)
            {
                GameManager.FlowManager.CurrentSaveGame.Life = 100f;
            }
        }

        /// <summary>
        /// Called by Update every frame while asleep; handles snoring, energy gain, the sleep
        /// message and the automatic wake-up at full energy.
        /// </summary>
        public void Sleeping()
        {
            snoringCD -= Time.deltaTime;
            if (snoringCD < 0f)
            {

                if (GameManager.FlowManager.CurrentSaveGame.Male)
                {
                    GameManager.MusicMono.PlaySound(GameManager.MusicMono.SnoringMale, false);
                }
                else
                {
                    GameManager.MusicMono.PlaySound(GameManager.MusicMono.SnoringFemale, false);
                }
                // Float Random.Range includes both ends, so 70 to 95 seconds of scaled time; with
                // the 18x time scale set by FallAsleep this is roughly 4 to 5 real seconds.
                snoringCD = UnityEngine.Random.Range(70f, 95f);
            }

            float nightBonus = 0f;
            // Sleeping while the saved CurrentTime is below 0.4 or above 0.85 adds FlowManager's
            // night bonus to the rate.
            if (GameManager.FlowManager.CurrentSaveGame.CurrentTime < 0.4f || GameManager.FlowManager.CurrentSaveGame.CurrentTime > 0.85f)
            {
                nightBonus = GameManager.FlowManager.SleepNightBonus;
            }


            // Gain is rate times scaled frame time; for example a rate of 2 plus a bonus of 3 over
            // a 0.5-second scaled frame adds 2.5 energy.
            GameManager.FlowManager.CurrentSaveGame.Energy += (this.sleepComfy + nightBonus) * Time.deltaTime;

            string bumbleCatText = "";
            // Below 15 energy one message is shown (the level WakeUp refuses to wake at); above it
            // the text depends on whether the night bonus applies.
            if (GameManager.FlowManager.CurrentSaveGame.Energy < 15f)
            {
                bumbleCatText = GoogleDocRetriever.GetLocalizedText("520");
            }
            else
            {
                if (nightBonus > 0f)
                {
                    bumbleCatText = GoogleDocRetriever.GetLocalizedText("500");
                }
                else
                {
                    bumbleCatText = GoogleDocRetriever.GetLocalizedText("510");
                }
            }


            // The exact equality against the floor, bench and bed values picks the mascot's mood
            // and text prefix; a sleepComfy assigned from any other value would show no message.
            if (this.sleepComfy == GameManager.FlowManager.SleepComfyFloor)
            {
                // The huge duration keeps the mascot up until WakeUp hides it; the call repeats
                // every sleeping frame, so the text follows the changing energy.
                GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("550") + " \n" + bumbleCatText, 999999f);
            }
            else if (this.sleepComfy == GameManager.FlowManager.SleepComfyBench)
            {
                GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("540") + " \n" + bumbleCatText, 999999f);
            }
            else if (this.sleepComfy == GameManager.FlowManager.SleepComfyBed)
            {
                GameManager.GuiReference.BumbleCat.Show("thumbsUp", GoogleDocRetriever.GetLocalizedText("530") + " \n" + bumbleCatText, 999999f);
            }

            // Energy is capped at 100 and the player wakes automatically, which always passes
            // WakeUp's 15-energy check.
            if (GameManager.FlowManager.CurrentSaveGame.Energy > 100f)
            {
                GameManager.FlowManager.CurrentSaveGame.Energy = 100f;
                this.WakeUp();
            }
        }

        /// <summary>
        /// Ends sleep and restores normal status, time scale, lights and UI; it does nothing while
        /// energy is below 15, whoever calls it.
        /// </summary>
        public void WakeUp()
        {
            if (GameManager.FlowManager.CurrentSaveGame.Energy < 15f)
            {
                return;
            }

            Animator.SetBool("Schlafen", false);
            Animator.Play("Grounded");
            // Keeps the model's yaw and roll but clears the -90 pitch of the lying pose set by
            // FallAsleep.
            Model.transform.localRotation = Quaternion.Euler(0f, Model.transform.localEulerAngles.y, Model.transform.localEulerAngles.z);
            ZzZ.SetActive(false);
            CurrentStatus = PlayerStatus.normal;
            // Restores real-time speed after the 18x acceleration used during sleep.
            Time.timeScale = 1f;
            GameManager.BattleManager.CheckLights();
            GameManager.GuiReference.BattleUI.Sleeping.SetActive(false);
            GameManager.GuiReference.BumbleCat.Hide();
            // A bed sleep placed the model at a fixed offset, so waking from bed returns the
            // character to tile (3,3) and recentres the camera; floor and bench sleepers stand up
            // where they lay.
            if (this.sleepComfy == GameManager.FlowManager.SleepComfyBed)
            {
                gameObject.transform.localPosition = new Vector3(0, 0f, 0f);
                this.SetPosition(3, 3);
                this.CenterCameraOnObject();
            }
        }

        /// <summary>
        /// comfort 0 means floor, 1 means bench, and any other value means bed; it sets status,
        /// rate, pose, effects and time scale for the sleep that Update then runs through Sleeping.
        /// </summary>
        public void FallAsleep(int comfort)
        {
            // Falling asleep fully restores life, and energy is raised to at least 1 so the sleep
            // starts from a positive value.
            GameManager.FlowManager.CurrentSaveGame.Life = 100;
            if (GameManager.FlowManager.CurrentSaveGame.Energy < 1f)
            {
                GameManager.FlowManager.CurrentSaveGame.Energy = 1f;
            }

            GameManager.GuiReference.BattleUI.Sleeping.SetActive(true);
            this.CurrentStatus = PlayerStatus.asleep;
            if (comfort == 0)
            {
                this.sleepComfy = GameManager.FlowManager.SleepComfyFloor;
            }
            else if (comfort == 1)
            {
                this.sleepComfy = GameManager.FlowManager.SleepComfyBench;
            }
            else
            {
                // Bed sleep faces south, records grid tile (2,3), then overrides the local
                // position with a fixed offset so the model lies on the bed while the grid
                // coordinates remain (2,3).
                this.SetFacing(GameManager.DirectionExtended.South);
                this.sleepComfy = GameManager.FlowManager.SleepComfyBed;
                this.SetPosition(2, 3);
                gameObject.transform.localPosition = new Vector3(3.361f, 0.496f, 5.854f);
            }
            this.ZzZ.SetActive(true);
            // An 18x time scale speeds up everything driven by scaled time, including the energy
            // and hunger drain in Update, all cooldowns and the energy gain in Sleeping.
            Time.timeScale = 18f; 
            Animator.SetBool("Schlafen", true);
            // Pitch -90 and yaw 180 lay the model down; WakeUp later resets only the pitch.
            this.Model.transform.localRotation = Quaternion.Euler(-90f, 180f, Model.transform.localEulerAngles.z);
            GameManager.BattleManager.TurnLightsOn(false);
        }

        /// <summary>
        /// Refreshes both the stats panel and the inventory panel; callers use it after changing
        /// resources such as RemainingWater.
        /// </summary>
        public void UpdateInventory()
        {
            GameManager.GuiReference.BattleUI.UpdateStats();
            GameManager.GuiReference.BattleUI.UpdateInventory();
        }

        /// <summary>
        /// Adds to the Steam stat, the spendable balance and the all-time total together, then
        /// updates the gold label.
        /// </summary>
        public void GainGold(int amount)
        {
            GameManager.SteamController.IncreaseStat("gold", amount);
            GameManager.FlowManager.CurrentSaveGame.PlayerGold += amount;
            GameManager.FlowManager.CurrentSaveGame.GoldCollectedAllTime += amount;

            GameManager.GuiReference.BattleUI.Gold.text = GameManager.FlowManager.CurrentSaveGame.PlayerGold.ToString();
        }

        /// <summary>
        /// Returns 'true' if bought, otherwise 'false'
        /// </summary>
        public bool SpendGold(int amount)
        {
            // An exact balance is enough: 30 gold buys a 30-gold item and leaves 0, while 29 gold
            // returns false and changes nothing.
            if (GameManager.FlowManager.CurrentSaveGame.PlayerGold >= amount)
            {
                GameManager.FlowManager.CurrentSaveGame.PlayerGold -= amount;
                GameManager.GuiReference.BattleUI.Gold.text = GameManager.FlowManager.CurrentSaveGame.PlayerGold.ToString();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deducts without a balance check, so the balance may go negative; the all-time total is
        /// not touched and no Steam stat changes.
        /// </summary>
        public void ForcedSpendGold(int amount)
        {
            GameManager.FlowManager.CurrentSaveGame.PlayerGold -= amount;
            GameManager.GuiReference.BattleUI.Gold.text = GameManager.FlowManager.CurrentSaveGame.PlayerGold.ToString();
        }

        /// <summary>
        /// Uses Manhattan distance from the player's saved grid tile; for example an enemy at (5,5)
        /// seen from (4,4) is 2 away and counts, while (6,5) is 3 away and does not.
        /// </summary>
        public bool IsEnemyInSight(Enemy enemy)
        {
            int horizontalDifference = enemy.GridPositionX - GameManager.FlowManager.CurrentSaveGame.GridPositionX;
            int verticalDifference = enemy.GridPositionY - GameManager.FlowManager.CurrentSaveGame.GridPositionY;

            if (horizontalDifference < 0)
            {
                horizontalDifference *= -1;
            }
            if (verticalDifference < 0)
            {
                verticalDifference *= -1;
            }

            if (horizontalDifference + verticalDifference <= 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Primary action: in the forest maps it first swings the sword, then falls back to the
        /// NPC, animal and interactable handling the other maps use.
        /// </summary>
        public void Action()
        {
            if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forestEscort || GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forest)
            {
                // While a previous action is still blocking, pressing again in the forest does
                // nothing at all, not even the fallback interactions.
                if (GameManager.BattleManager.PlayerCharacter.movementBlocked > 0f)
                {
                    return;
                }
                this.Animator.Play("Angriff");

                GameManager.MusicMono.PlayRandomSound(GameManager.MusicMono.SwordAttack, true);
                // Each swing blocks movement and further swings for 0.8 seconds.
                GameManager.BattleManager.PlayerCharacter.movementBlocked = 0.8f;
                // Scans enemies from the end of the list and hits only the first one within range,
                // for 25 to 49 damage (integer range); if none is in range the swing still plays
                // and control falls through to the target handling below.
                for (int i = GameManager.BattleManager.Enemies.Count - 1; i >= 0; i--)
                {
                    if (this.IsEnemyInSight(GameManager.BattleManager.Enemies[i]))
                    {
                        GameManager.BattleManager.Enemies[i].TakeDamage(UnityEngine.Random.Range(25, 50));
                        return;
                    }
                }
            }

            // The NPC target wins over the animal target, and both win over CurrentTarget; the
            // walk animation is stopped before talking or interacting.
            if (this.CurrentTargetNPC != null)
            {
                this.Animator.SetFloat("Forward", 0f);
                this.CurrentTargetNPC.Interact(true);
            }
            else if (this.CurrentTargetAnimal != null)
            {
                this.Animator.SetFloat("Forward", 0f);
                this.CurrentTargetAnimal.Interact(true);
            }
            else if (this.CurrentTarget != null)
            {
                // CurrentTarget must be within one tile on each axis, diagonals included; a target
                // at (5,7) from (4,6) is accepted, while one at (6,6) from (4,6) is two columns
                // away and ignored.
                int horizontalDifference = this.CurrentTarget.GridPositionX - GameManager.FlowManager.CurrentSaveGame.GridPositionX;
                int verticalDifference = this.CurrentTarget.GridPositionY - GameManager.FlowManager.CurrentSaveGame.GridPositionY;

                if (horizontalDifference < 0)
                {
                    horizontalDifference *= -1;
                }
                if (verticalDifference < 0)
                {
                    verticalDifference *= -1;
                }
                if (horizontalDifference > 1 || verticalDifference > 1)
                {
                    return;
                }

                // Most cases forward to the target's Interact; some add the "Aktivieren" animation
                // and a movement block so the player cannot walk off mid-animation.
                switch (this.CurrentTarget.InteractableType)
                {
                    case Interactable.InteractableTypes.field:
                        this.CurrentTarget.Interact();
                        break;

                    case Interactable.InteractableTypes.zeitNahrung:
                        this.CurrentTarget.Interact();
                        break;

                    case Interactable.InteractableTypes.door:
                        this.CurrentTarget.Interact();
                        break;

                    case Interactable.InteractableTypes.ChickenCoopFillWater:
                        this.CurrentTarget.Interact();
                        break;

                    case Interactable.InteractableTypes.bed:
                        // Using a bed always starts the comfortable sleep.
                        this.FallAsleep(2);
                        break;

                    case Interactable.InteractableTypes.generator:
                        // The generator only opens its GUI here; the interactable's own Interact
                        // is not called.
                        GameManager.GuiReference.Generator.Show();
                        Animator.Play("Aktivieren");
                        this.movementBlocked = 1f;
                        break;

                    case Interactable.InteractableTypes.futtermaschine:
                        this.CurrentTarget.Interact();
                        Animator.Play("Aktivieren");
                        this.movementBlocked = 1f;
                        break;

                    case Interactable.InteractableTypes.lumber:
                        this.CurrentTarget.Interact();
                        Animator.Play("Aktivieren");
                        break;

                    case Interactable.InteractableTypes.tree:
                        this.CurrentTarget.Interact();
                        break;

                    case Interactable.InteractableTypes.zeichentisch:
                        this.CurrentTarget.Interact();
                        Animator.Play("Aktivieren");
                        this.movementBlocked = 1f;
                        break;

                    case Interactable.InteractableTypes.lager:
                        this.CurrentTarget.Interact();
                        Animator.Play("Aktivieren");
                        this.movementBlocked = 1f;
                        break;

                    case Interactable.InteractableTypes.bridgebuilder:
                        this.CurrentTarget.Interact();
                        Animator.Play("Aktivieren");
                        this.movementBlocked = 1f;
                        break;
                    
                    case Interactable.InteractableTypes.Leaderboards:
                        Animator.Play("Aktivieren");
                        this.movementBlocked = 1f;
                        // The leaderboard page opens in the Steam overlay only in the Steam build;
                        // otherwise the press just plays the animation and blocks movement.
                        if (GameManager.GuiReference.SteamVersion)
                        {
                            SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com/stats/649790/leaderboards/2305637/");
                        }
                        break;

                    case Interactable.InteractableTypes.bienenBaum:
                        this.CurrentTarget.Interact();
                        break;

                    case Interactable.InteractableTypes.laden:
                        this.CurrentTarget.Interact();
                        Animator.Play("Aktivieren");
                        this.movementBlocked = 1f;
                        break;

                    case Interactable.InteractableTypes.forestEntrance:
                        // The forest entrance only leads into the forest from the main map.
                        // Leaving uses Action2.
                        if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
                        {
                            GameManager.BattleManager.EnterForest(false);
                        }
                        break;

                    case Interactable.InteractableTypes.gluecksrad:
                        // While the save's wheel flag is set, the mascot shows a sad message for 5
                        // seconds instead of opening the wheel.
                        if (GameManager.FlowManager.CurrentSaveGame.UsedWheelofFortune)
                        {
                            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("640"), 5f);
                        }
                        else
                        {
                            Animator.Play("Aktivieren");
                            this.movementBlocked = 0.8f;
                            GameManager.GuiReference.Gluecksrad.Show();
                        }
                        break;

                    case Interactable.InteractableTypes.mailbox:
                        GameManager.GuiReference.Mailbox.Show();
                        this.movementBlocked = 0.8f;
                        Animator.Play("Aktivieren");
                        break;
                        
                    case Interactable.InteractableTypes.wasser:
                        // Wasser interactions through Action only work on the main map.
                        if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
                        {
                            // A refill needs one of these exact identifier strings. Other wasser
                            // targets on the main map fall through without effect.
                            if (CurrentTarget.Identifier.Equals("water") || CurrentTarget.Identifier.Equals("brunnen"))
                            {
                                Animator.Play("Aktivieren");
                                movementBlocked = 0.8f;
                                GameManager.MusicMono.PlaySound(GameManager.MusicMono.EimerWasserHolen, true);

                                // Filling sets the bucket to its full capacity rather than adding:
                                // version 1 uses Bucket1Loads, every other version Bucket2Loads.
                                if (GameManager.FlowManager.CurrentSaveGame.BucketVersion == 1)
                                {
                                    GameManager.FlowManager.CurrentSaveGame.RemainingWater = GameManager.FlowManager.Bucket1Loads;
                                }
                                else
                                {
                                    GameManager.FlowManager.CurrentSaveGame.RemainingWater = GameManager.FlowManager.Bucket2Loads;
                                }

                                this.UpdateInventory();

                            }
                            else if (CurrentTarget.Identifier.Equals("wassertrog"))
                            {
                                // An empty bucket leaves the trough untouched and plays no
                                // animation.
                                if (GameManager.FlowManager.CurrentSaveGame.RemainingWater < 1)
                                {
                                    return;
                                }

                                Animator.Play("Aktivieren");
                                // At most 4 loads are poured per press; with 3 loads left all 3
                                // are poured and the bucket ends empty.
                                int won = 4;
                                if (won > GameManager.FlowManager.CurrentSaveGame.RemainingWater)
                                {
                                    won = GameManager.FlowManager.CurrentSaveGame.RemainingWater;
                                }
                                GameManager.FlowManager.CurrentSaveGame.RemainingWater -= won;
                                GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Trog);
                                // Each load is worth a quarter of WassertrogFuellungen, rounded by
                                // Convert.ToInt32; for example with 20 fillings and 3 loads poured
                                // the trough receives 5 times 3, 15.
                                CurrentTarget.FillUp(Convert.ToInt32(GameManager.FlowManager.WassertrogFuellungen / 4f) * won);
                                this.UpdateInventory();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Secondary action: an animal target comes first, then an NPC everywhere but the house
        /// map, then CurrentTarget; unlike Action it applies no distance check to CurrentTarget.
        /// </summary>
        public void Action2()
        {
            if (this.CurrentTargetAnimal != null)
            {
                this.Animator.SetFloat("Forward", 0f);
                this.CurrentTargetAnimal.Interact(false);
            }
            else if (GameManager.FlowManager.CurrentSaveGame.CurrentMap != BattleManager.MapTypes.house && this.CurrentTargetNPC != null)
            {
                this.Animator.SetFloat("Forward", 0f);
                this.CurrentTargetNPC.Interact(true);
            }
            else if (this.CurrentTarget != null)
            {
                switch (this.CurrentTarget.InteractableType)
                {
                    case Interactable.InteractableTypes.wasser:
                        // The trough is handled only by Action, so the secondary action ignores it
                        // rather than starting to fish.
                        if (CurrentTarget.Identifier.Equals("wassertrog"))
                        {
                            return;
                        }
                        // Fishing opens only once the save's fishing tutorial flag is true;
                        // otherwise the mascot shows a sad message for 3 seconds.
                        if (GameManager.FlowManager.CurrentSaveGame.FishingTutorial == true)
                        {
                            GameManager.GuiReference.FishingAuswurf.Show();
                        }
                        else
                        {
                            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("420"), 3f);
                        }
                        break;

                    case Interactable.InteractableTypes.zeitNahrung:
                        this.CurrentTarget.Interact();
                        break;

                    case Interactable.InteractableTypes.field:
                        // Cycles the selected seed; with the five seeds set in the constructor the
                        // index runs 0 to 4 and wraps from 4 back to 0.
                        AktuelleSaat += 1;
                        if (AktuelleSaat >= AvailableSaat.Count)
                        {
                            AktuelleSaat = 0;
                        }
                        // IsClose is called again so the field's prompt can reflect the newly
                        // selected seed.
                        this.CurrentTarget.IsClose();
                        break;

                    case Interactable.InteractableTypes.goldChest:
                        this.CurrentTarget.Interact();
                        Animator.Play("Aktivieren");
                        break;

                    case Interactable.InteractableTypes.forestEntrance:
                        // Leaving the forest tears down the current level, reloads the main map
                        // and places the player at tile (45,39) with the camera recentred.
                        GameManager.LevelEditor.Reset();
                        GameManager.BattleManager.Reset();
                        GameManager.FileManager.LoadLevel("map", true);
                        GameManager.BattleManager.PlayerCharacter.SetPosition(45, 39);
                        GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
                        break;

                    case Interactable.InteractableTypes.bienenBaum:
                        // Outside the forest map the bee tree ignores the secondary action.
                        if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forest)
                        {
                            this.CurrentTarget.Interact();
                        }
                        break;
                    default:
                        // Any other interactable just gets its proximity notification again.
                        this.CurrentTarget.IsClose();
                        break;
                }
            }
        }

        /// <summary>
        /// Places the camera above the player at its current height and pulls it back along -z by
        /// an amount that grows with height, at a fixed 60-degree pitch.
        /// </summary>
        public void CenterCameraOnObject()
        {
            // The pull-back is 3.3 times (height - 1) / 5; for example at height 11 it is 3.3
            // times 2, so the camera sits 6.6 units behind the player.
            float diff = 3.3f * ((GameManager.GuiReference.MainCamera.transform.localPosition.y - 1f) / 5f);
            GameManager.GuiReference.MainCamera.transform.position = new Vector3(gameObject.transform.position.x, GameManager.GuiReference.MainCamera.transform.localPosition.y, gameObject.transform.position.z - diff);
            GameManager.GuiReference.MainCamera.transform.rotation = Quaternion.Euler(new Vector3(60f, 0f, 0f));
        }

        /// <summary>
        /// Takes hunger first and energy second, the opposite of the order in which it stores them,
        /// so callers must pass the arguments in the declared order.
        /// </summary>
        public void SetStats(float hunger, float energy)
        {
            GameManager.FlowManager.CurrentSaveGame.Energy = energy;
            GameManager.FlowManager.CurrentSaveGame.Hunger = hunger;
        }

        /// <summary>
        /// Finds the closest thing to notify, first on the player's own tile and then on the tile
        /// or tiles being faced; the first match gets IsClose and the method returns.
        /// </summary>
        public void CheckInteractables()
        {
            // On the player's own tile an interactable wins over an NPC, which wins over an
            // animal; on the faced tiles below the order is NPC, animal, interactable.
            if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable != null)
            {
                GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable.IsClose();
                return;
            }

            if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC != null)
            {
                GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC.IsClose();
                return;
            }

            if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal != null)
            {
                GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal.IsClose();
                return;
            }

            // Neighbour indices are not range-checked, so the grid must extend at least one tile
            // beyond every tile the player can stand on.
            switch (FaceDirection)
            {
                case GameManager.DirectionExtended.West:
                    if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable.IsClose();
                        return;
                    }
                    break;

                case GameManager.DirectionExtended.North:
                    if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Interactable.IsClose();
                        return;
                    }
                    break;

                case GameManager.DirectionExtended.South:
                    if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Interactable.IsClose();
                        return;
                    }
                    break;

                case GameManager.DirectionExtended.East:
                    if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable.IsClose();
                        return;
                    }
                    break;

                // Diagonal facings probe the two orthogonal neighbours rather than the diagonal
                // tile: NPCs and animals on the horizontal neighbour, then on the vertical one,
                // then interactables in the same order.
                case GameManager.DirectionExtended.NorthWest:
                    if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Interactable.IsClose();
                        return;
                    }
                    break;

                case GameManager.DirectionExtended.NorthEast:
                    if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY + 1].Interactable.IsClose();
                        return;
                    }
                    break;

                case GameManager.DirectionExtended.SouthWest:
                    if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX - 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Interactable.IsClose();
                        return;
                    }
                    break;

                case GameManager.DirectionExtended.SouthEast:
                    if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].NPC != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].NPC.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Animal != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Animal.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable != null)
                    {

                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX + 1, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Interactable.IsClose();
                        return;
                    }
                    else if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Interactable != null)
                    {
                        GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY - 1].Interactable.IsClose();
                        return;
                    }
                    break;
            }

            // With nothing nearby the name label and the secondary prompt are hidden; the primary
            // prompt stays visible in the forest maps, where Action always attacks.
            GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(false);
            if (GameManager.FlowManager.CurrentSaveGame.CurrentMap != BattleManager.MapTypes.forest && GameManager.FlowManager.CurrentSaveGame.CurrentMap != BattleManager.MapTypes.forestEscort)
            {
                GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(false);
            }
            GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);

            // Only the NPC and animal targets are cleared; CurrentTarget keeps its last value, and
            // Action's distance check guards its use.
            this.CurrentTargetNPC = null;
            this.CurrentTargetAnimal = null;

        }

        /// <summary>
        /// Keyboard-style movement: only the signs of the arguments decide facing, and the step
        /// length comes from the floor speed, not from the input size.
        /// </summary>
        public void Move(float movebyX, float movebyY)
        {
            if (movementBlocked > 0f)
            {
                return;
            }
            // The speed comes from the tile the player stands on before moving, so entering a
            // different floor takes effect on the next frame.
            CurrentMovementSpeed = GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Floor.Speed;

            // Footsteps are skipped entirely at zero sound volume; otherwise each step's clip
            // length becomes the wait before the next one.
            if (moveSoundCD < 0f && GameManager.MusicMono.VolumeSound != 0f)
            {
                moveSoundCD = GameManager.MusicMono.PlaySoundGetLengthSetVolume(GameManager.MusicMono.FootSteps[UnityEngine.Random.Range(0, GameManager.MusicMono.FootSteps.Length)], true, 0.07f * GameManager.MusicMono.VolumeSound);
            }

            Animator.SetFloat("Forward", CurrentMovementSpeed);

            // Normalising the input makes diagonal moves as fast as straight ones; for example
            // floor speed 1 at a 0.02-second frame moves 1 times 0.02 times 2.5, which is 0.05
            // units.
            Vector3 movement = new Vector3(movebyX, 0f, movebyY);
            lastPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            Vector3 movementSpeed = GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Floor.Speed * movement.normalized * Time.deltaTime * 2.5f;

            // The step is taken first and undone if it overlaps something, so a blocked move
            // leaves the avatar exactly where it was.
            gameObject.transform.Translate(movementSpeed);
            if (Collides())
            {
                gameObject.transform.Translate(-movementSpeed);
            }

            // Grid coordinates come from the world position divided by UnitsPerField and rounded
            // by Convert.ToInt32, which rounds halves to even; with UnitsPerField 1, x 6.5 gives
            // column 6 and 7.5 gives 8.
            GameManager.FlowManager.CurrentSaveGame.GridPositionX = Convert.ToInt32(gameObject.transform.position.x / GameManager.BattleManager.UnitsPerField);
            GameManager.FlowManager.CurrentSaveGame.GridPositionY = Convert.ToInt32(gameObject.transform.position.z / GameManager.BattleManager.UnitsPerField);

            this.CenterCameraOnObject();

            // Anything lying on the tile just entered is picked up automatically.
            if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].ItemOnFloor != null)
            {
                GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].ItemOnFloor.Pickup();
            }

            // Diagonal sign combinations are tested before single axes, so (1, 1) faces
            // north-east, while (1, 0) reaches the east branch.
            if (movebyX > 0f && movebyY > 0f)
            {
                this.SetFacing(GameManager.DirectionExtended.NorthEast);
            }
            else if (movebyX < 0f && movebyY < 0f)
            {
                this.SetFacing(GameManager.DirectionExtended.SouthWest);
            }
            else if (movebyX > 0f && movebyY < 0f)
            {
                this.SetFacing(GameManager.DirectionExtended.SouthEast);
            }
            else if (movebyX < 0f && movebyY > 0f)
            {
                this.SetFacing(GameManager.DirectionExtended.NorthWest);
            }
            else if (movebyX < 0f)
            {
                this.SetFacing(GameManager.DirectionExtended.West);
            }
            else if (movebyX > 0f)
            {
                this.SetFacing(GameManager.DirectionExtended.East);
            }
            else if (movebyY > 0f)
            {
                this.SetFacing(GameManager.DirectionExtended.North);
            }
            else if (movebyY < 0f)
            {
                this.SetFacing(GameManager.DirectionExtended.South);
            }
            // Refreshes the interaction prompts for the new position and facing.
            this.CheckInteractables();
        }

        /// <summary>
        /// Mouse-driven movement: walks along the model's current forward direction at floor speed,
        /// undoing the step on a collision, and reduces the heading to one of four cardinal
        /// facings.
        /// </summary>
        public void MoveMouseControl()
        {
            if (movementBlocked > 0f)
            {
                return;
            }

            CurrentMovementSpeed = GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].Floor.Speed;

            if (moveSoundCD < 0f && GameManager.MusicMono.VolumeSound != 0f)
            {
                // Same footstep logic as Move, but at a lower volume factor, 0.015 instead of
                // 0.07.
                moveSoundCD = GameManager.MusicMono.PlaySoundGetLengthSetVolume(GameManager.MusicMono.FootSteps[UnityEngine.Random.Range(0, GameManager.MusicMono.FootSteps.Length)], true, 0.015f * GameManager.MusicMono.VolumeSound);
            }

            Animator.SetFloat("Forward", CurrentMovementSpeed);

            lastPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

            // Model.transform.forward has unit length, so no normalisation is needed; the step is
            // 2.5 times floor speed times frame time.
            gameObject.transform.position += Model.transform.forward * 2.5f * Time.deltaTime * CurrentMovementSpeed;
            if (Collides())
            {
                gameObject.transform.position -= Model.transform.forward * 2.5f * Time.deltaTime * CurrentMovementSpeed;
            }

            GameManager.FlowManager.CurrentSaveGame.GridPositionX = Convert.ToInt32(gameObject.transform.position.x / GameManager.BattleManager.UnitsPerField);
            GameManager.FlowManager.CurrentSaveGame.GridPositionY = Convert.ToInt32(gameObject.transform.position.z / GameManager.BattleManager.UnitsPerField);

            // The larger of the x and z components wins and ties go to east or west; for example
            // forward (0.6, 0.8) gives North and (0.8, -0.6) gives East, and the model itself is
            // not rotated here.
            if (Model.transform.forward.x > 0f)
            {
                if (Model.transform.forward.z > 0f)
                {
                    if (Model.transform.forward.z > Model.transform.forward.x)
                    {
                        FaceDirection = GameManager.DirectionExtended.North;
                    }
                    else
                    {
                        FaceDirection = GameManager.DirectionExtended.East;
                    }
                }
                else
                {
                    if (Model.transform.forward.z * -1f > Model.transform.forward.x)
                    {
                        FaceDirection = GameManager.DirectionExtended.South;
                    }
                    else
                    {
                        FaceDirection = GameManager.DirectionExtended.East;
                    }
                }
            }
            else
            {
                if (Model.transform.forward.z > 0f)
                {
                    if (Model.transform.forward.z > Model.transform.forward.x * -1f)
                    {
                        FaceDirection = GameManager.DirectionExtended.North;
                    }
                    else
                    {
                        FaceDirection = GameManager.DirectionExtended.West;
                    }
                }
                else
                {
                    if (Model.transform.forward.z * -1f > Model.transform.forward.x * -1f)
                    {
                        FaceDirection = GameManager.DirectionExtended.South;
                    }
                    else
                    {
                        FaceDirection = GameManager.DirectionExtended.West;
                    }
                }
            }

            this.CenterCameraOnObject();

            if (GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].ItemOnFloor != null)
            {
                GameManager.BattleManager.Spielfeld[GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY].ItemOnFloor.Pickup();
            }
            // Same closing steps as Move: recentre the camera, pick up floor items, refresh
            // prompts.
            this.CheckInteractables();
        }

        public bool Collides()
        {
            // A 0.2-unit sphere at the player's position; one overlapping collider is tolerated,
            // so the move only counts as blocked when two or more are found.
            Collider[] hitColliders = Physics.OverlapSphere(gameObject.transform.position, 0.2f);
            if (hitColliders.Count() > 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the saved grid tile and snaps the local position to that tile's corner times
        /// UnitsPerField at a fixed height of 0.056.
        /// </summary>
        public void SetPosition(int x, int y)
        {
            GameManager.FlowManager.CurrentSaveGame.GridPositionX = x;
            GameManager.FlowManager.CurrentSaveGame.GridPositionY = y;
            gameObject.transform.localPosition = new Vector3(GameManager.FlowManager.CurrentSaveGame.GridPositionX * GameManager.BattleManager.UnitsPerField, 0.056f, GameManager.FlowManager.CurrentSaveGame.GridPositionY * GameManager.BattleManager.UnitsPerField);
        }

        /// <summary>
        /// Destroys the avatar, unregisters its light and clears the battle manager's reference,
        /// after which GameManager.BattleManager.PlayerCharacter is null for all later code.
        /// </summary>
        public void Delete()
        {
            if (gameObject != null)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
            if (this.Light != null)
            {
                GameManager.BattleManager.Lights.Remove(this.Light);
            }

            GameManager.BattleManager.PlayerCharacter = null;
        }

        /// <summary>
        /// Rotates the model in 45-degree steps, one per facing; for example East uses -270, which
        /// is the same as 90 degrees, and North's -360 equals 0.
        /// </summary>
        public void SetFacing(GameManager.DirectionExtended facing)
        {
            this.FaceDirection = facing;
            switch (facing)
            {
                case GameManager.DirectionExtended.West:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
                    break;

                case GameManager.DirectionExtended.SouthWest:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -135f, 0f));
                    break;

                case GameManager.DirectionExtended.South:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -180f, 0f));
                    break;

                case GameManager.DirectionExtended.SouthEast:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -225f, 0f));
                    break;

                case GameManager.DirectionExtended.East:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -270f, 0f));
                    break;

                case GameManager.DirectionExtended.NorthEast:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -315f, 0f));
                    break;

                case GameManager.DirectionExtended.North:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -360f, 0f));
                    break;

                case GameManager.DirectionExtended.NorthWest:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -45f, 0f));
                    break;
            }
        }
        #endregion
    }
}
