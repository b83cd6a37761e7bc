using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// Conversation box. Outside the tutorials it puts the player into the talking status, which
    /// routes clicks to Next and Gift; Hide ends it and lets the partner move again.
    /// </summary>
    public class Dialog : MonoBehaviour
    {
        public GameObject Main;
        public Text DialogText;
        public Text NameLabel;
        public Image Portrait;

        /// <summary>True while the love interest speaks; a right click then gives a gift.</summary>
        public bool Postbotin;
        /// <summary>True while an animal speaks; Animal2 is that animal.</summary>
        public bool Animal;
        public Selnotor.Harvest.Game.Animal Animal2;

        string speaker;
        NPC npc;

        /// <summary>
        /// May be called again while open; the tutorials replace their lines this way.
        /// </summary>
        public void Show(string text, Color textColor, string speaker, bool tutorial, string name, bool male, int modelId, Selnotor.Harvest.Game.Animal animal)
        {
            this.DialogText.text = text;
            this.DialogText.color = textColor;
            this.NameLabel.text = name;
            this.Portrait.sprite = this.GetPortrait(speaker, male, modelId);
            this.speaker = speaker;
            this.Postbotin = speaker.Equals("lover");
            this.Animal = animal != null;
            this.Animal2 = animal;
            this.npc = null;
            this.Main.SetActive(true);

            // The tutorials set their own status and pause the game.
            if (!tutorial)
            {
                if (animal == null)
                {
                    this.npc = GameManager.BattleManager.PlayerCharacter.CurrentTargetNPC;
                }
                GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.talking;
            }
        }

        /// <summary>
        /// The closing click must not reach the farm: its release would talk to the partner again.
        /// </summary>
        public void Next()
        {
            this.Hide();
            GameManager.PlayerInput.mouseHold = 0.2f;
        }

        /// <summary>
        /// The love interest accepts pralines.
        /// </summary>
        public void Gift()
        {
            if (GameManager.FlowManager.CurrentSaveGame.CheckItemInInventory(Item.ItemTypes.Pralinen, 1))
            {
                GameManager.FlowManager.CurrentSaveGame.RemoveItemFromInventory(Item.ItemTypes.Pralinen, 1);
                GameManager.BattleManager.PlayerCharacter.UpdateInventory();
                this.DialogText.text = GoogleDocRetriever.GetLocalizedText("5010");
            }
            else
            {
                GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("5011"), 3f);
            }
        }

        public void Hide()
        {
            this.Main.SetActive(false);
            // PlayerCharacter reopens the box every frame while the status is still talking.
            GameManager.BattleManager.PlayerCharacter.CurrentStatus = PlayerCharacter.PlayerStatus.normal;

            // NPC.Interact and Animal.Interact hold their partner with a huge cooldown.
            if (this.Animal2 != null)
            {
                this.Animal2.CurrentCooldown = 0f;
            }
            if (this.npc != null)
            {
                this.npc.CurrentCooldown = 0f;
            }

            // The first talk with the love interest is the introduction, kept in the save at once;
            // afterwards the carrier who was made to wait at the door goes home.
            if ("lover".Equals(this.speaker) && !GameManager.FlowManager.CurrentSaveGame.LoveInterestIntroduction)
            {
                GameManager.FlowManager.CurrentSaveGame.LoveInterestIntroduction = true;
                GameManager.FileManager.UpdateSavegameFile();
                NPC lover = GameManager.BattleManager.Postboten[GameManager.FlowManager.CurrentSaveGame.LoveInterestIsMale ? 1 : 0];
                if (lover.CurrentJob == NPC.Jobs.inactive)
                {
                    lover.SetJob(NPC.Jobs.LeaveVillage);
                }
            }
        }

        Sprite GetPortrait(string speaker, bool male, int modelId)
        {
            switch (speaker)
            {
                case "npc":
                case "lover":
                    return male ? GameManager.PrefabManager.PortraitNPCMale[modelId] : GameManager.PrefabManager.PortraitNPCFemale[modelId];
                case "child":
                    return male ? GameManager.PrefabManager.PortraitNPCMaleKid[modelId] : GameManager.PrefabManager.PortraitNPCFemaleKid[modelId];
                case "opa":
                    return GameManager.PrefabManager.PortraitNPCOpa;
                case "angler":
                    return GameManager.PrefabManager.PortraitNPCAngler;
                case "cat":
                    return GameManager.PrefabManager.PortraitCat;
                case "pig":
                    return GameManager.PrefabManager.PortraitPig;
                case "cow":
                    return GameManager.PrefabManager.PortraitCow[modelId];
                case "chicken":
                    return GameManager.PrefabManager.PortraitChicken[modelId];
                default:
                    return GameManager.PrefabManager.PortraitEmpty;
            }
        }
    }
}
