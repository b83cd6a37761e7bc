using Selnotor.Harvest.GUI.MainMenu;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// Holds the scene's references: the windows, the scene parents the world is built under, the
    /// cameras and a few world objects. Registers itself in Awake, because StartGameSetup and the
    /// spawners use it on the first frame.
    /// </summary>
    public class GuiReference : MonoBehaviour
    {
        public bool SteamVersion;
        public string SaveGameVersion;
        public string SaveGameMapVersion;
        public Text VersionLabel;

        public Texture2D CursorMain;
        public Texture2D CursorHidden;

        public GameObject CheatMode;
        public GameObject CinemaMode;
        public GameObject FadeIn;
        public GameObject FadeInOut;
        public GameObject MainMenu;
        public GameObject MainMenuBackground;

        public GameObject CatInTree;
        public GameObject Bienenstock;
        public GameObject BridgeTopDamaged;
        public GameObject BridgeTopComplete;
        public GameObject BridgeBottomDamaged;
        public GameObject BridgeBottomComplete;

        public Camera MainCamera;
        public Camera WoodcuttingCamera;

        public Transform FloorParent;
        public Transform CharactersParent;
        public Transform InteractableParent;
        public Transform DecorationParent;
        public Transform BuildingParent;
        public Transform RasterParent;
        public Transform WaterParent;
        public Transform GeneratorAreaParent;
        public Transform GluecksradSlotParent;

        public BattleUI BattleUI;
        public Dialog Dialog;
        public Storage Storage;
        public BumbleCat BumbleCat;
        public Options Options;
        public Selnotor.Harvest.GUI.Generator Generator;
        public SureYesNo SureYesNo;
        public CharakterErstellung CharakterErstellung;
        public Mailbox Mailbox;
        public WoodCutting WoodCutting;
        public Selnotor.Harvest.GUI.Gluecksrad Gluecksrad;
        public ProfileSelection ProfileSelection;
        public PlayerEditorUI PlayerEditorUI;
        public FishingFangen FishingFangen;
        public FishingAuswurf FishingAuswurf;
        public EditorUI EditorUI;
        public Credits Credits;
        public MessageWindow MessageWindow;
        public Eingabe Eingabe;

        public global::Liquidum Liquidum;

        void Awake()
        {
            GameManager.GuiReference = this;
        }
    }
}
