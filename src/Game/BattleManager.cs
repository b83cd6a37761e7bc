/*
 * Runs the in-game session: it builds the grid of fields and the unit lists, ticks them each
 * frame, and handles map changes, day rollover, lights, weather and saving. Setup must run before
 * Update is useful, because it fills the grid, sets the game state to Playing and arms the
 * autosave timer. Reset empties the shared lists and is called before another level is loaded
 * (EnterForest) or when returning to the menu (QuitToMainMenu). Most work is delegated through the
 * static GameManager to the file, flow, GUI, music and tutorial managers.
 */
using UnityEngine;
using System.Collections.Generic;
using Selnotor.Harvest.Management;
using System.Linq;
using Selnotor.Harvest.General;

namespace Selnotor.Harvest.Game
{
    public class BattleManager
    {
        /// <summary>
        /// Square grid of Map_Size by Map_Size (52 by 52); Setup fills every cell, passing the
        /// first index as the first Field constructor argument.
        /// </summary>
        public Field[,] Spielfeld;
        public PlayerCharacter PlayerCharacter;

        #region spieleinstellungen
        public List<Animal> Animals = new List<Animal>();
        public List<NPC> NPCs = new List<NPC>();
        public List<Enemy> Enemies = new List<Enemy>();
        public List<Building> Buildings = new List<Building>();
        public List<Interactable> Fields = new List<Interactable>();
        public List<Interactable> Water = new List<Interactable>();
		public List<Interactable> ZeitNahrung = new List<Interactable>();

        public List<Interactable> Interactables = new List<Interactable>();
		/// <summary>
		/// TurnLightsOn switches these with the requested state, while LightsDeactivate gets the
		/// opposite state.
		/// </summary>
		public List<GameObject> Lights = new List<GameObject>();
		public List<GameObject> LightsDeactivate = new List<GameObject>();

        /// <summary>
        /// Setup sets both to Map_Size.
        /// </summary>
        public int CurrentLevelSizeX, CurrentLevelSizeY;

        public int Map_Size, House_SizeX, House_SizeY, Scheune_SizeX, Scheune_SizeY, Forest_SizeX, Forest_SizeY;

        /// <summary>
        /// Number of forest levels EnterForest chooses from; with a count of 3 the names "forest1"
        /// to "forest3" can be loaded.
        /// </summary>
        public int ForestCount = 3;
        public int ForestEscortCount = 1;
        #endregion

       

        public int SpawnX, SpawnY;

        /// <summary>
        /// Index of the last forest chosen. It is shared by the normal and escort pools, so a
        /// repeat is avoided across both.
        /// </summary>
        public int LastForest;


        public enum MapTypes
        {
            main,
            forest,
            forestEscort,
            house
        }

        /// <summary>
        /// World units per grid cell, used to turn cell coordinates into camera positions.
        /// </summary>
        public float UnitsPerField = 2f;

        public DayNightCycle DayNightCycle = new DayNightCycle();
        public WeatherSystem WeatherSystem = new WeatherSystem();
        public QuestSystem QuestSystem = new QuestSystem();
        public VillagerControl VillagerControl = new VillagerControl();

        public Generator Generator = new Generator();
        public Gluecksrad Gluecksrad = new Gluecksrad();
        public Lumberjack Lumberjack = new Lumberjack();
        public Fishing Fishing = new Fishing();

        /// <summary>
        /// Trees that NewDayBegins restores; only Setup clears this list.
        /// </summary>
        public List<Interactable> TreesToReset = new List<Interactable>();

        /// <summary>
        /// Seconds left until the next autosave; Update counts it down by frame time and resets it
        /// to 300.
        /// </summary>
        public float AutoSave;

		/// <summary>
		/// Filled by the constructor with "Rude1" to "Rude10", and likewise with ten IDs for each
		/// of the other three lists.
		/// </summary>
		public List<string> VillagerTextIDsRude = new List<string>();
		public List<string> VillagerTextIDsIgnorant = new List<string>();
		public List<string> VillagerTextIDsNeutral = new List<string>();
		public List<string> VillagerTextIDsFriendly = new List<string>();

		public int Kackhaufen;

        /// <summary>
        /// Has no initializer here, so it must be assigned before FillRelationNpcs or Reset runs.
        /// </summary>
        public List<NPC> NPCRelationList;

		/// <summary>
		/// NewDayBegins indexes this list directly by 0 and 1, so it needs at least two entries on
		/// the house or main map.
		/// </summary>
		public List<NPC> Postboten = new List<NPC>();

        public List<Item> ItemsOnFloor = new List<Item>();

        public BattleManager()
        {
            Map_Size = 52;
            Spielfeld = new Field[Map_Size, Map_Size];

            House_SizeX = 10;
            House_SizeY = 10;

            Scheune_SizeX = 10;
            Scheune_SizeY = 10;

            Forest_SizeX = 50;
            Forest_SizeY = 50;

            VillagerTextIDsRude = new List<string>();
            VillagerTextIDsIgnorant = new List<string>();
            VillagerTextIDsNeutral = new List<string>();
            VillagerTextIDsFriendly = new List<string>();

            for (int i = 1; i <= 10; i++)
            {
                VillagerTextIDsRude.Add("Rude" + i);
                VillagerTextIDsIgnorant.Add("Ignorant" + i);
                VillagerTextIDsNeutral.Add("Neutral" + i);
                VillagerTextIDsFriendly.Add("Friendly" + i);
            }
        }

        #region Tick
        /// <summary>
        /// Per-frame tick. While paused, only pause input is read. The lists are walked from the
        /// end so that entries removed during their own Update do not cause the next one to be
        /// skipped. If an enemy's Update returns true, the rest of the frame is dropped, including
        /// fields, weather, time and autosave.
        /// </summary>
        public void Update()
        {
            if(GameManager.CurrentGameState == GameManager.GameState.Pause) {
                GameManager.PlayerInput.CheckInputBattlePaused();
                return;
            }

            // player is frozen => don't update battle
            if (this.PlayerCharacter.Update()) return;

            this.VillagerControl.Update();

            for (int i = this.Animals.Count - 1; i >= 0; i--) this.Animals[i].Update();
            for (int i = this.NPCs.Count - 1; i >= 0; i--) this.NPCs[i].Update();
            for (int i = this.Enemies.Count - 1; i >= 0; i--) { if(this.Enemies[i].Update()) return; }
            for (int i = this.Fields.Count - 1; i >= 0; i--) this.Fields[i].Update();
			for (int i = this.ZeitNahrung.Count - 1; i >= 0; i--) this.ZeitNahrung[i].Update();

            this.WeatherSystem.Update();
            this.DayNightCycle.Progress();

            // When the timer drops below zero, both the savegame and the map file are written,
            // then the timer restarts at 300 seconds.
            AutoSave -= Time.deltaTime;
            if(AutoSave < 0) {
                AutoSave = 300;
                GameManager.FileManager.UpdateSavegameFile();
                GameManager.FileManager.UpdateSavegameFileMap();
            }
        }
        /// <summary>
        /// Tick used during cutscenes. In tutorial status, Escape takes priority when it is pressed
        /// in the same frame as a left click. If TutorialManager.Clicked returns true,
        /// TutorialManager.Update is skipped for that frame. Intro status follows the same path.
        /// </summary>
        public void UpdateCutScene()
        {
            if (GameManager.BattleManager.PlayerCharacter.CurrentStatus == PlayerCharacter.PlayerStatus.tutorial) {
                if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0)) {
                    if (Input.GetKeyDown(KeyCode.Escape)) {
                        if (GameManager.TutorialManager.Clicked(true)) {
                            return;
                        }
                    }
                    else if (Input.GetMouseButtonDown(0)) {
                        if (GameManager.TutorialManager.Clicked(false)) {
                            return;
                        }
                    }
                }
                GameManager.TutorialManager.Update();
            }
			else if(GameManager.BattleManager.PlayerCharacter.CurrentStatus == PlayerCharacter.PlayerStatus.intro)
			{
				if (Input.GetKeyDown(KeyCode.Escape) ) {
					if (GameManager.TutorialManager.Clicked(true)) {
						return;
					}
				}
				else if (Input.GetMouseButtonDown(0)  ) {
					if (GameManager.TutorialManager.Clicked(false)) {
						return;
					}
				}
				GameManager.TutorialManager.Update();
			}
        }

		/// <summary>
		/// Besides the two light lists, the player's Light is turned off in the house whatever the
		/// value of on. On every other map the player's Taschenlampe follows on, as does that of
		/// any NPC that has one.
		/// </summary>
		public void TurnLightsOn(bool on)
		{
            foreach (var l in this.Lights)
                l.SetActive(on);

            foreach (var l in this.LightsDeactivate)
                l.SetActive(!on);

			if(GameManager.FlowManager.CurrentSaveGame.CurrentMap == MapTypes.house)
			{
				if(this.PlayerCharacter != null)
					this.PlayerCharacter.Light.SetActive(false);
			}
			else
			{
				if(this.PlayerCharacter != null)
					this.PlayerCharacter.Taschenlampe.SetActive(on);
			}
			foreach(var npc in NPCs)
			{
				if(npc.Taschenlampe != null)
					npc.Taschenlampe.SetActive(on);
			}
		}
		/// <summary>
		/// Lights are on for hours before 8 or after 18. For example, hour 7 or 19 turns them on,
		/// while hours 8 through 18 turn them off.
		/// </summary>
		public void CheckLights()
		{
			if(this.DayNightCycle.GetHour() < 8 || this.DayNightCycle.GetHour() > 18)
				TurnLightsOn(true);
			else
				TurnLightsOn(false);
		}

		/// <summary>
		/// Switches between the main map and a forest. The main map is saved only when leaving it,
		/// and before Reset clears the lists it is saved from.
		/// </summary>
		public void EnterForest(bool escort)
		{
			// Status sichern
			if(GameManager.FlowManager.CurrentSaveGame.CurrentMap == MapTypes.main)
			{
				GameManager.FileManager.UpdateSavegameFileMap();
			}
			GameManager.LevelEditor.Reset();
			this.Reset();
			GameManager.GuiReference.FadeIn.SetActive(true);
			// CurrentMap is read again after both resets. The forest branch sets it to forest even
			// for an escort level, while the other branch loads "map" without changing it here.
			if(GameManager.FlowManager.CurrentSaveGame.CurrentMap == MapTypes.main)
			{
				GameManager.FlowManager.CurrentSaveGame.CurrentMap = MapTypes.forest;
				int rand;
				if(escort)
				{
					do
					{
						// Random.Range with ints excludes the maximum, so rand is 0 to count minus
						// 1. The redraw loop ends at once when the count is 1, since a repeat is
						// unavoidable then.
						rand = Random.Range(0, this.ForestEscortCount);
					}
					while(rand==LastForest && this.ForestEscortCount > 1);

					LastForest = rand;
					GameManager.FileManager.LoadNewLevel("forestEscort"+(rand+1), true);
				}
				else
				{
					do
					{
						rand = Random.Range(0, this.ForestCount);
					}
					while(rand==LastForest && this.ForestCount > 1);

					LastForest = rand;
					GameManager.FileManager.LoadNewLevel("forest"+(rand+1), true);
				}
			}
			else
			{
				GameManager.FileManager.LoadLevel("map", true);
			}
			// The savegame is written after the new level has been requested, so it holds the
			// updated CurrentMap.
			GameManager.FileManager.UpdateSavegameFile();
		}

        /// <summary>
        /// Moves the camera over a cell but keeps its height. For example, cell (5, 7) with 2 units
        /// per field gives x = 10 and z = 14.
        /// </summary>
        public void CenterToFieldDirectly(int positionX, int positionY)
        {
			GameManager.GuiReference.MainCamera.transform.position = new Vector3(positionX * this.UnitsPerField, GameManager.GuiReference.MainCamera.transform.position.y, positionY * this.UnitsPerField);
        }
        #endregion

		/// <summary>
		/// Only acts when there are fewer than 50 entries. It tops up to 25 with NPCs created with
		/// true flags, then to 50 with NPCs created with false flags. For example, starting at 10
		/// it adds 15 of the first kind and 25 of the second; starting at 30 it adds only 20 of the
		/// second.
		/// </summary>
		public void FillRelationNpcs()
		{
			if(this.NPCRelationList.Count < 50)
			{
				while(this.NPCRelationList.Count < 25)
				{
					NPC npc = new NPC("randomDude", 0, 0, UnityEngine.Random.Range(1.8f, 2.2f), new List<Vector2>(), true, GameManager.FlowManager.RandomNameUniqueNPC(true), true, -99,0);
					this.NPCRelationList.Add(npc);
					npc.SetJob(NPC.Jobs.inactive);
				}
				while(this.NPCRelationList.Count < 50)
				{
					NPC npc = new NPC("randomDude", 0, 0, UnityEngine.Random.Range(1.8f, 2.2f), new List<Vector2>(), true, GameManager.FlowManager.RandomNameUniqueNPC(false), false, -99,0);
					this.NPCRelationList.Add(npc);
					npc.SetJob(NPC.Jobs.inactive);
				}
			}
		}

		#region Map Create and Destroy
        /// <summary>
        /// Prepares a level session: UI, game state, autosave, tutorial, grid and camera height. It
        /// then either rolls weather for a new game or restores weather, quests, time and mailbox
        /// from the loaded savegame.
        /// </summary>
        public void Setup(bool neuesSpiel)
        {
            GameManager.GuiReference.BattleUI.QuestArea.SetActive(false);
            GameManager.GuiReference.MainMenuBackground.SetActive(false);
            this.CurrentLevelSizeX = this.Map_Size;
            this.CurrentLevelSizeY = this.Map_Size;
			GameManager.GuiReference.Mailbox.InteractionIndicator = null;


            GameManager.GuiReference.BattleUI.Show();
            GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(false);
            GameManager.CurrentGameScene = GameManager.GameScene.Singleplayer;
            GameManager.CurrentGameState = GameManager.GameState.Playing;

            // Maus ausblenden
            if(GameManager.FlowManager.CurrentControlType != FlowManager.ControlTypes.mouse) Cursor.SetCursor(GameManager.GuiReference.CursorHidden, new Vector2(0, 0), CursorMode.Auto);

            AutoSave = 300;
            this.TreesToReset.Clear();
            GameManager.TutorialManager = new TutorialManager();


            // Every cell is replaced with a fresh Field, so nothing from a previous level stays in
            // the grid.
            for (int i = 0; i < Spielfeld.GetLength(0); i++)
                for (int j = 0; j < Spielfeld.GetLength(1); j++)
                    Spielfeld[j, i] = new Field(j, i);

			GameManager.GuiReference.MainCamera.transform.position = new Vector3(GameManager.GuiReference.MainCamera.transform.position.x, 8, GameManager.GuiReference.MainCamera.transform.position.z);


			if(neuesSpiel)
			{
				// at the start of a new game, the weather is random
				if(GameManager.FlowManager.CurrentSaveGame.DaysPassed > 1)
				{
					int randomOne = Random.Range(0,101);
					// Range(0,101) yields 0 to 100, so bad weather needs 76 to 100, which is 25 of
					// the 101 values. Within that, thunder also needs a second roll above 75;
					// otherwise it rains.
					if(Random.Range(0,101) > 75)
					{
						int randomChance = Random.Range(0,101);
						if(randomChance > 75)
							this.WeatherSystem.SetNextWeather(WeatherSystem.WeatherTypes.Thunder);
						else
							this.WeatherSystem.SetNextWeather(WeatherSystem.WeatherTypes.Rain);
					}
					else
						this.WeatherSystem.SetNextWeather(WeatherSystem.WeatherTypes.Sunny);						
				}
				else
				{
					this.WeatherSystem.SetNextWeather(WeatherSystem.WeatherTypes.Sunny);
				}
			}
			else
			{
				// after the first day, weather matches that one in the savegame
				WeatherSystem.WeatherTypes nextWeather = GameManager.FlowManager.CurrentSaveGame.NextWeather;
				// The saved current weather is queued and started first, then the saved next
				// weather is queued. Swapping these steps would start the wrong weather.
				this.WeatherSystem.SetNextWeather(GameManager.FlowManager.CurrentSaveGame.CurrentWeather);
				this.WeatherSystem.StartNextWeather();
				this.WeatherSystem.SetNextWeather(nextWeather);

				// set up quests
				if(GameManager.FlowManager.CurrentSaveGame.Quests.Count > 0)
				{
					this.QuestSystem.ShowQuestArea();
					this.QuestSystem.RefreshTexts();
				}

				// also, set the correct time
				GameManager.BattleManager.DayNightCycle.SetTime(GameManager.FlowManager.CurrentSaveGame.CurrentTime);

				// fill the mailbox
				GameManager.GuiReference.Mailbox.SetEmpty(false);
				// CurrentNewspaperID must be a key in the returned dictionary, or the indexer
				// throws KeyNotFoundException.
				Dictionary<string, DocObject> sortimentManager = GoogleDocRetriever.GetNewsPapers();
				GameManager.GuiReference.Mailbox.SetText(GameManager.FlowManager.CurrentSaveGame.CurrentNewspaperID,
				                                              sortimentManager[GameManager.FlowManager.CurrentSaveGame.CurrentNewspaperID].GetText1(),
				                                              sortimentManager[GameManager.FlowManager.CurrentSaveGame.CurrentNewspaperID].GetBonus1());

			}
            GameManager.CurrentGameState = GameManager.GameState.Playing;

            GameManager.GuiReference.BattleUI.Gold.text = GameManager.FlowManager.CurrentSaveGame.PlayerGold.ToString();
        }
		/// <summary>
		/// Day rollover: it starts the queued weather and queues the next one, switches lights off,
		/// resets the daily wheel, empties the mailbox, assigns NPC jobs, restores felled trees and
		/// saves.
		/// </summary>
		public void NewDayBegins()
		{
			GameManager.FlowManager.CurrentSaveGame.DaysPassed++;
			this.WeatherSystem.StartNextWeather();

			// 0 to 100: 86 and above gives thunder (15 values), 76 to 85 gives rain (10 values),
			// and the rest gives sunny.
			int randomOne = Random.Range(0,101);
			if(randomOne > 85)
				this.WeatherSystem.SetNextWeather(WeatherSystem.WeatherTypes.Thunder);
			else if(randomOne > 75)
				this.WeatherSystem.SetNextWeather(WeatherSystem.WeatherTypes.Rain);
			else
				this.WeatherSystem.SetNextWeather(WeatherSystem.WeatherTypes.Sunny);
			this.TurnLightsOn(false);

            GameManager.FlowManager.CurrentSaveGame.UsedWheelofFortune = false; //Spin again the next day

			GameManager.GuiReference.Mailbox.SetEmpty(true);

			if(GameManager.FlowManager.CurrentSaveGame.DaysPassed > 0)
				GameManager.MusicMono.PlaySound(GameManager.MusicMono.NewDay, true);



			// im Haus oder auf der Hauptkarte: Postbote einteilen und aufgeben
			if(GameManager.FlowManager.CurrentSaveGame.CurrentMap == MapTypes.house || GameManager.FlowManager.CurrentSaveGame.CurrentMap == MapTypes.main)
			{
				if(GameManager.FlowManager.CurrentSaveGame.DaysPassed > 1)
				{
					// Until the love interest has been introduced, the newspaper carrier is fixed:
					// index 1 if the love interest is male, index 0 otherwise. After that, a
					// random carrier is chosen.
					if(!GameManager.FlowManager.CurrentSaveGame.LoveInterestIntroduction)
					{
						if(GameManager.FlowManager.CurrentSaveGame.LoveInterestIsMale)
							this.Postboten[1].SetJob(NPC.Jobs.Zeitung);
						else
							this.Postboten[0].SetJob(NPC.Jobs.Zeitung);
					}
					else
					{
						this.Postboten[Random.Range(0, this.Postboten.Count)].SetJob(NPC.Jobs.Zeitung);
					}
				}
				foreach(var villager in this.NPCs)
				{
                    if(villager.CurrentJob == NPC.Jobs.Shop && villager.shopReady)
						this.VillagerControl.JobDone(NPC.Jobs.Shop, villager, false);
				}

				// First throws InvalidOperationException when no Opa is in NPCs, so that NPC must
				// exist on these maps.
				NPC opa = this.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa);
				opa.SetJob(NPC.Jobs.OpaZurBank);
			}

			#region Hide trees
			// Each tree gets its replacement object destroyed, its original object shown again and
			// its hit count reset to zero. The list itself is kept.
			foreach(Interactable tree in this.TreesToReset)
			{
				if(tree.gameObjectAlternative!=null)
					GameObject.Destroy(tree.gameObjectAlternative);
				if(tree.gameObject != null)
					tree.gameObject.SetActive(true);
				tree.Hits = 0;
			}
			#endregion

            GameManager.FileManager.UpdateSavegameFile();
		}

        /// <summary>
        /// Tears down the level through both resets, then shows the menus, pauses the game and
        /// fades to the main theme.
        /// </summary>
        public void QuitToMainMenu()
        {
            GameManager.MusicMono.PauseWeatherTheme();

            // Map aufräumen
            GameManager.LevelEditor.Reset();
            this.Reset();
            // alle Menus anzeigen
            GameManager.GuiReference.MainMenu.SetActive(true);
            GameManager.GuiReference.MainMenuBackground.SetActive(true);
            GameManager.GuiReference.BattleUI.Hide();
            GameManager.CurrentGameScene = Selnotor.Harvest.Management.GameManager.GameScene.Menu;
            GameManager.CurrentGameState = Selnotor.Harvest.Management.GameManager.GameState.Pause;
            GameManager.MusicMono.PlayThemeAfterFading(GameManager.MusicMono.MainTheme, true);
        }
        /// <summary>
        /// Deletes the player character and floor items, then empties the unit, interactable, light
        /// and carrier lists. The PlayerCharacter reference itself is kept, and Water and
        /// TreesToReset are not cleared.
        /// </summary>
        public void Reset()
        {
            if (this.PlayerCharacter != null) this.PlayerCharacter.Delete();
            // Items are deleted from the end of the list, in case Delete removes an item from it,
            // and the list is then cleared.
            for (int i = this.ItemsOnFloor.Count - 1; i >= 0; i--) this.ItemsOnFloor[i].Delete();
            this.ItemsOnFloor.Clear();

            this.NPCs.Clear();
            this.Enemies.Clear();
            this.Animals.Clear();
            this.Buildings.Clear();

            this.Interactables.Clear();
            this.Fields.Clear();

			this.NPCRelationList.Clear();

            this.ZeitNahrung.Clear();
			this.Lights.Clear();
			this.LightsDeactivate.Clear();
			this.Postboten.Clear();
        }
        #endregion
    }
}
