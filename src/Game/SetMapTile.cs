namespace Selnotor.Harvest.Game
{
    using UnityEngine;
    using Selnotor.Harvest.Management;
    
    /// <summary>
    /// Tile of the editor map that places the hand object
    /// </summary>
    public class SetMapTile : MonoBehaviour
    {
        /// <summary>
        /// X position in the grid
        /// </summary>
        public int GridPositionX;

        /// <summary>
        /// Y position in the grid
        /// </summary>
        public int GridPositionY;

        /// <summary>
        /// Ensures that it is only clicked once while the mouse button is held
        /// </summary>
        public bool Clicked;

        /// <summary>
        /// Store the position in this tile so that we can set data and retrieve it for use
        /// </summary>
        /// <param name="x">X position</param>
        /// <param name="y">Y position</param>
        public void Setup(int x, int y)
        {
            // Grid coordinates, not world units; world position is this value times UnitsPerField.
            this.GridPositionX = x;
            this.GridPositionY = y;
        }

        /// <summary>
        /// The "mouse over" called from unity
        /// </summary>
        void OnMouseOver()
        {
            // Runs every frame while the cursor is over the tile, so the coordinate label and the
            // hand preview follow the cursor even when placing is blocked below.
            GameManager.GuiReference.EditorUI.Koordinaten.text = this.GridPositionX + "," + this.GridPositionY;

            if (GameManager.LevelEditor.HandObjectGO != null)
            {
                // The preview sits 0.1 above the ground so it is drawn over the tile. With
                // UnitsPerField 2, square (3,5) puts it at (6, 0.1, 10).
                GameManager.LevelEditor.HandObjectGO.transform.localPosition = new Vector3(this.GridPositionX * GameManager.BattleManager.UnitsPerField, 0.1f, this.GridPositionY * GameManager.BattleManager.UnitsPerField);
            }

            // Placing is skipped while the cursor is over a list entry, so a UI click does not
            // also set the square beneath it.
            if (GameManager.FlowManager.MouseOverButton)
            {
                return;
            }

            if (GameManager.LevelEditor.SetMapTileBlocked)
            {
                return;
            }

            // if we are pressed ...
            if (Input.GetMouseButton(0))
            {
                // OnMouseOver fires every frame, so without this latch one held press would call
                // SetMapTile again on every frame.
                if (!this.Clicked)
                {
                    this.Clicked = true;

                    // A rotation of 0 or any value other than 90, 180 or 270 keeps the facing
                    // Down.
                    GameManager.Direction direction = GameManager.Direction.Down;

                    // we calculate the direction from the rotation
                    if (GameManager.LevelEditor.HandObjectRotation == 90)
                    {
                        direction = GameManager.Direction.Left;
                    }
                    else if (GameManager.LevelEditor.HandObjectRotation == 180)
                    {
                        direction = GameManager.Direction.Up;
                    }
                    else if (GameManager.LevelEditor.HandObjectRotation == 270)
                    {
                        direction = GameManager.Direction.Right;
                    }

                    // set this object as inactive
                    if (GameManager.LevelEditor.HandObjectGO != null)
                    {
                        // The preview is hidden over the square just set so it does not cover the
                        // placed object; OnMouseExit shows it again.
                        GameManager.LevelEditor.HandObjectGO.SetActive(false);
                    }

                    // and we send this to the manager
                    GameManager.LevelEditor.SetMapTile(this.GridPositionX, this.GridPositionY, GameManager.LevelEditor.HandObject, -99, direction);
                }
            }
            else
            {
                // Releasing the button re-arms the tile, so the next press on the same square
                // places again.
                Clicked = false;
            }
        }

        /// <summary>
        /// On mouseexit
        /// </summary>
        void OnMouseExit()
        {
            // Reset here as well, because a button released outside this tile is never seen by its
            // OnMouseOver.
            Clicked = false;

            // set it back to active
            if (GameManager.LevelEditor.HandObjectGO != null)
            {
                GameManager.LevelEditor.HandObjectGO.SetActive(true);
            }
        }
    }
}
