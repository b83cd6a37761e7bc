/*
 * Represents one non-player character on the grid map. The constructor picks a prefab by
 * identifier, registers the NPC in the shared board (Spielfeld) and light list, and attaches an
 * NPCMono that points back to it. Behaviour follows CurrentJob: while the NPC is not walking,
 * Update counts CurrentCooldown down and then sends the job's target cell to findPath, which
 * passes the route to SetPath. StartMoving tweens one cell at a time, and the tween's oncomplete
 * names OnNodeFinished, which moves to the next node or ends the walk through OnPathFinished; that
 * method applies the job's arrival effect and often reports to VillagerControl.JobDone. Interact
 * and IsClose cover the player's side: proximity, the talk action, sounds, animations and dialogue
 * by type.
 */
using Selnotor.Harvest.Extensions;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.Game
{
	/// <summary>
	/// Plain class, not a component; its scene presence is the instantiated gameObject, whose
	/// NPCMono gets a back-reference to this instance in the constructor.
	/// </summary>
	public class NPC
	{
		/// <summary>
		/// Chosen in the constructor from the identifier string; the constructor, CheckJob,
		/// Interact and several arrival rules branch on it.
		/// </summary>
		public enum NPCTypes
		{
			Lover,
			Villager,
			Angler,
			Opa,
			WagenMitPferd,
			Child,
			Event
		}

        /// <summary>
        /// Activity the NPC is pursuing. Update turns most values into a fixed target cell, and
        /// OnPathFinished decides what happens on arrival. inactive goes with a hidden object, and
        /// IsClose skips inactive NPCs except Event ones.
        /// </summary>
        public enum Jobs
        {
            Idle,
            Zeitung,
            OhneJob,
            Angeln,
            LeaveVillage,
            inactive,
            OpaNachHause,
            OpaZurBank,
            Shop,
            Friedhof,
            Steg,
            Spazieren
        }

		/// <summary>
		/// Root of the instantiated prefab; position, activation and tweening act on it, while
		/// facing rotates Model.
		/// </summary>
		public GameObject gameObject;

		/// <summary>
		/// Child named Model that SetFacing and LookAt rotate; for WagenMitPferd it is the root
		/// object itself, because that prefab skips the shared child lookup.
		/// </summary>
		public GameObject Model;

		/// <summary>
		/// Board column; world X is this times UnitsPerField. StartMoving updates it when a step
		/// begins, before the tween reaches the cell.
		/// </summary>
		public int GridPositionX;

		public int GridPositionY;

		/// <summary>
		/// Constructor key; the handled values are lover, angler, wagenMitPferd, opa, randomDude,
		/// child and event.
		/// </summary>
		public string Identifier;

		public NPCTypes NPCType;

		public Jobs CurrentJob;

		/// <summary>
		/// Seconds per one-cell tween, passed to iTween as its time, so a larger value walks
		/// slower.
		/// </summary>
		public float MovementSpeed;

		/// <summary>
		/// Only interactable NPCs claim board cells (constructor and StartMoving) and show the talk
		/// action in IsClose.
		/// </summary>
		public bool IsInteractable;

		public Animator Animator;

		/// <summary>
		/// Found under the left hand bone for every type except WagenMitPferd.
		/// </summary>
		public GameObject Taschenlampe;

		public GameObject Angel;

		/// <summary>
		/// Added to BattleManager.Lights in the constructor and removed again in Delete.
		/// </summary>
		public GameObject Light;

		/// <summary>
		/// Objects/Status child; the angler shows it while the fishing tutorial is not done.
		/// </summary>
		public GameObject Status;

		/// <summary>
		/// Only looked up for children; shown after a finished pig ride.
		/// </summary>
		public GameObject Coins;

		/// <summary>
		/// Sprite above a shop customer showing the wanted item; only looked up for randomDude
		/// villagers, and the Shop arrival logic writes to it.
		/// </summary>
		public SpriteRenderer kundenwunsch;

		/// <summary>
		/// Only looked up and activated for the lover.
		/// </summary>
		public GameObject Posttasche;

		/// <summary>
		/// Seconds until Update acts on the job again; zero or less triggers the job logic, and it
		/// is only decremented while not walking. Interact sets it to 99999 to hold the NPC in
		/// place.
		/// </summary>
		public float CurrentCooldown;

		/// <summary>
		/// Initial value copied into NextCheck by the constructor.
		/// </summary>
		private float checksEvery = 0.2f;

		/// <summary>
		/// Only its Count is used here, to wrap PathNode in OnPathFinished; the cells actually
		/// walked are in CurrentPath.
		/// </summary>
		public List<Vector2> Path;

		/// <summary>
		/// Advanced after every walk and wrapped to 0 at Path.Count; with three entries it goes 1,
		/// 2, 0, 1.
		/// </summary>
		public int PathNode;

		/// <summary>
		/// Applied to Model by SetFacing; AutoFacing sets it before each step and some arrivals set
		/// it explicitly.
		/// </summary>
		public GameManager.DirectionExtended FaceDirection;

		/// <summary>
		/// Index into CurrentPath of the cell being walked to; SetPath resets it and OnNodeFinished
		/// advances it.
		/// </summary>
		public int CurrentPathNode;

		/// <summary>
		/// True from a successful StartMoving until OnPathFinished; while set, Update returns at
		/// once, so the cooldown does not run during a walk.
		/// </summary>
		public bool Moving;

		public string Name;

		public int ModelID;

		/// <summary>
		/// Selects the male or female prefab arrays and the male or female sound sets.
		/// </summary>
		public bool Male;

        /// <summary>
        /// Set once a shop customer stands on a cell it owns at the counter; from then on Update's
        /// Shop case tries to buy instead of walking.
        /// </summary>
        public bool shopReady;
        /// <summary>
        /// Drawn in OnPathFinished from a weighted list of the goods the save has enabled for sale.
        /// </summary>
        public Item.ItemTypes buyItem;
        /// <summary>
        /// Patience in seconds: set to 90 and cut by 3 on every 3-second check, so with no stock
        /// the 31st check reaches -3 and the customer leaves unhappy.
        /// </summary>
        private float shopWarteZeit;

        /// <summary>
        /// Cells to walk, stepped through from index 0 upward; replaced as a whole by SetPath.
        /// </summary>
        public List<Vector2> CurrentPath = new List<Vector2>();

		/// <summary>
		/// Builds the NPC and its scene object. A modelID of -99 means pick one at random; a saved
		/// ID is used as given. After the type switch, every type except WagenMitPferd looks up
		/// AudioSource, Model, light, hand props and Status by fixed child names, so prefabs must
		/// keep those paths. NPCMono is attached, the object is placed from the grid and facing is
		/// applied before Animator is fetched last, so nothing earlier in the constructor may play
		/// animations.
		/// </summary>
		public NPC(string identifier, int gridX, int gridY, float movementSpeed, List<Vector2> path, bool isInteractable, string name, bool male, int modelID, int relationValue)
		{
			Name = name;
			Path = path;
			Male = male;
			Identifier = identifier;
            GridPositionX = gridX;
            GridPositionY = gridY;
            MovementSpeed = movementSpeed;
            NextCheck = checksEvery;
			ModelID = modelID;
			RelationValue = relationValue;
			talkedTo = false;

            IsInteractable = isInteractable;
            // The first NPC on a cell keeps it; a second one there is not registered, and
            // SetPosition, StartMoving and Delete only clear a cell this NPC owns.
            if (IsInteractable && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC == null)
            {
                GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC = this;
            }
			// Each branch sets type, starting job and prefab; only identifiers listed here produce
			// a gameObject.
			switch (identifier)
			{
			case "lover":
				NPCType = NPCTypes.Lover;
				CurrentJob = Jobs.LeaveVillage;
				// The lover starts with LeaveVillage and is also kept in BattleManager.Postboten.
				GameManager.BattleManager.Postboten.Add(this);
				if (male)
				{
					if (ModelID == -99)
					{
						// GetRandomModelID already redraws the player's own model for the same
						// sex; this swap is a second guard that turns a match of 0 into 1 and any
						// other match into 0.
						ModelID = GetRandomModelID(true);
						if (GameManager.FlowManager.CurrentSaveGame.Male && GameManager.FlowManager.CurrentSaveGame.ModelID == ModelID)
						{
							if (ModelID == 0)
							{
								ModelID = 1;
							}
							else
							{
								ModelID = 0;
							}
						}
					}
					// The true argument keeps world position when parenting; the local position is
					// set again at the end of the constructor anyway.
					gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.MaleCharacters[ModelID], GameManager.GuiReference.CharactersParent, true);
				}
				else
				{
					if (ModelID == -99)
					{
						ModelID = GetRandomModelID(false);
						if (GameManager.FlowManager.CurrentSaveGame.Male == false && GameManager.FlowManager.CurrentSaveGame.ModelID == ModelID)
						{
							// Female counterpart of the guard above: a match of 3 becomes 0, any
							// other match becomes 3.
							if (ModelID == 3)
							{
								ModelID = 0;
							}
							else
							{
								ModelID = 3;
							}
						}
					}
					gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.FemaleCharacters[ModelID], GameManager.GuiReference.CharactersParent, true);
				}
				break;
			case "angler":
				NPCType = NPCTypes.Angler;
				CurrentJob = Jobs.Idle;
				gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.Angler, GameManager.GuiReference.CharactersParent, true);
				Status = gameObject.GetChildByName("Objects").gameObject.GetChildByName("Status").gameObject;
				// The status marker stays visible until the save records the fishing tutorial as
				// done.
				if (!GameManager.FlowManager.CurrentSaveGame.FishingTutorial)
				{
					Status.SetActive(true);
				}
				break;
            // The cart prefab has no Model child or rig, so the shared setup below is skipped and
            // its AudioSource, Light and Status stay unset.
            case "wagenMitPferd":
                NPCType = NPCTypes.WagenMitPferd;
                CurrentJob = Jobs.Idle;
                gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.WagenMitPferd, GameManager.GuiReference.CharactersParent, true);
				Model = gameObject;
				break;
			case "opa":
				NPCType = NPCTypes.Opa;
				CurrentJob = Jobs.Idle;
				gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.Opa, GameManager.GuiReference.CharactersParent, true);
				break;
			case "randomDude":
				NPCType = NPCTypes.Villager;
				CurrentJob = Jobs.Idle;
				if (male)
				{
					if (ModelID == -99)
					{
						// The random pick avoids the player's model and the model of an existing
						// lover of the same sex.
						ModelID = GetRandomModelID(true);
					}
					gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.MaleCharacters[ModelID], GameManager.GuiReference.CharactersParent, true);
				}
				else
				{
					if (ModelID == -99)
					{
						ModelID = GetRandomModelID(false);
					}
					gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.FemaleCharacters[ModelID], GameManager.GuiReference.CharactersParent, true);
				}
				// Only this villager branch looks up the shop sprite that the Shop job needs.
				kundenwunsch = gameObject.GetChildByName("Objects").gameObject.GetChildByName("Shop").gameObject.GetComponent<SpriteRenderer>();
				break;
			case "child":
				NPCType = NPCTypes.Child;
				CurrentJob = Jobs.OhneJob;
				if (male)
				{
					if (ModelID == -99)
					{
						// Integer Random.Range excludes the upper bound, so the index runs from 0
						// to Length - 1; children do not avoid the player's or the lover's model.
						ModelID = UnityEngine.Random.Range(0, GameManager.PrefabManager.MaleChilds.Length);
					}
					gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.MaleChilds[ModelID], GameManager.GuiReference.CharactersParent, true);
				}
				else
				{
					if (ModelID == -99)
					{
						ModelID = UnityEngine.Random.Range(0, GameManager.PrefabManager.FemaleChilds.Length);
					}
					gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.FemaleChilds[ModelID], GameManager.GuiReference.CharactersParent, true);
				}
				Coins = gameObject.GetChildByName("Objects").gameObject.GetChildByName("Coins").gameObject;
				break;
			case "event":
				// The job is set to inactive directly rather than through SetJob, so the object
				// stays visible; IsClose lets Event NPCs through despite this state.
				CurrentJob = Jobs.inactive;
				NPCType = NPCTypes.Event;
				if (male)
				{
					if (ModelID == -99)
					{
						ModelID = UnityEngine.Random.Range(0, GameManager.PrefabManager.MaleCharacters.Length);
					}
					gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.MaleCharacters[ModelID], GameManager.GuiReference.CharactersParent, true);
				}
				else
				{
					if (ModelID == -99)
					{
						ModelID = UnityEngine.Random.Range(0, GameManager.PrefabManager.FemaleCharacters.Length);
					}
					gameObject = UnityEngine.Object.Instantiate(GameManager.PrefabManager.FemaleCharacters[ModelID], GameManager.GuiReference.CharactersParent, true);
				}
				break;
			}
            // Shared lookups for all rigged characters; the WagenMitPferd branch has already set
            // Model.
            if (NPCType != NPCTypes.WagenMitPferd)
            {
                AudioSource = this.gameObject.GetComponent<AudioSource>();
                Model = gameObject.GetChildByName("Model").gameObject;
                Light = Model.GetChildByName("basic_rig").gameObject.GetChildByName("light").gameObject;
                GameManager.BattleManager.Lights.Add(Light);
                // Fixed bone chain down to the left hand; renaming any bone in the prefab breaks
                // this lookup.
                Taschenlampe = Model.GetChildByName("basic_rig").gameObject.GetChildByName("basic_rig Pelvis").gameObject.GetChildByName("basic_rig Spine").gameObject.GetChildByName("basic_rig Spine1").gameObject.GetChildByName("basic_rig L Clavicle").gameObject.GetChildByName("basic_rig L UpperArm").gameObject.GetChildByName("basic_rig L Forearm").gameObject.GetChildByName("basic_rig L Hand").gameObject.GetChildByName("Taschenlampe").gameObject;
                Angel = Model.GetChildByName("basic_rig").gameObject.GetChildByName("basic_rig Pelvis").gameObject.GetChildByName("basic_rig Spine").gameObject.GetChildByName("basic_rig Spine1").gameObject.GetChildByName("basic_rig L Clavicle").gameObject.GetChildByName("basic_rig L UpperArm").gameObject.GetChildByName("basic_rig L Forearm").gameObject.GetChildByName("basic_rig L Hand").gameObject.GetChildByName("Angel").gameObject;
                Status = gameObject.GetChildByName("Objects").gameObject.GetChildByName("Status").gameObject;
                if (NPCType == NPCTypes.Lover)
                {
                    Posttasche = Model.GetChildByName("basic_rig").gameObject.GetChildByName("basic_rig Pelvis").gameObject.GetChildByName("basic_rig Spine").gameObject.GetChildByName("basic_rig Spine1").gameObject.GetChildByName("Posttasche").gameObject;
                    Posttasche.SetActive(true);
                }
            }
            // NPCMono is the component on the scene object and gets this instance as CurrentNPC.
            gameObject.AddComponent<NPCMono>();
			gameObject.GetComponent<NPCMono>().CurrentNPC = this;
            // Fixed height 0.056; X and Z are grid times UnitsPerField, so with UnitsPerField 2
            // cell (19, 38) lands at (38, 0.056, 76).
            gameObject.transform.localPosition = new Vector3(GridPositionX * GameManager.BattleManager.UnitsPerField, 0.056f, GridPositionY * GameManager.BattleManager.UnitsPerField);
            SetFacing();
            Animator = gameObject.GetComponent<Animator>();
		}

		/// <summary>
		/// Only Opa reacts. By day it always sets OpaZurBank, which also shows an inactive Opa
		/// again and restarts the walk even if he is already Idle. At night it sets OpaNachHause
		/// unless he is already inactive, so an Opa who is home stays hidden.
		/// </summary>
		public void CheckJob()
		{
			switch (NPCType)
			{
			case NPCTypes.Opa:
				if (GameManager.BattleManager.DayNightCycle.isDay)
				{
					SetJob(Jobs.OpaZurBank);
				}
				else
				{
					if (CurrentJob == Jobs.inactive)
					{
						break;
					}
					SetJob(Jobs.OpaNachHause);
				}
				break;
			}
		}

		/// <summary>
		/// Draws a model index for the given sex and redraws recursively while it equals the
		/// player's model (same sex only) or the model of the first lover of that sex found in
		/// BattleManager.NPCs. At least one index must match neither, otherwise the redrawing does
		/// not end.
		/// </summary>
		public int GetRandomModelID(bool male)
		{
			int modelId;
			if (male)
			{
				modelId = UnityEngine.Random.Range(0, GameManager.PrefabManager.MaleCharacters.Length);
			}
			else
			{
				modelId = UnityEngine.Random.Range(0, GameManager.PrefabManager.FemaleCharacters.Length);
			}
			if ((GameManager.FlowManager.CurrentSaveGame.Male && male) || (!GameManager.FlowManager.CurrentSaveGame.Male && !male))
			{
				if (modelId == GameManager.FlowManager.CurrentSaveGame.ModelID)
				{
					return GetRandomModelID(male);
				}
			}
			// Only lovers present in BattleManager.NPCs are considered; the First call is reached
			// only after Any has found one.
			if (male && GameManager.BattleManager.NPCs.Any((NPC n) => n.NPCType == NPCTypes.Lover && n.Male))
			{
				if (modelId == GameManager.BattleManager.NPCs.First((NPC n) => n.NPCType == NPCTypes.Lover && n.Male).ModelID)
				{
					return GetRandomModelID(male);
				}
			}
			else if (!male && GameManager.BattleManager.NPCs.Any((NPC n) => n.NPCType == NPCTypes.Lover && !n.Male))
			{
				if (modelId == GameManager.BattleManager.NPCs.First((NPC n) => n.NPCType == NPCTypes.Lover && !n.Male).ModelID)
				{
					return GetRandomModelID(male);
				}
			}
			else
			{
				// No lover of the requested sex is listed yet; the draw is kept after logging.
				Debug.Log("lover noch nicht geladen!");
			}
			return modelId;
		}

		/// <summary>
		/// Leaving inactive shows the object again and re-adds a villager to BattleManager.NPCs;
		/// entering inactive does the reverse and resets talkedTo, so the next conversation can
		/// raise RelationValue again.
		/// </summary>
		public void SetJob(Jobs newJob)
		{
			if (CurrentJob == Jobs.inactive)
			{
				if (NPCType == NPCTypes.Villager)
				{
					GameManager.BattleManager.NPCs.Add(this);
				}
				gameObject.SetActive(true);
			}
			CurrentJob = newJob;
			if (CurrentJob == Jobs.inactive)
			{
				if (NPCType == NPCTypes.Villager)
				{
					GameManager.BattleManager.NPCs.Remove(this);
				}
				gameObject.SetActive(false);
				talkedTo = false;
			}
		}

		/// <summary>
		/// Job tick. It returns while walking. When the cooldown has run out, walking jobs call
		/// findPath with a fixed or chosen cell; a found path starts moving at once, and
		/// OnPathFinished resets the cooldown on arrival. Otherwise the cooldown counts down by the
		/// frame time.
		/// </summary>
		public void Update()
		{
			if (Moving)
			{
				return;
			}
			if (CurrentCooldown <= 0f)
			{
				switch (CurrentJob)
				{
				case Jobs.Idle:
					// Idle does nothing but wait another 10 seconds.
					CurrentCooldown = 10f;
					break;
                case Jobs.Zeitung:
                    // Each of these jobs walks to its own fixed board cell; arrival effects are in
                    // OnPathFinished.
                    findPath(18, 42);
                    break;
                case Jobs.LeaveVillage:
					findPath(45, 39);
					break;
				case Jobs.OpaZurBank:
					findPath(19, 43);
					break;
				case Jobs.OpaNachHause:
					findPath(35, 36);
					break;
				case Jobs.Friedhof:
					findPath(42, 32);
					break;
				case Jobs.Shop:
					// Not yet at the counter: walk to the queue cell (19, 38) again.
					if (!shopReady)
					{
						findPath(19, 38);
						break;
					}
					// Buying is tried every 3 seconds and each try costs 3 seconds of patience.
					CurrentCooldown = 3f;
					shopWarteZeit -= 3f;
					// For each item: if the save no longer sells it, the visit ends as
					// unsuccessful; if it is in stock, one unit is taken from the save's stock,
					// JobDone reports a sale and the method returns before the patience check.
					// With sales on but stock at 0, nothing happens and patience keeps draining.
					switch (buyItem)
					{
					case Item.ItemTypes.Apple:
						if (!GameManager.FlowManager.CurrentSaveGame.SellApples)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.ApplesLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.ApplesLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Beet:
						if (!GameManager.FlowManager.CurrentSaveGame.SellBeet)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.BeetLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.BeetLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Egg:
						if (!GameManager.FlowManager.CurrentSaveGame.SellEggs)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.EggsLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.EggsLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Fish:
						if (!GameManager.FlowManager.CurrentSaveGame.SellFish)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.FishLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.FishLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Holz:
						if (!GameManager.FlowManager.CurrentSaveGame.SellWood)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.WoodLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.WoodLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Holzscheit:
						if (!GameManager.FlowManager.CurrentSaveGame.SellLogs)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.LogsLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.LogsLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Karotten:
						if (!GameManager.FlowManager.CurrentSaveGame.SellCarrots)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.CarrotsLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.CarrotsLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Kohl:
						if (!GameManager.FlowManager.CurrentSaveGame.SellCabagge)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.CabaggeLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.CabaggeLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Kuerbis:
						if (!GameManager.FlowManager.CurrentSaveGame.SellPumpkins)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.PumpkinsLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.PumpkinsLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Milk:
						if (!GameManager.FlowManager.CurrentSaveGame.SellMilk)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.MilkLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.MilkLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Pralinen:
						if (!GameManager.FlowManager.CurrentSaveGame.SellPralines)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.PralinesLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.PralinesLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					case Item.ItemTypes.Tomate:
						if (!GameManager.FlowManager.CurrentSaveGame.SellTomato)
						{
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.TomatoLager > 0)
						{
							GameManager.FlowManager.CurrentSaveGame.TomatoLager--;
							GameManager.BattleManager.VillagerControl.JobDone(Jobs.Shop, this, true);
							return;
						}
						break;
					}
					// Patience used up: the visit fails with an angry sound and a sad animation;
					// Range(0, 10) > 5 is true for 6 to 9, so Traurig2 plays 4 times in 10.
					if (shopWarteZeit < 0f)
					{
						GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
						if (Male)
						{
							PlayRandomSound(GameManager.MusicMono.MadMale);
						}
						else
						{
							PlayRandomSound(GameManager.MusicMono.MadFemale);
						}
						if (UnityEngine.Random.Range(0, 10) > 5)
						{
							Animator.Play("Traurig2");
						}
						else
						{
							Animator.Play("Traurig");
						}
						CurrentCooldown = 0.5f;
					}
					break;
				case Jobs.Steg:
					// A failed findPath has already made the NPC inactive; SetJob(LeaveVillage)
					// then shows it again and, for villagers, re-adds it to BattleManager.NPCs.
					if (!findPath(26, 16))
					{
						SetJob(Jobs.LeaveVillage);
						GameManager.BattleManager.VillagerControl.steg = 99;
					}
					break;
				case Jobs.Spazieren:
					{
						// Picks any spawn position as the walk target; SpawnPositions must not be
						// empty, since Range(0, 0) gives index 0.
						Vector2 randomSpawnPositions = GameManager.BattleManager.VillagerControl.SpawnPositions[UnityEngine.Random.Range(0, GameManager.BattleManager.VillagerControl.SpawnPositions.Count)];
						findPath(Convert.ToInt32(randomSpawnPositions.x), Convert.ToInt32(randomSpawnPositions.y));
						break;
					}
				case Jobs.OhneJob:
					// Without a pig the NPC heads for the exit cell; a child with a pig walks to
					// the pig, and an unreachable pig is released (trigger Idle, 5 s cooldown)
					// before the child leaves.
					if (Pig == null)
					{
						findPath(45, 39);
					}
					else if (NPCType == NPCTypes.Child && !findPath(Pig.GridPositionX, Pig.GridPositionY))
					{
						SetJob(Jobs.LeaveVillage);
						Pig.Child = null;
						Pig.Animator.SetTrigger("Idle");
						Pig.CurrentCooldown = 5f;
						Pig = null;
					}
					break;
				}
			}
			else
			{
				// Cooldown runs down by frame time only between walks.
				CurrentCooldown -= Time.deltaTime;
			}
		}

		/// <summary>
		/// Moves the camera above the NPC at the camera's current height and tilts it 60 degrees
		/// down, pulling back on Z by r = 3.3 * (height - 1) / 5; a height of 6 gives r = 3.3.
		/// </summary>
		public void CenterCameraOnObject()
		{
			float r = (3.3f * ((GameManager.GuiReference.MainCamera.transform.localPosition.y - 1f) / 5f));
			GameManager.GuiReference.MainCamera.transform.position = new Vector3(gameObject.transform.position.x, GameManager.GuiReference.MainCamera.transform.localPosition.y, gameObject.transform.position.z - r);
			GameManager.GuiReference.MainCamera.transform.rotation = Quaternion.Euler(new Vector3(60f, 0f, 0f));
		}

		/// <summary>
		/// Manhattan distance of at most 1: the same cell or a direct neighbour; a diagonal
		/// neighbour gives 1 + 1 = 2 and returns false.
		/// </summary>
		public bool IsCloseToPlayer()
		{
			int num = GridPositionX - GameManager.FlowManager.CurrentSaveGame.GridPositionX;
			int num2 = GridPositionY - GameManager.FlowManager.CurrentSaveGame.GridPositionY;
			if (num < 0)
			{
				num *= -1;
			}
			if (num2 < 0)
			{
				num2 *= -1;
			}
			if (num + num2 > 1)
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// Manhattan distance of at most 5 with no check for obstacles; an offset of 3 and 2 gives
        /// 5 and returns true, while 3 and 3 returns false.
        /// </summary>
        public bool IsPlayerInSight()
        {
            int num = GameManager.FlowManager.CurrentSaveGame.GridPositionX - GridPositionX;
            int num2 = GameManager.FlowManager.CurrentSaveGame.GridPositionY - GridPositionY;
            if (num < 0)
            {
                num *= -1;
            }
            if (num2 < 0)
            {
                num2 *= -1;
            }
            if (num + num2 <= 5)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks Pathfinding for a route from the current cell to (_x, _y); the target is passed
        /// first. OhneJob and Angeln use findPathNPCs, every other job findPathNPCsOnlyRoads. A
        /// found path starts walking at once through SetPath. When the road search fails, Spazieren
        /// villagers are parked at (41, 43) and hidden, other Spazieren NPCs are deleted, and any
        /// other job goes inactive. The result tells whether a path was found.
        /// </summary>
        public bool findPath(int _x, int _y)
		{
			List<Vector2> list;
			if (CurrentJob == Jobs.OhneJob || CurrentJob == Jobs.Angeln)
			{
				if (GameManager.Pathfinding.findPathNPCs(_x, _y, GridPositionX, GridPositionY, out list, null))
				{
					SetPath(list);
					return true;
				}
                if(NPCType != NPCTypes.Child)
                {
                    // Children leave this log out.
                    Debug.Log("path not found (" + CurrentJob + "): " + GridPositionX + "," + GridPositionY);
                }				
				return false;
			}
			if (GameManager.Pathfinding.findPathNPCsOnlyRoads(_x, _y, GridPositionX, GridPositionY, out list, null))
			{
				SetPath(list);
				return true;
			}
			Debug.Log("path not found: " + CurrentJob);
			if (CurrentJob == Jobs.Spazieren)
			{
				if (NPCType == NPCTypes.Villager)
				{
					// Sets the grid fields only; the scene object is not moved here.
					GridPositionX = 41;
					GridPositionY = 43;
					SetJob(Jobs.inactive);
					GameManager.BattleManager.NPCs.Remove(this);
				}
				else
				{
					Delete();
				}
			}
			else
			{
				SetJob(Jobs.inactive);
			}
			return false;
		}

		/// <summary>
		/// Replaces the route and starts from its first node. The result of StartMoving is ignored:
		/// if the first cell is blocked, Moving stays false and, with the cooldown still at or
		/// below zero, the next Update searches again.
		/// </summary>
		public void SetPath(List<Vector2> currentPath)
		{
			CurrentPath = currentPath;
			CurrentPathNode = 0;
			StartMoving();
		}

		/// <summary>
		/// Inactive NPCs are skipped except Event ones. For interactable NPCs, the talk icon goes
		/// into action slot 1 on the main map and slot 2 elsewhere, this NPC becomes the player's
		/// CurrentTargetNPC, and its Name is shown.
		/// </summary>
		public void IsClose()
		{
			if (CurrentJob == Jobs.inactive && NPCType != NPCTypes.Event)
			{
				return;
			}
			if (IsInteractable)
			{
                if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
                {
                    GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.RedenAction);
                    GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(true);
                }
                else
                {
                    GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.RedenAction);
                    GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
                }
                
                GameManager.BattleManager.PlayerCharacter.CurrentTargetNPC = this;
                GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(true);
                GameManager.GuiReference.BattleUI.ObjektNameLabel.text = Name;
			}
		}

		/// <summary>
		/// Teleports the NPC: its old cell is released only if this NPC owns it, and the new cell
		/// is claimed without checking IsInteractable or whether another NPC holds it.
		/// </summary>
		public void SetPosition(int x, int y)
		{
			if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC == this)
			{
				GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC = null;
			}
			GridPositionX = x;
			GridPositionY = y;
			GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC = this;
			gameObject.transform.localPosition = new Vector3(GridPositionX * GameManager.BattleManager.UnitsPerField, 0.056f, GridPositionY * GameManager.BattleManager.UnitsPerField);
		}

		/// <summary>
		/// Only works when the player is adjacent. A walk ends at the next node, and the
		/// 99999-second cooldown holds the job loop; in this file only a walk that reaches its last
		/// node sets the cooldown back to 0.
		/// </summary>
		public void Interact(bool leftclick)
		{
			if (!IsCloseToPlayer())
			{
				return;
			}
			if (Moving)
			{
				stopOnNextNode = true;
			}
			CurrentCooldown = 99999f;
			if (Male)
			{
				PlayRandomSound(GameManager.MusicMono.TalkingMale);
			}
			else
			{
				PlayRandomSound(GameManager.MusicMono.TalkingFemale);
			}
			// Range(0, 10) > 7 is true only for 8 and 9, so the wave plays 2 times in 10.
			if (UnityEngine.Random.Range(0, 10) > 7)
			{
				Animator.Play("Winken");
			}
			else
			{
				Animator.Play("Sprechen");
			}
			switch (NPCType)
			{
			case NPCTypes.Angler:
				// Before the fishing tutorial, talking starts it and returns before the NPC turns;
				// afterwards the line depends on the weather, and weather types not listed show no
				// dialogue.
				if (GameManager.FlowManager.CurrentSaveGame.FishingTutorial)
				{
					switch (GameManager.FlowManager.CurrentSaveGame.CurrentWeather)
					{
					case WeatherSystem.WeatherTypes.Sunny:
						GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("AnglerSunny", GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "angler", false, Name, true, 0, null);
						break;
					case WeatherSystem.WeatherTypes.Rain:
						GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("AnglerRainy", GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "angler", false, Name, true, 0, null);
						break;
					case WeatherSystem.WeatherTypes.Thunder:
						GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("AnglerThunder", GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "angler", false, Name, true, 0, null);
						break;
					}
				}
				else
				{
					GameManager.TutorialManager.Setup(0, 0);
					return;
				}
				break;
			case NPCTypes.Child:
				GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("Child", GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "child", false, Name, Male, ModelID, null);
				break;
			case NPCTypes.Lover:
				// After the introduction flag is set a fixed greeting is shown; before that, the
				// introduction line is joined with the lover name stored in the save for that sex.
				// This method does not set the flag.
				if (GameManager.FlowManager.CurrentSaveGame.LoveInterestIntroduction)
				{
					GameManager.GuiReference.Dialog.Show("Hello!", Color.black, "lover", false, Name, Male, ModelID, null);
				}
				else
				{
					GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("LoveInterestIntroduction", GameManager.FlowManager.CurrentSaveGame.Male) + " " + (Male ? GameManager.FlowManager.CurrentSaveGame.LoveInterestMaleName : GameManager.FlowManager.CurrentSaveGame.LoveInterestFemaleName) + ".", Color.black, "lover", false, (Male ? GameManager.FlowManager.CurrentSaveGame.LoveInterestMaleName : GameManager.FlowManager.CurrentSaveGame.LoveInterestFemaleName), Male, 0, null);
				}
				break;
			case NPCTypes.Villager:
				// The first talk since the villager last became inactive adds 1 to RelationValue.
				// Tiers: above 25 friendly, -4 to 25 neutral, -14 to -5 ignorant, -15 or less
				// rude; for example 26 is friendly and 25 is neutral.
				if (!talkedTo)
				{
					talkedTo = true;
					RelationValue++;
				}
				if (RelationValue > 25)
				{
					GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue(GameManager.BattleManager.VillagerTextIDsFriendly[UnityEngine.Random.Range(0, GameManager.BattleManager.VillagerTextIDsFriendly.Count)], GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", false, Name, Male, ModelID, null);
				}
				else if (RelationValue > -5)
				{
					GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue(GameManager.BattleManager.VillagerTextIDsNeutral[UnityEngine.Random.Range(0, GameManager.BattleManager.VillagerTextIDsNeutral.Count)], GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", false, Name, Male, ModelID, null);
				}
				else if (RelationValue > -15)
				{
					GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue(GameManager.BattleManager.VillagerTextIDsIgnorant[UnityEngine.Random.Range(0, GameManager.BattleManager.VillagerTextIDsIgnorant.Count)], GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", false, Name, Male, ModelID, null);
				}
				else
				{
					GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue(GameManager.BattleManager.VillagerTextIDsRude[UnityEngine.Random.Range(0, GameManager.BattleManager.VillagerTextIDsRude.Count)], GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", false, Name, Male, ModelID, null);
				}
				break;
			case NPCTypes.Event:
				// The one named event pays 300 gold once, sets an achievement and records a save
				// flag; later talks return early, before the NPC turns.
				switch (Name)
				{
				case "Lars":
					if (GameManager.FlowManager.CurrentSaveGame.LarsSavedForest)
					{
						return;
					}
					GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("LarsEvent", GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "npc", false, Name, Male, ModelID, null);
					GameManager.BattleManager.PlayerCharacter.GainGold(300);
					GameManager.SteamController.SetAchievement("savedLars");
					GameManager.FlowManager.CurrentSaveGame.LarsSavedForest = true;
					break;
				}
				break;
			case NPCTypes.Opa:
				// With no quest list or fewer than 3 quests, Opa hands out new tasks through
				// QuestSystem.Setup; otherwise he gives a weather line.
				if (GameManager.FlowManager.CurrentSaveGame.Quests == null || GameManager.FlowManager.CurrentSaveGame.Quests.Count < 3)
				{
					GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("NewTasks", GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", false, Name, Male, ModelID, null);
					GameManager.BattleManager.QuestSystem.Setup();
				}
				else
				{
					switch (GameManager.FlowManager.CurrentSaveGame.CurrentWeather)
					{
					case WeatherSystem.WeatherTypes.Rain:
						GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("NoNewTasksRainy", GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", false, Name, Male, ModelID, null);
						break;
					case WeatherSystem.WeatherTypes.Sunny:
						GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("NoNewTasksSunny", GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", false, Name, Male, ModelID, null);
						break;
					case WeatherSystem.WeatherTypes.Thunder:
						GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetDialogue("NoNewTasksThunder", GameManager.FlowManager.CurrentSaveGame.Male), Color.black, "opa", false, Name, Male, ModelID, null);
						break;
					}
				}
				break;
			}
			// Turns the model toward the player only when standing; a sitting Opa (Idle after
			// OpaZurBank) keeps facing north.
			if (!Moving)
			{
				if (NPCType != NPCTypes.Opa || CurrentJob != Jobs.Idle)
				{
					Model.transform.LookAt(GameManager.BattleManager.PlayerCharacter.gameObject.transform);
				}
			}
		}

		/// <summary>
		/// Uses the NPC's own AudioSource at the current sound volume; WagenMitPferd never looks up
		/// an AudioSource.
		/// </summary>
		public void PlaySound(AudioClip clip)
		{
			AudioSource.clip = clip;
			AudioSource.volume = GameManager.MusicMono.VolumeSound;
			AudioSource.Play();
		}

		/// <summary>
		/// Picks one clip at random; the array must not be empty.
		/// </summary>
		public void PlayRandomSound(AudioClip[] clip)
		{
			AudioSource.clip = clip[UnityEngine.Random.Range(0, clip.Length)];
			AudioSource.volume = GameManager.MusicMono.VolumeSound;
			AudioSource.Play();
		}

		/// <summary>
		/// Plays from a temporary object at the NPC's position that is destroyed after the clip's
		/// length; the local variable hides the field, hence this.gameObject.
		/// </summary>
		public void PlaySoundAtPoint(AudioClip clip)
		{
			GameObject gameObject = new GameObject();
			gameObject.transform.position = this.gameObject.transform.position;
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.clip = clip;
			audioSource.volume = GameManager.MusicMono.VolumeSound;
			audioSource.Play();
			UnityEngine.Object.Destroy(gameObject, clip.length);
		}

		/// <summary>
		/// Starts the tween to CurrentPath[CurrentPathNode], or returns false without moving if
		/// MovementBlockedEnemies is not zero there. Grid position and board ownership jump to the
		/// target cell before the tween runs, so they lead the visible model by one step; the new
		/// cell is claimed only if interactable and free.
		/// </summary>
		public bool StartMoving()
		{
			if (GameManager.BattleManager.Spielfeld[Convert.ToInt32(CurrentPath[CurrentPathNode].x), Convert.ToInt32(CurrentPath[CurrentPathNode].y)].MovementBlockedEnemies != 0)
			{
				return false;
			}
			Moving = true;
			AutoFacing(CurrentPath[CurrentPathNode]);
			Animator.SetFloat("Forward", 0.5f);
			Vector3 position = new Vector3(CurrentPath[CurrentPathNode].x * GameManager.BattleManager.UnitsPerField, gameObject.transform.position.y, CurrentPath[CurrentPathNode].y * GameManager.BattleManager.UnitsPerField);
            if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC == this)
			{
                GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC = null;
			}
			GridPositionX = Convert.ToInt32(CurrentPath[CurrentPathNode].x);
			GridPositionY = Convert.ToInt32(CurrentPath[CurrentPathNode].y);
			if (IsInteractable && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC == null)
			{
                GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC = this;
			}
			// Linear tween lasting MovementSpeed seconds; its oncomplete names OnNodeFinished,
			// which carries the walk on.
			iTween.MoveTo(gameObject, iTween.Hash("position", position, "time", MovementSpeed, "oncomplete", "OnNodeFinished", "easetype", iTween.EaseType.linear));
			return true;
		}

		/// <summary>
		/// Chooses one of four directions. Same-row moves give East or West; same-column moves give
		/// North for a smaller y and South for a larger one; diagonal moves use y only. Moving from
		/// (5, 5) to (6, 4) faces North, and a target equal to the current cell matches the first
		/// test and faces East.
		/// </summary>
		public void AutoFacing(Vector2 targetField)
		{
			if (targetField.x >= (float)GridPositionX && targetField.y == (float)GridPositionY)
			{
				FaceDirection = GameManager.DirectionExtended.East;
			}
			else if (targetField.x <= (float)GridPositionX && targetField.y == (float)GridPositionY)
			{
				FaceDirection = GameManager.DirectionExtended.West;
			}
			else if (targetField.x == (float)GridPositionX && targetField.y <= (float)GridPositionY)
			{
				FaceDirection = GameManager.DirectionExtended.North;
			}
			else if (targetField.x == (float)GridPositionX && targetField.y >= (float)GridPositionY)
			{
				FaceDirection = GameManager.DirectionExtended.South;
			}
			else if (targetField.y <= (float)GridPositionY)
			{
				FaceDirection = GameManager.DirectionExtended.North;
			}
			else if (targetField.y >= (float)GridPositionY)
			{
				FaceDirection = GameManager.DirectionExtended.South;
			}
			else if (targetField.x <= (float)GridPositionX)
			{
				FaceDirection = GameManager.DirectionExtended.West;
			}
			else if (targetField.x >= (float)GridPositionX)
			{
				FaceDirection = GameManager.DirectionExtended.East;
			}
			else
			{
				Debug.Log("facing problem");
			}
			SetFacing();
		}

		/// <summary>
		/// A stop request, or a pause outside the tutorial, ends the walk as unfinished. The last
		/// node ends it as finished, and otherwise the next node starts; a blocked next cell also
		/// ends it as unfinished.
		/// </summary>
		public void OnNodeFinished()
		{
			if (stopOnNextNode || (GameManager.CurrentGameState == GameManager.GameState.Pause && !GameManager.FlowManager.Tutorial))
			{
				OnPathFinished(false);
			}
			else if (CurrentPathNode == CurrentPath.Count - 1)
			{
				OnPathFinished(true);
			}
			else
			{
				CurrentPathNode++;
				if (!StartMoving())
				{
					OnPathFinished(false);
				}
			}
		}

		/// <summary>
		/// Ends a walk: PathNode advances and wraps, and only a finished walk resets the cooldown
		/// to 0 so Update acts at once. In the tutorial the method returns before any arrival
		/// effect; otherwise the job decides what arrival means.
		/// </summary>
		public void OnPathFinished(bool finished)
		{
			stopOnNextNode = false;
			PathNode++;
			if (PathNode >= Path.Count)
			{
				PathNode = 0;
			}
			if (finished)
			{
				CurrentCooldown = 0f;
			}
			Moving = false;
			Animator.SetFloat("Forward", 0f);
			if (GameManager.FlowManager.Tutorial)
			{
				return;
			}
			if (finished)
			{
				switch (CurrentJob)
				{
                case Jobs.Zeitung:
                    // Delivers a newspaper to the mailbox, then sends the NPC out of the village.
                    GameManager.GuiReference.Mailbox.NewNewspaper();
                    SetJob(Jobs.LeaveVillage);
                    break;
                case Jobs.LeaveVillage:
					// The lover only hides on leaving; other NPCs report the finished exit to
					// VillagerControl.
					if (NPCType == NPCTypes.Lover)
					{
						SetJob(Jobs.inactive);
					}
					else
					{
                        GameManager.BattleManager.VillagerControl.JobDone(CurrentJob, this,false);
					}
					break;
				case Jobs.OpaNachHause:
					SetJob(Jobs.inactive);
					break;
				case Jobs.OpaZurBank:
					// Opa sits facing north as Idle, raised from the normal height of 0.056 to
					// 0.27; Idle then just renews a 10-second wait.
					FaceDirection = GameManager.DirectionExtended.North;
					SetFacing();
					SetJob(Jobs.Idle);
                    Animator.Play("Sitzen");
                    Animator.SetBool("Sitzen", true);
					CurrentCooldown = 0.1f;
                    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, 0.27f, gameObject.transform.localPosition.z);
                    break;
				case Jobs.Shop:
					// The customer waits here only if it owns its cell. Otherwise it tries the
					// first free queue cell of (19, 39), (19, 38), (19, 37); if all are taken, the
					// cooldown of 0 makes Update's Shop case walk to (19, 38) again.
					if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC == this)
					{
						kundenwunsch.gameObject.SetActive(true);
						FaceDirection = GameManager.DirectionExtended.East;
						SetFacing();
						CurrentCooldown = 5f;
						shopReady = true;
						// Weighted draw: each enabled good is added 1 to 4 times (eggs, fish, Holz
						// and Holzscheit 4, pralines 1), so with only apples and eggs enabled the
						// list has 6 entries and eggs are chosen 4 times in 6.
						List<Item.ItemTypes> itemList = new List<Item.ItemTypes>();
						if (GameManager.FlowManager.CurrentSaveGame.SellApples)
						{
							itemList.Add(Item.ItemTypes.Apple);
							itemList.Add(Item.ItemTypes.Apple);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellBeet)
						{
							itemList.Add(Item.ItemTypes.Beet);
							itemList.Add(Item.ItemTypes.Beet);
							itemList.Add(Item.ItemTypes.Beet);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellCabagge)
						{
							itemList.Add(Item.ItemTypes.Kohl);
							itemList.Add(Item.ItemTypes.Kohl);
							itemList.Add(Item.ItemTypes.Kohl);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellCarrots)
						{
							itemList.Add(Item.ItemTypes.Karotten);
							itemList.Add(Item.ItemTypes.Karotten);
							itemList.Add(Item.ItemTypes.Karotten);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellEggs)
						{
							itemList.Add(Item.ItemTypes.Egg);
							itemList.Add(Item.ItemTypes.Egg);
							itemList.Add(Item.ItemTypes.Egg);
							itemList.Add(Item.ItemTypes.Egg);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellFish)
						{
							itemList.Add(Item.ItemTypes.Fish);
							itemList.Add(Item.ItemTypes.Fish);
							itemList.Add(Item.ItemTypes.Fish);
							itemList.Add(Item.ItemTypes.Fish);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellLogs)
						{
							itemList.Add(Item.ItemTypes.Holzscheit);
							itemList.Add(Item.ItemTypes.Holzscheit);
							itemList.Add(Item.ItemTypes.Holzscheit);
							itemList.Add(Item.ItemTypes.Holzscheit);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellMilk)
						{
							itemList.Add(Item.ItemTypes.Milk);
							itemList.Add(Item.ItemTypes.Milk);
							itemList.Add(Item.ItemTypes.Milk);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellPralines)
						{
							itemList.Add(Item.ItemTypes.Pralinen);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellPumpkins)
						{
							itemList.Add(Item.ItemTypes.Kuerbis);
							itemList.Add(Item.ItemTypes.Kuerbis);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellTomato)
						{
							itemList.Add(Item.ItemTypes.Tomate);
							itemList.Add(Item.ItemTypes.Tomate);
						}
						if (GameManager.FlowManager.CurrentSaveGame.SellWood)
						{
							itemList.Add(Item.ItemTypes.Holz);
							itemList.Add(Item.ItemTypes.Holz);
							itemList.Add(Item.ItemTypes.Holz);
							itemList.Add(Item.ItemTypes.Holz);
						}
						// Nothing is for sale: the customer leaves, the visit counts as failed and
						// RelationValue drops by 1.
						if (itemList.Count == 0)
						{
							SetJob(Jobs.LeaveVillage);
							GameManager.BattleManager.VillagerControl.JobDone(NPC.Jobs.Shop, this, false);
							CurrentCooldown = 0.5f;
							RelationValue--;
							break;
						}
						buyItem = itemList[UnityEngine.Random.Range(0, itemList.Count)];
						// The visit allows 90 seconds of patience, checked by Update's Shop case.
						shopWarteZeit = 90f;
						Animator.Play("Nein");
						CurrentCooldown = 0.5f;
						switch (buyItem)
						{
						case Item.ItemTypes.Apple:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschApple;
							break;
						case Item.ItemTypes.Beet:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschBeet;
							break;
						case Item.ItemTypes.Egg:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschEgg;
							break;
						case Item.ItemTypes.Fish:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschFish;
							break;
						case Item.ItemTypes.Holz:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschHolz;
							break;
						case Item.ItemTypes.Holzscheit:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschHolzscheit;
							break;
						case Item.ItemTypes.Karotten:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschCarrot;
							break;
						case Item.ItemTypes.Kohl:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschCabbage;
							break;
						case Item.ItemTypes.Kuerbis:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschPumpkin;
							break;
						case Item.ItemTypes.Milk:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschMilk;
							break;
						case Item.ItemTypes.Tomate:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschTomato;
							break;
						case Item.ItemTypes.Pralinen:
							kundenwunsch.sprite = GameManager.PrefabManager.KundenwunschPralinen;
							break;
						}
					}
					else if (GameManager.BattleManager.Spielfeld[19, 39].NPC == null)
					{
						findPath(19, 39);
					}
					else if (GameManager.BattleManager.Spielfeld[19, 38].NPC == null)
					{
						findPath(19, 38);
					}
					else if (GameManager.BattleManager.Spielfeld[19, 37].NPC == null)
					{
						findPath(19, 37);
					}
					break;

				case Jobs.OhneJob:
					// A child without a pig just leaves; its job is set directly, not through
					// SetJob. With a pig, the ride ends: the pig's production timer is set to the
					// required seconds, both links are cleared, and stat, gold, sound and coins
					// follow.
					if (NPCType == NPCTypes.Child)
					{
						if (Pig == null)
						{
							CurrentJob = Jobs.LeaveVillage;
							GameManager.BattleManager.VillagerControl.JobDone(CurrentJob, this, false);
						}
						else
						{
							Pig.ProductionSeconds = GameManager.FlowManager.PigProductionRequiredSeconds;
							Pig.Child = null;
							Pig = null;
							GameManager.SteamController.IncreaseStat("pigs", 1);
							GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.SchweineReitenValue);
							PlaySound(GameManager.MusicMono.ChildrenLaughing);
							Coins.SetActive(true);
						}
					}
					break;
				default:
					// Every job without its own case here reports a successful JobDone.
					GameManager.BattleManager.VillagerControl.JobDone(CurrentJob, this,true);
					break;
				}
			}
		}

		/// <summary>
		/// Turns Model in 45-degree steps: NorthEast -45, West -90, SouthEast -135, North -180,
		/// SouthWest -225, East -270, NorthWest -315, South -360 (the same as 0).
		/// </summary>
		public void SetFacing()
		{
            switch (FaceDirection)
            {
                case GameManager.DirectionExtended.West:
                    this.Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
                    break;
                case GameManager.DirectionExtended.SouthEast:
                    this.Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -135f, 0f));
                    break;
                case GameManager.DirectionExtended.North:
                    this.Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -180f, 0f));
                    break;
                case GameManager.DirectionExtended.SouthWest:
                    this.Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -225f, 0f));
                    break;
                case GameManager.DirectionExtended.East:
                    this.Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -270f, 0f));
                    break;
                case GameManager.DirectionExtended.NorthWest:
                    this.Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -315f, 0f));
                    break;
                case GameManager.DirectionExtended.South:
                    this.Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -360f, 0f));
                    break;
                case GameManager.DirectionExtended.NorthEast:
                    this.Model.transform.rotation = Quaternion.Euler(new Vector3(0f, -45f, 0f));
                    break;
            }
		}

        /// <summary>
        /// Destroys the scene object and removes the NPC from BattleManager.NPCs, its own board
        /// cell, the light list and the player's target; it stays in Postboten if it was added
        /// there.
        /// </summary>
        public void Delete()
        {
            UnityEngine.Object.Destroy(gameObject);
            GameManager.BattleManager.NPCs.Remove(this);
            if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC == this)
            {
                GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].NPC = null;
            }
            if (Light != null)
            {
                GameManager.BattleManager.Lights.Remove(Light);
            }
            if (GameManager.BattleManager.PlayerCharacter != null)
            {
                if (GameManager.BattleManager.PlayerCharacter.CurrentTargetNPC == this)
                {
                    GameManager.BattleManager.PlayerCharacter.CurrentTargetNPC = null;
                }
            }
        }

		/// <summary>
		/// Set from checksEvery in the constructor.
		/// </summary>
		public float NextCheck;

		/// <summary>
		/// Set by Interact during a walk and read at the next tween completion; OnPathFinished
		/// clears it.
		/// </summary>
		private bool stopOnNextNode;

		/// <summary>
		/// Animal a child walks to in the OhneJob case; the link is cleared on both sides when the
		/// ride ends or is abandoned.
		/// </summary>
		public Animal Pig;

		public AudioSource AudioSource;

		/// <summary>
		/// Selects the villager's dialogue tier; it rises by 1 on the first talk and drops by 1
		/// when the shop has nothing for sale.
		/// </summary>
		public int RelationValue;

		/// <summary>
		/// Limits the relation gain to one per active period; SetJob(inactive) resets it.
		/// </summary>
		private bool talkedTo;
	}
}
