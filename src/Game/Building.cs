/*
 * Places a multi-cell building on the BattleManager grid and adds its movement-blocking weights to
 * every cell it covers. It then instantiates the prefab chosen by the identifier string and wires
 * up that prefab's lights and interactables, plus a water trough for the chicken coop whose
 * visibility follows waterAmount. Lights go into the BattleManager light lists. Delete undoes the
 * constructor: it subtracts the same weights from the same cells, unregisters the lights, deletes
 * the interactables and destroys the scene object. The constructor never adds the building to
 * BattleManager.Buildings, but Delete removes it from there.
 */
using UnityEngine;
using System.Collections.Generic;
using Selnotor.Harvest.Extensions;

namespace Selnotor.Harvest.Game
{
    public class Building
    {

        /// <summary>
        /// The constructor sets the type from the identifier string; "laterne" maps to light.
        /// </summary>
        public enum BuildingTypes
        {
            playerHouse,
            light,
            huehnerstall
        }

        
        public GameObject gameObject;
        public int GridPositionX;
        public int GridPositionY;
        public string Identifier;
        public BuildingTypes BuildingType;

        public int InteractableX;
        public int InteractableY;

        /// <summary>
        /// These are weights, not flags. They are added to each covered cell's MovementBlocked and
        /// MovementBlockedEnemies counters, so overlapping blockers stack, and Delete must subtract
        /// exactly these stored values.
        /// </summary>
        public int BlocksMovement;
        public int BlocksMovementEnemies;
        /// <summary>
        /// Holds the cells of the footprint, clipped to the map. Delete walks this same list, so it
        /// must not change between construction and Delete.
        /// </summary>
        public List<Vector2> Blocked = new List<Vector2>();

        public Selnotor.Harvest.Management.GameManager.Direction FaceDirection;

        public GameObject Light;
        public GameObject Light2;
        public GameObject LightToDeactivate;

        /// <summary>
        /// Each interaction point is a separate object placed on grid coordinates, and Delete calls
        /// Delete on each one that is not null.
        /// </summary>
        public Interactable Interactable;
        public Interactable Interactable2;

        /// <summary>
        /// Only the chicken coop sets this; it stays null for other buildings, which makes
        /// UpdateWater do nothing for them.
        /// </summary>
        GameObject WaterTrough;
        public int waterAmount;

        public int Chicken;


        public Building(string identifier, int gridX, int gridY, int sizeX, int sizeY, int blocking, int blockingEnemies, int interactableX, int interactableY, Management.GameManager.Direction faceDirection)
        {
            Identifier = identifier;
            this.GridPositionX = gridX;
            this.GridPositionY = gridY;
            this.BlocksMovement = blocking;
            this.BlocksMovementEnemies = blockingEnemies;
            this.InteractableX = interactableX;
            this.InteractableY = interactableY;
            this.FaceDirection = faceDirection;

            // The footprint spans gridX to gridX + sizeX - 1, and likewise for Y, cut off at
            // Map_Size. For example, gridX 2, sizeX 3 and Map_Size 4 cover only columns 2 and 3.
            for (int x = GridPositionX; x < GridPositionX + sizeX; x++)
            {
                if (x >= Management.GameManager.BattleManager.Map_Size)
                {
                    break;
                }
                for (int z = GridPositionY; z < (GridPositionY + sizeY); z++)
                {
                    if (z >= Management.GameManager.BattleManager.Map_Size)
                    {
                        break;
                    }
                    Blocked.Add(new Vector2(x, z));
                }
            }

            // Adding rather than setting lets another blocker on the same cell keep it blocked
            // after this building is removed.
            foreach (Vector2 v in Blocked)
            {
                Management.GameManager.BattleManager.Spielfeld[(int)v.x, (int)v.y].MovementBlocked += blocking;
                Management.GameManager.BattleManager.Spielfeld[(int)v.x, (int)v.y].MovementBlockedEnemies += blockingEnemies;
            }
            
            switch (identifier)
            {
                case "playerHouse1":
                    // The local position is overwritten at the end of the constructor, so the
                    // spawn position given here does not stick.
                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.PlayerHouse1, Management.GameManager.GuiReference.BuildingParent, true);
                    BuildingType = BuildingTypes.playerHouse;

                    Light = gameObject.GetChildByName("Korrektur").gameObject.GetChildByName("light").gameObject;
                    Management.GameManager.BattleManager.Lights.Add(Light);

                    // The door sits at the grid position plus the interactable offset, and the
                    // mailbox sits one column to the left of the door.
                    Interactable = new Interactable("door", this.GridPositionX + this.InteractableX, this.GridPositionY + this.InteractableY, 1, 1, 0, 0, Management.GameManager.Direction.Down, false, -99, false);
                    Interactable2 = new Interactable("mailbox", this.GridPositionX + this.InteractableX -1, this.GridPositionY + this.InteractableY, 1, 1, 0, 0, Management.GameManager.Direction.Down, false, -99, false);

                    // The GUI mailbox indicator is taken from the first player house built while
                    // it is unset; later houses leave it as it is.
                    if (Management.GameManager.GuiReference.Mailbox.InteractionIndicator == null)
                    {
                        Management.GameManager.GuiReference.Mailbox.InteractionIndicator = gameObject.GetChildByName("Korrektur").gameObject.GetChildByName("mailbox").gameObject.GetChildByName("indicator").gameObject;
                    }
                    break;

                case "laterne":
                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.Laterne, Management.GameManager.GuiReference.BuildingParent, true);
                    BuildingType = BuildingTypes.light;
                    Light = gameObject.GetChildByName("light").gameObject;
                    Light2 = gameObject.GetChildByName("an").gameObject;
                    LightToDeactivate = gameObject.GetChildByName("aus").gameObject;
                    Management.GameManager.BattleManager.Lights.Add(Light);
                    Management.GameManager.BattleManager.Lights.Add(Light2);
                    Management.GameManager.BattleManager.LightsDeactivate.Add(LightToDeactivate);

                    // Rotation is relative to the prefab's own orientation, about Y: Up turns 180,
                    // Left 90 and Right 270 degrees. Down or any other value keeps the prefab as
                    // authored.
                    switch (faceDirection)
                    {
                        case Management.GameManager.Direction.Up:
                            gameObject.transform.Rotate(0, 180, 0);
                            break;
                        case Management.GameManager.Direction.Left:
                            gameObject.transform.Rotate(0, 90, 0);
                            break;
                        case Management.GameManager.Direction.Right:
                            gameObject.transform.Rotate(0, 270, 0);
                            break;
                    }
                    break;

                case "huehnerstall":
                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.Huehnerstall, Management.GameManager.GuiReference.BuildingParent, true);
                    BuildingType = BuildingTypes.huehnerstall;

                    WaterTrough = gameObject.GetChildByName("korrektur").gameObject.GetChildByName("Trough_wasser").gameObject.GetChildByName("wasser").gameObject;
                    // A new coop starts with 12 units of water, and UpdateWater makes the trough
                    // visible for that amount.
                    waterAmount = 12;
                    Chicken = 0;
                    UpdateWater();

                    // Unlike the house's interactables, the coop's sits at the building's own grid
                    // position and ignores InteractableX and InteractableY.
                    Interactable = new Interactable("chickenCoopFillWater", this.GridPositionX, this.GridPositionY, 1, 1, 0, 0, Management.GameManager.Direction.Down, false, -99, false);

                    switch (faceDirection)
                    {
                        case Management.GameManager.Direction.Up:
                            gameObject.transform.Rotate(0, 180, 0);
                            break;
                        case Management.GameManager.Direction.Left:
                            gameObject.transform.Rotate(0, 90, 0);
                            break;
                        case Management.GameManager.Direction.Right:
                            gameObject.transform.Rotate(0, 270, 0);
                            break;
                    }
                    break;

                default:
                    UnityEngine.Debug.LogError("error 9728 - invalid identifier: " + identifier);
                    break;
            }

            // World position is the grid index times UnitsPerField on X and Z. For example, grid
            // (3, 5) with 2 units per field gives (6, 0, 10).
            gameObject.transform.localPosition = new Vector3(this.GridPositionX * Management.GameManager.BattleManager.UnitsPerField, 0, this.GridPositionY * Management.GameManager.BattleManager.UnitsPerField);
        }

        /// <summary>
        /// Decrements with no lower bound; UpdateWater hides the water for any result below 1.
        /// </summary>
        public void ReduceWaterAmount()
        {
            waterAmount--;
            UpdateWater();
        }

        /// <summary>
        /// Shows the water mesh while at least one unit remains and hides it at zero or below.
        /// </summary>
        public void UpdateWater()
        {
            if (WaterTrough != null)
            {
                if (waterAmount <1)
                {
                    WaterTrough.SetActive(false);
                }
                else
                {
                    WaterTrough.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Subtracts the stored weights from the same cells the constructor added them to, so the
        /// grid counters return to their earlier values.
        /// </summary>
        public void Delete()
        {
            foreach (Vector2 v in Blocked)
            {
                Management.GameManager.BattleManager.Spielfeld[(int)v.x, (int)v.y].MovementBlocked -= BlocksMovement;
                Management.GameManager.BattleManager.Spielfeld[(int)v.x, (int)v.y].MovementBlockedEnemies -= BlocksMovementEnemies;
            }

            GameObject.Destroy(gameObject);
            // The constructor never adds the building to this list, so whoever created it is
            // expected to have done so.
            Management.GameManager.BattleManager.Buildings.Remove(this);
            if (Light != null)
            {
                Management.GameManager.BattleManager.Lights.Remove(Light);
            }

            if (Light2 != null)
            {
                Management.GameManager.BattleManager.Lights.Remove(Light2);
            }

            if (LightToDeactivate != null)
            {
                Management.GameManager.BattleManager.LightsDeactivate.Remove(LightToDeactivate);
            }

            if (Interactable != null)
            {
                Interactable.Delete();
            }

            if (Interactable2 != null)
            {
                Interactable2.Delete();
            }
        }
    }
}
