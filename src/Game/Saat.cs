/*
 * Models one planted crop on a grid field. The constructor spawns its model, plays the planting
 * animation and reports the planting quest task, and any non-sunny weather waters it at once.
 * Growth time runs down only while moisture remains, and Update is an ordinary method here, not a
 * Unity message, so growth advances only when something calls it. UpdateState raises the model
 * from below ground as growth proceeds and marks the crop collectable at zero. IsClose and
 * Interact offer and perform watering or harvesting, and Collect turns the crop into an item,
 * removes it and restores the dry field tile.
 */
using Selnotor.Harvest.Extensions;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;

namespace Selnotor.Harvest.Game
{
    public class Saat
    {
        public enum SaatTypes
        {
            Beet,
            Karotten,
            Kohl,
            Kuerbisse,
            Tomate
        }

        /// <summary>
        /// Spawned plant model, parented under the interactable parent; Collect destroys it.
        /// </summary>
        public GameObject gameObject;

        public SaatTypes SaatTyp;

        /// <summary>
        /// Remaining seconds of moisture; growth advances only while this is above zero. Watered
        /// only ever raises it, and Update counts it down.
        /// </summary>
        public float WateredSeconds;

        private Interactable interactable;
        /// <summary>
        /// Seconds of watered growth still needed; starts at the type's required seconds and counts
        /// down in Update. At or below zero the crop can be harvested.
        /// </summary>
        public float MaturedInSeconds;

        private GameObject indicator;
        /// <summary>
        /// Set once by UpdateState when growth reaches zero and never cleared, since harvesting
        /// destroys the crop.
        /// </summary>
        private bool collectable = false;

        /// <summary>
        /// load is true when restoring a saved crop and suppresses the planting quest report.
        /// MaturedInSeconds is set to the full required time here for either value of load.
        /// </summary>
        public Saat(SaatTypes typ, Interactable interact, bool load)
        {
            SaatTyp = typ;
            interactable = interact;

            switch (SaatTyp)
            {
                case SaatTypes.Beet:
                    MaturedInSeconds = GameManager.FlowManager.BeetRequiredSeconds;
                    // The final true keeps the prefab's world position when parenting; the local
                    // position is overwritten below anyway.
                    gameObject = Object.Instantiate(GameManager.PrefabManager.Saat_Beet, GameManager.GuiReference.InteractableParent, true) as GameObject;
                    if (!load) GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Rueben);
                    break;
                case SaatTypes.Karotten:
                    MaturedInSeconds = GameManager.FlowManager.KarottenRequiredSeconds;
                    gameObject = Object.Instantiate(GameManager.PrefabManager.Saat_Karotten, GameManager.GuiReference.InteractableParent, true) as GameObject;
                    if (!load) GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Karotten);
                    break;
                case SaatTypes.Kohl:
                    MaturedInSeconds = GameManager.FlowManager.KohlRequiredSeconds;
                    gameObject = Object.Instantiate(GameManager.PrefabManager.Saat_Kohl, GameManager.GuiReference.InteractableParent, true) as GameObject;
                    if (!load) GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Kohl);
                    break;
                case SaatTypes.Kuerbisse:
                    MaturedInSeconds = GameManager.FlowManager.KuerbisseRequiredSeconds;
                    gameObject = Object.Instantiate(GameManager.PrefabManager.Saat_Kuerbisse, GameManager.GuiReference.InteractableParent, true) as GameObject;
                    if (!load) GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Kuerbis);
                    break;
                case SaatTypes.Tomate:
                    MaturedInSeconds = GameManager.FlowManager.TomateRequiredSeconds;
                    gameObject = Object.Instantiate(GameManager.PrefabManager.Saat_Tomaten, GameManager.GuiReference.InteractableParent, true) as GameObject;
                    if (!load) GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Tomate);
                    break;
            }
            // With a player present, plays the picking animation and blocks movement for 1.5
            // seconds; Collect refuses to run while movementBlocked stays above zero.
            if (GameManager.BattleManager.PlayerCharacter != null)
            {
                GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0f);
                GameManager.BattleManager.PlayerCharacter.Animator.Play("Pfluecken");
                GameManager.BattleManager.PlayerCharacter.movementBlocked = 1.5f;
            }

            // Grid coordinates map to local X and Z scaled by UnitsPerField, e.g. field (3, 2)
            // with 2 units per field sits at (6, 0, 4).
            gameObject.transform.localPosition = new Vector3(interactable.GridPositionX * GameManager.BattleManager.UnitsPerField, 0f, interactable.GridPositionY * GameManager.BattleManager.UnitsPerField);
            indicator = gameObject.GetChildByName("indicator").gameObject;
            // The integer overload of Random.Range excludes the maximum, so rot is 0 to 3 and the
            // plant takes one of four 90-degree turns.
            int rot = Random.Range(0, 4);
            gameObject.transform.localRotation = Quaternion.Euler(0, rot * 90, 0);
            // The indicator's Y rotation cancels the plant's, so it keeps the same facing, tilted
            // 77 degrees on X, whatever rot is; e.g. rot 2 turns the plant 180 and the indicator
            // -180.
            indicator.transform.localRotation = Quaternion.Euler(77, rot * -90, 0);

            // Must run after the grid placement, because UpdateState keeps the current X and Z and
            // only rewrites Y. A fresh crop has percent 1, so its model sinks to full depth.
            UpdateState();
            // Any weather other than Sunny waters the new crop for the rain duration, so no
            // watering action is offered.
            if (GameManager.FlowManager.CurrentSaveGame.CurrentWeather != WeatherSystem.WeatherTypes.Sunny)
            {
                Watered(GameManager.FlowManager.WateredSecondsByRain);
                GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(false);
            }
            // Crops use only the Action1 slot, so Action2 is hidden.
            GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called on planting in rain and from Interact. A dry field gets its floor tile swapped
        /// for the wet prefab at the same grid position; then moisture becomes the larger of the
        /// current and given values, e.g. 12 left and a 30-second watering gives 30, while 40 left
        /// and 30 keeps 40.
        /// </summary>
        public void Watered(int seconds)
        {
            // Hides the dry indicator, but leaves a ready crop's collect indicator visible.
            if (!collectable && indicator.activeInHierarchy) indicator.SetActive(false);

            if (WateredSeconds <= 0)
            {
                Object.Destroy(GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY].Floor.gameObject);
                GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY].Floor.gameObject = Object.Instantiate(GameManager.PrefabManager.FeldFeucht, GameManager.GuiReference.FloorParent, true) as GameObject;
                GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY].Floor.gameObject.transform.localPosition = new Vector3(interactable.GridPositionX * GameManager.BattleManager.UnitsPerField, 0f, interactable.GridPositionY * GameManager.BattleManager.UnitsPerField);
            }

            if (WateredSeconds < seconds) WateredSeconds = seconds;
        }

        /// <summary>
        /// Sets up the Action1 button while the player is nearby: harvesting takes priority over
        /// watering, and a crop that is neither ready nor dry gets no action.
        /// </summary>
        public void IsClose()
        {
            if (MaturedInSeconds <= 0f)// Collect
            {
                GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.ErntenAction);
                GameManager.GuiReference.BattleUI.Action1 = Interactable.InteractableTypes.field;
            }
            else if (WateredSeconds <= 0f)// Water
            {
                GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.WaterAction);
                GameManager.GuiReference.BattleUI.Action1 = Interactable.InteractableTypes.field;
            }
            else
            {
                GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(false);
            }
            GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
        }

        /// <summary>
        /// Harvests a ready crop; otherwise spends one unit of the save game's water and waters it.
        /// With no water left and an unready crop nothing happens. The soil's current moisture is
        /// not checked here.
        /// </summary>
        public void Interact()
        {
            if (MaturedInSeconds <= 0f)// Collect
            {
                Collect();
            }
            else if (GameManager.FlowManager.CurrentSaveGame.RemainingWater > 0)
            {
                GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0f);
                // Blocks movement for 1.7 seconds during the watering animation, which also holds
                // off Collect.
                GameManager.BattleManager.PlayerCharacter.movementBlocked = 1.7f;

                GameManager.FlowManager.CurrentSaveGame.RemainingWater--;
                GameManager.BattleManager.PlayerCharacter.UpdateInventory();
                GameManager.MusicMono.PlaySound(GameManager.MusicMono.WaterPlant, true);
                GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Bewaessern);
                Watered(GameManager.FlowManager.WateredSecondsByWatering);

                GameManager.BattleManager.PlayerCharacter.Giesskanne.SetActive(true);
                GameManager.BattleManager.PlayerCharacter.Watering.SetActive(true);
                GameManager.BattleManager.PlayerCharacter.Animator.Play("Watering");
                GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Turns a ready crop into one inventory item and removes it. Does nothing while the
        /// player's movement is blocked or before UpdateState has marked the crop collectable, and
        /// stops with a message for 3 seconds, leaving the crop in place, when that item's
        /// inventory is full.
        /// </summary>
        public void Collect()
        {
            if (GameManager.BattleManager.PlayerCharacter.movementBlocked > 0) return;

            if (collectable)
            {
                // Each branch maps the crop type to its item type (e.g. Kuerbisse yields Kuerbis),
                // checks that item's capacity and grants one item.
                switch (SaatTyp)
                {
                    case SaatTypes.Beet:
                        if (GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(Item.ItemTypes.Beet))
                        {
                            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("960"), 3f);
                            return;
                        }
                        GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Beet), true);
                        break;
                    case SaatTypes.Karotten:
                        if (GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(Item.ItemTypes.Karotten))
                        {
                            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("960"), 3f);
                            return;
                        }
                        GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Karotten), true);
                        break;
                    case SaatTypes.Kohl:
                        if (GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(Item.ItemTypes.Kohl))
                        {
                            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("960"), 3f);
                            return;
                        }
                        GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Kohl), true);
                        break;
                    case SaatTypes.Kuerbisse:
                        if (GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(Item.ItemTypes.Kuerbis))
                        {
                            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("960"), 3f);
                            return;
                        }
                        GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Kuerbis), true);
                        break;
                    case SaatTypes.Tomate:
                        if (GameManager.FlowManager.CurrentSaveGame.CheckInventoryFull(Item.ItemTypes.Tomate))
                        {
                            GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("960"), 3f);
                            return;
                        }
                        GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Tomate), true);
                        break;
                }
                GameManager.SteamController.IncreaseStat("harvest", 1);
                GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Ernten);
                GameManager.BattleManager.PlayerCharacter.movementBlocked = 1.0f;
                GameManager.MusicMono.PlaySound(GameManager.MusicMono.Harvest, true);
                GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0f);
                GameManager.BattleManager.PlayerCharacter.Animator.Play("Pfluecken");
                // After the model is destroyed, the interactable's Saat reference is cleared and
                // the dry field tile replaces the current floor, so the field no longer holds a
                // crop.
                Object.Destroy(gameObject);
                interactable.Saat = null;
                Object.Destroy(GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY].Floor.gameObject);
                GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY].Floor.gameObject = Object.Instantiate(GameManager.PrefabManager.Feld, GameManager.GuiReference.FloorParent, true) as GameObject;
                GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY].Floor.gameObject.transform.localPosition = new Vector3(interactable.GridPositionX * GameManager.BattleManager.UnitsPerField, 0, interactable.GridPositionY * GameManager.BattleManager.UnitsPerField);
                // Refreshes the nearby-action buttons for the now-empty field.
                interactable.IsClose();
            }
        }

        /// <summary>
        /// Positions the model by growth left: percent is remaining over required seconds, clamped
        /// at zero, times a per-type depth, e.g. Kohl at 30 of 60 seconds gives 0.5 × -0.27 =
        /// -0.135. At percent zero the crop becomes collectable and its indicator shows the collect
        /// sprite.
        /// </summary>
        private void UpdateState()
        {
            float percent = 0;
            switch (SaatTyp)
            {
                case SaatTypes.Beet:
                    percent = MaturedInSeconds / GameManager.FlowManager.BeetRequiredSeconds;
                    if (percent < 0) percent = 0;
                    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, percent * -0.35f, gameObject.transform.localPosition.z);
                    break;
                case SaatTypes.Karotten:
                    percent = MaturedInSeconds / GameManager.FlowManager.KarottenRequiredSeconds;
                    if (percent < 0) percent = 0;
                    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, percent * -0.33f, gameObject.transform.localPosition.z);
                    break;
                case SaatTypes.Kohl:
                    percent = MaturedInSeconds / GameManager.FlowManager.KohlRequiredSeconds;
                    if (percent < 0) percent = 0;
                    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, percent * -0.27f, gameObject.transform.localPosition.z);
                    break;
                case SaatTypes.Kuerbisse:
                    percent = MaturedInSeconds / GameManager.FlowManager.KuerbisseRequiredSeconds;
                    if (percent < 0) percent = 0;
                    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, percent * -0.45f, gameObject.transform.localPosition.z);
                    break;
                case SaatTypes.Tomate:
                    percent = MaturedInSeconds / GameManager.FlowManager.TomateRequiredSeconds;
                    if (percent < 0) percent = 0;
                    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, percent * -0.64f, gameObject.transform.localPosition.z);
                    break;
            }
            if (percent == 0)
            {
                collectable = true;
                indicator.GetComponent<SpriteRenderer>().sprite = GameManager.PrefabManager.CollectIndicator;
                indicator.SetActive(true);
            }
        }

        /// <summary>
        /// Advances the crop one frame, only while it is unready and moist. The frame in which
        /// moisture runs out restores the dry tile and shows the indicator without growing;
        /// otherwise growth time drops by the frame time. Growth thus needs about the required
        /// seconds of watered time in total, e.g. 60 seconds across two 30-second waterings.
        /// </summary>
        public void Update()
        {
            if (!collectable && WateredSeconds > 0)
            {
                WateredSeconds -= Time.deltaTime;
                if (WateredSeconds <= 0)
                {
                    Object.Destroy(GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY].Floor.gameObject);
                    GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY].Floor.gameObject = Object.Instantiate(GameManager.PrefabManager.Feld, GameManager.GuiReference.FloorParent, true) as GameObject;
                    GameManager.BattleManager.Spielfeld[interactable.GridPositionX, interactable.GridPositionY].Floor.gameObject.transform.localPosition = new Vector3(interactable.GridPositionX * GameManager.BattleManager.UnitsPerField, 0, interactable.GridPositionY * GameManager.BattleManager.UnitsPerField);
                    indicator.SetActive(true);
                }
                else
                {
                    MaturedInSeconds -= Time.deltaTime;

                    UpdateState();
                }
            }
        }
    }
}
