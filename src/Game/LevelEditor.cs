/*
 * Builds and edits the tile grid of a level in two modes: a developer editor started by Setup for
 * any DevLevel, and a player editor started by SetupPlayer for the map, where each edit costs
 * gold. Both setups fill BattleManager.Spielfeld with fresh Field objects, lay raster tiles that
 * carry a SetMapTile component, switch the scene to Editor and then pass the level name to
 * FileManager. SetMapTile is the one method here that changes a cell: it places a floor,
 * decoration, interactable, building, enemy or animal, or it deletes the top item on the cell.
 * RefundRefused returns the charge when SetMapTile turns an action down. The completelyLoaded flag
 * ties these together, because charges and player refusals apply only once SetupPlayer's LoadLevel
 * call has returned. Reset tears down scene objects and cell data so that either setup can run
 * again.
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
    /// Holds the editor's shared state: the hand object, the open level, the active mode, the
    /// player's gold and a running item count. Its methods work on GameManager.BattleManager data
    /// (Spielfeld, Buildings, Enemies, Animals, NPCs) rather than on fields of their own.
    /// </summary>
    public class LevelEditor
    {
        /// <summary>
        /// This class never reads this key; SetMapTile takes its key as a parameter.
        /// </summary>
        public string HandObject;
        /// <summary>
        /// Reset destroys this GameObject if it is set, but does not clear the field.
        /// </summary>
        public GameObject HandObjectGO;
        public int HandObjectRotation;
        /// <summary>
        /// Setup and SetupPlayer both set this back to false; this class never sets it to true and
        /// never reads it.
        /// </summary>
        public bool SetMapTileBlocked;
        /// <summary>
        /// Level key passed to FileManager: one of the names chosen in Setup, or "map" in
        /// SetupPlayer.
        /// </summary>
        public string Levelname;
        /// <summary>
        /// True only from SetupPlayer until the next Setup or Reset. It selects the gold charge,
        /// the refusal rules and the narrower delete search in SetMapTile.
        /// </summary>
        public bool PlayerEditor;
        /// <summary>
        /// Gold the player can still spend. SetupPlayer copies it from the current save game. Each
        /// paid SetMapTile action subtracts CurrentCost, and RefundRefused adds it back.
        /// </summary>
        public int PlayerGold;
        /// <summary>
        /// Price of one SetMapTile action in player mode. This class only reads it.
        /// </summary>
        public int CurrentCost;

        /// <summary>
        /// False while a level is being built and after Reset; SetupPlayer sets it true only after
        /// LoadLevel returns. Setup never touches it, so in the developer editor it keeps its
        /// earlier value, which has no effect there because PlayerEditor is false.
        /// </summary>
        bool completelyLoaded = false;
        /// <summary>
        /// Count of paid actions still in force: it goes down again for each refund. Example: three
        /// paid placements followed by one refused delete leave it at 2 above its start. Nothing in
        /// this class resets it, not even Reset.
        /// </summary>
        public int placedItems;


        /// <summary>
        /// Applies one editor action to cell (x, y): places the hand object on its layer (floor,
        /// decoration, interactable, building, enemy, animal) or, for "delete", removes the topmost
        /// thing found there. x and y index Spielfeld directly, so they must lie inside the array.
        /// An unknown hand object string matches no case and changes nothing, though in player mode
        /// the gold has already been charged; an action the switch refuses gets it back.
        /// </summary>
        public void SetMapTile(int x, int y, string handObject, int textureID, GameManager.Direction direction)
        {
            // The player pays before the switch runs; where the switch refuses (floor on water,
            // deleting the player house or a protected interactable) RefundRefused gives it back.
            // While completelyLoaded is false the level is still loading through this method, so
            // those placements cost nothing.
            if (GameManager.LevelEditor.PlayerEditor && completelyLoaded)
            {
                // Funds are checked before anything changes, and an equal amount passes. With 20
                // gold and a cost of 30, the localized message is shown and the method returns
                // with gold, placedItems and the cell untouched. With 30 gold and a cost of 30,
                // the action goes ahead and leaves 0.
                if (GameManager.LevelEditor.PlayerGold < GameManager.LevelEditor.CurrentCost)
                {
                    GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1370"), 3);
                    return;
                }

                // placedItems goes up by one per paid action.
                placedItems++;
                // The charge is taken here, before the switch runs, so every refusal branch below
                // must call RefundRefused before it returns. Example: 100 gold and a cost of 30
                // leave 70 here, and a refusal brings the gold back to 100.
                GameManager.LevelEditor.PlayerGold -= GameManager.LevelEditor.CurrentCost;
                // Refreshes the player editor UI right after the balance changes.
                GameManager.GuiReference.PlayerEditorUI.Update();

            }

            // Exact, case-sensitive match on the key. Each placement key touches only its own
            // layer (floor, decoration, interactable, building list, enemy list or animal list)
            // and leaves the other layers of the cell as they are.
            switch (handObject)
            {
                case "basicFloor":
                    // The land floors basicFloor, boden, path and feld share one player-mode rule:
                    // an existing water floor cannot be covered. The water test runs only when a
                    // floor exists, so an empty cell always takes the new floor.
                    if (GameManager.BattleManager.Spielfeld[x, y].Floor != null)
                    {
                        if (PlayerEditor && completelyLoaded)
                        {
                            if (GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("water") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterBorder") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge2"))
                            {
                                RefundRefused();
                                return;
                            }
                        }
                        // When the floor being replaced is a path, the cell stops counting as
                        // road.
                        if (GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("path"))
                        {
                            GameManager.BattleManager.Spielfeld[x, y].IsRoad = false;
                        }
                        GameManager.BattleManager.Spielfeld[x, y].Floor.Delete();
                    }

                    // The new floor is stored on the cell. The fifth constructor argument differs
                    // by key: 1.07 here, 0.9 for boden and feld, 1.17 for path and 1 for the water
                    // floors.
                    GameManager.BattleManager.Spielfeld[x, y].Floor = new Floor(handObject, false, false, 1.07f, x, y,
                        textureID, direction);
                    break;
                case "boden":
                    if (GameManager.BattleManager.Spielfeld[x, y].Floor != null)
                    {
                        if (PlayerEditor && completelyLoaded)
                        {
                            if (GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("water") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterBorder") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge2"))
                            {
                                RefundRefused();
                                return;
                            }
                        }
                        if (GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("path"))
                        {
                            GameManager.BattleManager.Spielfeld[x, y].IsRoad = false;
                        }
                        GameManager.BattleManager.Spielfeld[x, y].Floor.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Floor = new Floor(handObject, false, false, 0.9f, x, y,
                        textureID, direction);
                    break;
                case "path":
                    if (GameManager.BattleManager.Spielfeld[x, y].Floor != null)
                    {
                        if (PlayerEditor && completelyLoaded)
                        {
                            if (GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("water") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterBorder") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge2"))
                            {
                                RefundRefused();
                                return;
                            }
                        }


                        GameManager.BattleManager.Spielfeld[x, y].Floor.Delete();

                    }
                    new Floor(handObject, false, false, 1.17f, x, y,
                        textureID, direction);
                    break;
                case "feld":
                    if (GameManager.BattleManager.Spielfeld[x, y].Floor != null)
                    {
                        if (PlayerEditor && completelyLoaded)
                        {
                            if (GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("water") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterBorder") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge2"))
                            {
                                RefundRefused();
                                return;
                            }
                        }
                        if (GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("path"))
                        {
                            GameManager.BattleManager.Spielfeld[x, y].IsRoad = false;
                        }
                        GameManager.BattleManager.Spielfeld[x, y].Floor.Delete();
                    }
                    GameManager.BattleManager.Spielfeld[x, y].Floor = new Floor(handObject, false, false, 0.9f, x, y,
                        textureID, direction);
                    break;
                // Water floors replace any floor with no player-mode check, so in player mode
                // water can cover land but land cannot cover water. Water floors pass true for
                // both flags, while the land floors pass false.
                case "water":
                    if (GameManager.BattleManager.Spielfeld[x, y].Floor != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Floor.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Floor = new Floor(handObject, true, true, 1, x, y,
                        textureID, direction);
                    break;
                case "waterBorder":
                    if (GameManager.BattleManager.Spielfeld[x, y].Floor != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Floor.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Floor = new Floor(handObject, true, true, 1, x, y,
                        textureID, direction);
                    break;
                case "waterEdge":
                    if (GameManager.BattleManager.Spielfeld[x, y].Floor != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Floor.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Floor = new Floor(handObject, true, true, 1, x, y,
                        textureID, direction);
                    break;
                case "waterEdge2":
                    if (GameManager.BattleManager.Spielfeld[x, y].Floor != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Floor.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Floor = new Floor(handObject, true, true, 1, x, y,
                        textureID, direction);
                    break;

                case "trees":
                    // Decorations replace any decoration already on the cell and leave its floor
                    // and interactable alone.
                    if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Decoration = new Decoration(handObject, true, true, x, y,
                        textureID, direction, true);
                    break;
                case "scarecrow":
                    if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Decoration = new Decoration(handObject, true, true, x, y,
                        textureID, direction, true);
                    break;
                case "signBuild":
                    if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Decoration = new Decoration(handObject, true, true, x, y,
                        textureID, direction, true);
                    break;
                case "plants":
                    if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }

                    // plants and waterDecoration pass false for both flags; trees, scarecrow,
                    // signBuild, stones and the fence pieces pass true.
                    GameManager.BattleManager.Spielfeld[x, y].Decoration = new Decoration(handObject, false, false, x, y,
                        textureID, direction, true);
                    break;
                case "stones":
                    if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Decoration = new Decoration(handObject, true, true, x, y,
                        textureID, direction, true);
                    break;
                case "waterDecoration":
                    if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Decoration = new Decoration(handObject, false, false, x, y,
                        textureID, direction, true);
                    break;

                case "bed":
                    // An existing interactable is replaced unless it is of the field type. No
                    // placement case in this switch deletes a field interactable.
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    // Every interactable key passes the same four 1 values and true as the ninth
                    // argument, except strauchBeeren.
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "lumber":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "forestEntrance":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "goldchest":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "futtermaschine":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "zeichentisch":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "wassertrog":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "laden":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "lager":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "generator":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "gluecksrad":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;
                case "spawn":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;

                case "strauchBeeren":
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    // strauchBeeren is the only interactable created with false as the ninth
                    // argument.
                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, false, textureID, true);
                    break;

                case "zaun":
                    // A fence is a decoration. It removes a door interactable from its cell but
                    // keeps any other interactable, then replaces the decoration.
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType == Interactable.InteractableTypes.door)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }
                    if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Decoration = new Decoration(handObject, true, true, x, y,
                        textureID, direction, true);
                    break;
                case "zaunecke":
                    // A fence corner replaces only the decoration, so a door on the cell stays.
                    if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }

                    GameManager.BattleManager.Spielfeld[x, y].Decoration = new Decoration(handObject, true, true, x, y,
                        textureID, direction, true);
                    break;
                case "zauntor":
                    // A gate is an interactable: the cell's decoration, such as a fence piece, and
                    // any non-field interactable are cleared before the gate is placed.
                    if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }
                    if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null && GameManager.BattleManager.Spielfeld[x, y].Interactable.InteractableType != Interactable.InteractableTypes.field)
                    {
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();
                    }

                    new Interactable(handObject, x, y, 1, 1, 1, 1, direction, true, textureID, true);
                    break;

                case "playerHouse1":
                    // Buildings are matched only by their stored grid position. This finds a
                    // building anchored at (x, y), but not one whose footprint merely covers the
                    // cell from another anchor. Only the first match leaves the list.
                    if (GameManager.BattleManager.Buildings.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                    {
                        GameManager.BattleManager.Buildings.Remove(
                            GameManager.BattleManager.Buildings.First(b => b.GridPositionX == x && b.GridPositionY == y));
                    }

                    // The player house ignores the direction argument and always faces Down. It is
                    // the only building created with 3, 3 where laterne and huehnerstall pass 1, 1
                    // and use the given direction.
                    GameManager.BattleManager.Buildings.Add(
                        new Building(handObject, x, y, 3, 3, 1, 1, 1, 0, GameManager.Direction.Down));
                    break;
                case "laterne":
                    if (GameManager.BattleManager.Buildings.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                    {
                        GameManager.BattleManager.Buildings.Remove(
                            GameManager.BattleManager.Buildings.First(b => b.GridPositionX == x && b.GridPositionY == y));
                    }

                    GameManager.BattleManager.Buildings.Add(new Building(handObject, x, y, 1, 1, 1, 1, 1, 0, direction));
                    break;
                case "huehnerstall":
                    if (GameManager.BattleManager.Buildings.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                    {
                        GameManager.BattleManager.Buildings.Remove(
                            GameManager.BattleManager.Buildings.First(b => b.GridPositionX == x && b.GridPositionY == y));
                    }

                    GameManager.BattleManager.Buildings.Add(new Building(handObject, x, y, 1, 1, 1, 1, 1, 0, direction));
                    break;

                case "wolf":
                    // Enemies follow the building pattern: the first enemy at (x, y) leaves the
                    // list.
                    if (GameManager.BattleManager.Enemies.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                    {
                        GameManager.BattleManager.Enemies.Remove(
                            GameManager.BattleManager.Enemies.First(b => b.GridPositionX == x && b.GridPositionY == y));
                    }

                    // The kind string is fixed to match the case, and the enemy starts with an
                    // empty Vector2 list.
                    GameManager.BattleManager.Enemies.Add(new Enemy("wolf", x, y, 0.5f, new List<Vector2>(), textureID));
                    break;
                case "bear":
                    if (GameManager.BattleManager.Enemies.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                    {
                        GameManager.BattleManager.Enemies.Remove(
                            GameManager.BattleManager.Enemies.First(b => b.GridPositionX == x && b.GridPositionY == y));
                    }

                    GameManager.BattleManager.Enemies.Add(new Enemy("bear", x, y, 0.5f, new List<Vector2>(), textureID));
                    break;

                case "pig":
                    // Outside the player editor, an animal already on the cell is replaced. In the
                    // player editor it is kept, so several animals can share one cell.
                    if (!GameManager.LevelEditor.PlayerEditor)
                    {
                        if (GameManager.BattleManager.Animals.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                        {
                            GameManager.BattleManager.Animals.Remove(
                                GameManager.BattleManager.Animals.First(b =>
                                    b.GridPositionX == x && b.GridPositionY == y));
                        }
                    }

                    // The animal variable is declared in this switch section and is in scope for
                    // the whole switch. The cow and chicken sections assign it without var, so
                    // moving or removing this declaration breaks them.
                    var animal = new Animal("pig", x, y, 1, new List<Vector2>(), true,
                        GoogleDocRetriever.GetLocalizedText("850"), textureID);
                    GameManager.BattleManager.Animals.Add(animal);

                    // Animals placed in the Editor scene are left as created; placed in any other
                    // scene, they are fed and watered at once. Both setups switch to the Editor
                    // scene before their load call, so an animal placed during that call is not
                    // fed.
                    if (GameManager.CurrentGameScene != GameManager.GameScene.Editor)
                    {
                        animal.Feed(500, false);
                        animal.Water(200);
                    }
                    break;
                case "cow":
                    if (!GameManager.LevelEditor.PlayerEditor)
                    {
                        if (GameManager.BattleManager.Animals.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                        {
                            GameManager.BattleManager.Animals.Remove(
                                GameManager.BattleManager.Animals.First(b =>
                                    b.GridPositionX == x && b.GridPositionY == y));
                        }
                    }
                    animal = new Animal("cow", x, y, 1, new List<Vector2>(), true,
                        GoogleDocRetriever.GetLocalizedText("840"), textureID);
                    GameManager.BattleManager.Animals.Add(animal);

                    if (GameManager.CurrentGameScene != GameManager.GameScene.Editor)
                    {
                        // Each kind gets its own amounts: pig 500 food and 200 water, cow 600 and
                        // 250, chicken 450 and 180.
                        animal.Feed(600, false);
                        animal.Water(250);
                    }
                    break;
                case "chicken":
                    if (!GameManager.LevelEditor.PlayerEditor)
                    {
                        if (GameManager.BattleManager.Animals.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                        {
                            GameManager.BattleManager.Animals.Remove(
                                GameManager.BattleManager.Animals.First(b =>
                                    b.GridPositionX == x && b.GridPositionY == y));
                        }
                    }
                    animal = new Animal("chicken", x, y, 1, new List<Vector2>(), true,
                        GoogleDocRetriever.GetLocalizedText("1400"), textureID);
                    GameManager.BattleManager.Animals.Add(animal);

                    if (GameManager.CurrentGameScene != GameManager.GameScene.Editor)
                    {
                        animal.Feed(450, false);
                        animal.Water(180);
                    }
                    break;

                case "delete":
                    // Delete removes one item per call and checks in this order: building, NPC,
                    // animal, enemy, decoration, interactable, floor. Only the first hit goes, so
                    // clearing a stacked cell takes several calls, and each one is charged in
                    // player mode. If nothing matches, nothing changes and the player-mode charge
                    // is kept.
                    if (GameManager.BattleManager.Buildings.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                    {
                        // Players can never delete their house; the attempt costs nothing.
                        if ((PlayerEditor && completelyLoaded) && GameManager.BattleManager.Buildings.First(b => (b.GridPositionX == x && b.GridPositionY == y)).Identifier.Equals("playerHouse1"))
                        {
                            RefundRefused();
                            return;
                        }
                        // The building is removed through its own Delete method; this method does
                        // not change the Buildings list here.
                        GameManager.BattleManager.Buildings.First(b => (b.GridPositionX == x && b.GridPositionY == y)).Delete();
                    }
                    else if (!PlayerEditor && GameManager.BattleManager.NPCs.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                    {
                        GameManager.BattleManager.NPCs.First(b => (b.GridPositionX == x && b.GridPositionY == y)).Delete();
                    }
                    else if (GameManager.BattleManager.Animals.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                    {
                        // Animals are checked before enemies, so a cell that holds both loses the
                        // animal first.
                        GameManager.BattleManager.Animals.First(b => (b.GridPositionX == x && b.GridPositionY == y)).Delete();
                    }
                    else if (GameManager.BattleManager.Enemies.Any(b => b.GridPositionX == x && b.GridPositionY == y))
                    {
                        GameManager.BattleManager.Enemies.First(b => (b.GridPositionX == x && b.GridPositionY == y)).Delete();
                    }
                    else if (GameManager.BattleManager.Spielfeld[x, y].Decoration != null)
                    {
                        // A decoration is removed before any interactable, so a fence on a cell
                        // that also holds an interactable goes first.
                        GameManager.BattleManager.Spielfeld[x, y].Decoration.Delete();
                    }
                    else if (GameManager.BattleManager.Spielfeld[x, y].Interactable != null)
                    {
                        // Player-mode guards for interactables: nothing may be removed from a
                        // water cell, and laden, lager, generator and spawn are protected. Each
                        // refusal returns the charge.
                        if (PlayerEditor && completelyLoaded)
                        {
                            if (GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("water") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterBorder") ||
                                GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge") || GameManager.BattleManager.Spielfeld[x, y].Floor.Identifier.Equals("waterEdge2"))
                            {
                                RefundRefused();
                                return;
                            }
                            if (GameManager.BattleManager.Spielfeld[x, y].Interactable.Identifier.Equals("laden") || GameManager.BattleManager.Spielfeld[x, y].Interactable.Identifier.Equals("lager") ||
                                GameManager.BattleManager.Spielfeld[x, y].Interactable.Identifier.Equals("generator") || GameManager.BattleManager.Spielfeld[x, y].Interactable.Identifier.Equals("spawn"))
                            {
                                RefundRefused();
                                return;
                            }
                        }
                        // Outside those guards any interactable is deleted, including the field
                        // type that placements keep.
                        GameManager.BattleManager.Spielfeld[x, y].Interactable.Delete();

                    }
                    else if (!PlayerEditor && GameManager.BattleManager.Spielfeld[x, y].Floor != null)
                    {
                        // Floors are the last layer and are only removed in the developer editor.
                        GameManager.BattleManager.Spielfeld[x, y].Floor.Delete();
                    }
                    break;
            }
        }

        /// <summary>
        /// Gives back what the player paid for an action that SetMapTile then refused.
        /// </summary>
        void RefundRefused()
        {
            // Undoes both effects of the charge. Each caller in SetMapTile checks PlayerEditor and
            // completelyLoaded first, which keeps refunds to the mode in which charging happens.
            // Example: with a cost of 30, gold of 70 after the charge goes back to 100.
            placedItems--;
            PlayerGold += CurrentCost;
            GameManager.GuiReference.PlayerEditorUI.Update();
        }

        /// <summary>
        /// Opens the developer editor for one DevLevel: it picks the name and grid size, prepares
        /// the grid and loads the level by name. An unknown number logs an error and returns after
        /// clearing only PlayerEditor, leaving the scene, sizes and grid unchanged. New raster
        /// tiles are added without removing any old ones, so tiles from an earlier level stay
        /// unless Reset has run.
        /// </summary>
        public void Setup(int level)
        {
            PlayerEditor = false;
            int levelSizeX;
            int levelSizeY;
            switch (level)
            {
                    case (int)GameManager.DevLevel.Map : 
                    Levelname = "map";
                    levelSizeX = GameManager.BattleManager.Map_Size;
                    levelSizeY = GameManager.BattleManager.Map_Size;
                    break;
                case (int)GameManager.DevLevel.MapScheune:
                    Levelname = "scheune1";
                    levelSizeX = GameManager.BattleManager.Scheune_SizeX;
                    levelSizeY = GameManager.BattleManager.Scheune_SizeY;
                    break;
                case (int)GameManager.DevLevel.House:
                    Levelname = "house1";
                    levelSizeX = GameManager.BattleManager.House_SizeX;
                    levelSizeY = GameManager.BattleManager.House_SizeY;
                    break;
                // Forest1 through ForestEscort2 share the forest size; only the name passed to the
                // loader differs.
                case (int)GameManager.DevLevel.Forest1:
                    Levelname = "forest1";
                    levelSizeX = GameManager.BattleManager.Forest_SizeX;
                    levelSizeY = GameManager.BattleManager.Forest_SizeY;
                    break;
                case (int)GameManager.DevLevel.Forest2:
                    Levelname = "forest2";
                    levelSizeX = GameManager.BattleManager.Forest_SizeX;
                    levelSizeY = GameManager.BattleManager.Forest_SizeY;
                    break;
                case (int)GameManager.DevLevel.Forest3:
                    Levelname = "forest3";
                    levelSizeX = GameManager.BattleManager.Forest_SizeX;
                    levelSizeY = GameManager.BattleManager.Forest_SizeY;
                    break;
                case (int)GameManager.DevLevel.ForestEscort1:
                    Levelname = "forestEscort1";
                    levelSizeX = GameManager.BattleManager.Forest_SizeX;
                    levelSizeY = GameManager.BattleManager.Forest_SizeY;
                    break;
                case (int)GameManager.DevLevel.ForestEscort2:
                    Levelname = "forestEscort2";
                    levelSizeX = GameManager.BattleManager.Forest_SizeX;
                    levelSizeY = GameManager.BattleManager.Forest_SizeY;
                    break;
                default:
                    Debug.LogError("unbekanntes level!");
                    return;
            }
            // The sizes go to BattleManager before the grid loop. That loop writes into Spielfeld
            // directly, so the array must be at least levelSizeX by levelSizeY.
            GameManager.BattleManager.CurrentLevelSizeX = levelSizeX;
            GameManager.BattleManager.CurrentLevelSizeY = levelSizeY;
            // The developer EditorUI is shown here, while SetupPlayer shows PlayerEditorUI
            // instead.
            GameManager.GuiReference.EditorUI.Show();

            // Switching to the Editor scene before the load keeps SetMapTile from feeding and
            // watering animals placed during it.
            GameManager.CurrentGameScene = GameManager.GameScene.Editor;
            SetMapTileBlocked = false;

            for (var y = 0; y < levelSizeY; y++)
            {
                for (var x = 0; x < levelSizeX; x++)
                {
                    // One raster tile per cell, placed at x and y times UnitsPerField at a fixed
                    // height of 0.4. If UnitsPerField were 2, cell (3, 5) would sit at (6, 0.4,
                    // 10).
                    var floorGo = GameObject.Instantiate(GameManager.PrefabManager.EditorRaster,
                        GameManager.GuiReference.RasterParent, false);
                    floorGo.transform.localPosition = new Vector3(x * GameManager.BattleManager.UnitsPerField, 0.4f,
                        y * GameManager.BattleManager.UnitsPerField);
                    // Each tile is given its cell so that it can refer back to it.
                    floorGo.GetComponent<SetMapTile>().Setup(x, y);

                    // Every cell in the level starts as a fresh Field before loading fills it.
                    GameManager.BattleManager.Spielfeld[x, y] = new Field(x, y);
                }
            }

            // Centres the view using the level size, then turns the camera to look straight down
            // (90 degrees about X).
            GameManager.BattleManager.CenterToFieldDirectly(GameManager.BattleManager.CurrentLevelSizeX,
                GameManager.BattleManager.CurrentLevelSizeY);
            GameManager.GuiReference.MainCamera.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));

            // The load comes last, once the grid, tiles and scene are ready. The player editor
            // calls LoadLevel instead; both pass false.
            GameManager.FileManager.LoadNewLevel(Levelname, false);

        }

        /// <summary>
        /// Opens the player editor on the map. It takes the gold from the current save game and
        /// resets every map cell. Raster tiles are laid only over three rectangles, and some of
        /// those tiles then lose their SetMapTile component. completelyLoaded is cleared first and
        /// set again only at the very end.
        /// </summary>
        public void SetupPlayer()
        {
            completelyLoaded = false;
            PlayerEditor = true;
            Levelname = "map";
            var levelSizeX= GameManager.BattleManager.Map_Size;
            var levelSizeY= GameManager.BattleManager.Map_Size;

            GameManager.BattleManager.CurrentLevelSizeX = levelSizeX;
            GameManager.BattleManager.CurrentLevelSizeY = levelSizeY;

            // PlayerGold is an int copy of the save's gold; this class changes only the copy.
            PlayerGold = GameManager.FlowManager.CurrentSaveGame.PlayerGold;

            GameManager.GuiReference.PlayerEditorUI.Show();

            GameManager.CurrentGameScene = GameManager.GameScene.Editor;
            SetMapTileBlocked = false;

            for (var y = 0; y < levelSizeY; y++)
            {
                for (var x = 0; x < levelSizeX; x++)
                {
                    // Every map cell is reset, including cells that get no raster tile below.
                    GameManager.BattleManager.Spielfeld[x, y] = new Field(x, y);
                }
            }

            //FOR PLAYER EDITOR ONLY => disable map borders
            var floorGos = new List<SetMapTile>();

            // Three tile rectangles, end values exclusive: x 4 to 28 by y 30 to 46 gives 25 × 17 =
            // 425 tiles, x 4 to 27 by y 17 to 29 gives 24 × 13 = 312, and x 28 to 36 by y 11 to 29
            // gives 9 × 19 = 171, for 908 in all. The rectangles do not overlap, so each cell has
            // at most one tile.
            for (var y = 30; y < 47; y++)
            {
                for (var x = 4; x < 29; x++)
                {
                    var floorGo = GameObject.Instantiate(GameManager.PrefabManager.EditorRaster, GameManager.GuiReference.RasterParent, false);
                    floorGo.transform.localPosition = new Vector3(x * GameManager.BattleManager.UnitsPerField, 0.4f, y * GameManager.BattleManager.UnitsPerField);
                    var sd = floorGo.GetComponent<SetMapTile>();
                    sd.Setup(x, y);
                    // Tiles are collected here so that they can be found again by grid position
                    // below.
                    floorGos.Add(sd);
                }
            }
            for (var y = 17; y < 30; y++)
            {
                for (var x = 4; x < 28; x++)
                {
                    var floorGo = GameObject.Instantiate(GameManager.PrefabManager.EditorRaster, GameManager.GuiReference.RasterParent, false);
                    floorGo.transform.localPosition = new Vector3(x * GameManager.BattleManager.UnitsPerField, 0.4f, y * GameManager.BattleManager.UnitsPerField);
                    var sd = floorGo.GetComponent<SetMapTile>();
                    sd.Setup(x, y);
                    floorGos.Add(sd);
                }
            }
            for (var y = 11; y < 30; y++)
            {
                for (var x = 28; x < 37; x++)
                {
                    var floorGo = GameObject.Instantiate(GameManager.PrefabManager.EditorRaster, GameManager.GuiReference.RasterParent, false);
                    floorGo.transform.localPosition = new Vector3(x * GameManager.BattleManager.UnitsPerField, 0.4f, y * GameManager.BattleManager.UnitsPerField);
                    var sd = floorGo.GetComponent<SetMapTile>();
                    sd.Setup(x, y);
                    floorGos.Add(sd);
                }
            }
            // All 22 lookups target cells inside the first rectangle. First throws if a coordinate
            // has no tile, so any cell added to this list must lie in one of the rectangles.
            // Destroy is given the SetMapTile component, so Unity removes that component while the
            // raster GameObject stays.
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 19 && s.GridPositionY == 43));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 18 && s.GridPositionY == 43));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 17 && s.GridPositionY == 43));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 17 && s.GridPositionY == 44));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 18 && s.GridPositionY == 44));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 19 && s.GridPositionY == 44));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 17 && s.GridPositionY == 45));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 18 && s.GridPositionY == 45));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 19 && s.GridPositionY == 45));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 18 && s.GridPositionY == 42));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 13 && s.GridPositionY == 41));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 14 && s.GridPositionY == 41));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 14 && s.GridPositionY == 30));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 15 && s.GridPositionY == 30));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 16 && s.GridPositionY == 30));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 11 && s.GridPositionY == 42));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 19 && s.GridPositionY == 39));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 19 && s.GridPositionY == 38));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 19 && s.GridPositionY == 37));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 20 && s.GridPositionY == 38));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 21 && s.GridPositionY == 38));
            GameObject.Destroy(floorGos.First(s => s.GridPositionX == 19 && s.GridPositionY == 42));

            // Shows localized text 1680 in the "sad" mood with 5 as the last argument; the
            // out-of-gold message passes 3.
            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1680"), 5);
            
            //END DISABLE MAP BORDRES
            GameManager.BattleManager.CenterToFieldDirectly(18, 42);
            // Same top-down rotation as Setup, applied after centring on 18, 42 instead of on the
            // level size.
            GameManager.GuiReference.MainCamera.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));

            // LoadLevel runs while completelyLoaded is still false. Only after it returns does the
            // flag turn true and player-mode charging and refusals begin.
            GameManager.FileManager.LoadLevel(Levelname, false);
            completelyLoaded = true;
        }

        /// <summary>
        /// Clears what either setup built so that another can follow. It turns both mode flags off,
        /// destroys every child under the raster, floor, decoration, interactable, water,
        /// characters and building parents, destroys the hand object and replaces every Spielfeld
        /// cell. The BattleManager lists, PlayerGold, placedItems, Levelname and the level sizes
        /// keep their values.
        /// </summary>
        public void Reset()
        {
            PlayerEditor = false;
            completelyLoaded=false;
            var allChildren = GameManager.GuiReference.RasterParent.gameObject.GetAllChildren(false);
            // Each parent is emptied from its last child back to its first. The child list is
            // gathered before the loop starts, so the loop works on a fixed snapshot.
            for (var i = allChildren.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(allChildren[i]);
            }

            allChildren = GameManager.GuiReference.FloorParent.gameObject.GetAllChildren(false);
            for (var i = allChildren.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(allChildren[i]);
            }

            allChildren = GameManager.GuiReference.DecorationParent.gameObject.GetAllChildren(false);
            for (var i = allChildren.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(allChildren[i]);
            }

            allChildren = GameManager.GuiReference.InteractableParent.gameObject.GetAllChildren(false);
            for (var i = allChildren.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(allChildren[i]);
            }

            allChildren = GameManager.GuiReference.WaterParent.gameObject.GetAllChildren(false);
            for (var i = allChildren.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(allChildren[i]);
            }

            allChildren = GameManager.GuiReference.CharactersParent.gameObject.GetAllChildren(false);
            for (var i = allChildren.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(allChildren[i]);
            }

            allChildren = GameManager.GuiReference.BuildingParent.gameObject.GetAllChildren(false);
            for (var i = allChildren.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(allChildren[i]);
            }

            // HandObjectGO is destroyed but not cleared, and HandObject keeps its key.
            if (HandObjectGO != null)
            {
                GameObject.Destroy(HandObjectGO);
            }

            // The loops cover the whole Spielfeld array rather than only the last level size, so
            // cells outside the current level are reset too.
            for (var y = 0; y < GameManager.BattleManager.Spielfeld.GetLength(0); y++)
            {
                for (var x = 0; x < GameManager.BattleManager.Spielfeld.GetLength(1); x++)
                {
                    // Fresh Fields drop all references that the old cells held to floors,
                    // decorations and interactables.
                    GameManager.BattleManager.Spielfeld[x, y] = new Field(x, y);
                }
            }
        }
    }
}
