/*
 * Runs the village's visiting NPCs. A timed Update occasionally spawns a relation NPC at a random
 * spawn cell with a random job, and spawns a child for a pig that has finished production and has
 * none. The shop, steg and ActiveVillagers counters go up in Spawn and down in JobDone. JobDone
 * also pays for a served shop visit and sends each finished NPC to LeaveVillage, then off the NPC
 * list. Setup zeroes the counters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Selnotor.Harvest.Management;

namespace Selnotor.Harvest.Game
{
    public class VillagerControl
    {
        /// <summary>
        /// Counts spawned non-child visitors; Update stops spawning once this reaches 6.
        /// </summary>
        public int ActiveVillagers;

        public int friedhof;
        public int angler;
        public int steg;
        public int shop;

        /// <summary>
        /// Seconds until the next spawn check. It starts at 0, so the first Update runs a check at
        /// once.
        /// </summary>
        private float block;

        /// <summary>
        /// Seventeen grid cells. Spawn and SpawnChild convert them with Convert.ToInt32, which
        /// keeps these whole numbers unchanged.
        /// </summary>
        public List<Vector2> SpawnPositions = new List<Vector2>();

        public VillagerControl()
        {
            SpawnPositions.Add(new Vector2(36, 36));
            SpawnPositions.Add(new Vector2(37, 36));
            SpawnPositions.Add(new Vector2(37, 39));
            SpawnPositions.Add(new Vector2(37, 40));
            SpawnPositions.Add(new Vector2(37, 41));
            SpawnPositions.Add(new Vector2(38, 43));
            SpawnPositions.Add(new Vector2(39, 43));
            SpawnPositions.Add(new Vector2(40, 43));
            SpawnPositions.Add(new Vector2(41, 43));
            SpawnPositions.Add(new Vector2(42, 43));
            SpawnPositions.Add(new Vector2(43, 43));
            SpawnPositions.Add(new Vector2(45, 43));
            SpawnPositions.Add(new Vector2(46, 43));
            SpawnPositions.Add(new Vector2(41, 39));
            SpawnPositions.Add(new Vector2(42, 39));
            SpawnPositions.Add(new Vector2(43, 39));
            SpawnPositions.Add(new Vector2(45, 39));
        }

        public void Setup()
        {
            friedhof = 0;
            angler = 0;
            steg = 0;
            shop = 0;
            ActiveVillagers = 0;
        }

        public void InitialSpawn()
        {
            // Two attempts. Each can end without a spawn when every relation NPC is already
            // present, and unlike Update this skips the weather and head-count checks.
            for (int i = 0; i < 2; i++)
            {
                Spawn();
            }
        }

        /// <summary>
        /// Counted first, and taken back when every relation NPC is already on the field.
        /// </summary>
        public void Spawn()
        {
            ActiveVillagers++;
            List<NPC.Jobs> availableJobs = new List<NPC.Jobs>();
            // Repeated entries act as weights. By day with under 2 shoppers and the Steg free, the
            // list is 3 Shop, 1 Steg, 3 Spazieren, so Shop is drawn 3 times in 7. At night with
            // the Steg taken, only Spazieren remains.
            if (GameManager.BattleManager.DayNightCycle.isDay && shop < 2) { availableJobs.Add(NPC.Jobs.Shop); availableJobs.Add(NPC.Jobs.Shop); availableJobs.Add(NPC.Jobs.Shop); }
            if (steg < 1) { availableJobs.Add(NPC.Jobs.Steg); }
            availableJobs.Add(NPC.Jobs.Spazieren);
            availableJobs.Add(NPC.Jobs.Spazieren);
            availableJobs.Add(NPC.Jobs.Spazieren);
            Vector3 SpawnPosition = SpawnPositions[Random.Range(0, SpawnPositions.Count)];
            // Only relation NPCs not already on the field are chosen; if all are present nobody
            // spawns.
            List<NPC> availableNPCs = GameManager.BattleManager.NPCRelationList.Where(n => !GameManager.BattleManager.NPCs.Contains(n)).ToList();
            if (availableNPCs.Count == 0) { ActiveVillagers--; return; }
            NPC newNPC = availableNPCs[Random.Range(0, availableNPCs.Count)];
            newNPC.SetPosition(System.Convert.ToInt32(SpawnPosition.x), System.Convert.ToInt32(SpawnPosition.y));
            newNPC.CurrentCooldown = Random.Range(0.5f, 1.5f);
            NPC.Jobs job = availableJobs[Random.Range(0, availableJobs.Count)];
            // Only Shop and Steg are counted; JobDone lowers the same counters when those jobs
            // end.
            switch (job)
            {
                case NPC.Jobs.Shop: shop++; break;
                case NPC.Jobs.Steg: steg++; break;
            }
            newNPC.SetJob(job);
        }

        public void SpawnChild(Animal animal)
        {
            Vector3 SpawnPosition = SpawnPositions[Random.Range(0, SpawnPositions.Count)];
            NPC child;
            // Random.Range(0, 100) yields 0 to 99, so values 51 to 99 pick this branch 49 times in
            // 100. The flag goes both to RandomNameUniqueNPC and to the NPC constructor.
            if (Random.Range(0, 100) > 50)
            {
                child = new NPC("child", System.Convert.ToInt32(SpawnPosition.x), System.Convert.ToInt32(SpawnPosition.y), Random.Range(1.0f, 1.3f), new List<Vector2>(), true,
                    GameManager.FlowManager.RandomNameUniqueNPC(true), true, -99, 0);
            }
            else
            {
                child = new NPC("child", System.Convert.ToInt32(SpawnPosition.x), System.Convert.ToInt32(SpawnPosition.y), Random.Range(1.0f, 1.3f), new List<Vector2>(), true, 
                    GameManager.FlowManager.RandomNameUniqueNPC(false), false, -99, 0);
            }
            // The child is not counted in ActiveVillagers, which matches the LeaveVillage case
            // that skips the decrement for children.
            GameManager.BattleManager.NPCs.Add(child);
            child.CurrentCooldown = Random.Range(0.5f, 1.5f);
            // The two-way link takes this pig out of Update's search, which requires Child to be
            // null, for as long as the link stays set.
            child.Pig = animal;
            animal.Child = child;
            animal.CurrentCooldown = 300;
            animal.Animator.SetTrigger("Sit");
        }

        /// <summary>
        /// Every job except LeaveVillage leads to LeaveVillage. LeaveVillage itself ends with the
        /// NPC inactive and removed from the NPC list.
        /// </summary>
        public void JobDone(NPC.Jobs job, NPC npc, bool quest)
        {
            switch (job)
            {
                case NPC.Jobs.Friedhof:
                    friedhof--;
                    // The int Random.Range excludes its upper bound, so this wait is 3 to 9
                    // seconds; the Steg case waits 10 to 29.
                    npc.CurrentCooldown = Random.Range(3, 10);
                    npc.SetJob(NPC.Jobs.LeaveVillage);
                    break;
                case NPC.Jobs.Shop:
                    npc.kundenwunsch.gameObject.SetActive(false);
                    npc.CurrentCooldown = 0.5f;
                    // A served customer raises relation by 10, plays Jubeln 2 times in 10 (values
                    // 8 and 9) and pays the configured value for npc.buyItem; a buyItem without a
                    // case pays nothing. An unserved customer loses 1 relation.
                    if(quest)
                    {
                        npc.RelationValue += 10;
                        if (Random.Range(0, 10) > 7)
                        {
                            npc.Animator.Play("Jubeln");
                        }
                        else
                        {
                            npc.Animator.Play("Einkaufen");
                        }
                        switch (npc.buyItem)
                        {
                            case Item.ItemTypes.Apple: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.AppleValue); break;
                            case Item.ItemTypes.Beet: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.BeetValue); break;
                            case Item.ItemTypes.Egg: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.EggValue); break;
                            case Item.ItemTypes.Fish: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.FishValue); break;
                            case Item.ItemTypes.Holz: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.WoodValue); break;
                            case Item.ItemTypes.Holzscheit: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.LogValue); break;
                            case Item.ItemTypes.Karotten: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.CarrotValue); break;
                            case Item.ItemTypes.Kohl: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.CabbageValue); break;
                            case Item.ItemTypes.Kuerbis: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.PumpkinValue); break;
                            case Item.ItemTypes.Milk: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.MilkValue); break;
                            case Item.ItemTypes.Pralinen: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.PralinesValue); break;
                            case Item.ItemTypes.Tomate: GameManager.BattleManager.PlayerCharacter.GainGold(GameManager.FlowManager.TomatoValue); break;
                        }
                        GameManager.SteamController.IncreaseStat("wares", 1);
                        npc.PlaySound(GameManager.MusicMono.ShopSold);
                        GameManager.GuiReference.Storage.GoldCoin.SetActive(true);
                        GameManager.BattleManager.QuestSystem.AufgabeErfuellt(QuestSystem.QuestTypes.Shop);
                    }
                    else 
                    {
                        npc.RelationValue--;
                    }
                    shop--;
                    npc.SetJob(NPC.Jobs.LeaveVillage);
                    break;
                case NPC.Jobs.Spazieren:
                    npc.SetJob(NPC.Jobs.LeaveVillage);
                    break;
                case NPC.Jobs.Steg:
                    steg--;
                    npc.CurrentCooldown = Random.Range(10, 30);
                    npc.SetJob(NPC.Jobs.LeaveVillage);
                    break;
                case NPC.Jobs.LeaveVillage:
                    // Children never raised ActiveVillagers, so only other NPCs lower it here.
                    if(npc.NPCType != NPC.NPCTypes.Child) { ActiveVillagers--; }
                    npc.SetJob(NPC.Jobs.inactive);
                    GameManager.BattleManager.NPCs.Remove(npc);
                    break;
            }
        }

        public void Update()
        {
            block -= Time.deltaTime;
            if (block < 0) {
                // The next check comes 5 to 19 seconds later, because the int upper bound is
                // excluded.
                block = Random.Range(5, 20);
                // Only in sunny weather, under 6 villagers, and with chance 4 of 10 (6..9).
                if (GameManager.FlowManager.CurrentSaveGame.CurrentWeather == WeatherSystem.WeatherTypes.Sunny && ActiveVillagers < 6 && Random.Range(0, 10) > 5) { Spawn(); }
                // At most one child spawns per check, for the first matching pig.
                if (GameManager.BattleManager.Animals.Any(a => a.AnimalType == Animal.AnimalTypes.Pig && a.ProductionSeconds <= 0 && a.Child == null))
                { SpawnChild(GameManager.BattleManager.Animals.First(a => a.AnimalType == Animal.AnimalTypes.Pig && a.ProductionSeconds <= 0 && a.Child == null)); }
            }
        }
    }
}
