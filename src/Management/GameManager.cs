using System.Collections.Generic;
using System.Globalization;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using UnityEngine;

namespace Selnotor.Harvest.Management
{
    /// <summary>
    /// Scene component that holds the game's singletons and drives the frame: the plain-class
    /// managers are created in Awake, the MonoBehaviour ones (PrefabManager, MusicMono,
    /// GoogleDocRetriever, SteamMatchmaking, GuiReference) register themselves.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static BattleManager BattleManager;
        public static Selnotor.Harvest.GUI.GuiReference GuiReference;
        public static FlowManager FlowManager;
        public static PrefabManager PrefabManager;
        public static MusicMono MusicMono;
        public static LevelEditor LevelEditor;
        public static FileManager FileManager;
        public static SteamController SteamController;
        public static GoogleDocRetriever GoogleDocRetriever;
        public static PlayerInput PlayerInput;
        public static TutorialManager TutorialManager;
        public static PathFinding Pathfinding;
        public static SteamMatchmakingTest SteamMatchmaking;

        public static GameScene CurrentGameScene;
        public static GameState CurrentGameState;

        public enum GameScene
        {
            Menu,
            Singleplayer,
            Editor
        }

        public enum GameState
        {
            Pause,
            Playing
        }

        /// <summary>
        /// Down keeps a prefab's own rotation, Left turns it 90, Up 180 and Right 270 degrees.
        /// </summary>
        public enum Direction
        {
            Up,
            Down,
            Left,
            Right
        }

        /// <summary>
        /// North is +gridY (world +z).
        /// </summary>
        public enum DirectionExtended
        {
            North,
            NorthEast,
            East,
            SouthEast,
            South,
            SouthWest,
            West,
            NorthWest
        }

        /// <summary>
        /// The AdditionalID of the developer editor buttons (LevelEditor.Setup).
        /// </summary>
        public enum DevLevel
        {
            Map = 0,
            MapScheune = 1,
            House = 2,
            Forest1 = 3,
            Forest2 = 4,
            Forest3 = 5,
            ForestEscort1 = 6,
            ForestEscort2 = 7
        }

        void Awake()
        {
            // The save and config files are read and written with float.Parse and ToString, so
            // the culture must not turn 0.5 into "0,5".
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;

            FlowManager = new FlowManager();
            FileManager = new FileManager();
            BattleManager = new BattleManager();
            BattleManager.NPCRelationList = new List<NPC>();
            LevelEditor = new LevelEditor();
            PlayerInput = new PlayerInput();
            TutorialManager = new TutorialManager();
            Pathfinding = new PathFinding();
            SteamController = new SteamController();

            CurrentGameScene = GameScene.Menu;
            CurrentGameState = GameState.Pause;
        }

        void Update()
        {
            switch (CurrentGameScene)
            {
                case GameScene.Menu:
                    PlayerInput.CheckInputMenu();
                    break;
                case GameScene.Singleplayer:
                    // Pause is handled inside BattleManager.Update.
                    BattleManager.Update();
                    break;
                case GameScene.Editor:
                    PlayerInput.CheckInputEditor();
                    break;
            }

            FlowManager.GameTimePlayed += Time.unscaledDeltaTime;
        }
    }
}
