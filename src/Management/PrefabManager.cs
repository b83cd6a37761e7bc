/*
 * Holds the game's asset references (sprites, fonts and GameObject prefabs) as public fields
 * filled in the Unity inspector. It exposes itself through GameManager.PrefabManager so other code
 * can reach them without its own references. Beyond that registration in Start it has no logic.
 * The Header attributes only group fields in the inspector and change nothing at run time. Any
 * field left unassigned stays null, and each array holds however many entries were set in the
 * inspector.
 */
using UnityEngine;

namespace Selnotor.Harvest.Management
{
    public class PrefabManager : MonoBehaviour
    {
        /// <summary>
        /// The sprites and fonts in this first block sit above any Header, so the inspector shows
        /// them ungrouped.
        /// </summary>
        public Sprite MouseButton0;
        public Sprite MouseButton1;
        public Sprite MouseButton2;
        public Sprite GreenHook;
        public Sprite RedX;
        public GameObject Spawn;
        public GameObject Popup;


        public Font FontStandard;
        public Font FontStandardEngcomica;
        public Font FontStandardArial;
        public Font FontRussian;

        /// <summary>
        /// Each Header is attached to the field it precedes, and the inspector lists every
        /// following field under it until the next Header, whatever the field's type or name.
        /// </summary>
        [Header("Textures-Actions")]
        public Sprite WaterAction;
        public Sprite FeedAction;
        public Sprite BedAction;
        public Sprite ErntenAction;

        public Sprite EssenAction;
        public Sprite FishingAction;
        public Sprite FishingActionGray;
        public Sprite BenutzenAction;
        public Sprite RedenAction;
        public Sprite WeaponAction;
        public Sprite LumberjackAction;

        public Sprite Saat_BeetAction;
        public Sprite Saat_KarottenAction;
        public Sprite Saat_KohlAction;
        public Sprite Saat_KuerbisseAction;
        public Sprite Saat_TomateAction;
        public Sprite Saat_NextAction;


        public Sprite BalkenGruen;
        public Sprite BalkenOrange;

        [Header("KundenBlasen")]
        public Sprite KundenwunschApple;
        public Sprite KundenwunschEgg;
        public Sprite KundenwunschFish;
        public Sprite KundenwunschHolz;
        public Sprite KundenwunschHolzscheit;
        public Sprite KundenwunschBeet;
        public Sprite KundenwunschCarrot;
        public Sprite KundenwunschPumpkin;
        public Sprite KundenwunschMilk;
        public Sprite KundenwunschCabbage;
        public Sprite KundenwunschTomato;
        public Sprite KundenwunschPralinen;

        [Header("Inventory")]
        public Sprite FishItem;
        public Sprite PralinenItem;
        public Sprite TomatenItem;
        public Sprite BeetItem;
        public Sprite KarottenItem;
        public Sprite KohlItem;
        public Sprite KuerbisItem;
        public Sprite ApfelSprite;
        public Sprite HolzScheitSprite;
        public Sprite HolzSprite;
        public Sprite MilkSprite;
        public Sprite EggSprite;

        /// <summary>
        /// These portrait groups mix single sprites with arrays. Code reading an array must keep
        /// its index below that array's Length, which is whatever the inspector set.
        /// </summary>
        [Header("Portraits")]
        public Sprite[] PortraitChicken;
        public Sprite PortraitPig;
        public Sprite PortraitCat;
        public Sprite[] PortraitCow;
        public Sprite[] PortraitNPCMale;
        public Sprite[] PortraitNPCFemale;
        public Sprite[] PortraitNPCMaleKid;
        public Sprite[] PortraitNPCFemaleKid;
        public Sprite PortraitNPCOpa;
        public Sprite PortraitNPCAngler;
        public Sprite PortraitEmpty;

        [Header("Textures-Indicators")]
        public Sprite CollectIndicator;
        public Sprite WaterIndicator;
        public Sprite FoodIndicator;

        [Header("Zeitung")]
        public Sprite Zeitung_Thunder;
        public Sprite Zeitung_Rain;
        public Sprite Zeitung_Sunny;

        /// <summary>
        /// These portrait sprites are declared after the Zeitung header, so the inspector lists
        /// them in that group.
        /// </summary>
        public Sprite PortraitKaschke;
        public Sprite PortraitTassilo;
        public Sprite PortraitNoah;
        public Sprite PortraitDirk;
        public Sprite PortraitClown;
        public Sprite PortraitStromsky;


        [Header("Floors")]
        public GameObject[] BasicFloor;
        public GameObject Path1Way;
        public GameObject Path2Way;
        public GameObject Boden;
        public GameObject PathCurve;
        public GameObject Path3Way;
        public GameObject Path4Way;
        public GameObject Water;
        public GameObject WasserRand;
        public GameObject WasserEcke;
        public GameObject WasserEcke2;
        public GameObject Feld;
        public GameObject FeldFeucht;

        [Header("Decoration")]
        public GameObject[] Tree;
        public GameObject[] TreeChopped;
        public GameObject Scarecrow;
        public GameObject Sign_Build;
        public GameObject[] Plants;
        public GameObject[] Stones;
        public GameObject[] WaterDecoration;

        [Header("Characters")]
        public GameObject[] MaleCharacters;
        public GameObject[] FemaleCharacters;
        public GameObject[] MaleChilds;
        public GameObject[] FemaleChilds;

        public GameObject AnimalCat;
        public GameObject AnimalPig;
        public GameObject[] AnimalChicken;
        public GameObject[] AnimalCow;
        public GameObject Angler;
        public GameObject Opa;
        public GameObject WagenMitPferd;
        public GameObject WagenMitPferdIntro;

        public GameObject[] Wolf;
        public GameObject[] Bear;

        /// <summary>
        /// These are Sprite fields inside a group of GameObject prefabs. The field type, not the
        /// header, decides what can be assigned.
        /// </summary>
        public Sprite BumbleCatSad;
        public Sprite BumbleCatJump;
        public Sprite BumbleCatThumbsUp;

        [Header("Buildings")]
        public GameObject PlayerHouse1;
        public GameObject Laterne;
        public GameObject Huehnerstall;

        [Header("Interactable")]
        public GameObject Lumber;
        public GameObject WasserTrog;
        public GameObject ForestEntrance;
        public GameObject Bed;
        public GameObject Laden;
        public GameObject Lager;
        public GameObject Generator;
        public GameObject Gluecksrad;
        public GameObject Futtermaschine;
        public GameObject Zeichentisch;


        public GameObject Saat_Beet;
        public GameObject Saat_Karotten;
        public GameObject Saat_Kohl;
        public GameObject Saat_Kuerbisse;
        public GameObject Saat_Tomaten;

        public GameObject Strauch_Beeren;

        /// <summary>
        /// Goldchest and GoldchestOpen are separate arrays, each with its own inspector-set length.
        /// Nothing in this class keeps their entries or lengths matched.
        /// </summary>
        public GameObject[] Goldchest;
        public GameObject[] GoldchestOpen;

        public GameObject[] Zaun;
        public GameObject[] ZaunTor;
        public GameObject GraveyardTor;
        public GameObject ZaunEcke;
        public GameObject Brunnen;
        public GameObject EggOnFloor;
        public GameObject Kackhaeufchen;


        /// <summary>
        /// This group mixes GameObject and Sprite fields, and each field takes only assets of its
        /// declared type.
        /// </summary>
        [Header("Minigames")]
        public GameObject GeneratorArea1;
        public GameObject GeneratorArea2;
        public GameObject GeneratorArea3;
        public Sprite GeneratorGreen;
        public Sprite GeneratorRed;
        public Sprite GeneratorEmpty;

        public GameObject GluecksradSlot;
        public Sprite GluecksradNiete;
        public Sprite GluecksradGold1;
        public Sprite GluecksradGold2;
        public Sprite GluecksradTierfutter;
        public Sprite GluecksradPraline;
        public Sprite GluecksradDeco;
        public Sprite GluecksradApple;

        public GameObject FishingSchwimmer;

        [Header("Editor")]
        public GameObject EditorRaster;

        /// <summary>
        /// Start runs after every Awake in the scene, so code reading GameManager.PrefabManager
        /// from Awake cannot count on it pointing here yet.
        /// </summary>
        void Start()
        {
            // GetComponent returns the first PrefabManager on this GameObject, which is this
            // instance when only one is attached. If several objects carry one, the last Start to
            // run is the one GameManager keeps.
            GameManager.PrefabManager = GetComponent<PrefabManager>();
        }

    }

}
