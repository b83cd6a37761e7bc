/*
 * Drives one farm animal on the game grid. The constructor spawns its prefab and claims its grid
 * cell, and a per-frame Update ticks its feed, water and production timers, then picks a behaviour
 * whenever the animal is idle and off cooldown. Non-cats first seek water through CheckThirst, may
 * trail the player after being fed, and otherwise wander through RandomMovement; cats follow the
 * player through FollowPlayer instead. Moves run findPath → SetPath → StartMoving, which tweens
 * one cell at a time; each tween's completion calls OnNodeFinished, which starts the next cell or
 * ends in OnPathFinished. Feed, Water, SetIndicator and Interact keep the overhead indicator
 * sprite matched to the timers, and Delete undoes the registrations made at creation and in
 * CheckCoop.
 */
using Selnotor.Harvest.Extensions;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Selnotor.Harvest.Game
{

    /// <summary>
    /// Plain class, not a MonoBehaviour, so nothing calls Update by itself. The NPCMono on the
    /// spawned GameObject is handed this instance in the constructor.
    /// </summary>
    public class Animal
    {
        public enum AnimalTypes
        {
            Cat, Pig, Cow, Chicken
        }
        public GameObject gameObject;
        public GameObject Model;
        /// <summary>
        /// Logical grid cell of the animal. World position is this times
        /// BattleManager.UnitsPerField. StartMoving changes it at the start of each step, before
        /// the tween arrives.
        /// </summary>
        public int GridPositionX;
        public int GridPositionY;

        public string Identifier;
        public AnimalTypes AnimalType;
        public float MovementSpeed;
        public bool IsInteractable;
        public Animator Animator;
        /// <summary>
        /// Seconds before Update may pick a new behaviour. It only counts down while the animal is
        /// not Moving, and OnPathFinished resets it to 0.
        /// </summary>
        public float CurrentCooldown;
        /// <summary>
        /// Cyclic index source for PathNode. It is stored from the constructor and only indexed
        /// through PathNode in this class.
        /// </summary>
        public List<Vector2> Path;
        /// <summary>
        /// Index into Path, advanced with wrap-around each time a walk ends in OnPathFinished.
        /// </summary>
        public int PathNode;
        public GameManager.DirectionExtended FaceDirection;
        /// <summary>
        /// Index into CurrentPath of the cell now being walked to, reset to 0 by SetPath.
        /// </summary>
        public int CurrentPathNode;
        public bool Moving;
        public List<Vector2> CurrentPath = new List<Vector2>();
        public string Name;
        /// <summary>
        /// Seconds during which a cat will not start following the player. It starts at a whole
        /// number from 1 to 4.
        /// </summary>
        private float followBlock;
        /// <summary>
        /// While positive, the animal is in follow mode. OnNodeFinished then stops after every
        /// single cell, so the route to the moving player is recomputed each step.
        /// </summary>
        private float maxFollowTime;
        /// <summary>
        /// Remaining fed time. Production only advances while both this and WateredSeconds are
        /// positive.
        /// </summary>
        public float FeedSeconds;
        public float WateredSeconds;
        /// <summary>
        /// Countdown to the next product. Cats get 99999 so they effectively never produce, and the
        /// other types start from their FlowManager requirement.
        /// </summary>
        public float ProductionSeconds;
        /// <summary>
        /// Child sprite shown above the animal for thirst, hunger or ready-to-collect. Only pigs,
        /// cows and chickens assign it, so it stays null for cats, and Feed, Water and SetIndicator
        /// then return at once.
        /// </summary>
        private GameObject indicator;
        /// <summary>
        /// Countdown until CheckThirst may scan the farm's water sources again. It starts at 1 so
        /// the first scan can happen about a second after spawning.
        /// </summary>
        private float nextTroughCheck;
        /// <summary>
        /// Countdown until the animal may make its random sound again. It starts at a whole number
        /// from 1 to 9.
        /// </summary>
        private float soundCD;
        /// <summary>
        /// While set, RandomMovement does nothing, so the animal stops wandering on its own.
        /// </summary>
        public NPC Child;
        public int TextureID;
        public AudioSource AudioSource;
        /// <summary>
        /// Building this animal counts toward. CheckCoop assigns it, and Delete decrements that
        /// building's Chicken count.
        /// </summary>
        public Building Huehnerstall;

        /// <summary>
        /// Passing -99 as textureID makes cows and chickens pick a random prefab variant; the
        /// chosen index is written back into TextureID.
        /// </summary>
        public Animal(string identifier, int gridX, int gridY, float movementSpeed, List<Vector2> path, bool isInteractable, string name, int textureID)
        {
            Name = name;
            Path = path;
            Identifier = identifier;
            GridPositionX = gridX;
            GridPositionY = gridY;
            IsInteractable = isInteractable;
            TextureID = textureID;
            // Only interactable animals occupy the grid cell, and only if no other animal already
            // holds it, so two animals never share one cell entry.
            if (IsInteractable)
            {
                if(GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Animal == null)
                    GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Animal = this;
            }
            MovementSpeed = movementSpeed;
            // Int overload of Random.Range with an exclusive upper bound, so the first follow
            // block lasts 1 to 4 whole seconds.
            followBlock = UnityEngine.Random.Range(1, 5);
            switch (identifier)
            {
                case "cat":
                    // Instantiate keeps the prefab's world pose under CharactersParent; the
                    // localPosition set further down then places it on the grid.
                    gameObject = UnityEngine.GameObject.Instantiate(GameManager.PrefabManager.AnimalCat, GameManager.GuiReference.CharactersParent, true);
                    AnimalType = AnimalTypes.Cat;
                    // Cats never produce, and no indicator is looked up for them, so cats ignore
                    // Feed and Water.
                    ProductionSeconds = 99999;
                    break;
                case "pig":
                    gameObject = UnityEngine.GameObject.Instantiate(GameManager.PrefabManager.AnimalPig, GameManager.GuiReference.CharactersParent, true);
                    AnimalType = AnimalTypes.Pig;
                    indicator = gameObject.GetChildByName("indicator").gameObject;
                    ProductionSeconds = GameManager.FlowManager.PigProductionRequiredSeconds;
                    break;
                case "cow":
                    if (TextureID == -99)
                        TextureID = UnityEngine.Random.Range(0, GameManager.PrefabManager.AnimalCow.Length);
                    gameObject = UnityEngine.GameObject.Instantiate(GameManager.PrefabManager.AnimalCow[TextureID], GameManager.GuiReference.CharactersParent, true);
                    AnimalType = AnimalTypes.Cow;
                    indicator = gameObject.GetChildByName("indicator").gameObject;
                    ProductionSeconds = GameManager.FlowManager.CowProductionRequiredSeconds;
                    break;
                case "chicken":
                    if (TextureID == -99)
                        TextureID = UnityEngine.Random.Range(0, GameManager.PrefabManager.AnimalChicken.Length);
                    gameObject = UnityEngine.GameObject.Instantiate(GameManager.PrefabManager.AnimalChicken[TextureID], GameManager.GuiReference.CharactersParent, true);
                    AnimalType = AnimalTypes.Chicken;
                    indicator = gameObject.GetChildByName("indicator").gameObject;
                    ProductionSeconds = GameManager.FlowManager.ChickenProductionRequiredSeconds;
                    // Chickens are assigned to the nearest huehnerstall with room when they are
                    // created, which raises that building's Chicken count.
                    CheckCoop();
                    break;
                default:
                    break;
            }
            // These lookups run for every type and need the spawned prefab to carry an
            // AudioSource, a child named "Model", an NPCMono and an Animator.
            AudioSource = gameObject.GetComponent<AudioSource>();
            Model = gameObject.GetChildByName("Model").gameObject;
            gameObject.GetComponent<NPCMono>().CurrentAnimal = this;
            // Height 0.066 lifts the model slightly above the ground. Example: grid (4,7) with
            // UnitsPerField 2 gives local position (8, 0.066, 14).
            gameObject.transform.localPosition = new Vector3(GridPositionX * GameManager.BattleManager.UnitsPerField, 0.066f, GridPositionY * GameManager.BattleManager.UnitsPerField);
            // FaceDirection still has its default value here, so the initial rotation comes from
            // whichever direction that default maps to.
            SetFacing();
            nextTroughCheck = 1;
            soundCD = UnityEngine.Random.Range(1,10);
            Animator = gameObject.GetComponent<Animator>();
            Animator.Play("Idle");
        }
        /// <summary>
        /// Picks the huehnerstall with fewer than 6 chickens that is nearest by Manhattan distance,
        /// then reserves a place in it. Example: at (10,10), candidate A at (12,15) scores 2+5=7
        /// and B at (8,9) scores 2+1=3, so B is chosen. Ties keep the earlier building in the list
        /// because the comparison is strict. With no candidate, Huehnerstall stays null.
        /// </summary>
        public void CheckCoop()
        {
            if (GameManager.BattleManager.Buildings.Any(b => b.BuildingType == Building.BuildingTypes.huehnerstall && b.Chicken < 6))
            {
                // The Any check above guarantees this list has at least one entry, so index 0 is
                // valid.
                List<Building> buldings = GameManager.BattleManager.Buildings.Where(b => b.BuildingType == Building.BuildingTypes.huehnerstall && b.Chicken < 6).ToList();
                Building building = buldings[0];
                int xDif = building.GridPositionX - GridPositionX;
                int yDif = building.GridPositionY - GridPositionY;
                if (xDif < 0)
                    xDif *= -1;
                if (yDif < 0)
                    yDif *= -1;
                // xDif now holds the Manhattan distance to the current best building.
                xDif += yDif;
                for (int i = 1; i < buldings.Count; i++)
                {
                    int tempX = buldings[i].GridPositionX - GridPositionX;
                    int tempY = buldings[i].GridPositionY - GridPositionY;
                    if (tempX < 0)
                        tempX *= -1;
                    if (tempY < 0)
                        tempY *= -1;
                    tempX += tempY;
                    if (xDif > tempX)
                    {
                        building = buldings[i];
                        xDif = tempX;
                    }
                }
                // Claims the place at once; Delete decrements it again, so the count tracks living
                // chickens.
                building.Chicken++;
                Huehnerstall = building;
            }
        }
        /// <summary>
        /// Per-frame tick. All four countdowns run every frame, even while moving. Needs and
        /// production are updated first, then the behaviour choice is skipped while a step is in
        /// progress.
        /// </summary>
        public void Update()
        {
            followBlock -= UnityEngine.Time.deltaTime;
            maxFollowTime -= UnityEngine.Time.deltaTime;
            nextTroughCheck -= UnityEngine.Time.deltaTime;
            soundCD -= UnityEngine.Time.deltaTime;
            if (AnimalType != AnimalTypes.Cat)
            {
                // Stays true only if both needs were already met at the start of the frame and
                // neither ran out during it. Example: FeedSeconds 0.01 with deltaTime 0.02 shows
                // the hunger icon, and production does not advance this frame.
                bool setIndicator = true;
                if (FeedSeconds > 0)
                {
                    FeedSeconds -= UnityEngine.Time.deltaTime;
                    if (FeedSeconds <= 0)
                    {
                        setIndicator = false;
                        // Fires only on the frame the timer crosses zero. A timer already at zero
                        // takes the else branch, so the icon is not re-set every frame.
                        SetIndicator(1);
                    }
                }
                else
                    setIndicator = false;
                if (WateredSeconds > 0)
                {
                    WateredSeconds -= UnityEngine.Time.deltaTime;
                    if (WateredSeconds <= 0)
                    {
                        setIndicator = false;
                        SetIndicator(0);
                    }
                }
                else
                    setIndicator = false;

                // Production pauses whenever the animal is hungry or thirsty.
                if (setIndicator)
                {
                    ProductionSeconds -= UnityEngine.Time.deltaTime;
                    if (AnimalType == AnimalTypes.Cow)
                    {
                        // A ready cow keeps its negative timer and re-shows the collect icon each
                        // frame until Interact milks it and resets the timer.
                        if (ProductionSeconds <= 0)
                        {
                            SetIndicator(2);
                        }
                    }
                    else if (AnimalType == AnimalTypes.Chicken)
                    {
                        if (ProductionSeconds <= 0)
                        {
                            // Chickens reset immediately and lay on their own: an Egg item is
                            // created on the chicken's current cell.
                            ProductionSeconds = GameManager.FlowManager.ChickenProductionRequiredSeconds;
                            Animator.SetTrigger("Sit");
                            Animator.SetTrigger("Idle");
                            Item item = new Item(Item.ItemTypes.Egg, GridPositionX, GridPositionY);
                        }
                    }
                }
            }
            // Movement is driven by tween callbacks, so no new decision is made until
            // OnPathFinished clears Moving.
            if (Moving)
            {
                return;
            }
            if (CurrentCooldown <= 0)
            {
                if (AnimalType != AnimalTypes.Cat)
                {
                    // Thirst outranks everything else. A true result means the animal drank or
                    // started walking to water this tick.
                    if(CheckThirst())
                        return;
                    // maxFollowTime is set by FeedFollow(true) when the player feeds the animal.
                    // While it lasts, the animal keeps trying to walk to the player before
                    // wandering.
                    if (maxFollowTime > 0)
                    {
                        if(FeedFollow(false))
                            return;
                    }
                    RandomMovement();
                }
                else
                {
                    // Cats have no needs; they follow the player when FollowPlayer starts or
                    // continues a follow, and wander otherwise.
                    if (!FollowPlayer())
                        RandomMovement();
                }
            }
            else
                CurrentCooldown -= UnityEngine.Time.deltaTime;
        }
       /// <summary>
       /// Returns true when the animal drank or set off toward water, and does nothing while
       /// WateredSeconds is still positive. It first drinks from an adjacent wasser interactable
       /// with FillValue above 0. Otherwise, at most once per scan interval, it walks toward a free
       /// cell next to a filled source within Manhattan distance 4. Chickens also drink straight
       /// from their own Huehnerstall.
       /// </summary>
       public bool CheckThirst()
        {
            if (WateredSeconds <= 0)
            {
                // Non-chicken branch. The four neighbour checks run in the order west, east,
                // north, south.
                if (AnimalType != AnimalTypes.Chicken)
                {
                    if (GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Interactable != null && GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Interactable.InteractableType == Interactable.InteractableTypes.wasser && GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Interactable.FillValue > 0)
                    {
                        WaterWith(GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Interactable);
                        return true;
                    }
                    if (GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Interactable != null && GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Interactable.InteractableType == Interactable.InteractableTypes.wasser && GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Interactable.FillValue > 0)
                    {
                        WaterWith(GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Interactable);
                        return true;
                    }
                    if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Interactable != null && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Interactable.InteractableType == Interactable.InteractableTypes.wasser && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Interactable.FillValue > 0)
                    {
                        WaterWith(GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Interactable);
                        return true;
                    }
                    if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Interactable != null && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Interactable.InteractableType == Interactable.InteractableTypes.wasser && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Interactable.FillValue > 0)
                    {
                        WaterWith(GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Interactable);
                        return true;
                    }
                    // Throttles the costly scan over all water sources and path searches to once
                    // every 2 to 3.5 seconds.
                    if (nextTroughCheck < 0)
                    {
                        nextTroughCheck = UnityEngine.Random.Range(2.0f, 3.5f);
                        foreach (Interactable interactable in GameManager.BattleManager.Water)
                        {
                            if (interactable.FillValue > 0)
                            {
                                int xDif = interactable.GridPositionX - GridPositionX;
                                int yDif = interactable.GridPositionY - GridPositionY;
                                if (xDif < 0)
                                    xDif *= -1;
                                if (yDif < 0)
                                    yDif *= -1;
                                // Manhattan range. Example: a trough at (6,3) seen from (3,2)
                                // scores 3+1=4 and qualifies, while (6,4) would score 5 and be
                                // skipped.
                                if (xDif + yDif <= 4)
                                {
                                    // A cell next to the trough is used only if
                                    // MovementBlockedEnemies is below 1. The first of the four
                                    // that yields a path wins.
                                    if (GameManager.BattleManager.Spielfeld[interactable.GridPositionX - 1, interactable.GridPositionY].MovementBlockedEnemies < 1 && findPath(interactable.GridPositionX - 1, interactable.GridPositionY))
                                        return true;
                                    if (GameManager.BattleManager.Spielfeld[interactable.GridPositionX + 1, interactable.GridPositionY].MovementBlockedEnemies < 1 && findPath(interactable.GridPositionX + 1, interactable.GridPositionY))
                                        return true;
                                    if (GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY - 1].MovementBlockedEnemies < 1 && findPath(interactable.GridPositionX, interactable.GridPositionY - 1))
                                        return true;
                                    if (GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY + 1].MovementBlockedEnemies < 1 && findPath(interactable.GridPositionX, interactable.GridPositionY + 1))
                                        return true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The building counts as close when it is within 4 cells on each axis
                    // separately, a square test. Example: 4 across and 4 down still qualifies,
                    // even though the Manhattan distance is 8.
                    if (Huehnerstall != null && Huehnerstall.waterAmount > 0)
                    {
                        int xDif = GridPositionX - Huehnerstall.GridPositionX;
                        int yDif = GridPositionY - Huehnerstall.GridPositionY;
                        if (xDif < 0)
                            xDif *= -1;
                        if (yDif < 0)
                            yDif *= -1;
                        if (xDif <= 4 && yDif <= 4)
                        {
                            // The chicken drinks without walking: the building's stock drops and
                            // the chicken is watered for the standard duration.
                            Huehnerstall.ReduceWaterAmount();
                            Water(GameManager.FlowManager.AnimalsSecondsByWatering);
                            Animator.SetTrigger("Eat");
                            Animator.SetTrigger("Idle");
                            return true;
                        }
                    }
                    if (GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Interactable != null && GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Interactable.InteractableType == Interactable.InteractableTypes.wasser && GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Interactable.FillValue > 0)
                    {
                        WaterWith(GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Interactable);
                        return true;
                    }
                    if (GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Interactable != null && GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Interactable.InteractableType == Interactable.InteractableTypes.wasser && GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Interactable.FillValue > 0)
                    {
                        WaterWith(GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Interactable);
                        return true;
                    }
                    if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Interactable != null && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Interactable.InteractableType == Interactable.InteractableTypes.wasser && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Interactable.FillValue > 0)
                    {
                        WaterWith(GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Interactable);
                        return true;
                    }
                    if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Interactable != null && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Interactable.InteractableType == Interactable.InteractableTypes.wasser && GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Interactable.FillValue > 0)
                    {
                        WaterWith(GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Interactable);
                        return true;
                    }
                    if (nextTroughCheck < 0)
                    {
                        // Chickens scan on a slightly longer interval of 2 to 5 seconds.
                        nextTroughCheck = UnityEngine.Random.Range(2.0f, 5f);
                        foreach (Interactable interactable in GameManager.BattleManager.Water)
                        {
                            if (interactable.FillValue > 0)
                            {
                                int xDif = interactable.GridPositionX - GridPositionX;
                                int yDif = interactable.GridPositionY - GridPositionY;
                                if (xDif < 0)
                                    xDif *= -1;
                                if (yDif < 0)
                                    yDif *= -1;
                                if (xDif + yDif <= 4)
                                {
                                    if (interactable.FillValue > 0)
                                    {
                                        if (GameManager.BattleManager.Spielfeld[interactable.GridPositionX - 1, interactable.GridPositionY].MovementBlockedEnemies < 1 && findPath(interactable.GridPositionX - 1, interactable.GridPositionY))
                                            return true;
                                        if (GameManager.BattleManager.Spielfeld[interactable.GridPositionX + 1, interactable.GridPositionY].MovementBlockedEnemies < 1 && findPath(interactable.GridPositionX + 1, interactable.GridPositionY))
                                            return true;
                                        if (GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY - 1].MovementBlockedEnemies < 1 && findPath(interactable.GridPositionX, interactable.GridPositionY - 1))
                                            return true;
                                        if (GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY + 1].MovementBlockedEnemies < 1 && findPath(interactable.GridPositionX, interactable.GridPositionY + 1))
                                            return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            return false;
        }
        /// <summary>
        /// Type 0 shows the water sprite, type 1 the food sprite, and any other value the collect
        /// sprite. The indicator is always made visible, and hiding it is left to Feed, Water and
        /// Interact.
        /// </summary>
        public void SetIndicator(int type)
        {
            if (indicator == null)
                return;
            indicator.SetActive(true);
            if (type == 0)
            {
                // Each tutorial message is shown once per save. It is skipped while the BumbleCat
                // popup is already open, in which case the flag stays false so a later call can
                // still show it.
                if (!GameManager.FlowManager.CurrentSaveGame.ThirstTutorial && !GameManager.GuiReference.BumbleCat.Main.activeInHierarchy)
                {
                    GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1420"), 5);
                    GameManager.FlowManager.CurrentSaveGame.ThirstTutorial = true;
                }
                indicator.GetComponent<SpriteRenderer>().sprite = GameManager.PrefabManager.WaterIndicator;
            }
            else if (type == 1)
            {
                if (!GameManager.FlowManager.CurrentSaveGame.HungerTutorial && !GameManager.GuiReference.BumbleCat.Main.activeInHierarchy)
                {
                    GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1430"), 5);
                    GameManager.FlowManager.CurrentSaveGame.HungerTutorial = true;
                }
                indicator.GetComponent<SpriteRenderer>().sprite = GameManager.PrefabManager.FoodIndicator;
            }
            else
                indicator.GetComponent<SpriteRenderer>().sprite = GameManager.PrefabManager.CollectIndicator;
        }
        /// <summary>
        /// Raises FeedSeconds to at least seconds and does not add to it. Example: 30 left and
        /// seconds 60 gives 60, while 90 left stays 90. The indicator then shows collect for a
        /// ready cow, hides when the animal is also watered, and otherwise switches to the thirst
        /// icon.
        /// </summary>
        public void Feed(int seconds, bool playSound)
        {
            if (indicator == null)
                return;
            if (AnimalType != AnimalTypes.Cat)
            {
                Animator.SetTrigger("Eat");
                Animator.SetTrigger("Idle");
            }
            if (playSound)
                PlaySound();
            if (FeedSeconds < seconds)
                FeedSeconds = seconds;
            // The pig-fed message is not guarded by the popup being open, so it can replace one
            // that is showing.
            if (AnimalType == AnimalTypes.Pig && !GameManager.FlowManager.CurrentSaveGame.PigFedTutorial)
            {
                GameManager.FlowManager.CurrentSaveGame.PigFedTutorial = true;
                GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1790"), 7);
            }
            if (AnimalType == AnimalTypes.Cow && ProductionSeconds <= 0)
            {
                SetIndicator(2);
            }
            else
            {
                if (WateredSeconds > 0)
                    indicator.SetActive(false);
                else
                    SetIndicator(0);
            }
        }
        /// <summary>
        /// Mirror of Feed for water: it keeps the larger of the current and the granted time, then
        /// shows collect for a ready cow, hides when also fed, and otherwise shows the hunger icon.
        /// </summary>
        public void Water(int seconds)
        {
            if (indicator == null)
                return;
            if (WateredSeconds < seconds)
                WateredSeconds = seconds;
            if (AnimalType == AnimalTypes.Cow && ProductionSeconds <= 0)
            {
                SetIndicator(2);
            }
            else
            {
                if (FeedSeconds > 0)
                    indicator.SetActive(false);
                else
                    SetIndicator(1);
            }
        }
        /// <summary>
        /// Plays the eat animation, then waters according to the source's Identifier. "water"
        /// always waters and returns true. "wassertrog" spends one fill through UseFill when any is
        /// left and returns false. Other identifiers do nothing besides the animation.
        /// </summary>
        public bool WaterWith(Interactable interactable)
        {
            if (AnimalType != AnimalTypes.Cat)
            {
                Animator.SetTrigger("Eat");
                Animator.SetTrigger("Idle");
            }
            switch (interactable.Identifier)
            {
                case "water":
                    Water(GameManager.FlowManager.AnimalsSecondsByWatering);
                    return true;
                case "wassertrog":
                    if(interactable.FillValue > 0)
                    {
                        interactable.UseFill();
                        Water(GameManager.FlowManager.AnimalsSecondsByWatering);
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// One random roll per idle decision: values 0 to 3 (4 in 14) try a single step west,
        /// south, north or east, and 4 to 13 (10 in 14) idle for 1 to 3 seconds. A step is skipped
        /// when the target cell holds an animal or is the player's saved cell.
        /// </summary>
        public void RandomMovement()
        {
            if (Child != null)
                return;
            switch (UnityEngine.Random.Range(0, 14))
            {
                case 0:
                    if (GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Animal == null)
                    {
                        if (GameManager.FlowManager.CurrentSaveGame.GridPositionX == GridPositionX - 1 && GameManager.FlowManager.CurrentSaveGame.GridPositionY == GridPositionY)
                            return;
                        findPath(GridPositionX - 1, GridPositionY);
                    }
                    break;
                case 1:
                    if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Animal == null)
                    {
                        if (GameManager.FlowManager.CurrentSaveGame.GridPositionX == GridPositionX && GameManager.FlowManager.CurrentSaveGame.GridPositionY == GridPositionY + 1)
                            return;
                        findPath(GridPositionX, GridPositionY + 1);
                    }
                    break;
                case 2:
                    if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Animal == null)
                    {
                        if (GameManager.FlowManager.CurrentSaveGame.GridPositionX == GridPositionX && GameManager.FlowManager.CurrentSaveGame.GridPositionY == GridPositionY - 1)
                            return;
                        findPath(GridPositionX, GridPositionY - 1);
                    }
                    break;
                case 3:
                    if (GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Animal == null)
                    {
                        if (GameManager.FlowManager.CurrentSaveGame.GridPositionX == GridPositionX + 1 && GameManager.FlowManager.CurrentSaveGame.GridPositionY == GridPositionY)
                            return;
                        findPath(GridPositionX + 1, GridPositionY);
                    }
                    break;
                default:
                    // Float overload of Random.Range, so the idle lasts anywhere from 1 to 3
                    // seconds.
                    CurrentCooldown = UnityEngine.Random.Range(1f, 3);
                    if(soundCD < 0)
                    {
                        // Int Range(1,12) gives 1 to 11, so only 11 passes: a 1 in 11 chance per
                        // idle once soundCD has run out.
                        if(UnityEngine.Random.Range(1,12) > 10)
                        {
                            if (AnimalType == AnimalTypes.Cow || AnimalType == AnimalTypes.Pig)
                            {
                                // Range(1,15) gives 1 to 14, so only 14 passes: cows and pigs
                                // leave a Kackhaufen item on a sound roll with a 1 in 14 chance.
                                if (UnityEngine.Random.Range(1, 15) > 13)
                                {
                                    Item item = new Item(Item.ItemTypes.Kackhaufen, GridPositionX, GridPositionY);
                                    // This message waits until more than 2 days have passed in the
                                    // save.
                                    if (!GameManager.FlowManager.CurrentSaveGame.KuhfladenTutorial && GameManager.FlowManager.CurrentSaveGame.DaysPassed > 2 && !GameManager.GuiReference.BumbleCat.Main.activeInHierarchy)
                                    {
                                        GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1460"), 5);
                                        GameManager.FlowManager.CurrentSaveGame.KuhfladenTutorial = true;
                                    }
                                }
                            }
                            // Next sound no sooner than 4 to 9 whole seconds from now.
                            soundCD = UnityEngine.Random.Range(4, 10);
                            PlaySound();
                        }
                        else if(Huehnerstall != null)
                        {
                            int xDif = GridPositionX - Huehnerstall.GridPositionX;
                            int yDif = GridPositionY - Huehnerstall.GridPositionY;
                            if (xDif < 0)
                                xDif *= -1;
                            if (yDif < 0)
                                yDif *= -1;
                            // A chicken that strays more than 4 cells on either axis heads back to
                            // a random cell 1 to 3 cells right of and below its building on both
                            // axes.
                            if (xDif > 4 || yDif > 4)
                            {
                                findPath(Huehnerstall.GridPositionX + UnityEngine.Random.Range(1, 4), Huehnerstall.GridPositionY + UnityEngine.Random.Range(1, 4));
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Silent while the player sleeps. The volume is re-read from MusicMono.VolumeSound on each
        /// play, so changes to the setting apply to the next sound.
        /// </summary>
        public void PlaySound()
        {
            if (GameManager.BattleManager.PlayerCharacter.CurrentStatus == PlayerCharacter.PlayerStatus.asleep)
                return;
            AudioSource.volume = GameManager.MusicMono.VolumeSound;
            AudioSource.Play();
        }
        /// <summary>
        /// Walks toward the player's saved cell when IsPlayerInSight holds. setTime true starts a
        /// 5-second follow window; Update passes false to continue it. Returns false while a step
        /// is in progress, so the window can be armed without interrupting a walk.
        /// </summary>
        public bool FeedFollow(bool setTime)
        {
            if (IsPlayerInSight())
            {
                if(setTime)
                    maxFollowTime = 5;
                if (Moving)
                    return false;
                // OnPathFinished sets CurrentCooldown back to 0, so this 1.5 seconds only holds
                // when no step gets under way.
                CurrentCooldown = 1.5f;
                if (findPath(GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Cat follow logic, gated by followBlock. With the player in sight and no follow running,
        /// there is a 59 in 100 chance (values 41 to 99 of Range(0,100)) to follow for 2 to 4
        /// seconds; otherwise following is blocked for 7 to 19 seconds. Out of sight, the follow is
        /// cancelled and rechecked half a second later. Returns true whenever it tried to path,
        /// even if no path was found.
        /// </summary>
        public bool FollowPlayer()
        {
            if (followBlock <= 0)
            {
                if (IsPlayerInSight())
                {
                    if(maxFollowTime <= 0)
                    {
                        if (UnityEngine.Random.Range(0, 100) > 40)
                        {
                            maxFollowTime = UnityEngine.Random.Range(2, 5);
                            findPath(GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY);
                            return true;
                        }
                        else
                            followBlock = UnityEngine.Random.Range(7, 20);
                    }
                    else
                    {
                        findPath(GameManager.FlowManager.CurrentSaveGame.GridPositionX, GameManager.FlowManager.CurrentSaveGame.GridPositionY);
                        return true;
                    }
                }
                else
                {
                    followBlock = 0.5f;
                    maxFollowTime = 0;
                }
            }
            return false;
        }
        /// <summary>
        /// True when the player's saved cell is 1 to 3 steps away in Manhattan distance. The same
        /// cell counts as not in sight, which stops an animal from pathing onto the player's own
        /// cell. Example: player (5,5) and animal (4,7) give 1+2=3, which is true.
        /// </summary>
        public bool IsPlayerInSight()
        {
            float xDif = GameManager.FlowManager.CurrentSaveGame.GridPositionX - GridPositionX;
            float yDif = GameManager.FlowManager.CurrentSaveGame.GridPositionY - GridPositionY;
            if (xDif < 0)
                xDif *= -1;
            if (yDif < 0)
                yDif *= -1;
            xDif += yDif;
            if (xDif == 0)
                return false;
            if (xDif <= 3)
                return true;
            return false;
        }
        /// <summary>
        /// Returns false without moving when already at the target. Otherwise the route comes from
        /// Pathfinding.findPathNPCs with the target first and the current cell second, and walking
        /// starts at once. SetPath does not report whether StartMoving took the first step.
        /// </summary>
        public bool findPath(int _x, int _y)
        {

            if (GridPositionX == _x && GridPositionY == _y)
                return false;
            if (GameManager.Pathfinding.findPathNPCs(_x, _y, GridPositionX, GridPositionY, out List<Vector2> path))
            {
                SetPath(path);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Node 0 of the new path is treated as the first cell to step onto.
        /// </summary>
        public void SetPath(List<Vector2> currentPath)
        {
            CurrentPath = currentPath;
            CurrentPathNode = 0;
            StartMoving();
        }
        /// <summary>
        /// Manhattan distance of at most 1, so this is true both on the player's cell and next to
        /// it, but not diagonally.
        /// </summary>
        public bool IsCloseToPlayer()
        {
            int xDif = GridPositionX - GameManager.FlowManager.CurrentSaveGame.GridPositionX;
            int yDif = GridPositionY - GameManager.FlowManager.CurrentSaveGame.GridPositionY;
            if (xDif < 0)
                xDif *= -1;
            if (yDif < 0)
                yDif *= -1;
            if (xDif + yDif > 1)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Left click plays a sound, freezes the animal's decisions with a very long cooldown and
        /// opens the type's dialog. Right click milks a ready, fed and watered cow, or otherwise
        /// spends one animal feed to feed the animal and start a feed-follow. Nothing happens
        /// unless the player is adjacent.
        /// </summary>
        public void Interact(bool leftclick)
        {
            if (!IsCloseToPlayer())
                return;
            if (leftclick)
            {
                PlaySound();
                // With this cooldown Update never picks a new behaviour, until something sets
                // CurrentCooldown back, such as OnPathFinished at the end of a step already in
                // progress.
                CurrentCooldown = 99999f;
                switch (AnimalType)
                {
                    case AnimalTypes.Cat:
                        GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetLocalizedText("860"), Color.black, "cat", false,Name,true,TextureID, this);
                        break;
                    case AnimalTypes.Cow:
                        GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetLocalizedText("870"), Color.black, "cow", false, Name, true, TextureID, this);
                        break;
                    case AnimalTypes.Pig:
                        Animator.SetTrigger("Sit");
                        Animator.SetTrigger("Idle");
                        GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetLocalizedText("880"), Color.black, "pig", false, Name, true, TextureID, this);
                        break;
                    case AnimalTypes.Chicken:
                        Animator.SetTrigger("Sit");
                        Animator.SetTrigger("Idle");
                        GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetLocalizedText("1410"), Color.black, "chicken", false, Name, true,TextureID, this);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // All three conditions are required. A ready cow that is hungry or thirsty falls
                // through to the feeding branch instead.
                if (ProductionSeconds <= 0 && AnimalType == AnimalTypes.Cow && FeedSeconds > 0 && WateredSeconds > 0)
                {
                    if (AnimalType == AnimalTypes.Cow)
                    {
                        // A full inventory shows a message and returns before the timer is reset,
                        // so the cow stays ready to milk.
                        if (GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(Item.ItemTypes.Milk))
                        {
                            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("960"), 3);
                            return;
                        }
                        ProductionSeconds = GameManager.FlowManager.CowProductionRequiredSeconds;
                        GameManager.SteamController.IncreaseStat("milk", 1);
                        GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Milk),true);
                        GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Melken);
                    }
                    if (FeedSeconds <= 0)
                        SetIndicator(1);
                    else if (WateredSeconds <= 0)
                        SetIndicator(1);
                    else
                        indicator.SetActive(false);
                }
                else if(GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter > 0)
                {
                    // Feeding is followed by FeedFollow(true), so the animal trails the player for
                    // up to 5 seconds while it stays in sight.
                    Feed(GameManager.FlowManager.AnimalsSecondsByFeeding, true);
                    FeedFollow(true);
                    GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter -= 1;
                    // The out-of-feed message appears once per save, when the last unit is used
                    // up.
                    if (!GameManager.FlowManager.CurrentSaveGame.TierfutterTutorial && GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter <= 0 && !GameManager.GuiReference.BumbleCat.Main.activeInHierarchy)
                    {
                        GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1440"), 5);
                        GameManager.FlowManager.CurrentSaveGame.TierfutterTutorial = true;
                    }
                    GameManager.BattleManager.PlayerCharacter.UpdateInventory();
                }
            }
        }
        /// <summary>
        /// Sets up the action buttons and name label for an interactable animal and makes it the
        /// player's current target. Action 2 offers harvest for a milkable cow and feed when the
        /// player has animal feed. When standing still, the model turns to look at the player.
        /// </summary>
        public void IsClose()
        {
            if (IsInteractable)
            {
                GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.RedenAction);
                GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(true);
                GameManager.BattleManager.PlayerCharacter.CurrentTargetAnimal = this;
                GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(true);
                GameManager.GuiReference.BattleUI.ObjektNameLabel.text = Name;
                if (AnimalType != AnimalTypes.Cat)
                {
                    if (AnimalType == AnimalTypes.Cow && ProductionSeconds <= 0 && FeedSeconds > 0 && WateredSeconds > 0)
                    {
                        GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.ErntenAction);
                        GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
                    }
                    else if (GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter > 0)
                    {
                        GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.FeedAction);
                        GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
                    }
                }
            }
            if (Moving)
            {
                return;
            }
            // Skipped while moving so the walking direction set by AutoFacing is not overwritten
            // mid-step.
            Model.transform.LookAt(GameManager.BattleManager.PlayerCharacter.gameObject.transform);
        }
        /// <summary>
        /// Takes one step toward CurrentPath[CurrentPathNode]. It refuses with false when that cell
        /// has MovementBlockedEnemies other than 0. Otherwise it releases the old cell, moves the
        /// grid position at once, claims the new cell if allowed, and tweens the GameObject over
        /// MovementSpeed seconds.
        /// </summary>
        public bool StartMoving()
        {
            if (GameManager.BattleManager.Spielfeld[Convert.ToInt32(CurrentPath[CurrentPathNode].x), Convert.ToInt32(CurrentPath[CurrentPathNode].y)].MovementBlockedEnemies != 0)
            {
                return false;
            }
            Moving = true;
            // Facing must be computed before GridPositionX/Y change below, because AutoFacing
            // compares the target against the current cell.
            AutoFacing(CurrentPath[CurrentPathNode]);
            // Cats blend their walk through a Speed float; other types use Walk/Idle triggers,
            // matched in OnPathFinished.
            if(AnimalType == AnimalTypes.Cat)
                Animator.SetFloat("Speed", 0.5f);
            else
                Animator.SetTrigger("Walk");
            // Keeps the current height and converts the grid target to world units.
            Vector3 target = new Vector3(CurrentPath[CurrentPathNode].x * GameManager.BattleManager.UnitsPerField, gameObject.transform.position.y, CurrentPath[CurrentPathNode].y * GameManager.BattleManager.UnitsPerField);
            // Clears the old cell only if this animal owns it, so another animal's registration is
            // left alone.
            if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Animal == this)
                GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Animal = null;
            GridPositionX = Convert.ToInt32(CurrentPath[CurrentPathNode].x);
            GridPositionY = Convert.ToInt32(CurrentPath[CurrentPathNode].y);
            if (IsInteractable)
            {
                if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Animal == null)
                    GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Animal = this;
            }
            // iTween calls "OnNodeFinished" by name on the moved GameObject when the linear tween
            // ends. The NPCMono on that object holds a reference to this Animal.
            iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", MovementSpeed, "oncomplete", "OnNodeFinished","easetype","linear"));
            return true;
        }

        /// <summary>
        /// Maps a one-step target to a compass direction: larger x is East, smaller y is North.
        /// Straight moves are checked first; for a diagonal the vertical part wins. Example: from
        /// (3,3), target (4,2) matches none of the straight cases and becomes North. A target equal
        /// to the current cell falls into the first case, East.
        /// </summary>
        public void AutoFacing(Vector2 targetField)
        {
            if (targetField.x >= GridPositionX && targetField.y == GridPositionY)
            {
                FaceDirection = GameManager.DirectionExtended.East;
            }
            else if (targetField.x <= GridPositionX && targetField.y == GridPositionY)
            {
                FaceDirection = GameManager.DirectionExtended.West;
            }
            else if (targetField.x == GridPositionX && targetField.y <= GridPositionY)
            {
                FaceDirection = GameManager.DirectionExtended.North;
            }
            else if (targetField.x == GridPositionX && targetField.y >= GridPositionY)
            {
                FaceDirection = GameManager.DirectionExtended.South;
            }
            else if (targetField.y <= GridPositionY)
            {
                FaceDirection = GameManager.DirectionExtended.North;
            }
            else if (targetField.y >= GridPositionY)
            {
                FaceDirection = GameManager.DirectionExtended.South;
            }
            else if (targetField.x <= GridPositionX)
            {
                FaceDirection = GameManager.DirectionExtended.West;
            }
            else if (targetField.x >= GridPositionX)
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
        /// End of one tween step. A paused game, an active follow window or the last node ends the
        /// walk, so a following animal re-paths after every cell. Otherwise it advances to the next
        /// node, and ends the walk if that cell is blocked.
        /// </summary>
        public void OnNodeFinished()
        {
            if (GameManager.CurrentGameState == GameManager.GameState.Pause)
            {
                OnPathFinished();
                return;
            }
            if (maxFollowTime > 0)
            {
                OnPathFinished();
                return;
            }
            if (CurrentPathNode == CurrentPath.Count - 1) //er ist am Ziel angekommen
            {
                OnPathFinished();
                return;
            }
            CurrentPathNode++;
            if (!StartMoving())
            {
                OnPathFinished();
                return;
            }
        }
        /// <summary>
        /// Advances the cyclic PathNode, clears Moving and zeroes CurrentCooldown, so the next
        /// Update can decide again at once. The animation returns to idle.
        /// </summary>
        public void OnPathFinished()
        {
            PathNode++;
            if (PathNode >= Path.Count)
            {
                PathNode = 0;
            }
            CurrentCooldown = 0;
            Moving = false;
            if (AnimalType == AnimalTypes.Cat)
                Animator.SetFloat("Speed", 0);
            else
                Animator.SetTrigger("Idle");
        }
        /// <summary>
        /// Applies FaceDirection as a yaw on the model only, leaving the parent GameObject's
        /// rotation alone. Steps are 45 degrees; South's -360 equals 0.
        /// </summary>
        public void SetFacing()
        {
            switch (FaceDirection)
            {
                case GameManager.DirectionExtended.West:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
                    break;
                case GameManager.DirectionExtended.SouthEast:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0, -135, 0));
                    break;
                case GameManager.DirectionExtended.North:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0, -180, 0));
                    break;
                case GameManager.DirectionExtended.SouthWest:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0, -225, 0));
                    break;
                case GameManager.DirectionExtended.East:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0, -270, 0));
                    break;
                case GameManager.DirectionExtended.NorthWest:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0, -315, 0));
                    break;
                case GameManager.DirectionExtended.South:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0, -360, 0));
                    break;
                case GameManager.DirectionExtended.NorthEast:
                    Model.transform.rotation = Quaternion.Euler(new Vector3(0, -45, 0));
                    break;
            }
        }
        /// <summary>
        /// Tears down the animal by destroying its GameObject and removing it from
        /// BattleManager.Animals. It then frees its grid cell if it owns it, clears the player's
        /// target if it points here, and gives back the building place taken by CheckCoop.
        /// </summary>
        public void Delete()
        {
            UnityEngine.Object.Destroy(gameObject);
            GameManager.BattleManager.Animals.Remove(this);
            if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Animal == this)
            {
                GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Animal = null;
            }
            if (GameManager.BattleManager.PlayerCharacter != null && GameManager.BattleManager.PlayerCharacter.CurrentTargetAnimal == this)
            {
                GameManager.BattleManager.PlayerCharacter.CurrentTargetAnimal = null;
            }
            if (Huehnerstall != null)
                Huehnerstall.Chicken--;
        }
    }
}
