using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using UnityEngine;

// Level files
// ===========
// Templates: Assets/Resources/Levels/<name>.txt (read with Resources.Load<TextAsset>("Levels/" + name),
// written by SaveEditorLevel). The profile's farm: GamePath + SaveGame.FolderName + "map.sav" (written by
// UpdateSavegameFileMap, read by LoadLevel). Plain text, invariant culture, one record per line, fields
// separated by ','. Blank lines and lines starting with '#' are skipped. Bools are 1/0, directions are
// GameManager.Direction names (Up, Down, Left, Right), no field may contain ','.
//
//   1                    line 1: the format version (GuiReference.SaveGameMapVersion)
//   map,52,52            line 2: name,sizeX,sizeY -> BattleManager.CurrentLevelSizeX/Y
//
//   P,x,y,identifier,textureID,direction
//       replayed through LevelEditor.SetMapTile: floors, decorations, buildings, enemies and the
//       interactables it knows (bed, lumber, forestEntrance, goldchest, futtermaschine, zeichentisch,
//       wassertrog, laden, lager, generator, gluecksrad, spawn, strauchBeeren, zauntor). textureID -99
//       picks a random variant; for interactables it is the model id.
//   I,identifier,x,y,sizeX,sizeY,blocking,blockingEnemies,direction,newObject,modelID,save
//       new Interactable(...) for those SetMapTile lacks: bienenbaum, brunnen, friedhofTor, leaderboards, and
//       the door inside the house (the house building's own door is not saved). bienenbaum, leaderboards and
//       door need newObject 0 (they have no model). Only save 1 is kept in the farm.
//   A,identifier,x,y,speed,textureID,name,feedSec,waterSec,prodSec
//       new Animal(...) (pig, cow, chicken, cat), added to BattleManager.Animals. name "-" is the default
//       name of the kind; feedSec/waterSec -1 give the start values SetMapTile gives outside the editor,
//       prodSec -1 keeps the constructor's value. Animals are never written as P records.
//   N,identifier,x,y,speed,isInteractable,name,male,modelID,relation,job,rel
//       new NPC(...) (opa, angler, lover, event, randomDude). job is an NPC.Jobs name. rel 0: added to
//       BattleManager.NPCs (a lover also to Postboten: write the female lover first); opa and lover take
//       their names from the save game. rel 1: a villager of BattleManager.NPCRelationList (kept at 0,0,
//       inactive). The developer editor keeps N records as text and writes them back unchanged.
//   S,x,y,saatType,maturedSec,wateredSec      crop (Saat) on the feld at x,y
//   T,x,y,fillValue,opened                    state of the interactable at x,y (trough, chest, gates)
//   C,x,y,waterAmount                         chicken coop (Building) at x,y
//   G,itemType,x,y                            item lying on the floor (Egg, Kackhaufen)
//
// Records are replayed in file order; the writers use: P floors, P buildings, P interactables, I,
// P decorations (fences after their gates), P enemies, A (chickens after their coops), N, S, T, C, G.
// Templates hold P, I, A (name "-", timers -1) and N only. The "map" template leaves cells 0..9 x 0..9
// free: whenever "map" is built from its template in play or in the player editor, the "house1" template
// (without its spawn) is replayed on top at the same coordinates; the farm file then contains the house.

namespace Selnotor.Harvest.Management
{
    /// <summary>
    /// Reads and writes everything on disk: config.sav, Savegame.sav (three profile slots) and
    /// the level files (templates and each profile's farm).
    /// </summary>
    public class FileManager
    {
        public string GamePath;

        // N records of a template opened in the developer editor, written back by SaveEditorLevel.
        private List<string> editorNpcRecords = new List<string>();

        // Interactables that SetMapTile places (P records) and those only the raw constructor builds (I).
        private static readonly string[] mapTileInteractables = { "bed", "lumber", "forestEntrance", "goldchest", "futtermaschine", "zeichentisch", "wassertrog", "laden", "lager", "generator", "gluecksrad", "spawn", "strauchBeeren", "zauntor" };
        private static readonly string[] rawInteractables = { "bienenbaum", "brunnen", "friedhofTor", "leaderboards", "door" };

        public FileManager()
        {
            GamePath = Application.persistentDataPath;
        }

        #region Config and savegame
        /// <summary>
        /// Writes the settings in the layout StartGameSetup.SetupConfigFile reads:
        /// lang_sound_music_50_50_playtime_vsync_False_control_.
        /// </summary>
        public void UpdateConfigFile()
        {
            string lang;
            switch (GoogleDocRetriever.Instance.CurrentLanguage)
            {
                case Languages.German: lang = "de"; break;
                case Languages.Russian: lang = "ru"; break;
                case Languages.French: lang = "fr"; break;
                default: lang = "en"; break;
            }

            StreamWriter sw = File.CreateText(GamePath + "/config.sav");
            sw.WriteLine(lang + "_" + Convert.ToInt32(GameManager.MusicMono.VolumeSound * 100f) + "_" + Convert.ToInt32(GameManager.MusicMono.VolumeMusic * 100f)
                + "_" + 50 + "_" + 50 + "_" + F(GameManager.FlowManager.GameTimePlayed) + "_" + GameManager.FlowManager.VSync + "_" + false
                + "_" + (int)GameManager.FlowManager.CurrentControlType + "_");
            sw.Close();
        }

        /// <summary>
        /// Writes the version line and one line per slot (an empty line for a free slot) in the
        /// 71-field layout StartGameSetup.SetupSavegameFile reads.
        /// </summary>
        public void UpdateSavegameFile()
        {
            if (IsOnFarm())
            {
                CopyBeeTreeTime();
            }

            StreamWriter sw = File.CreateText(GamePath + "/Savegame.sav");
            sw.WriteLine(GameManager.GuiReference.SaveGameVersion);
            for (int i = 0; i < 3; i++)
            {
                SaveGame sg = GameManager.FlowManager.SaveGames[i];
                sw.WriteLine(sg == null ? string.Empty : SaveGameLine(sg));
            }
            sw.Close();
        }

        private string SaveGameLine(SaveGame sg)
        {
            List<string> v = new List<string>();
            v.Add(Clean(sg.PlayerName));
            v.Add(Clean(sg.GrandpaName));
            v.Add(Clean(sg.LoveInterestMaleName));
            v.Add(Clean(sg.LoveInterestFemaleName));
            v.Add(sg.Male.ToString());
            v.Add(sg.ModelID.ToString());
            // SaveGame.Setup takes 3972 off again.
            v.Add((sg.PlayerGold + 3972).ToString());
            v.Add(sg.GoldCollectedAllTime.ToString());
            v.Add(sg.PlayerCaughtFish.ToString());
            v.Add(sg.DaysPassed.ToString());
            v.Add(sg.FishingTutorial.ToString());
            v.Add(sg.ChildTutorial.ToString());
            v.Add(sg.LoveInterestIsMale.ToString());
            v.Add(sg.SellCabagge.ToString());
            v.Add(sg.SellCarrots.ToString());
            v.Add(sg.SellPumpkins.ToString());
            v.Add(sg.SellTomato.ToString());
            v.Add(sg.SellBeet.ToString());
            v.Add(sg.SellFish.ToString());
            v.Add(sg.SellEggs.ToString());
            v.Add(sg.SellMilk.ToString());
            v.Add(sg.SellApples.ToString());
            v.Add(sg.SellWood.ToString());
            v.Add(sg.SellLogs.ToString());
            v.Add(sg.SellPralines.ToString());
            v.Add(sg.BridgeBuilt.ToString());
            v.Add(sg.EscortDone.ToString());
            v.Add(sg.RepairedBridgeTop.ToString());
            v.Add(sg.RepairedBridgeBottom.ToString());
            // Read back with Convert.ToInt32, so no decimals.
            v.Add(Convert.ToInt32(sg.Life).ToString());
            v.Add(sg.LarsSavedForest.ToString());
            v.Add(sg.LoveInterestIntroduction.ToString());
            v.Add(sg.ThirstTutorial.ToString());
            v.Add(sg.HungerTutorial.ToString());
            v.Add(sg.TierfutterTutorial.ToString());
            v.Add(sg.GeneratorTutorial.ToString());
            v.Add(sg.PigFedTutorial.ToString());
            v.Add(sg.KuhfladenTutorial.ToString());
            v.Add(sg.CurrentWeather.ToString());
            v.Add(sg.NextWeather.ToString());
            v.Add(sg.CurrentNewspaperID);
            v.Add(F(sg.Energy));
            v.Add(F(sg.Hunger));
            v.Add(sg.BucketVersion.ToString());
            v.Add(sg.GeneratorVersion.ToString());
            v.Add(sg.RemainingWater.ToString());
            v.Add(sg.RemainingEnergy.ToString());
            v.Add(sg.RemainingTierfutter.ToString());
            v.Add(sg.UsedWheelofFortune.ToString());
            v.Add(sg.CabaggeLager.ToString());
            v.Add(sg.CarrotsLager.ToString());
            v.Add(sg.PumpkinsLager.ToString());
            v.Add(sg.TomatoLager.ToString());
            v.Add(sg.BeetLager.ToString());
            v.Add(sg.FishLager.ToString());
            v.Add(sg.EggsLager.ToString());
            v.Add(sg.MilkLager.ToString());
            v.Add(sg.ApplesLager.ToString());
            v.Add(sg.WoodLager.ToString());
            v.Add(sg.LogsLager.ToString());
            v.Add(sg.PralinesLager.ToString());
            v.Add(sg.CurrentMap.ToString());
            v.Add(sg.GridPositionX.ToString());
            v.Add(sg.GridPositionY.ToString());
            v.Add(F(sg.CurrentTime));
            v.Add(string.Join(";", sg.NewspaperRead));

            string inventory = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                inventory += (sg.Inventory[i] == null ? "empty" : sg.Inventory[i].Type + "_" + sg.Inventory[i].Amount) + ";";
            }
            v.Add(inventory);

            string quests = string.Empty;
            foreach (Quest q in sg.Quests)
            {
                quests += q.Type + "_" + q.remaining + ";";
            }
            v.Add(quests);

            v.Add(sg.FolderName);
            v.Add(sg.BeesRescued.ToString());
            v.Add(F(sg.BeeTreeTime));
            return string.Join(",", v);
        }

        // A game is running on the farm (the main map or the house, which share one level).
        private bool IsOnFarm()
        {
            return GameManager.CurrentGameScene == GameManager.GameScene.Singleplayer
                && (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main || GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.house);
        }

        // The farm's bee tree timer lives in the save game (BeeTreeTime).
        private void CopyBeeTreeTime()
        {
            Interactable hive = GameManager.BattleManager.Interactables.FirstOrDefault(i => i.Identifier == "bienenbaum");
            if (hive != null)
            {
                GameManager.FlowManager.CurrentSaveGame.BeeTreeTime = hive.ZeitNahrung.MaturedInSeconds;
            }
        }
        #endregion

        #region Levels
        /// <summary>
        /// Builds a level from the profile's saved copy if there is one, else from the template.
        /// </summary>
        public void LoadLevel(string name, bool play)
        {
            string path = GamePath + GameManager.FlowManager.CurrentSaveGame.FolderName + name + ".sav";
            if (File.Exists(path))
            {
                Load(name, File.ReadAllText(path), play, true, true);
            }
            else
            {
                LoadTemplate(name, play, true);
            }
        }

        /// <summary>
        /// Builds a level from its template (Assets/Resources/Levels/name.txt).
        /// </summary>
        public void LoadNewLevel(string name, bool play)
        {
            LoadTemplate(name, play, false);
        }

        private void LoadTemplate(string name, bool play, bool savedPosition)
        {
            Load(name, Resources.Load<TextAsset>("Levels/" + name).text, play, false, savedPosition);
        }

        /// <summary>
        /// Writes the farm ("map", house included) to the profile's folder. Only while the
        /// farm is the current map or the player's editor is open, so a forest never
        /// overwrites it.
        /// </summary>
        public void UpdateSavegameFileMap()
        {
            if (GameManager.CurrentGameScene == GameManager.GameScene.Editor)
            {
                if (!GameManager.LevelEditor.PlayerEditor)
                {
                    return;
                }
            }
            else if (!IsOnFarm())
            {
                return;
            }
            CopyBeeTreeTime();

            SaveGame sg = GameManager.FlowManager.CurrentSaveGame;
            Directory.CreateDirectory(GamePath + sg.FolderName);
            File.WriteAllLines(GamePath + sg.FolderName + "map.sav", WriteLevel("map", GameManager.BattleManager.Map_Size, GameManager.BattleManager.Map_Size, true));
        }

        /// <summary>
        /// Developer editor: writes the open level as its template, without runtime state.
        /// </summary>
        public void SaveEditorLevel()
        {
            string folder = Application.dataPath + "/Resources/Levels/";
            File.WriteAllLines(folder + GameManager.LevelEditor.Levelname + ".txt",
                WriteLevel(GameManager.LevelEditor.Levelname, GameManager.BattleManager.CurrentLevelSizeX, GameManager.BattleManager.CurrentLevelSizeY, false));
            Debug.Log("level saved: " + GameManager.LevelEditor.Levelname);
        }

        private List<string> WriteLevel(string name, int sizeX, int sizeY, bool farm)
        {
            BattleManager bm = GameManager.BattleManager;
            List<string> lines = new List<string>();
            lines.Add(GameManager.GuiReference.SaveGameMapVersion);
            lines.Add(name + "," + sizeX + "," + sizeY);

            for (int x = 0; x < sizeX; x++)
            {
                for (int y = 0; y < sizeY; y++)
                {
                    Floor floor = bm.Spielfeld[x, y].Floor;
                    if (floor != null && floor.SaveInSavegame)
                    {
                        lines.Add("P," + x + "," + y + "," + floor.Identifier + "," + floor.TextureID + "," + floor.FaceDirection);
                    }
                }
            }

            foreach (Building b in bm.Buildings)
            {
                lines.Add("P," + b.GridPositionX + "," + b.GridPositionY + "," + b.Identifier + ",0," + b.FaceDirection);
            }

            List<Interactable> saved = bm.Interactables.Where(i => i.SaveInSavegame && (mapTileInteractables.Contains(i.Identifier) || rawInteractables.Contains(i.Identifier))).ToList();
            foreach (Interactable i in saved.Where(i => mapTileInteractables.Contains(i.Identifier)))
            {
                lines.Add("P," + i.GridPositionX + "," + i.GridPositionY + "," + i.Identifier + "," + i.ModelID + "," + i.FaceDirection);
            }
            // Outside the editors the spawn only sets BattleManager.SpawnX/Y.
            if (GameManager.CurrentGameScene != GameManager.GameScene.Editor)
            {
                lines.Add("P," + bm.SpawnX + "," + bm.SpawnY + ",spawn,0," + GameManager.Direction.Down);
            }
            foreach (Interactable i in saved.Where(i => rawInteractables.Contains(i.Identifier)))
            {
                int sizeXI = (int)i.Blocked.Max(v => v.x) - i.GridPositionX + 1;
                int sizeYI = (int)i.Blocked.Max(v => v.y) - i.GridPositionY + 1;
                lines.Add("I," + i.Identifier + "," + i.GridPositionX + "," + i.GridPositionY + "," + sizeXI + "," + sizeYI + "," + i.BlocksMovement + "," + i.BlocksMovementEnemies
                    + "," + i.FaceDirection + "," + B(i.IsNewObject) + "," + i.ModelID + "," + B(i.SaveInSavegame));
            }

            for (int x = 0; x < sizeX; x++)
            {
                for (int y = 0; y < sizeY; y++)
                {
                    Decoration decoration = bm.Spielfeld[x, y].Decoration;
                    if (decoration != null && decoration.SaveInSavegame)
                    {
                        lines.Add("P," + x + "," + y + "," + decoration.Identifier + "," + decoration.TextureID + "," + decoration.FaceDirection);
                    }
                }
            }

            foreach (Enemy e in bm.Enemies)
            {
                lines.Add("P," + e.GridPositionX + "," + e.GridPositionY + "," + e.Identifier + "," + e.TextureID + "," + GameManager.Direction.Down);
            }

            foreach (Animal a in bm.Animals)
            {
                if (farm)
                {
                    lines.Add("A," + a.Identifier + "," + a.GridPositionX + "," + a.GridPositionY + "," + F(a.MovementSpeed) + "," + a.TextureID + "," + Clean(a.Name)
                        + "," + F(a.FeedSeconds) + "," + F(a.WateredSeconds) + "," + F(a.ProductionSeconds));
                }
                else
                {
                    lines.Add("A," + a.Identifier + "," + a.GridPositionX + "," + a.GridPositionY + "," + F(a.MovementSpeed) + "," + a.TextureID + ",-,-1,-1,-1");
                }
            }

            if (!farm)
            {
                lines.AddRange(editorNpcRecords);
            }
            else
            {
                List<NPC> npcs = new List<NPC>(bm.Postboten);
                npcs.AddRange(bm.NPCs.Where(n => !bm.Postboten.Contains(n) && !bm.NPCRelationList.Contains(n) && n.Identifier != "child" && n.Identifier != "wagenMitPferd"));
                foreach (NPC n in npcs)
                {
                    lines.Add(NpcLine(n, n.GridPositionX, n.GridPositionY, n.CurrentJob, false));
                }
                foreach (NPC n in bm.NPCRelationList)
                {
                    lines.Add(NpcLine(n, 0, 0, NPC.Jobs.inactive, true));
                }

                foreach (Interactable field in bm.Fields.Where(f => f.Saat != null))
                {
                    lines.Add("S," + field.GridPositionX + "," + field.GridPositionY + "," + field.Saat.SaatTyp + "," + F(field.Saat.MaturedInSeconds) + "," + F(field.Saat.WateredSeconds));
                }
                foreach (Interactable i in saved.Where(i => i.FillValue != 0 || i.Opened))
                {
                    lines.Add("T," + i.GridPositionX + "," + i.GridPositionY + "," + i.FillValue + "," + B(i.Opened));
                }
                foreach (Building b in bm.Buildings.Where(b => b.BuildingType == Building.BuildingTypes.huehnerstall))
                {
                    lines.Add("C," + b.GridPositionX + "," + b.GridPositionY + "," + b.waterAmount);
                }
                foreach (Item item in bm.ItemsOnFloor)
                {
                    lines.Add("G," + item.Type + "," + item.GridPositionX + "," + item.GridPositionY);
                }
            }
            return lines;
        }

        private string NpcLine(NPC n, int x, int y, NPC.Jobs job, bool rel)
        {
            return "N," + n.Identifier + "," + x + "," + y + "," + F(n.MovementSpeed) + "," + B(n.IsInteractable) + "," + Clean(n.Name) + "," + B(n.Male)
                + "," + n.ModelID + "," + n.RelationValue + "," + job + "," + B(rel);
        }

        /// <summary>
        /// Builds a level (see the top of this file). With play the player is created, at the
        /// saved position when the farm is loaded for a profile that is on the farm, else at the
        /// spawn, and the villagers, bridges, hive and music are set up.
        /// </summary>
        private void Load(string name, string text, bool play, bool fromSave, bool savedPosition)
        {
            BattleManager bm = GameManager.BattleManager;
            SaveGame sg = GameManager.FlowManager.CurrentSaveGame;
            bool devEditor = GameManager.CurrentGameScene == GameManager.GameScene.Editor && !GameManager.LevelEditor.PlayerEditor;
            editorNpcRecords.Clear();

            bool atSavedPosition = false;
            if (play)
            {
                atSavedPosition = savedPosition && (sg.CurrentMap == BattleManager.MapTypes.main || sg.CurrentMap == BattleManager.MapTypes.house);
                // Coming back from a forest (exit, death, pizza) lands on the main map; it is set
                // first because the farm's objects look at the map while they are built.
                if (name.Equals("map") && sg.CurrentMap != BattleManager.MapTypes.house)
                {
                    sg.CurrentMap = BattleManager.MapTypes.main;
                }
            }

            Replay(text, false, devEditor);
            if (name.Equals("map") && !fromSave && !devEditor)
            {
                Replay(Resources.Load<TextAsset>("Levels/house1").text, true, devEditor);
            }
            if (name.Equals("map") && fromSave)
            {
                Interactable hive = bm.Interactables.FirstOrDefault(i => i.Identifier == "bienenbaum");
                if (hive != null)
                {
                    hive.ZeitNahrung.MaturedInSeconds = sg.BeeTreeTime;
                }
            }

            if (!play)
            {
                return;
            }

            bm.PlayerCharacter = new PlayerCharacter(sg.ModelID, sg.Male);
            if (atSavedPosition)
            {
                bm.PlayerCharacter.SetPosition(sg.GridPositionX, sg.GridPositionY);
            }
            else
            {
                bm.PlayerCharacter.SetPosition(bm.SpawnX, bm.SpawnY);
            }
            bm.PlayerCharacter.CenterCameraOnObject();
            bm.PlayerCharacter.UpdateInventory();

            bm.FillRelationNpcs();
            bm.CheckLights();

            if (name.Equals("map"))
            {
                sg.UpdateBridges();
                sg.UpdateBeehive();
                bm.VillagerControl.Setup();
                bm.VillagerControl.InitialSpawn();
                GameManager.MusicMono.PlayThemeAfterFading(GameManager.MusicMono.BattleTheme, true);
            }
            else
            {
                GameManager.MusicMono.PlayThemeAfterFading(GameManager.MusicMono.ForestTheme, true);
            }
        }

        /// <summary>
        /// Replays the records of one level file; the house overlay keeps the level size and
        /// the map's spawn.
        /// </summary>
        private void Replay(string text, bool overlay, bool devEditor)
        {
            BattleManager bm = GameManager.BattleManager;
            List<string> lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList();
            if (!overlay)
            {
                string[] size = lines[1].Split(',');
                bm.CurrentLevelSizeX = I(size[1]);
                bm.CurrentLevelSizeY = I(size[2]);
            }

            for (int l = 2; l < lines.Count; l++)
            {
                string[] f = lines[l].Split(',');
                switch (f[0])
                {
                    case "P":
                        if (overlay && f[3].Equals("spawn"))
                        {
                            break;
                        }
                        GameManager.LevelEditor.SetMapTile(I(f[1]), I(f[2]), f[3], I(f[4]), Dir(f[5]));
                        break;
                    case "I":
                        new Interactable(f[1], I(f[2]), I(f[3]), I(f[4]), I(f[5]), I(f[6]), I(f[7]), Dir(f[8]), f[9] == "1", I(f[10]), f[11] == "1");
                        break;
                    case "A":
                        LoadAnimal(f);
                        break;
                    case "N":
                        // NPCs need a running profile, which the developer editor does not have.
                        if (devEditor)
                        {
                            editorNpcRecords.Add(lines[l]);
                        }
                        else
                        {
                            LoadNpc(f);
                        }
                        break;
                    case "S":
                        Interactable feld = bm.Spielfeld[I(f[1]), I(f[2])].Interactable;
                        feld.Saat = new Saat((Saat.SaatTypes)Enum.Parse(typeof(Saat.SaatTypes), f[3], true), feld, true);
                        feld.Saat.MaturedInSeconds = Fl(f[4]);
                        if (Fl(f[5]) > 0)
                        {
                            feld.Saat.Watered(Mathf.CeilToInt(Fl(f[5])));
                        }
                        break;
                    case "T":
                        Interactable target = bm.Spielfeld[I(f[1]), I(f[2])].Interactable;
                        target.FillValue = I(f[3]);
                        target.CheckFill();
                        if (f[4] == "1")
                        {
                            // Opening a gate takes its blocking off the tiles, so gates open the
                            // way the player opens them.
                            if (target.Identifier.Equals("zauntor") || target.Identifier.Equals("friedhofTor"))
                            {
                                target.Interact();
                            }
                            else
                            {
                                target.Opened = true;
                            }
                        }
                        break;
                    case "C":
                        Building coop = bm.Buildings.First(b => b.GridPositionX == I(f[1]) && b.GridPositionY == I(f[2]));
                        coop.waterAmount = I(f[3]);
                        coop.UpdateWater();
                        break;
                    case "G":
                        new Item((Item.ItemTypes)Enum.Parse(typeof(Item.ItemTypes), f[1], true), I(f[2]), I(f[3]));
                        break;
                }
            }
        }

        private void LoadAnimal(string[] f)
        {
            string id = f[1];
            string animalName = f[6];
            if (animalName.Equals("-"))
            {
                switch (id)
                {
                    case "pig": animalName = GoogleDocRetriever.GetLocalizedText("850"); break;
                    case "cow": animalName = GoogleDocRetriever.GetLocalizedText("840"); break;
                    case "chicken": animalName = GoogleDocRetriever.GetLocalizedText("1400"); break;
                    default: animalName = id; break;
                }
            }
            Animal animal = new Animal(id, I(f[2]), I(f[3]), Fl(f[4]), new List<Vector2>(), true, animalName, I(f[5]));
            GameManager.BattleManager.Animals.Add(animal);

            float feed = Fl(f[7]);
            float water = Fl(f[8]);
            // The templates' -1: fed and watered as LevelEditor.SetMapTile does outside the editor.
            if (f[7] == "-1")
            {
                feed = 0;
                water = 0;
                if (GameManager.CurrentGameScene != GameManager.GameScene.Editor)
                {
                    switch (id)
                    {
                        case "pig": feed = 500; water = 200; break;
                        case "cow": feed = 600; water = 250; break;
                        case "chicken": feed = 450; water = 180; break;
                    }
                }
            }
            animal.FeedSeconds = feed;
            animal.WateredSeconds = water;
            if (Fl(f[9]) >= 0)
            {
                animal.ProductionSeconds = Fl(f[9]);
            }
        }

        private void LoadNpc(string[] f)
        {
            BattleManager bm = GameManager.BattleManager;
            SaveGame sg = GameManager.FlowManager.CurrentSaveGame;
            string id = f[1];
            string npcName = f[6];
            bool male = f[7] == "1";
            if (id.Equals("opa"))
            {
                npcName = sg.GrandpaName;
            }
            else if (id.Equals("lover"))
            {
                npcName = male ? sg.LoveInterestMaleName : sg.LoveInterestFemaleName;
            }

            if (f[11] == "1")
            {
                // Placed and hidden like the villagers BattleManager.FillRelationNpcs makes.
                NPC villager = new NPC(id, 0, 0, Fl(f[4]), new List<Vector2>(), f[5] == "1", npcName, male, I(f[8]), I(f[9]));
                villager.SetJob(NPC.Jobs.inactive);
                bm.NPCRelationList.Add(villager);
            }
            else
            {
                NPC npc = new NPC(id, I(f[2]), I(f[3]), Fl(f[4]), new List<Vector2>(), f[5] == "1", npcName, male, I(f[8]), I(f[9]));
                bm.NPCs.Add(npc);
                NPC.Jobs job = (NPC.Jobs)Enum.Parse(typeof(NPC.Jobs), f[10], true);
                if (npc.CurrentJob != job)
                {
                    npc.SetJob(job);
                }
            }
        }
        #endregion

        private static int I(string value)
        {
            return int.Parse(value, CultureInfo.InvariantCulture);
        }

        private static float Fl(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        private static GameManager.Direction Dir(string value)
        {
            return (GameManager.Direction)Enum.Parse(typeof(GameManager.Direction), value, true);
        }

        private static string F(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static string B(bool value)
        {
            return value ? "1" : "0";
        }

        private static string Clean(string value)
        {
            return value.Replace(",", string.Empty);
        }
    }
}
