namespace Selnotor.Harvest.Game
{
    /// <summary>
    /// Container for a field within an island.
    /// </summary>
    public class Field
    {

        /// <summary>
        /// The floor that's on this field - every field should have a floor at minimum.
        /// </summary>
        public Floor Floor;

        /// <summary>
        /// The decoration that is on this floor, if any.
        /// </summary>
        public Decoration Decoration;

        /// <summary>
        /// The interactable that's on this floor, if any.
        /// </summary>
        public Interactable Interactable;

        /// <summary>
        /// The animal that's on this floor, if any.
        /// </summary>
        public Animal Animal;

        /// <summary>
        /// The NPC that's on this floor, if any.
        /// </summary>
        public NPC NPC;

        /// <summary>
        /// A count of the number of things that are blocking the player here.
        /// </summary>
        public int MovementBlocked;

        /// <summary>
        /// A count of how many enemies are on this field.
        /// </summary>
        public int MovementBlockedEnemies;

        /// <summary>
        /// Stores the X position of this field.
        /// </summary>
        public int PosX;

        /// <summary>
        /// Stores the Y position of this field.
        /// </summary>
        public int PosY;

        /// <summary>
        /// Tells whether this field is part of a road or not.
        /// </summary>
        public bool IsRoad;

        /// <summary>
        /// An item that is on the floor.
        /// </summary>
        public Item ItemOnFloor;

        /// <summary>
        /// Keeps track of the number of steps that have been put into this field so far by a player.
        /// </summary>
        public int Steps;

        /// <summary>
        /// Set's this field's position.
        /// </summary>
        /// <param name="x">The X position in tiles.</param>
        /// <param name="y">The Y position in tiles.</param>
        public Field (int x, int y)
        {
            // Only the position is set here. Floor and the other occupants stay null,
            // MovementBlocked, MovementBlockedEnemies and Steps start at zero, IsRoad is false and
            // CurrentPath is null until each is assigned, so a new field has no floor yet.
            PosX = x;
            // Both coordinates are stored as given, with no range check, so negative or out-of-map
            // values are kept unchanged.
            PosY = y;
        }

        /// <summary>
        /// Stores the path a character is currently taking through this field, if any.
        /// </summary>
        public System.Collections.Generic.List<UnityEngine.Vector2> CurrentPath;
    }
}
