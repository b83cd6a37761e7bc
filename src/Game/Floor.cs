/*
 * Places one tile on the battle map. It raises the grid cell's blocking counters, creates the
 * prefab chosen by its identifier under the floor parent, and for the water and field identifiers
 * puts an Interactable into the cell. A path tile picks its graphic from a bitmask of which of its
 * four neighbours are also paths, then asks those neighbours to recompute their own graphic so the
 * new piece joins the road around it. GetPathValue, SetCorrectPathGraphic and
 * CheckCurrentPathGraphic work through the shared objectsToCheck list and the currentPathValue
 * field. Delete lowers the counters again, deletes the Interactable and clears the cell's Floor
 * reference.
 */
using System;
using System.Collections.Generic;
using Selnotor.Harvest.Management;
using Selnotor.Harvest.Extensions;
using UnityEngine;


namespace Selnotor.Harvest.Game
{
    /// <summary>
    /// Is used for all walkable and unwalkable textures, could also have an 3D Mesh for the unwalkable objects
    /// </summary>
    [Serializable]
    public class Floor
    {
        /// <summary>
        /// the UnityEngine.GameObject one to see/ use
        /// </summary>
        [NonSerialized]
        public GameObject gameObject;

        public string Identifier; // identifier of the floor
        public int TextureID;
        public bool BlocksMovement; // defines, if the character can walk on this field
        public bool BlocksMovementEnemies; // defines, if the enemies can walk on this field
        public float Speed; // Speed, with which the character moves over it
        public int GridPositionX; // X Position of grid -> Gird position == Spielfeldposition
        public int GridPositionY; // Y Position of grid -> Gird position == Spielfeldposition
        /// <summary>
        /// Cells whose blocking counters this floor raised. The full constructor adds only its own
        /// cell, and Delete lowers the counter of each entry once, so raises and drops stay
        /// balanced.
        /// </summary>
        public List<Vector2> Blocked;
        public Interactable Interactable;

        /// <summary>
        /// Neighbour bitmask last used to choose the path graphic: 2 for X-1, 8 for Y-1, 4 for X+1
        /// and 1 for Y+1. It stays 0 for floors that are not paths.
        /// </summary>
        private int currentPathValue;

        /// <summary>
        /// Applied as a turn about Y at the end of the full constructor, for every identifier
        /// except "path".
        /// </summary>
        public GameManager.Direction FaceDirection;

        /// <summary>
        /// used for all paths, to check, if the neighbour(= the "floor" at the searched position) is also a path
        /// </summary>
        private List<Floor> objectsToCheck;

        /// <summary>
        /// Only the full constructor sets this to true; the parameterless one leaves the default
        /// false.
        /// </summary>
        public bool SaveInSavegame;

        /// <summary>
        /// Sets only the speed. Blocked, gameObject and the grid counters stay untouched, so
        /// nothing is placed on the map.
        /// </summary>
        public Floor()
        {
            Speed = 0.8f;
        }

        /// <summary>
        /// Creates the floor on the battlemap and instantiates the UnityEngine.GameObject
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="blocksMovement"></param>
        /// <param name="blocksMovementEnemies"></param>
        /// <param name="speed"></param>
        /// <param name="gridX"></param>
        /// <param name="gridY"></param>
        /// <param name="textureID"></param>
        /// <param name="direction"></param>
        public Floor(string identifier,
                     bool blocksMovement,
                     bool blocksMovementEnemies,
                     float speed,
                     int gridX,
                     int gridY,
                     int textureID,
                     GameManager.Direction direction)
        {
            Blocked = new List<Vector2>();
            Identifier = identifier;
            BlocksMovement = blocksMovement;
            BlocksMovementEnemies = blocksMovementEnemies;
            Speed = speed;
            GridPositionX = gridX;
            GridPositionY = gridY;
            TextureID = textureID;
            FaceDirection = direction;
            SaveInSavegame = true;

            // The Spielfeld counters are integers rather than flags, so several objects may block
            // one cell, and the cell is free again only when each of them has been removed.
            // Enemy.StartMoving steps only onto a cell whose enemy counter is 0.
            if (BlocksMovement)
            {
                GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].MovementBlocked++;
            }
            if (BlocksMovementEnemies)
            {
                GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].MovementBlockedEnemies++;
            }
            this.Blocked.Add(new Vector2(GridPositionX, GridPositionY));

            switch (identifier)
            {
                case "basicFloor":
                    // -99 asks for a random variant. Random.Range with int bounds excludes the
                    // upper bound, so the index always fits the BasicFloor array.
                    if (TextureID == -99)
                    {
                        TextureID = UnityEngine.Random.Range(0, GameManager.PrefabManager.BasicFloor.Length);
                    }
                    gameObject = GameObject.Instantiate(GameManager.PrefabManager.BasicFloor[TextureID], GameManager.GuiReference.FloorParent.transform, true);
                    break;
                case "boden":
                    gameObject = GameObject.Instantiate(GameManager.PrefabManager.Boden, GameManager.GuiReference.FloorParent.transform, true);
                    break;
                case "path":
                    // SetCorrectPathGraphic(true) works out the bitmask from the neighbours and
                    // fills objectsToCheck with the neighbouring path floors.
                    gameObject = SetCorrectPathGraphic(true);
                    // This cell gets its Floor set after the graphic is chosen but before the
                    // neighbours are rechecked below, so their GetPathValue now counts this tile
                    // and their bitmask gains the bit facing it.
                    GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Floor = this;
                    GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].IsRoad = true;
                    // Each neighbour recomputes with checkNeighbours false, so the update reaches
                    // only one step out and never comes back to this tile.
                    foreach (Floor f in objectsToCheck)
                    {
                        f.CheckCurrentPathGraphic();
                    }
                    objectsToCheck.Clear();
                    break;
                case "water":
                    gameObject = GameObject.Instantiate(GameManager.PrefabManager.Water, GameManager.GuiReference.FloorParent.transform, true);
                    // The water tile's Interactable is stored in the grid cell. The border and
                    // edge variants below also use the name "water", so they differ only in their
                    // prefab.
                    Interactable = new Interactable(identifier, GridPositionX, GridPositionY, 1, 1, 0, 0, GameManager.Direction.Down, false, -99, true);
                    // The Interactable reuses this tile's GameObject instead of creating its own.
                    Interactable.gameObject = this.gameObject;
                    GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Interactable = Interactable;
                    break;
                case "waterBorder":
                    gameObject = GameObject.Instantiate(GameManager.PrefabManager.WasserRand, GameManager.GuiReference.FloorParent.transform, true);
                    Interactable = new Interactable("water", GridPositionX, GridPositionY, 1, 1, 0, 0, GameManager.Direction.Down, false, -99, true);
                    Interactable.gameObject = this.gameObject;
                    GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Interactable = Interactable;
                    break;
                case "waterEdge":
                    gameObject = GameObject.Instantiate(GameManager.PrefabManager.WasserEcke, GameManager.GuiReference.FloorParent.transform, true);
                    Interactable = new Interactable("water", GridPositionX, GridPositionY, 1, 1, 0, 0, GameManager.Direction.Down, false, -99, true);
                    Interactable.gameObject = this.gameObject;
                    GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Interactable = Interactable;
                    break;
                case "waterEdge2":
                    gameObject = GameObject.Instantiate(GameManager.PrefabManager.WasserEcke2, GameManager.GuiReference.FloorParent.transform, true);
                    Interactable = new Interactable("water", GridPositionX, GridPositionY, 1, 1, 0, 0, GameManager.Direction.Down, false, -99, true);
                    Interactable.gameObject = this.gameObject;
                    GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Interactable = Interactable;
                    break;
                case "feld":
                    gameObject = GameObject.Instantiate(GameManager.PrefabManager.Feld, GameManager.GuiReference.FloorParent.transform, true);
                    Interactable = new Interactable(identifier, GridPositionX, GridPositionY, 1, 1, 0, 0, GameManager.Direction.Down, false, -99, true);
                    GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Interactable = Interactable;
                    break;
            }

            // Grid coordinates map to local X and Z at UnitsPerField each, with Y at 0; for
            // example, grid (3, 2) with 2 units per field lands at (6, 0, 4).
            gameObject.transform.localPosition = new Vector3(GridPositionX * GameManager.BattleManager.UnitsPerField, 0, GridPositionY * GameManager.BattleManager.UnitsPerField);
            // Down keeps the prefab's own rotation; a path is turned by its neighbours alone.
            switch (Identifier == "path" ? GameManager.Direction.Down : FaceDirection)
            {
                // Rotate turns relative to the prefab's own rotation: Up is a half turn, and Left
                // and Right are 90 and 270 degrees.
                case GameManager.Direction.Up:
                    gameObject.transform.Rotate(0, 180, 0);
                    break;
                case GameManager.Direction.Left:
                    gameObject.transform.Rotate(0, 90, 0);
                    break;
                case GameManager.Direction.Right:
                    gameObject.transform.Rotate(0, 270, 0);
                    break;
                default:
                    break;
            }
            if (objectsToCheck != null)
            {
                foreach (Floor f in objectsToCheck)
                {
                    f.CheckCurrentPathGraphic();
                }
                objectsToCheck.Clear();
            }

            // In the editor scene the colliders are removed right after the tile is created.
            if (GameManager.CurrentGameScene == GameManager.GameScene.Editor)
            {
                DeleteCollider();
            }
        }

        /// <summary>
        /// checks, if the path artwork must be changed
        /// </summary>
        public void CheckCurrentPathGraphic()
        {
            // Recomputes without collecting neighbours. If the bitmask is unchanged, the existing
            // object is kept as it is.
            if (GetPathValue(false) != currentPathValue)
            {
                currentPathValue = GetPathValue(false);
                // The shapes are separate prefabs, not only rotations, so the old object is
                // destroyed and a new one built. The new instance does not take over the old
                // position, so it is placed again.
                GameObject.Destroy(gameObject);
                gameObject = SetCorrectPathGraphic(false);
                gameObject.transform.localPosition = new Vector3(GridPositionX * GameManager.BattleManager.UnitsPerField, 0, GridPositionY * GameManager.BattleManager.UnitsPerField);
            }
        }

        /// <summary>
        /// deletes the collider, in this scene the battlemode scene uses the same script so has to be delted in the editor mode
        /// </summary>
        public void DeleteCollider()
        {
            // Copes with a missing object or missing colliders. A BoxCollider on the root and a
            // child named "Collider" are both removed when present.
            if (gameObject != null)
            {
                if (gameObject.GetComponent<BoxCollider>() != null)
                {
                    GameObject.Destroy(gameObject.GetComponent<BoxCollider>());
                }
                if (gameObject.GetChildByName("Collider") != null)
                {
                    GameObject.Destroy(gameObject.GetChildByName("Collider").gameObject);
                }
            }
        }

        /// <summary>
        /// Sets the value of that path artwork
        /// </summary>
        /// <param name="checkNeighbours"></param>
        /// <returns></returns>
        public int GetPathValue(bool checkNeighbours)
        {
            // Each neighbouring path adds its bit. For example, paths at X-1 and X+1 give 2 + 4 =
            // 6, and paths at Y-1 and Y+1 give 8 + 1 = 9.
            int value = 0;
            // The edge checks keep indices within 0..CurrentLevelSizeX-1 and
            // 0..CurrentLevelSizeY-1, so a tile on the map border simply lacks the bit for the
            // side outside the map.
            if (GridPositionX > 0)
                if (GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Floor != null)
                    if (GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Floor.Identifier == "path")
                    {
                        // With checkNeighbours true, objectsToCheck must already exist;
                        // SetCorrectPathGraphic creates it before calling this.
                        if (checkNeighbours)
                            objectsToCheck.Add(GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Floor);
                        value += 2;
                    }
            if (GridPositionY > 0)
                if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Floor != null)
                    if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Floor.Identifier == "path")
                    {
                        if (checkNeighbours)
                            objectsToCheck.Add(GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Floor);
                        value += 8;
                    }
            if (GridPositionX < GameManager.BattleManager.CurrentLevelSizeX - 1)
                if (GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Floor != null)
                    if (GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Floor.Identifier == "path")
                    {
                        if (checkNeighbours)
                            objectsToCheck.Add(GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Floor);
                        value += 4;
                    }
            if (GridPositionY < GameManager.BattleManager.CurrentLevelSizeY - 1)
                if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Floor != null)
                    if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Floor.Identifier == "path")
                    {
                        if (checkNeighbours)
                            objectsToCheck.Add(GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Floor);
                        value += 1;
                    }

            return value;
        }

        /// <summary>
        /// Sets the correct width for the artwork, calculated by GetPathValue()
        /// </summary>
        /// <param name="getNewValue"></param>
        /// <returns></returns>
        public GameObject SetCorrectPathGraphic(bool getNewValue)
        {
            // A new list on each call, so a recheck from CheckCurrentPathGraphic also drops
            // entries left over from before.
            objectsToCheck = new List<Floor>();
            // With false, the stored currentPathValue is used; CheckCurrentPathGraphic sets it
            // just before calling.
            if (getNewValue)
            {
                currentPathValue = GetPathValue(true);
            }
            GameObject value;
            switch (currentPathValue)
            {
                //---Curve   3
                case 3:
                    // Curves join two neighbours at right angles: 3 is Y+1 and X-1, 5 is Y+1 and
                    // X+1, 12 is X+1 and Y-1, and 10 is X-1 and Y-1. Each is the same prefab
                    // turned a further quarter. Quaternion.Euler sets the rotation outright and
                    // replaces the prefab's own.
                    value = GameObject.Instantiate(GameManager.PrefabManager.PathCurve, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    return value;
                case 5:
                    value = GameObject.Instantiate(GameManager.PrefabManager.PathCurve, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    return value;
                case 12:
                    value = GameObject.Instantiate(GameManager.PrefabManager.PathCurve, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    return value;
                case 10:
                    value = GameObject.Instantiate(GameManager.PrefabManager.PathCurve, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
                    return value;

                //---2-way   6
                case 6:
                    // Straight pieces: 6 joins X-1 and X+1, and 9 joins Y-1 and Y+1.
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path2Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    return value;
                case 9:
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path2Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    return value;

                //---3-way   7
                case 7:
                    // Each T-junction is named by its missing side: 7 lacks Y-1, 13 lacks X-1, 14
                    // lacks Y+1 and 11 lacks X+1.
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path3Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
                    return value;
                case 13:
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path3Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    return value;
                case 14:
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path3Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    return value;
                case 11:
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path3Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    return value;

                //---4-way   15
                case 15:
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path4Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    return value;

                //---1-way(With hole)    1 2 4 8
                case 1:
                    // Dead ends, with exactly one neighbouring path: bit 1, 2, 4 or 8.
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path1Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    return value;
                case 2:
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path1Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
                    return value;
                case 4:
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path1Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    return value;
                case 8:
                    value = GameObject.Instantiate(GameManager.PrefabManager.Path1Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
                    value.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    return value;
            }

            // Reached for any value not listed above, such as 0 for a path tile with no path
            // neighbours. It gets the same unrotated dead-end piece as value 1.
            value = GameObject.Instantiate(GameManager.PrefabManager.Path1Way, GameManager.GuiReference.FloorParent.transform, true) as GameObject;
            return value;
        }

        /// <summary>
        /// Deletes itself
        /// </summary>
        public void Delete()
        {
            GameObject.Destroy(gameObject);
            // Each flag lowers its own counter for every Blocked entry, matching the increments in
            // the constructor.
            if (BlocksMovement)
            {
                foreach (Vector2 tempPos in Blocked)
                {
                    GameManager.BattleManager.Spielfeld[(int)tempPos.x, (int)tempPos.y].MovementBlocked--;
                }
            }
            if (BlocksMovementEnemies)
            {
                foreach (Vector2 tempPos in Blocked)
                {
                    GameManager.BattleManager.Spielfeld[(int)tempPos.x, (int)tempPos.y].MovementBlockedEnemies--;
                }
            }

            if (Interactable != null)
            {
                Interactable.Delete();
            }

            // Clears the cell's Floor reference, so a neighbouring path's next GetPathValue no
            // longer counts this tile.
            GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Floor = null;
        }
    }
}
