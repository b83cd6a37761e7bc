using Selnotor.Harvest.Game;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The in-game HUD: the two action prompts, gold, bars, the three inventory slots and the quest
    /// area. PlayerInput only acts while an action image is active, so Show and Hide decide whether
    /// the player can act.
    /// </summary>
    public class BattleUI : MonoBehaviour
    {
        public GameObject Main;

        public Image Action1Image;
        public Image Action2Image;
        public Interactable.InteractableTypes Action1;
        public Interactable.InteractableTypes Action2;
        public Text ObjektNameLabel;
        public Text Gold;
        public GameObject Sleeping;

        public Slider EnergyBar;
        public Slider HungerBar;
        public Text WaterLabel;
        public Text TierfutterLabel;

        public GameObject Inventar1Rahmen;
        public Image Inventar1Image;
        public Image Inventar2Image;
        public Image Inventar3Image;
        public GameObject Inventar1Taste;
        public GameObject Inventar2Taste;
        public GameObject Inventar3Taste;
        public Text Inventar1Amount;
        public Text Inventar2Amount;
        public Text Inventar3Amount;

        public GameObject QuestArea;
        public GameObject QuestAreaHide;
        public GameObject Quest1Area;
        public GameObject Quest2Area;
        public GameObject Quest3Area;
        public GameObject QuestMarker1;
        public GameObject QuestMarker2;
        public GameObject QuestMarker3;
        public Text QuestAreaTitle;
        public Text Quest1;
        public Text Quest2;
        public Text Quest3;

        public string ChatText;
        public InputField InputField;
        public Text ChatLabel;
        public Text PlayersLabel;

        /// <summary>
        /// Hide only switches the panel off, because Lumberjack hides the HUD through Main directly;
        /// everything the HUD needs is refreshed here instead.
        /// </summary>
        public void Show()
        {
            this.Main.SetActive(true);
            // Both tutorials end by showing the HUD, and nothing else ends the cinema bars.
            GameManager.GuiReference.CinemaMode.SetActive(false);
            this.Gold.text = GameManager.FlowManager.CurrentSaveGame.PlayerGold.ToString();
            this.UpdateStats();
            this.UpdateInventory();

            // In the forest the first action is the sword; CheckInteractables leaves the prompt on
            // there but nothing else switches it on.
            if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forest || GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forestEscort)
            {
                this.SetAction1Image(GameManager.PrefabManager.WeaponAction);
                this.Action1Image.gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            this.Main.SetActive(false);
        }

        public void SetAction1Image(Sprite sprite)
        {
            this.Action1Image.sprite = sprite;
        }

        public void SetAction2Image(Sprite sprite)
        {
            this.Action2Image.sprite = sprite;
        }

        /// <summary>
        /// Both values run from 0 to 100.
        /// </summary>
        public void UpdateBars(float energy, float hunger)
        {
            this.EnergyBar.value = energy;
            this.HungerBar.value = hunger;
        }

        public void UpdateStats()
        {
            int bucketLoads = GameManager.FlowManager.CurrentSaveGame.BucketVersion == 1 ? GameManager.FlowManager.Bucket1Loads : GameManager.FlowManager.Bucket2Loads;
            this.WaterLabel.text = GameManager.FlowManager.CurrentSaveGame.RemainingWater + "/" + bucketLoads;
            this.TierfutterLabel.text = GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter + "/" + GameManager.FlowManager.TierFutterMax;
        }

        /// <summary>
        /// Binds each filled slot to its image, key hint and amount label; this is what lets an
        /// item's stack count update itself later.
        /// </summary>
        public void UpdateInventory()
        {
            this.UpdateSlot(GameManager.FlowManager.CurrentSaveGame.Inventory[0], this.Inventar1Image, this.Inventar1Taste, this.Inventar1Amount);
            this.UpdateSlot(GameManager.FlowManager.CurrentSaveGame.Inventory[1], this.Inventar2Image, this.Inventar2Taste, this.Inventar2Amount);
            this.UpdateSlot(GameManager.FlowManager.CurrentSaveGame.Inventory[2], this.Inventar3Image, this.Inventar3Taste, this.Inventar3Amount);
        }

        void UpdateSlot(Item item, Image image, GameObject taste, Text amount)
        {
            if (item == null)
            {
                image.gameObject.SetActive(false);
                taste.SetActive(false);
                amount.gameObject.SetActive(false);
                return;
            }
            image.gameObject.SetActive(true);
            amount.gameObject.SetActive(true);
            item.SetInventoryImage(image, taste, amount);
        }

        public void AddChatEntry(string entry)
        {
            this.ChatText += entry + "\n";
            this.ChatLabel.text = this.ChatText;
        }

        /// <summary>
        /// Lists the lobby's members, one name a line. True when this player owns the lobby and both
        /// places are taken.
        /// </summary>
        public bool UpdatePlayers()
        {
            Steamworks.CSteamID lobby = GameManager.SteamMatchmaking.m_Lobby;
            int members = Steamworks.SteamMatchmaking.GetNumLobbyMembers(lobby);
            string players = string.Empty;
            for (int i = 0; i < members; i++)
            {
                players += Steamworks.SteamFriends.GetFriendPersonaName(Steamworks.SteamMatchmaking.GetLobbyMemberByIndex(lobby, i)) + "\n";
            }
            this.PlayersLabel.text = players;
            return Steamworks.SteamMatchmaking.GetLobbyOwner(lobby) == Steamworks.SteamUser.GetSteamID() && members == 2;
        }
    }
}
