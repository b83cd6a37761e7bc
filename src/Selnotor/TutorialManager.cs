/*
 * Runs three scripted tutorial sequences, each made of numbered steps and chosen by ID: 0 with the
 * angler NPC and a SchwimmerMono object, 1 as the intro ride on the wagon prefab followed by a
 * talk with Opa, and 2 with a child NPC, axe use and a cat that ends in normal play. Setup(id,
 * step) builds one step: it sets up the scene and dialogue, and sets waitTimer and clickable to
 * decide how that step ends. NextStep increments Step and calls Setup again, so every advance
 * passes through Setup. A step ends in one of three ways: Update counts waitTimer below zero,
 * Clicked accepts a click, or Update sees a walking NPC stop. The final step of each sequence
 * restores play, records the tutorial as done on the save game and calls Delete, which destroys
 * spawned objects and writes the save files.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Selnotor.Harvest.Extensions;

namespace Selnotor
{
    namespace Harvest
    {
        namespace Game
        {
            /// <summary>
            /// Holds the state of one running tutorial: which sequence and step it is on, plus the
            /// timer and click gate for that step. It reaches every scene object through the static
            /// Management.GameManager, so the battle manager, its NPC list and the GUI references
            /// must exist before Setup is first called.
            /// </summary>
            public class TutorialManager
            {
                public TutorialManager()
                {
                    wagonSpeed = 2f;
                }

                /// <summary>
                /// Sequence selector. Setup handles 0, 1 and 2 and Update handles 1 and 2; any
                /// other value is stored but makes both do nothing.
                /// </summary>
                public int ID;
                /// <summary>
                /// Current step within the sequence. Setup writes it before its switch, so a step
                /// with no case (for example 8 in sequence 0) is recorded but changes nothing.
                /// </summary>
                public int Step;
                int step2;
                /// <summary>
                /// Seconds left before Update advances on its own. Steps that wait for the player
                /// set 999999, about eleven and a half days, so in practice only a click or an NPC
                /// event ends them.
                /// </summary>
                float waitTimer;
                /// <summary>
                /// Gate for Clicked: while false every click returns false. Fades and steps that
                /// wait on an NPC clear it so input cannot cut them short.
                /// </summary>
                bool clickable;
                Vector3 currentTarget;
                /// <summary>
                /// Objects this manager instantiated and owns; Delete destroys every entry and then
                /// empties the list. In the shown steps only the object made at sequence 0 step 4
                /// is added.
                /// </summary>
                List<GameObject> ObjectList = new List<GameObject>();
                float wagonSpeed = 2f;

                /// <summary>
                /// Component of the object spawned at sequence 0 step 4. Step 5 dereferences it, so
                /// step 5 must not be entered without step 4 having run on this instance.
                /// </summary>
                General.SchwimmerMono SchwimmerMono;
                /// <summary>
                /// Intro prefab instance created at sequence 1 step 0. The player rides on its
                /// Playerposition child until step 6 (or until Cancel), and step 13 destroys it.
                /// </summary>
                GameObject wagon;
                /// <summary>
                /// child exists from sequence 2 step 1 until step 15 deletes it. opa is looked up
                /// at sequence 1 step 0, or at sequence 2 step 0 when still null, and Update reads
                /// it every frame during sequence 2.
                /// </summary>
                NPC child, opa;

                /// <summary>
                /// Per-frame driver. The timer check runs first and returns, so on the frame a step
                /// times out only the advance happens and the per-sequence code waits for the next
                /// frame. Sequence 0 has no case here and moves only by timer or click.
                /// </summary>
                public void Update()
                {
                    // Subtracting Time.deltaTime makes the countdown independent of frame rate: at
                    // 60 frames per second a 1.2 second wait ends after about 72 frames.
                    waitTimer -= Time.deltaTime;

                    if (waitTimer < 0)
                    {
                        NextStep();
                        return;
                    }

                    switch (ID)
                    {
                        case 1:
                            // Before step 5 the player is parented to the moving wagon, so the
                            // camera is re-centred on the player every frame. NPCs of type Lover
                            // get their Update called by hand here while the game state is Pause.
                            if (Step < 5)
                            {
                                Management.GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
                                foreach (NPC n in Management.GameManager.BattleManager.NPCs.FindAll(n => n.NPCType == NPC.NPCTypes.Lover))
                                {
                                    n.Update();
                                }
                            }
                            break;
                        case 2:
                            // Step 1 lasts as long as the child keeps walking the path set in
                            // Setup step 1. On the first frame it is no longer Moving, the
                            // sequence moves on to step 2 and this frame ends.
                            if (Step == 1)
                            {
                                if (!child.Moving)
                                {
                                    NextStep();
                                    return;
                                }
                                else
                                    child.Update();
                            }

                            // Opa is stepped whenever opa.Moving is true, and that takes priority.
                            // When opa stands still during steps 4 to 10, it is turned East every
                            // frame, which overrides any facing a step in that range sets. At step
                            // 13 the first standing frame advances the sequence.
                            if (opa.Moving)
                                opa.Update();
                            else if (Step > 3 && Step < 11)
                            {
                                opa.FaceDirection = Management.GameManager.DirectionExtended.East;
                                opa.SetFacing();
                            }
                            else if (Step == 13)
                            {
                                NextStep();
                                return;
                            }
                            break;
                    }

                    return;
                }

                /// <summary>
                /// Places the main camera over obj at the camera's current height and tilts it 60
                /// degrees down. The backward offset grows linearly with height, 3.3 units for
                /// every 5 units above a height of 1.
                /// </summary>
                public void CenterCameraOnObject(GameObject obj)
                {
                    // Worked example: a camera at local y 11 gives 3.3 * ((11 - 1) / 5) = 6.6, so
                    // the camera ends 6.6 units behind obj on the z axis. At y 1 the offset is 0
                    // and the camera sits directly above.
                    float heightDifference = 3.3f * (((Management.GameManager.GuiReference.MainCamera.transform.localPosition.y - 1) / (5)));
                    Management.GameManager.GuiReference.MainCamera.transform.position = new Vector3(obj.transform.position.x, Management.GameManager.GuiReference.MainCamera.transform.localPosition.y, obj.transform.position.z - heightDifference);
                    // The rotation is assigned outright, not adjusted, so any earlier yaw or roll
                    // of the camera is discarded.
                    Management.GameManager.GuiReference.MainCamera.transform.rotation = Quaternion.Euler(new Vector3(60, 0, 0));
                }

                /// <summary>
                /// Handles a click, or a skip request when escape is true, and returns true only
                /// when the tutorial advanced, so the caller can tell whether the input was used.
                /// When clickable is false, nothing happens and false is returned.
                /// </summary>
                public bool Clicked(bool escape)
                {
                    if (clickable)
                    {
                        if (ID == 1)
                        {
                            // In sequence 1 a plain click during steps 0 to 4 is refused, so the
                            // timers alone drive the ride. Escape in those steps runs Cancel,
                            // which sets Step to 5, and the NextStep below then sets up step 6.
                            // Past step 4, Cancel does nothing and a click simply advances one
                            // step. Example: escape at step 2 runs Cancel, Step becomes 5, then
                            // Setup(1, 6) runs.
                            if (escape || Step > 4)
                                Cancel();
                            else
                                return false;
                        }

                        // In sequence 2, escape cannot move past steps 7 and 8, where the battle
                        // UI, inventory frame and axe are shown; only a plain click advances them.
                        if (ID == 2 && escape)
                        {
                            if (Step == 7 || Step == 8)
                                return false;
                        }
                        // Every accepted click advances exactly one step. This includes sequence
                        // 0, which has no special click rules.
                        NextStep();
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// Skips the wagon ride of sequence 1. It builds the layout that step 6 expects and
                /// sets Step to 5, so the NextStep in Clicked runs step 6 next. It does nothing for
                /// other sequences or once Step is 5 or more.
                /// </summary>
                public void Cancel()
                {
                    switch (ID)
                    {
                        case 1:
                            if (Step < 5)
                            {
                                Management.GameManager.GuiReference.FadeIn.SetActive(true);
                                // The player has been a child of the wagon's Playerposition since
                                // step 0. It is moved back under CharactersParent before
                                // SetPosition so it no longer follows the wagon.
                                Management.GameManager.BattleManager.PlayerCharacter.gameObject.transform.SetParent(Management.GameManager.GuiReference.CharactersParent);
                                Management.GameManager.BattleManager.PlayerCharacter.SetPosition(18, 41);
                                Management.GameManager.BattleManager.PlayerCharacter.Model.transform.LookAt(Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).gameObject.transform);
                                // This local NPC shadows the wagon field, which still refers to
                                // the intro prefab instance that step 13 destroys. The new NPC
                                // stands at 18,40 and is added to the NPC list. Step 13 deletes
                                // any NPC of type WagenMitPferd, which removes this one after a
                                // skip.
                                NPC wagon = new NPC("wagenMitPferd", 18, 40, 1.2f, new List<Vector2>(), true, "-", true, -99, 0);
                                Management.GameManager.BattleManager.NPCs.Add(wagon);
                                // Like step 6 does for the intro wagon, the spawned wagon is made
                                // inactive, faces South and has its horse1 animator set to Idle.
                                wagon.CurrentJob = NPC.Jobs.inactive;
                                wagon.FaceDirection = Management.GameManager.DirectionExtended.South;
                                wagon.SetFacing();
                                wagon.gameObject.GetChildByName("horse1").GetComponent<Animator>().SetBool("Idle", true);
                                // Set to 5 rather than 6 because Clicked calls NextStep right
                                // after, which increments it.
                                Step = 5;
                            }
                            break;
                    }
                }

                /// <summary>
                /// Each advance goes through Setup, which sets the scene, timer and click gate for
                /// the new step. For example, Step 12 becomes 13 and Setup(ID, 13) runs.
                /// </summary>
                public void NextStep()
                {
                    Step++;
                    Setup(ID, Step);
                }

                /// <summary>
                /// Enters the given step of the given sequence. ID and Step are stored before any
                /// work, so this also jumps straight to a step. Later steps rely on fields set
                /// earlier, though: SchwimmerMono from 0/4, child from 2/1 and opa from 1/0 or 2/0.
                /// Each step ends in one of two ways: a short waitTimer for fades and timed lines,
                /// or 999999 together with clickable for dialogue the player clicks through.
                /// </summary>
                public void Setup(int id, int step)
                {
                    ID = id;
                    Step = step;

                    switch (id)
                    {
                        // Sequence 0: the player clicks through the angler's lines with one timed
                        // fade in between; its end sets FishingTutorial on the save game.
                        case 0:
                            switch (step)
                            {
                                case 0:
                                    // The Tutorial flag, the tutorial player status and Pause are
                                    // set together. Step 7 returns the game state to Playing, and
                                    // Delete clears the Tutorial flag.
                                    Management.GameManager.FlowManager.Tutorial = true;
                                    Management.GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.tutorial;
                                    Management.GameManager.CurrentGameState = Management.GameManager.GameState.Pause;
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.GuiReference.BattleUI.Hide();
                                    // Dialogue is chosen by key and by the save game's Male flag.
                                    // The speaker is the first NPC of type Angler, so an Angler
                                    // must already be in the NPC list; otherwise First throws
                                    // InvalidOperationException.
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("FishingTutorial1", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "angler", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler).Name, true, 0, null);
                                    // Turns the angler's model toward the player before the
                                    // Sprechen animation starts.
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler).Model.transform.LookAt(Management.GameManager.BattleManager.PlayerCharacter.gameObject.transform);
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler).Animator.Play("Sprechen");
                                    break;
                                case 1:
                                    waitTimer = 999999;
                                    // The notice text is "+ " followed by a localized entry; the
                                    // following dialogue keeps the long timer from above.
                                    Management.GameManager.FlowManager.CurrentSaveGame.GainItemShowDirect("+ " + General.GoogleDocRetriever.GetLocalizedText("920"));
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("FishingTutorial2", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "angler", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler).Name, true, 0, null);
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler).Animator.Play("Sprechen");
                                    break;
                                case 2:
                                    // Starts the fade overlay and waits one second with clicks
                                    // blocked. Step 3 moves the angler and the player only after
                                    // that second has passed.
                                    Management.GameManager.GuiReference.FadeInOut.SetActive(true);
                                    waitTimer = 1;
                                    clickable = false;
                                    break;
                                case 3:
                                    waitTimer = 999999;
                                    clickable = true;
                                    // Places the angler at 26,16 with job Angeln, facing East,
                                    // with its Angel object shown and its Status object hidden.
                                    // The player stands at 26,15, also facing East, with the
                                    // camera centred on them.
                                    NPC angler = Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler);
                                    angler.SetPosition(26, 16);
                                    angler.CurrentJob = NPC.Jobs.Angeln;
                                    angler.FaceDirection = Management.GameManager.DirectionExtended.East;
                                    angler.SetFacing();
                                    angler.Angel.SetActive(true);
                                    angler.Status.SetActive(false);
                                    Management.GameManager.BattleManager.PlayerCharacter.SetPosition(26, 15);
                                    Management.GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
                                    Management.GameManager.BattleManager.PlayerCharacter.SetFacing(Management.GameManager.DirectionExtended.East);
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("FishingTutorial3", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "angler", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler).Name, true, 0, null);
                                    break;
                                case 4:
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("FishingTutorial4", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "angler", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler).Name, true, 0, null);

                                    // The prefab is parented to the floor of cell 27,16 of
                                    // Spielfeld, one step from the angler's 26,16 in the first
                                    // index. worldPositionStays true keeps its world pose at
                                    // first, and zeroing localPosition then snaps it to that
                                    // floor's origin.
                                    GameObject schwimmer = GameObject.Instantiate(Management.GameManager.PrefabManager.FishingSchwimmer, Management.GameManager.BattleManager.Spielfeld[27, 16].Floor.gameObject.transform, true);
                                    schwimmer.transform.localPosition = new Vector3(0, 0, 0);
                                    // Registered in ObjectList so Delete destroys it when the
                                    // sequence ends.
                                    ObjectList.Add(schwimmer);
                                    SchwimmerMono = schwimmer.GetComponent<General.SchwimmerMono>();
                                    break;
                                case 5:
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("FishingTutorial5", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "angler", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler).Name, true, 0, null);
                                    // Switches the object's animation from WackelnNormal to
                                    // WackelnHeftig. This dereferences SchwimmerMono, which is
                                    // only assigned in step 4.
                                    SchwimmerMono.WackelnNormal.enabled = false;
                                    SchwimmerMono.WackelnHeftig.enabled = true;
                                    break;
                                case 6:
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("FishingTutorial6", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "angler", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler).Name, true, 0, null);
                                    break;
                                case 7:
                                    // Final step of sequence 0. It re-enables the angler's Angel,
                                    // restores the battle UI and Playing, hides the dialogue and
                                    // marks FishingTutorial. Delete runs afterwards, so its save
                                    // writes include the flag.
                                    NPC anglerNpc = Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Angler);
                                    anglerNpc.Angel.SetActive(true);

                                    Management.GameManager.GuiReference.BattleUI.Show();
                                    Management.GameManager.CurrentGameState = Management.GameManager.GameState.Playing;
                                    Management.GameManager.GuiReference.Dialog.Hide();
                                    Management.GameManager.FlowManager.CurrentSaveGame.FishingTutorial = true;
                                    Delete();
                                    break;
                            }
                            break;
                        // Sequence 1 runs in three parts: a timed ride on the intro wagon (steps 0
                        // to 5), a click-through talk with Opa (6 to 11), and a fade and hand-off
                        // to the house map (12 and 13).
                        case 1:
                            switch (step)
                            {
                                case 0:
                                    // With SkipAllTutorials, both tutorial flags are set and the
                                    // method returns at once. The scene does not change, the game
                                    // is not paused, ID 1 and Step 0 stay recorded, and nothing is
                                    // saved because Delete is not called.
                                    if (Management.GameManager.FlowManager.SkipAllTutorials)
                                    {
                                        Management.GameManager.FlowManager.CurrentSaveGame.ChildTutorial = true;
                                        Management.GameManager.FlowManager.CurrentSaveGame.FishingTutorial = true;
                                        return;
                                    }

                                    step2 = 0;
                                    // The fade-in and cinema overlays are switched on first. The
                                    // wagon's AudioSource plays at 0.85 of the sound volume; for
                                    // example, VolumeSound 0.8 gives 0.68.
                                    Management.GameManager.GuiReference.FadeIn.SetActive(true);
                                    Management.GameManager.GuiReference.CinemaMode.SetActive(true);
                                    wagon = GameObject.Instantiate(Management.GameManager.PrefabManager.WagenMitPferdIntro);
                                    wagon.GetComponent<AudioSource>().volume = Management.GameManager.MusicMono.VolumeSound * 0.85f;
                                    // opa is kept for the rest of this sequence and is reused by
                                    // sequence 2 on the same instance. First throws if no Opa NPC
                                    // is in the list.
                                    opa = Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa);

                                    clickable = true;
                                    // Step 0 lasts one second, and steps 1 to 4 then run for 10,
                                    // 7, 7 and 10 seconds. The ride therefore takes 35 seconds,
                                    // plus a 1.2 second fade at step 5, unless escape is used.
                                    waitTimer = 1;
                                    Management.GameManager.CurrentGameState = Management.GameManager.GameState.Pause;
                                    Management.GameManager.GuiReference.BattleUI.Hide();
                                    Management.GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.intro;
                                    Management.GameManager.FlowManager.Tutorial = true;
                                    // Energy is set to 50 here; sequence 2 later raises it to 100.
                                    // The grid position 4,4 is set before the player is reparented
                                    // below, so during the ride the wagon attachment decides where
                                    // the player appears.
                                    Management.GameManager.BattleManager.PlayerCharacter.SetPosition(4, 4);
                                    Management.GameManager.FlowManager.CurrentSaveGame.Energy = 50;
                                    opa.Status.SetActive(true);

                                    // Parenting with worldPositionStays true and then zeroing
                                    // localPosition snaps the player onto the Playerposition
                                    // child, so the player moves with the wagon. That child is
                                    // then turned 90 degrees about y.
                                    Management.GameManager.BattleManager.PlayerCharacter.gameObject.transform.SetParent(wagon.gameObject.GetChildByName("Playerposition"), true);
                                    Management.GameManager.BattleManager.PlayerCharacter.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                                    Management.GameManager.BattleManager.PlayerCharacter.SetFacing(Management.GameManager.DirectionExtended.South);
                                    wagon.gameObject.GetChildByName("Playerposition").localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
                                    break;
                                case 1:
                                    // Intro1 to Intro4 are spoken by the player and shown with the
                                    // player's name, Male flag and ModelID. clickable is true, but
                                    // Clicked refuses plain clicks before step 5, so these lines
                                    // end by their timers or by escape.
                                    clickable = true;
                                    waitTimer = 10;
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro1", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", true, Management.GameManager.FlowManager.CurrentSaveGame.PlayerName, Management.GameManager.FlowManager.CurrentSaveGame.Male, Management.GameManager.FlowManager.CurrentSaveGame.ModelID, null);
                                    break;
                                case 2:
                                    clickable = true;
                                    waitTimer = 7;
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro2", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", true, Management.GameManager.FlowManager.CurrentSaveGame.PlayerName, Management.GameManager.FlowManager.CurrentSaveGame.Male, Management.GameManager.FlowManager.CurrentSaveGame.ModelID, null);
                                    break;
                                case 3:
                                    clickable = true;
                                    waitTimer = 7;
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro3", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", true, Management.GameManager.FlowManager.CurrentSaveGame.PlayerName, Management.GameManager.FlowManager.CurrentSaveGame.Male, Management.GameManager.FlowManager.CurrentSaveGame.ModelID, null);
                                    break;
                                case 4:
                                    clickable = true;
                                    waitTimer = 10;
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro4", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", true, Management.GameManager.FlowManager.CurrentSaveGame.PlayerName, Management.GameManager.FlowManager.CurrentSaveGame.Male, Management.GameManager.FlowManager.CurrentSaveGame.ModelID, null);
                                    break;
                                case 5:
                                    // Fade with clicks blocked; after 1.2 seconds step 6
                                    // rearranges the scene.
                                    waitTimer = 1.2f;
                                    clickable = false;
                                    Management.GameManager.GuiReference.FadeInOut.SetActive(true);
                                    break;
                                case 6:
                                    // Stops the wagon's sound and sets horse1 to Idle, then takes
                                    // the player off the wagon. The player is parented back to
                                    // CharactersParent, its rotation is cleared, it is placed at
                                    // 18,41 and turned toward Opa. Cancel builds the same layout
                                    // when the ride is skipped.
                                    wagon.GetComponent<AudioSource>().Stop();
                                    wagon.gameObject.GetChildByName("horse1").GetComponent<Animator>().SetBool("Idle", true);
                                    waitTimer = 999999;
                                    clickable = true;

                                    Management.GameManager.BattleManager.PlayerCharacter.gameObject.transform.SetParent(Management.GameManager.GuiReference.CharactersParent);
                                    Management.GameManager.BattleManager.PlayerCharacter.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                                    Management.GameManager.BattleManager.PlayerCharacter.SetPosition(18, 41);
                                    Management.GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
                                    Management.GameManager.BattleManager.PlayerCharacter.Model.transform.LookAt(Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).gameObject.transform);
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro5", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Name, true, 0, null);
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    break;
                                case 7:
                                    // Steps 7 to 11 each show one line and wait for a click. Opa
                                    // speaks in every step except step 8.
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro6", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Name, true, 0, null);
                                    break;
                                case 8:
                                    waitTimer = 999999;
                                    clickable = true;
                                    // In step 8 the player speaks: the player's animator plays
                                    // Sprechen, an item notice appears, and the dialogue uses the
                                    // player's name, Male flag and ModelID.
                                    Management.GameManager.BattleManager.PlayerCharacter.Animator.Play("Sprechen");
                                    Management.GameManager.FlowManager.CurrentSaveGame.GainItemShowDirect("+ " + General.GoogleDocRetriever.GetLocalizedText("930"));
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro7", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", true, Management.GameManager.FlowManager.CurrentSaveGame.PlayerName, Management.GameManager.FlowManager.CurrentSaveGame.Male, Management.GameManager.FlowManager.CurrentSaveGame.ModelID, null);
                                    break;
                                case 9:
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro8", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Name, true, 0, null);
                                    break;
                                case 10:
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro9", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Name, true, 0, null);
                                    break;
                                case 11:
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("Intro10", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Name, true, 0, null);
                                    break;
                                case 12:
                                    // Final fade of sequence 1: 1.2 seconds with clicks blocked,
                                    // after which step 13 ends the sequence.
                                    Management.GameManager.GuiReference.FadeInOut.SetActive(true);
                                    waitTimer = 1.2f;
                                    clickable = false;
                                    break;
                                case 13:
                                    Management.GameManager.GuiReference.BattleUI.Show();
                                    Management.GameManager.CurrentGameState = Management.GameManager.GameState.Playing;
                                    Management.GameManager.GuiReference.Dialog.Hide();
                                    // Clears both possible wagons: the prefab instance from step 0
                                    // if it is set, and the NPC that Cancel added when the ride
                                    // was skipped.
                                    if (wagon != null)
                                        GameObject.Destroy(wagon);
                                    if (Management.GameManager.BattleManager.NPCs.Any(n => n.NPCType == NPC.NPCTypes.WagenMitPferd))
                                        Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.WagenMitPferd).Delete();

                                    // Opa is left seated at 19,43, facing North, with job Idle.
                                    // Sequence 2 step 0 builds the same pose when opa is null.
                                    opa.Status.SetActive(false);
                                    opa.SetJob(NPC.Jobs.Idle);
                                    opa.SetPosition(19, 43);
                                    opa.Animator.Play("Sitzen");
                                    opa.Animator.SetBool("Sitzen", true);
                                    opa.FaceDirection = Management.GameManager.DirectionExtended.North;
                                    opa.SetFacing();
                                    // The player goes to 3,3 and FallAsleep(2) is called. The save
                                    // game's map becomes house before Delete writes the save
                                    // files, so the saved map is house.
                                    Management.GameManager.BattleManager.PlayerCharacter.SetPosition(3, 3);
                                    Management.GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
                                    Management.GameManager.BattleManager.PlayerCharacter.FallAsleep(2);

                                    Management.GameManager.FlowManager.Tutorial = false;
                                    Management.GameManager.FlowManager.CurrentSaveGame.CurrentMap = BattleManager.MapTypes.house;
                                    Delete();
                                    break;
                            }
                            break;
                        // Sequence 2 runs in this order: opa starts seated, the child walks in,
                        // the player uses the axe, the cat is added with an input prompt, and the
                        // sequence hands over to normal play with villagers and quests set up.
                        case 2:
                            switch (step)
                            {
                                case 0:
                                    // Before the scene starts, the time of day is set with
                                    // SetTime(0.4f) and Energy and Hunger are set to 100.
                                    Management.GameManager.BattleManager.DayNightCycle.SetTime(0.4f);
                                    Management.GameManager.FlowManager.CurrentSaveGame.Energy = 100;
                                    Management.GameManager.FlowManager.CurrentSaveGame.Hunger = 100;

                                    // opa is null when this instance did not run sequence 1, for
                                    // example a newly made manager. The Opa NPC is then found and
                                    // seated exactly as sequence 1 step 13 does.
                                    if (opa == null)
                                    {
                                        opa = Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa);
                                        opa.Status.SetActive(false);
                                        opa.SetJob(NPC.Jobs.Idle);
                                        opa.SetPosition(19, 43);
                                        opa.Animator.Play("Sitzen");
                                        opa.Animator.SetBool("Sitzen", true);
                                        opa.FaceDirection = Management.GameManager.DirectionExtended.North;
                                        opa.SetFacing();
                                    }
                                    Management.GameManager.GuiReference.CatInTree.SetActive(true);
                                    Management.GameManager.BattleManager.PlayerCharacter.SetFacing(Management.GameManager.DirectionExtended.East);
                                    Management.GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0);

                                    Management.GameManager.GuiReference.BattleUI.Hide();
                                    Management.GameManager.GuiReference.CinemaMode.SetActive(true);
                                    // The Tutorial flag, tutorial player status and Pause are set
                                    // as in sequence 0 step 0. Step 18 restores Playing, and
                                    // Delete clears the flag.
                                    Management.GameManager.FlowManager.Tutorial = true;
                                    Management.GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.tutorial;
                                    Management.GameManager.CurrentGameState = Management.GameManager.GameState.Pause;
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut1", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    break;
                                case 1:
                                    waitTimer = 999999;
                                    clickable = false;
                                    // The child NPC is created at 22,42 and given a path to 19,42
                                    // with Moving set. Update steps it each frame and advances
                                    // when it stops, which is why clicks are blocked here.
                                    child = new NPC("child", 22, 42, 0.8f, new List<Vector2>(), false, "Sarah", false, -99, 0);
                                    child.findPath(19, 42);
                                    child.Moving = true;
                                    Management.GameManager.MusicMono.PlaySound(Management.GameManager.MusicMono.CatMeow, false);
                                    // This line uses plain localized text rather than GetDialogue,
                                    // and the speaker name is localized too. The cat meow sound
                                    // plays alongside it.
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetLocalizedText("860"), Color.black, "cat", true, General.GoogleDocRetriever.GetLocalizedText("900"), false, 0, null);
                                    break;
                                case 2:
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut2", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "child", true, child.Name, false, child.ModelID, null);
                                    waitTimer = 999999;
                                    child.Animator.Play("Sprechen");
                                    clickable = true;
                                    break;
                                case 3:
                                    // Fade for 1.2 seconds with clicks blocked. opa's Sitzen flag
                                    // is cleared now so it is no longer seated when step 4 places
                                    // it.
                                    Management.GameManager.GuiReference.FadeInOut.SetActive(true);
                                    waitTimer = 1.2f;
                                    opa.Animator.SetBool("Sitzen", false);
                                    clickable = false;
                                    break;
                                case 4:
                                    waitTimer = 999999;
                                    clickable = true;
                                    // Layout after the fade: child at 26,42 facing East, player at
                                    // 27,42 facing East, and opa at 23,41 with a path to 26,43.
                                    // Update steps opa whenever opa.Moving is true.
                                    child.SetPosition(26, 42);
                                    child.FaceDirection = Management.GameManager.DirectionExtended.East;
                                    child.SetFacing();
                                    opa.CurrentJob = NPC.Jobs.Idle;
                                    opa.SetPosition(23, 41);
                                    opa.findPath(26, 43);
                                    Management.GameManager.BattleManager.PlayerCharacter.SetPosition(27, 42);
                                    Management.GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
                                    Management.GameManager.BattleManager.PlayerCharacter.SetFacing(Management.GameManager.DirectionExtended.East);
                                    child.Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut3", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "child", true, child.Name, false, child.ModelID, null);
                                    break;
                                case 5:
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut4", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    waitTimer = 999999;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    clickable = true;
                                    break;
                                case 6:
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut5", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.FlowManager.CurrentSaveGame.GainItemShowDirect("+ " + General.GoogleDocRetriever.GetLocalizedText("1030"));
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    break;
                                // Shows the battle UI with the inventory frame and the axe.
                                // Clicked refuses escape here and at step 8, so the player must
                                // click through both.
                                case 7:
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut5b", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.GuiReference.BattleUI.Show();
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.BattleUI.Inventar1Rahmen.SetActive(true);
                                    Management.GameManager.BattleManager.PlayerCharacter.Axe.SetActive(true);
                                    break;
                                case 8:
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut5c", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    waitTimer = 999999;
                                    clickable = true;
                                    // Plays Angriff and adds one Holz item through GainItem, then
                                    // shows a separate notice through GainItemShowDirect.
                                    Management.GameManager.BattleManager.PlayerCharacter.Animator.Play("Angriff");
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    Management.GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Holz), false);
                                    Management.GameManager.FlowManager.CurrentSaveGame.GainItemShowDirect("+ " + General.GoogleDocRetriever.GetLocalizedText("1070"));
                                    Management.GameManager.BattleManager.PlayerCharacter.Axe.SetActive(true);
                                    break;
                                case 9:
                                    // Timed two second step with clicks blocked. It adds an Apple
                                    // and another Holz, plays Angriff again, and hides the battle
                                    // UI and inventory frame that step 7 showed.
                                    waitTimer = 2;
                                    clickable = false;
                                    Management.GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Apple), false);
                                    Management.GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Holz), false);
                                    Management.GameManager.FlowManager.CurrentSaveGame.GainItemShowDirect("+ " + General.GoogleDocRetriever.GetLocalizedText("1070"));
                                    Management.GameManager.BattleManager.PlayerCharacter.Animator.Play("Angriff");
                                    Management.GameManager.BattleManager.PlayerCharacter.Axe.SetActive(true);

                                    Management.GameManager.GuiReference.BattleUI.Hide();
                                    Management.GameManager.GuiReference.BattleUI.Inventar1Rahmen.SetActive(false);
                                    break;
                                case 10:
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut6", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "child", true, child.Name, false, child.ModelID, null);
                                    // Clicks are blocked, the timer is long, and Update has no
                                    // case for step 10. Short of the timer expiring, only a call
                                    // to NextStep or Setup from elsewhere moves past the prompt
                                    // from Eingabe.Show.
                                    waitTimer = 999999;
                                    clickable = false;
                                    child.Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.CatInTree.SetActive(false);

                                    // The CatInTree object is hidden and a cat Animal is added at
                                    // 27,41. Its localPosition is then replaced with a fixed
                                    // vector and its model is turned toward the player; both
                                    // lookups take the first Cat in the Animals list.
                                    Management.GameManager.BattleManager.Animals.Add(new Animal("cat", 27, 41, 1.2f, new List<Vector2>(), true, "Sheela", -99));
                                    Management.GameManager.BattleManager.Animals.First(a => a.AnimalType == Animal.AnimalTypes.Cat).gameObject.transform.localPosition = new Vector3(52.9f, 0.066f, 82.98f);
                                    Management.GameManager.BattleManager.Animals.First(a => a.AnimalType == Animal.AnimalTypes.Cat).Model.transform.LookAt(Management.GameManager.BattleManager.PlayerCharacter.gameObject.transform);
                                    Management.GameManager.GuiReference.Eingabe.Show(0, General.GoogleDocRetriever.GetLocalizedText("940"));
                                    break;
                                case 11:
                                    // The axe is hidden again and opa is turned North. Steps 11
                                    // and 12 lie outside Update's East-facing range of 4 to 10, so
                                    // this facing holds.
                                    Management.GameManager.BattleManager.PlayerCharacter.Axe.SetActive(false);
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut7", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    opa.FaceDirection = Management.GameManager.DirectionExtended.North;
                                    opa.SetFacing();
                                    break;
                                case 12:
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut8", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    waitTimer = 999999;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    clickable = true;
                                    break;
                                case 13:
                                    // Update ends this step as soon as opa is not Moving; clicks
                                    // are blocked meanwhile.
                                    waitTimer = 999999;
                                    clickable = false;
                                    break;
                                case 14:
                                    // One second fade with clicks blocked before step 15 removes
                                    // the child.
                                    Management.GameManager.GuiReference.FadeInOut.SetActive(true);
                                    waitTimer = 1;
                                    clickable = false;
                                    break;
                                case 15:
                                    // After this call child is not read again: Update only uses it
                                    // at step 1, and steps 16 to 18 do not touch it.
                                    child.Delete();

                                    // For the last talk, opa stands at 20,37 facing South and the
                                    // player at 21,37 facing North, with the camera re-centred.
                                    opa.SetPosition(20, 37);
                                    opa.FaceDirection = Management.GameManager.DirectionExtended.South;
                                    opa.SetFacing();
                                    Management.GameManager.BattleManager.PlayerCharacter.SetPosition(21, 37);
                                    Management.GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
                                    Management.GameManager.BattleManager.PlayerCharacter.SetFacing(Management.GameManager.DirectionExtended.North);

                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut9", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    waitTimer = 999999;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    clickable = true;
                                    break;
                                case 16:
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut10", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    break;
                                case 17:
                                    waitTimer = 999999;
                                    clickable = true;
                                    Management.GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa).Animator.Play("Sprechen");
                                    Management.GameManager.GuiReference.Dialog.Show(General.GoogleDocRetriever.GetDialogue("ChildTut11", Management.GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", true, opa.Name, true, 0, null);
                                    break;
                                case 18:
                                    // Final step of sequence 2. It fades in, sets opa's job to
                                    // OpaZurBank at 18,41, resumes play, hides the dialogue and
                                    // records ChildTutorial on the save game.
                                    Management.GameManager.GuiReference.FadeIn.SetActive(true);

                                    opa.CurrentJob = NPC.Jobs.OpaZurBank;
                                    opa.SetPosition(18, 41);
                                    Management.GameManager.GuiReference.BattleUI.Show();
                                    Management.GameManager.CurrentGameState = Management.GameManager.GameState.Playing;
                                    Management.GameManager.GuiReference.Dialog.Hide();
                                    Management.GameManager.FlowManager.CurrentSaveGame.ChildTutorial = true;
                                    // VillagerControl and QuestSystem are set up here, at the end
                                    // of sequence 2. The BumbleCat message is shown between those
                                    // two calls.
                                    Management.GameManager.BattleManager.VillagerControl.Setup();
                                    Management.GameManager.GuiReference.BumbleCat.Show("jumping", General.GoogleDocRetriever.GetLocalizedText("370"), 10);
                                    Management.GameManager.BattleManager.QuestSystem.Setup();
                                    // Player stats are set to 100 and 100, and the save game's
                                    // feed and water are reset to FlowManager's TierFutterMax and
                                    // Bucket1Loads before UpdateInventory runs.
                                    Management.GameManager.BattleManager.PlayerCharacter.SetStats(100, 100);
                                    Management.GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter = Management.GameManager.FlowManager.TierFutterMax;
                                    Management.GameManager.FlowManager.CurrentSaveGame.RemainingWater = Management.GameManager.FlowManager.Bucket1Loads;
                                    Management.GameManager.BattleManager.PlayerCharacter.UpdateInventory();

                                    // Delete runs last, so the files it writes include every
                                    // change made above.
                                    Delete();
                                    break;
                            }
                            break;
                    }
                }

                /// <summary>
                /// Cleanup reached from the final step of each of the three sequences. It destroys
                /// owned objects, clears the Tutorial flag and writes the save game and map files.
                /// ID, Step, waitTimer and clickable keep their last values.
                /// </summary>
                public void Delete()
                {
                    foreach (GameObject g in ObjectList)
                    {
                        // Unity's Object.Destroy takes effect at the end of the current frame, so
                        // these objects still exist for the rest of this frame.
                        UnityEngine.Object.Destroy(g);
                    }
                    // Emptying the list keeps a later Delete from trying to destroy the same
                    // objects again.
                    ObjectList.Clear();
            
                    Management.GameManager.FlowManager.Tutorial = false;
                    // Both files are written after the calling step has set its completion flag
                    // and, for sequence 1, the house map.
                    Management.GameManager.FileManager.UpdateSavegameFile();
                    Management.GameManager.FileManager.UpdateSavegameFileMap();
                }
            }
        }
    }
}
