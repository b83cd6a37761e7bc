using System.Collections.Generic;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Selnotor.Harvest.GUI
{
    /// <summary>
    /// The newspaper in the mailbox. A carrier brings a new one; reading it empties the box until
    /// the next one comes.
    /// </summary>
    public class Mailbox : MonoBehaviour
    {
        public GameObject Main;
        public Text NewspaperText;
        public Text BonusText;
        /// <summary>The weather picture, for the weather the save expects next.</summary>
        public Image WeatherImage;

        public bool IsEmpty;
        /// <summary>The house's mailbox marker; set by Building, cleared by BattleManager.Setup.</summary>
        public GameObject InteractionIndicator;
        /// <summary>The newspaper shown, kept so its text can be looked up again in another language.</summary>
        public string NewspaperID;

        public void Show()
        {
            GameManager.CurrentGameState = GameManager.GameState.Pause;
            switch (GameManager.FlowManager.CurrentSaveGame.NextWeather)
            {
                case WeatherSystem.WeatherTypes.Rain:
                    this.WeatherImage.sprite = GameManager.PrefabManager.Zeitung_Rain;
                    break;
                case WeatherSystem.WeatherTypes.Thunder:
                    this.WeatherImage.sprite = GameManager.PrefabManager.Zeitung_Thunder;
                    break;
                default:
                    this.WeatherImage.sprite = GameManager.PrefabManager.Zeitung_Sunny;
                    break;
            }
            this.Main.SetActive(true);

            if (!GameManager.FlowManager.CurrentSaveGame.NewspaperRead.Contains(GameManager.FlowManager.CurrentSaveGame.CurrentNewspaperID))
            {
                GameManager.FlowManager.CurrentSaveGame.NewspaperRead.Add(GameManager.FlowManager.CurrentSaveGame.CurrentNewspaperID);
                GameManager.SteamController.IncreaseStat("newspaper", 1);
            }
        }

        /// <summary>
        /// Once read, the newspaper is taken out of the box. As with the close buttons, a click
        /// that closes it must not reach the farm, where its release would open the box again.
        /// </summary>
        public void Hide()
        {
            this.Main.SetActive(false);
            if (Input.GetMouseButton(0))
            {
                GameManager.PlayerInput.mouseHold = 0.2f;
            }
            GameManager.CurrentGameState = GameManager.GameState.Playing;
            this.SetEmpty(true);
        }

        public void SetEmpty(bool empty)
        {
            this.IsEmpty = empty;
            if (this.InteractionIndicator != null)
            {
                this.InteractionIndicator.SetActive(!empty);
            }
        }

        public void SetText(string id, string text, string bonus)
        {
            this.NewspaperID = id;
            this.NewspaperText.text = text;
            this.BonusText.text = bonus;
        }

        /// <summary>
        /// The carrier has arrived: an unread newspaper goes into the box, or any one once all have
        /// been read. Its id is saved, so loading the game finds it again.
        /// </summary>
        public void NewNewspaper()
        {
            Dictionary<string, DocObject> newspapers = GoogleDocRetriever.GetNewsPapers();
            List<string> unread = newspapers.Keys.Where(k => !GameManager.FlowManager.CurrentSaveGame.NewspaperRead.Contains(k)).ToList();
            if (unread.Count == 0)
            {
                unread = newspapers.Keys.ToList();
            }
            string id = unread[Random.Range(0, unread.Count)];
            GameManager.FlowManager.CurrentSaveGame.CurrentNewspaperID = id;
            this.SetText(id, newspapers[id].GetText1(), newspapers[id].GetBonus1());
            this.SetEmpty(false);
        }
    }
}
