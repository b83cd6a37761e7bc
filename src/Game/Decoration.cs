/*
 * Places single-cell scenery on the BattleManager grid. It raises the cell's blocking counters,
 * picks a prefab from the identifier and a texture index (random when it is -99), then positions
 * and rotates the model. Fences ("zaun") choose their own model from a 4-bit neighbour code built
 * by GetPathValue and become a corner piece ("zaunecke") for the four L-shaped codes. When a fence
 * is placed, the neighbouring fences found during that scan recompute their code and swap their
 * model if it changed, so a run of fences stays joined. In the editor scene the model's colliders
 * are stripped. Delete reverses the cell counters and clears the cell's Decoration slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Selnotor.Harvest.Game
{
    public class Decoration
    {
        public GameObject gameObject;
        public string Identifier;
        /// <summary>
        /// Index into the prefab array for the identifier. A value of -99 means pick one at random,
        /// and the chosen index is then stored back here.
        /// </summary>
        public int TextureID;

        /// <summary>
        /// These are booleans, unlike Building's weights: each true flag adds exactly one to the
        /// cell counter, and Delete subtracts one.
        /// </summary>
        public bool BlocksMovement;
        public bool BlocksMovementEnemies;

        public float Speed;

        public int GridPositionX;
        public int GridPositionY;
        /// <summary>
        /// Holds only the decoration's own cell; Delete walks it to undo the counters.
        /// </summary>
        public List<Vector2> Blocked = new List<Vector2>();

        public Selnotor.Harvest.Management.GameManager.Direction FaceDirection;

        public Interactable Interactable;

        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        public bool SaveInSavegame;

        //SetCorrectZaunGraphic
        List<Decoration> objectsToCheck;
        /// <summary>
        /// Holds the last neighbour code used to pick the fence model (bits: 1 below, 2 left, 4
        /// right, 8 above). objectsToCheck collects the neighbouring fences seen while computing
        /// the code, so they can be refreshed after this fence is placed.
        /// </summary>
        int currentPathValue;





        public Decoration(string identifier, bool blocksMovement, bool blocksMovementEnemies, int gridX, int gridY, int textureID, Management.GameManager.Direction faceDirection, bool saveinSaveGame)
        {
            Identifier = identifier;
            BlocksMovement = blocksMovement;
            BlocksMovementEnemies = blocksMovementEnemies;
            GridPositionX = gridX;
            GridPositionY = gridY;
            TextureID = textureID;
            FaceDirection = faceDirection;
            SaveInSavegame = saveinSaveGame;

            // The counters are incremented, so several blockers on one cell stack, and removing
            // one does not unblock the others.
            if (BlocksMovement == true)
            {
                Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].MovementBlocked++;
            }

            if (BlocksMovementEnemies == true)
            {
                Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].MovementBlockedEnemies++;
            }
            Blocked.Add(new Vector2(GridPositionX, GridPositionY));

            switch (identifier)
            {
                case "trees":
                    // A texture ID passed in is kept; -99 asks for a random one within the tree
                    // prefab array.
                    if (TextureID == -99)
                    {
                        TextureID = Random.Range(0, Management.GameManager.PrefabManager.Tree.Length);
                    }

                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.Tree[TextureID], Management.GameManager.GuiReference.DecorationParent, true);

                    // The tree's interactable reuses the tree model and its texture index and is
                    // stored on the cell.
                    Interactable = new Interactable(identifier, GridPositionX, GridPositionY, 1, 1, 0, 0, Management.GameManager.Direction.Down, false, -99, false);
                    Interactable.gameObject = gameObject;
                    Interactable.ModelID = TextureID;
                    Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Interactable = Interactable;
                    break;
                case "scarecrow":
                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.Scarecrow, Management.GameManager.GuiReference.DecorationParent, true);
                    break;
                case "signBuild":
                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.Sign_Build, Management.GameManager.GuiReference.DecorationParent, true);
                    break;
                case "zaun":
                    
                    // The fence registers on its cell before choosing a graphic, so neighbours
                    // refreshed afterwards see it when they scan their own surroundings.
                    Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Decoration = this;
                    // Passing true computes the code fresh and fills objectsToCheck with the
                    // adjacent fences.
                    this.gameObject = SetCorrectZaunGraphic(true);
                    break;
                case "stones":
                    if (TextureID == -99)
                    {
                        TextureID = Random.Range(0, Management.GameManager.PrefabManager.Stones.Count());
                    }

                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.Stones[TextureID], Management.GameManager.GuiReference.DecorationParent, true);
                    break;
                case "plants":
                    if (TextureID == -99)
                    {
                        TextureID = Random.Range(0, Management.GameManager.PrefabManager.Plants.Count());
                    }

                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.Plants[TextureID], Management.GameManager.GuiReference.DecorationParent, true);
                    break;
                case "waterDecoration":
                    if (TextureID == -99)
                    {
                        TextureID = Random.Range(0, Management.GameManager.PrefabManager.WaterDecoration.Count());
                    }

                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.WaterDecoration[TextureID], Management.GameManager.GuiReference.DecorationParent, true);
                    break;
                case "zaunecke":
                    // Corner pieces also register on the cell, so neighbouring fences count them
                    // as connections.
                    Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Decoration = this;
                    this.gameObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.ZaunEcke, Management.GameManager.GuiReference.DecorationParent, true);
                    break;

                default:
                    UnityEngine.Debug.Log("invalid identifier: " + identifier);
                    // Returns early because no model was created, which skips positioning, facing
                    // and the neighbour refresh.
                    return;
            }

            gameObject.transform.localPosition = new Vector3(this.GridPositionX * Management.GameManager.BattleManager.UnitsPerField, 0, this.GridPositionY * Management.GameManager.BattleManager.UnitsPerField);
            // Must run after the graphic is chosen, because SetCorrectZaunGraphic may overwrite
            // FaceDirection for corners.
            SetCorrectFacing();

            // objectsToCheck stays null for decorations that are not fences. For a fence it holds
            // the adjacent fences, which now see this one and may switch between straight and
            // corner models.
            if (objectsToCheck != null)
            {
                foreach (Decoration decoration in objectsToCheck)
                {
                    decoration.CheckCurrentPathGraphic();
                }
                objectsToCheck.Clear();
            }

            // In the editor the placed models end up with their colliders removed.
            if (Management.GameManager.CurrentGameScene == Management.GameManager.GameScene.Editor)
            {
                DeleteCollider();
            }
        }

        /// <summary>
        /// Rotate is relative, so this is meant for a freshly instantiated model; calling it twice
        /// on the same object would add the turn again. Down and any other value keep the prefab's
        /// orientation.
        /// </summary>
        public void SetCorrectFacing()
        {
            switch (FaceDirection)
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
        }

        /// <summary>
        /// Destroys every BoxCollider, walking backwards over the array. For capsule and mesh
        /// colliders only the first component found is removed.
        /// </summary>
        public void DeleteCollider()
        {
            if (gameObject != null)
            {
                if (gameObject.GetComponent<BoxCollider>() != null)
                {
                    BoxCollider[] collider = gameObject.GetComponents<BoxCollider>();
                    for (int i = collider.Count() - 1; i >= 0; i--)
                    {
                        GameObject.Destroy(collider[i]);
                    }
                }


                if (gameObject.GetComponent<CapsuleCollider>() != null)
                {
                    GameObject.Destroy(gameObject.GetComponent<CapsuleCollider>());
                }

                if (gameObject.GetComponent<MeshCollider>() != null)
                {
                    GameObject.Destroy(gameObject.GetComponent<MeshCollider>());
                }
            }
        }

        /// <summary>
        /// Called on neighbours after a fence is placed. It recomputes the code without collecting
        /// neighbours, so the refresh does not spread further, and it rebuilds the model only when
        /// the code actually changed.
        /// </summary>
        public void CheckCurrentPathGraphic()
        {
            int value = GetPathValue(false);
            if (value != currentPathValue)
            {
                currentPathValue = value;
                GameObject.Destroy(gameObject);
                // Passing false reuses the currentPathValue just stored instead of scanning again.
                gameObject = SetCorrectZaunGraphic(false);
                // The new instance starts unpositioned and unrotated, so position, facing and
                // collider removal in the editor are repeated here.
                gameObject.transform.localPosition = new Vector3(this.GridPositionX * Management.GameManager.BattleManager.UnitsPerField, 0, this.GridPositionY * Management.GameManager.BattleManager.UnitsPerField);
                SetCorrectFacing();

                if (Management.GameManager.CurrentGameScene == Management.GameManager.GameScene.Editor)
                {
                    DeleteCollider();
                }
            }
        }

        /// <summary>
        /// Maps the neighbour code to a model, and only the L-shaped codes become corners. Code 3
        /// (below and left) faces Left, 5 (below and right) faces Up, 12 (right and above) faces
        /// Right and 10 (left and above) faces Down. Every other code, including straight runs,
        /// ends and crossings, gets a straight fence.
        /// </summary>
        public GameObject SetCorrectZaunGraphic(bool getNewValue)
        {
            GameObject returnObject;

            // The list is reset on every call, so it holds only the neighbours found by this
            // call's scan.
            objectsToCheck = new List<Decoration>();

            if (getNewValue)
            {
                currentPathValue = GetPathValue(true);
            }

            switch (currentPathValue)
            {
                case 3:
                    // The identifier changes so that later scans treat this piece as a corner;
                    // both names count as a connected fence.
                    this.Identifier = "zaunecke";
                    returnObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.ZaunEcke, Management.GameManager.GuiReference.DecorationParent, true);
                    FaceDirection = Management.GameManager.Direction.Left;
                    break;

                case 5:
                    
                    
                    this.Identifier = "zaunecke";
                    returnObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.ZaunEcke, Management.GameManager.GuiReference.DecorationParent, true);
                    FaceDirection = Management.GameManager.Direction.Up;
                    break;

                case 12:
                    this.Identifier = "zaunecke";
                    returnObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.ZaunEcke, Management.GameManager.GuiReference.DecorationParent, true);
                    FaceDirection = Management.GameManager.Direction.Right;
                    break;

                case 10:
                    this.Identifier = "zaunecke";
                    returnObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.ZaunEcke, Management.GameManager.GuiReference.DecorationParent, true);
                    FaceDirection = Management.GameManager.Direction.Down;
                    break;

                default:
                    // A value of -99 triggers a random pick once. The stored index then keeps the
                    // same straight model on later rebuilds.
                    if (TextureID == -99)
                    {
                        TextureID = UnityEngine.Random.Range(0, Management.GameManager.PrefabManager.Zaun.Count());
                    }
                    returnObject = (GameObject)GameObject.Instantiate(Management.GameManager.PrefabManager.Zaun[TextureID], Management.GameManager.GuiReference.DecorationParent, true);
                    break;
            }

            return returnObject;
        }


        /// <summary>
        /// Builds the code from the four adjacent cells within level bounds: left adds 2, up (Y -
        /// 1) adds 8, right adds 4 and down (Y + 1) adds 1. A neighbour counts when its Decoration
        /// is "zaun" or "zaunecke", or when the cell has no Decoration but a door interactable
        /// stands there. For example, fences on the left and below give 2 + 1 = 3. With
        /// checkNeighbours true, each adjacent fence is also added to objectsToCheck, which must
        /// already exist.
        /// </summary>
        public int GetPathValue(bool checkNeighbours)
        {
            int currentValue = 0;

            //check left
            if (GridPositionX > 0)
            {
                if (Management.GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Decoration != null)
                {
                    if (Management.GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Decoration.Identifier.Equals("zaun") ||
                        Management.GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Decoration.Identifier.Equals("zaunecke"))
                    {
                        if (checkNeighbours)
                        {
                            objectsToCheck.Add(Management.GameManager.BattleManager.Spielfeld[GridPositionX - 1, GridPositionY].Decoration);
                        }
                        currentValue = currentValue + 2;
                    }
                }
                else
                {
                    // Doors are not decorations, so they are looked up in the interactable list;
                    // this lets a fence run connect to a door.
                    if (Management.GameManager.BattleManager.Interactables.Any(i => i.InteractableType == Interactable.InteractableTypes.door
                        && i.GridPositionX == this.GridPositionX - 1 && i.GridPositionY == this.GridPositionY))
                    {
                        currentValue = currentValue + 2;
                    }
                }
            }

            //check up
            if (GridPositionY > 0)
            {
                if (Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Decoration != null)
                {
                    if (Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Decoration.Identifier.Equals("zaun") ||
                        Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Decoration.Identifier.Equals("zaunecke"))
                    {
                        if (checkNeighbours)
                        {
                            objectsToCheck.Add(Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY - 1].Decoration);
                        }
                        currentValue = currentValue + 8;
                    }
                }
                else
                {
                    if (Management.GameManager.BattleManager.Interactables.Any(i => i.InteractableType == Interactable.InteractableTypes.door
                        && i.GridPositionX == this.GridPositionX && i.GridPositionY == this.GridPositionY - 1))
                    {
                        currentValue = currentValue + 8;
                    }
                }
            }

            //check right
            if (GridPositionX < Management.GameManager.BattleManager.CurrentLevelSizeX -1)
            {
                if (Management.GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Decoration != null)
                {
                    if (Management.GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Decoration.Identifier.Equals("zaun") || 
                        Management.GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Decoration.Identifier.Equals("zaunecke"))
                    {
                        if (checkNeighbours)
                        {
                            objectsToCheck.Add(Management.GameManager.BattleManager.Spielfeld[GridPositionX + 1, GridPositionY].Decoration);
                        }
                        currentValue = currentValue + 4;
                    }
                }
                else
                {
                    if (Management.GameManager.BattleManager.Interactables.Any(i => i.InteractableType == Interactable.InteractableTypes.door
                        && i.GridPositionX == this.GridPositionX + 1 && i.GridPositionY == this.GridPositionY))
                    {
                        currentValue = currentValue + 4;
                    }
                }
            }

            //check down
            if (GridPositionY < Management.GameManager.BattleManager.CurrentLevelSizeY - 1)
            {
                if (Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Decoration != null)
                {
                    if (Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Decoration.Identifier.Equals("zaun") ||
                        Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Decoration.Identifier.Equals("zaunecke"))
                    {
                        if (checkNeighbours)
                        {
                            objectsToCheck.Add(Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY + 1].Decoration);
                        }
                        currentValue = currentValue + 1;
                    }
                }
                else
                {
                    if (Management.GameManager.BattleManager.Interactables.Any(i => i.InteractableType == Interactable.InteractableTypes.door
                        && i.GridPositionX == this.GridPositionX && i.GridPositionY == this.GridPositionY + 1))
                    {
                        currentValue = currentValue + 1;
                    }
                }
            }

            return currentValue;
        }


        /// <summary>
        /// The cell's Decoration slot is cleared for every decoration, whether or not it registered
        /// there.
        /// </summary>
        public void Delete()
        {
            GameObject.Destroy(gameObject);
            if (this.BlocksMovement)
            {
                foreach (Vector2 v in Blocked)
                {
                    // Each flag contributed exactly one per cell, so exactly one is taken back.
                    Management.GameManager.BattleManager.Spielfeld[(int)v.x, (int)v.y].MovementBlocked--;
                }
            }

            if (this.BlocksMovementEnemies)
            {
                foreach (Vector2 v in Blocked)
                {
                    Management.GameManager.BattleManager.Spielfeld[(int)v.x, (int)v.y].MovementBlockedEnemies--;
                }
            }

            if (Interactable != null)
            {
                Interactable.Delete();
            }
            Management.GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Decoration = null;
        }
    }
}
