/*
 * Models a food source that refills on a timer: a berry bush with a spawned model and full and
 * empty looks, or a beehive that only tracks its timer. Update counts the refill time down and, at
 * zero, marks it collectable and shows the indicator and the full look. Collect pays out, restarts
 * the timer and shows the empty look. IsClose uses the Action1 slot on the main map and Action2
 * elsewhere. Unlike crops, no watering is needed.
 */
using UnityEngine;
using Selnotor.Harvest.Management;
using Selnotor.Harvest.Extensions;

namespace Selnotor.Harvest.Game
{
    public class ZeitNahrung
    {
        public enum ZeitNahrungTypes
        {
            strauchBeeren,
            bienenStock,
        }

        public ZeitNahrungTypes ZeitNahrungsTyp;

        public GameObject gameObject;

        private Interactable interactable;
        public float MaturedInSeconds;
        private GameObject indicator;
        /// <summary>
        /// True from the timer reaching zero in Update until the next Collect; while true the timer
        /// is frozen.
        /// </summary>
        private bool collectable;
        private GameObject FullState, EmptyState;
        /// <summary>
        /// Whether the model has full and empty children to toggle; only the bush sets it.
        /// </summary>
        private bool useState;

        public ZeitNahrung(ZeitNahrungTypes typ, Interactable interact)
        {
            ZeitNahrungsTyp = typ;
            interactable = interact;

            collectable = false;
            switch (ZeitNahrungsTyp)
            {
                case ZeitNahrungTypes.strauchBeeren:
                    MaturedInSeconds = GameManager.FlowManager.StrauchBeerenRequiredSeconds;
                    gameObject = Object.Instantiate(GameManager.PrefabManager.Strauch_Beeren, GameManager.GuiReference.InteractableParent, true) as GameObject;
                    useState = true;
                    break;
                // The beehive spawns no model here, so gameObject, the state children and the
                // indicator stay null; the indicator has to come from SetIndicator before Update
                // reaches zero or Collect runs.
                case ZeitNahrungTypes.bienenStock:
                    MaturedInSeconds = GameManager.FlowManager.BienenbaumRequiredSeconds;
                    useState = false;
                    break;
            }

            if (typ != ZeitNahrungTypes.bienenStock)
            {
                gameObject.transform.localPosition = new Vector3(interactable.GridPositionX * GameManager.BattleManager.UnitsPerField, 0f, interactable.GridPositionY * GameManager.BattleManager.UnitsPerField);
                indicator = gameObject.GetChildByName("indicator").gameObject;

                EmptyState = gameObject.GetChildByName("empty").gameObject;
                FullState = gameObject.GetChildByName("full").gameObject;

                // The integer maximum is exclusive, so the bush turns 0 to 358 degrees; the
                // indicator gets the opposite Y turn to keep its facing.
                int rot = Random.Range(0, 359);
                gameObject.transform.localRotation = Quaternion.Euler(0, rot, 0);
                indicator.transform.localRotation = Quaternion.Euler(77, rot * -1, 0);

                if (GameManager.FlowManager.CurrentSaveGame != null && typ == ZeitNahrungTypes.strauchBeeren && GameManager.FlowManager.CurrentSaveGame.CurrentMap != BattleManager.MapTypes.main)
                {
                    // Außerhalb des Battlefields sollen die Büsche voll erscheinen
                    MaturedInSeconds = 0;
                    // With the timer at zero, this call immediately makes the bush collectable and
                    // shows it full.
                    Update();
                }
            }
        }

        public void SetIndicator(GameObject go)
        {
            indicator = go;
        }

        /// <summary>
        /// A matured source gets the eat icon (bush) or harvest icon (beehive) in the current map's
        /// slot; an unready one hides that slot.
        /// </summary>
        public void IsClose()
        {
            if (MaturedInSeconds <= 0f)
            {
                if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
                {
                    if (ZeitNahrungsTyp == ZeitNahrungTypes.strauchBeeren)
                    {
                        GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.EssenAction);
                    }
                    else
                    {
                        GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.ErntenAction);
                    }
                    GameManager.GuiReference.BattleUI.Action1 = Interactable.InteractableTypes.field;
                }
                else
                {
                    if (ZeitNahrungsTyp == ZeitNahrungTypes.strauchBeeren)
                    {
                        GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.EssenAction);
                    }
                    else
                    {
                        GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.ErntenAction);
                    }
                    GameManager.GuiReference.BattleUI.Action2 = Interactable.InteractableTypes.field;
                }
            }
            else
            {
                if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
                {
                    GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(false);
                }
                else
                {
                    GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
                }
            }
        }

        public void Interact()
        {
            if (MaturedInSeconds <= 0f)
                Collect();
        }

        /// <summary>
        /// Only the bush waits for blocked movement to end; the beehive pays out even during an
        /// animation. The bush adds a stat, restores the configured hunger value and heals 4; the
        /// beehive gives 100 gold. Either way the timer restarts at the full refill time.
        /// </summary>
        public void Collect()
        {
            if (collectable)
            {
                switch (ZeitNahrungsTyp)
                {
                    case ZeitNahrungTypes.strauchBeeren:
                        if (GameManager.BattleManager.PlayerCharacter.movementBlocked > 0) return;
                        GameManager.SteamController.IncreaseStat("bush", 1);
                        GameManager.BattleManager.PlayerCharacter.Eat(GameManager.FlowManager.Hungerwert_Strauch_Beeren);
                        GameManager.BattleManager.PlayerCharacter.Heal(4);
                        MaturedInSeconds = GameManager.FlowManager.StrauchBeerenRequiredSeconds;
                        break;
                    case ZeitNahrungTypes.bienenStock:
                        GameManager.BattleManager.PlayerCharacter.GainGold(100);
                        MaturedInSeconds = GameManager.FlowManager.BienenbaumRequiredSeconds;
                        break;
                }
                collectable = false;
                GameManager.BattleManager.PlayerCharacter.movementBlocked = 1.5f;
                GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0f);
                GameManager.BattleManager.PlayerCharacter.Animator.Play("Pfluecken");
                indicator.SetActive(false);
                // Refreshes the nearby-action buttons after the timer restart.
                interactable.IsClose();
                ShowState(false);
            }
        }

        /// <summary>
        /// Does nothing for the beehive, whose FullState and EmptyState are never set.
        /// </summary>
        public void ShowState(bool full)
        {
            if (useState)
            {
                if (full)
                {
                    FullState.SetActive(true);
                    EmptyState.SetActive(false);
                }
                else
                {
                    EmptyState.SetActive(true);
                    FullState.SetActive(false);
                }
            }
        }

        /// <summary>
        /// An ordinary method that advances only when called; the timer stops once collectable, so
        /// it overshoots zero by at most one frame.
        /// </summary>
        public void Update()
        {
            if (!collectable)
            {
                MaturedInSeconds -= Time.deltaTime;
                if (MaturedInSeconds <= 0)
                {
                    collectable = true;
                    indicator.SetActive(true);
                    ShowState(true);
                }
            }
        }
    }
}
