/*
 * Drives a running game through scripted GameRun commands to check farm animals, villagers, the
 * shop storage, talking, mail and quests. Each test starts a new game on the farm, sets state
 * directly on the save game, animals or NPCs, then sends input such as frames, keys, axis moves,
 * mouse buttons, clicks, calls and field sets. It asserts on the save game, GUI labels, the host's
 * screen listing and the saved slot file. The static accessors and the Face and Until helpers are
 * shared by all tests, and each run is disposed by its using block.
 */
using System.Collections.Generic;
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using Xunit;

namespace Harvest.Tests
{
	/// <summary>Animals, villagers and the shop, storage, talking, mail and quests (issue 6).</summary>
	public class VillageTests
	{
		/// <summary>
		/// Read on every access, so after run.Start() it returns whichever save game the flow
		/// manager holds at that moment.
		/// </summary>
		static SaveGame Save { get { return GameManager.FlowManager.CurrentSaveGame; } }
		static BattleManager Bm { get { return GameManager.BattleManager; } }
		/// <summary>
		/// Expected texts come from the same localization table the game reads, so assertions do
		/// not depend on any one language.
		/// </summary>
		static string Text(string id) { return GoogleDocRetriever.GetLocalizedText(id); }
		/// <summary>
		/// Enumerable.First throws if no animal of the type exists, which fails the test early.
		/// </summary>
		static Animal First(Animal.AnimalTypes type) { return Bm.Animals.First(a => a.AnimalType == type); }


		/// <summary>
		/// Waits until what the player did last no longer blocks walking, puts the player at (x,y) and turns it one
		/// step towards dx/dy, which looks at the thing there.
		/// </summary>
		static void Face(GameRun run, int x, int y, int dx, int dy)
		{
			run.Do("frames 40", "call GameManager.BattleManager.PlayerCharacter.SetPosition " + x + " " + y);
			// A nonzero dx wins, so only one axis is ever pressed; for example Face(run, 30, 27,
			// 0, 1) stands at (30,27) and sends "axis Vertical 1 1".
			run.Do(dx != 0 ? "axis Horizontal " + dx + " 1" : "axis Vertical " + dy + " 1");
		}

		/// <summary>Runs frames, 40 at a time, until the condition holds (at most the given number).</summary>
		static void Until(GameRun run, System.Func<bool> condition, int frames)
		{
			// The condition is checked before each 40-frame batch, so a budget of 200 allows at
			// most five batches (i = 0, 40, 80, 120, 160).
			for (int i = 0; i < frames && !condition(); i += 40)
				run.Do("frames 40");
			// Checked once more after the loop, so a condition that never holds within the budget
			// fails the test here.
			Assert.True(condition());
		}

		[Fact]
		public void AnAnimalIsFedFromTheRefilledFeedStockAndAFedWateredCowGivesMilk()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				// One beet fills the feed machine's stock.
				Save.GainItem(new Item(Item.ItemTypes.Beet), true);
				// Space while facing down from (30,27) spends the beet, and the next asserts
				// expect a full feed stock and an empty beet slot.
				Face(run, 30, 27, 0, 1);
				run.Do("key Space");
				Assert.Equal(GameManager.FlowManager.TierFutterMax, Save.RemainingTierfutter);
				Assert.False(Save.CheckItemInInventory(Item.ItemTypes.Beet, 1));
				Assert.Equal("10/10", GameManager.GuiReference.BattleUI.TierfutterLabel.text);

				// A hungry cow standing still is fed with the right button and then follows the player.
				Animal cow = First(Animal.AnimalTypes.Cow);
				// Zero feed time makes the cow hungry; the large cooldown and the wait below leave
				// it standing still for the player to face.
				cow.FeedSeconds = 0f;
				cow.CurrentCooldown = 999f;
				Until(run, () => !cow.Moving, 200);
				Face(run, cow.GridPositionX - 1, cow.GridPositionY, 1, 0);
				run.Do("key LeftControl");
				// Feeding resets the timer to about 600 seconds and takes one unit from the stock,
				// 10 to 9.
				Assert.InRange(cow.FeedSeconds, 599f, 600f);
				Assert.Equal(9, Save.RemainingTierfutter);
				// It walks onto the player's cell (and, following, on and back).
				for (int i = 0; i < 60 && (cow.Moving || cow.GridPositionX != Save.GridPositionX || cow.GridPositionY != Save.GridPositionY); i++)
					run.Do("frames 1");
				Assert.Equal(new[] { Save.GridPositionX, Save.GridPositionY }, new[] { cow.GridPositionX, cow.GridPositionY });

				// Fed and watered, it finishes its milk; with a full inventory it stays ready.
				cow.CurrentCooldown = 999f;
				// Half a second of production left runs out within 20 frames, so the milk is
				// ready.
				cow.ProductionSeconds = 0.5f;
				run.Do("frames 20");
				Assert.True(cow.ProductionSeconds <= 0f);
				// Wood, apple and fish fill all three inventory slots, so the milking below is
				// refused, the cow stays ready and the cat shows text 960.
				Save.GainItem(new Item(Item.ItemTypes.Holz), true);
				Save.GainItem(new Item(Item.ItemTypes.Apple), true);
				Save.GainItem(new Item(Item.ItemTypes.Fish), true);
				run.Do("key LeftControl");
				Assert.True(cow.ProductionSeconds <= 0f);
				Assert.Equal(Text("960"), GameManager.GuiReference.BumbleCat.CatText.text);

				// Freeing one slot lets the milk in; production restarts at about 600 seconds
				// while the feed stock stays at 9, since milking uses no feed.
				Save.RemoveItemFromInventory(Item.ItemTypes.Fish, 1);
				run.Do("key LeftControl");
				Assert.True(Save.CheckItemInInventory(Item.ItemTypes.Milk, 1));
				Assert.InRange(cow.ProductionSeconds, 599f, 600f);
				Assert.Equal(9, Save.RemainingTierfutter);
			}
		}

		[Fact]
		public void ThirstyAnimalsDrinkAtTheTroughAndTheCoop()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Interactable trough = Bm.Water.First(w => w.Identifier == "wassertrog");
				// The trough is filled to its full count before the animals get thirsty, so the
				// later fill value shows exactly one drink taken.
				trough.FillUp(GameManager.FlowManager.WassertrogFuellungen);
				Building coop = Bm.Buildings.First(b => b.BuildingType == Building.BuildingTypes.huehnerstall);
				int coopWater = coop.waterAmount;

				Animal pig = First(Animal.AnimalTypes.Pig);
				Animal chicken = First(Animal.AnimalTypes.Chicken);
				// The pig is led beside the trough, away from the pond.
				Assert.True(pig.findPath(31, 26));
				// Both animals become thirsty almost at once; the wait ends when both timers are
				// refilled past one second.
				pig.WateredSeconds = 0.1f;
				chicken.WateredSeconds = 0.1f;
				Until(run, () => pig.WateredSeconds > 1f && chicken.WateredSeconds > 1f, 600);
				Assert.Equal(19, trough.FillValue);
				// The chicken drinks from the coop, which loses one unit of water.
				Assert.Equal(coopWater - 1, coop.waterAmount);
				Assert.True(Save.ThirstTutorial);
			}
		}

		[Fact]
		public void EggsAndDroppingsArePickedUpByWalkingOverThem()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				run.Do("call GameManager.BattleManager.PlayerCharacter.SetPosition 21 37");
				Animal chicken = First(Animal.AnimalTypes.Chicken);
				// A production time of 0.01 seconds lays the egg in one frame, and Single then
				// requires exactly one item on the floor.
				chicken.ProductionSeconds = 0.01f;
				run.Do("frames 1");
				Item egg = Bm.ItemsOnFloor.Single();
				Assert.Equal(Item.ItemTypes.Egg, egg.Type);
				Assert.InRange(chicken.ProductionSeconds, 399f, 400f);

				// A cow's dropping, left where the cow stood.
				Animal cow = First(Animal.AnimalTypes.Cow);
				// The dropping is made at the cow's cell by this constructor; the later asserts
				// expect it on the floor, where it is walked over.
				Item dropping = new Item(Item.ItemTypes.Kackhaufen, cow.GridPositionX, cow.GridPositionY);

				Face(run, egg.GridPositionX - 1, egg.GridPositionY, 1, 0);
				// Walking right from the cell beside the item steps onto it, which picks it up.
				run.Do("axis Horizontal 1 12");
				Face(run, dropping.GridPositionX - 1, dropping.GridPositionY, 1, 0);
				run.Do("axis Horizontal 1 12");
				Assert.Empty(Bm.ItemsOnFloor);
				Assert.True(Save.CheckItemInInventory(Item.ItemTypes.Egg, 1));
				Assert.Equal(1, Bm.Kackhaufen);
				// Picking up also clears the grid cell's reference, not only the floor list.
				Assert.Null(Bm.Spielfeld[egg.GridPositionX, egg.GridPositionY].ItemOnFloor);
			}
		}

		[Fact]
		public void TalkingToAnAnimalAndTheRightButtonRenamesIt()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Animal cow = First(Animal.AnimalTypes.Cow);
				cow.CurrentCooldown = 999f;
				Face(run, cow.GridPositionX - 1, cow.GridPositionY, 1, 0);
				// Space at the facing cow opens the dialog with text 870 and puts the player into
				// the talking status.
				run.Do("key Space");
				List<string> screen = run.Host.Screen();
				Assert.Contains("window Dialog", screen);
				Assert.Contains("text DialogText: " + Text("870"), screen);
				Assert.Equal(PlayerCharacter.PlayerStatus.talking, Bm.PlayerCharacter.CurrentStatus);

				// The right button swaps the dialog for the name input window.
				run.Do("mouse 1");
				screen = run.Host.Screen();
				Assert.Contains("window Eingabe", screen);
				Assert.DoesNotContain("window Dialog", screen);
				// Control 15 confirms the typed name, which returns the game to playing and writes
				// the name as a comma-separated field into the map file of the save folder.
				run.Do("set GuiReference.Eingabe.NameInput.text Berta", "click 15");
				Assert.Equal("Berta", cow.Name);
				Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
				Assert.InRange(cow.CurrentCooldown, 0f, 3f);
				Assert.Contains(",Berta,", run.File(Save.FolderName.Trim('/') + "/map.sav"));
			}
		}

		[Fact]
		public void AChildRidesAReadyPigForGold()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Animal pig = First(Animal.AnimalTypes.Pig);
				// A ready pig lets a child ride; Until waits up to 2000 frames for the gold to
				// change.
				pig.ProductionSeconds = 0f;
				int gold = Save.PlayerGold;
				Until(run, () => Save.PlayerGold != gold, 2000);
				Assert.Equal(gold + GameManager.FlowManager.SchweineReitenValue, Save.PlayerGold);
				Assert.Null(pig.Child);
				// After the ride the child is released and production restarts above 500 seconds.
				Assert.True(pig.ProductionSeconds > 500f);
				NPC child = Bm.NPCs.Single(n => n.NPCType == NPC.NPCTypes.Child);
				Assert.True(child.Coins.activeInHierarchy);
			}
		}

		[Fact]
		public void ACustomerBuysCabbageFromTheStorageAndPaysItsPrice()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				// Slip S3: cabbage is sold from its own stock and flag, with no beet for sale.
				Save.GainItem(new Item(Item.ItemTypes.Kohl), true, 2);
				// In the storage window column 25 stores all of a row and column 19 sets its sale
				// flag; row 0 is cabbage, as the asserts after it show.
				Face(run, 20, 37, 0, 1);
				run.Do("key Space", "click 25 0", "click 19 0", "key Escape");
				Assert.Equal(2, Save.CabaggeLager);
				Assert.True(Save.SellCabagge);
				Assert.False(Save.SellBeet);

				int gold = Save.PlayerGold;
				// A customer may buy one or both cabbages within the wait, so the number sold is
				// derived from what is left in stock.
				Until(run, () => Save.CabaggeLager < 2, 8000);
				int sold = 2 - Save.CabaggeLager;
				Assert.Equal(gold + sold * GameManager.FlowManager.CabbageValue, Save.PlayerGold);
				// A served customer's relation reaches 10.
				Assert.Contains(Bm.NPCRelationList, n => n.RelationValue == 10);
				Assert.True(GameManager.GuiReference.Storage.GoldCoin.activeInHierarchy);
			}
		}

		[Fact]
		public void AnUnservedCustomerLeavesAngryAfterWaiting()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				// Eggs are for sale, but none are in stock.
				Save.SellEggs = true;
				int gold = Save.PlayerGold;
				Until(run, () => Bm.NPCRelationList.Any(n => n.RelationValue == -1), 10000);
				NPC customer = Bm.NPCRelationList.Single(n => n.RelationValue == -1);
				Assert.Equal(Item.ItemTypes.Egg, customer.buyItem);
				Assert.NotEqual(NPC.Jobs.Shop, customer.CurrentJob);
				// The angry customer has left the shop job, hidden its wish bubble and paid
				// nothing.
				Assert.False(customer.kundenwunsch.gameObject.activeInHierarchy);
				Assert.Equal(gold, Save.PlayerGold);
			}
		}

		[Fact]
		public void StorageMovesGoodsOneOrAllAndMovesNothingIntoAFullInventoryOrFromAnEmptyStock()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Save.GainItem(new Item(Item.ItemTypes.Kohl), true, 3);
				Save.GainItem(new Item(Item.ItemTypes.Holz), true);
				// The beet stock is set directly, so it can be taken from while the inventory is
				// full.
				Save.BeetLager = 2;
				Face(run, 21, 37, 0, 1);
				run.Do("key Space");
				Assert.Contains("window Storage", run.Host.Screen());
				Assert.Equal(GameManager.GameState.Pause, GameManager.CurrentGameState);

				// Columns 16 and 17 store or take one unit, 25 and 26 store or take all; for
				// example 3 cabbages stored one then all give a stock of 1 then 3.
				run.Do("click 16 0");
				Assert.Equal(1, Save.CabaggeLager);
				// The two cabbages left after storing one stay together in a single stack.
				Assert.Equal(2, Save.Inventory.Single(i => i != null && i.Type == Item.ItemTypes.Kohl).Amount);
				run.Do("click 25 0");
				Assert.Equal(3, Save.CabaggeLager);
				Assert.False(Save.CheckItemInInventory(Item.ItemTypes.Kohl, 1));
				run.Do("click 17 0");
				Assert.Equal(2, Save.CabaggeLager);
				run.Do("click 26 0");
				Assert.Equal(0, Save.CabaggeLager);
				Assert.True(Save.CheckItemInInventory(Item.ItemTypes.Kohl, 3));

				// Kohl, Holz and an apple fill the three slots: no beet comes out; an empty stock gives nothing.
				Save.GainItem(new Item(Item.ItemTypes.Apple), true);
				// Row 4 holds beets and row 5 fish: with all three slots used no beet is taken
				// out, and the empty fish stock gives nothing.
				run.Do("click 17 4", "click 26 4", "click 17 5");
				Assert.Equal(2, Save.BeetLager);
				Assert.False(Save.CheckItemInInventory(Item.ItemTypes.Beet, 1));
				Assert.Equal(0, Save.FishLager);
				Assert.Equal(3, Save.Inventory.Count(i => i != null));

				// Closing saves the stock.
				run.Do("click 16 9", "key Escape");
				Assert.DoesNotContain("window Storage", run.Host.Screen());
				Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
				// The saved slot's fields hold the stored counts: index 49 cabbage 0, 53 beet 2,
				// and 58 the 1 unit stored from row 9.
				string[] slot = run.Slot();
				Assert.Equal("0", slot[49]);
				Assert.Equal("2", slot[53]);
				Assert.Equal("1", slot[58]);
			}
		}

		[Fact]
		public void TalkingRaisesAVillagersRelationOncePerVisit()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				// Picks a villager from the relation list that is not in the NPC list, and places
				// it idle at (19,42) with the player facing it from the left.
				NPC villager = Bm.NPCRelationList.First(n => !Bm.NPCs.Contains(n));
				villager.SetPosition(19, 42);
				villager.SetJob(NPC.Jobs.Idle);
				Face(run, 18, 42, 1, 0);
				run.Do("key Space");
				Assert.Contains("window Dialog", run.Host.Screen());
				Assert.Equal(villager.Name, GameManager.GuiReference.Dialog.NameLabel.text);
				Assert.Equal(1, villager.RelationValue);

				// The click goes on and closes the box without talking again.
				run.Do("mouse 0");
				Assert.DoesNotContain("window Dialog", run.Host.Screen());
				Assert.Equal(PlayerCharacter.PlayerStatus.normal, Bm.PlayerCharacter.CurrentStatus);
				Assert.True(villager.CurrentCooldown <= 10f);

				// Talking again in the same visit leaves the relation at 1, and Escape leaves no
				// dialog open.
				run.Do("key Space", "key Escape");
				Assert.Equal(1, villager.RelationValue);
				Assert.DoesNotContain("window Dialog", run.Host.Screen());

				// The next visit counts again.
				villager.SetJob(NPC.Jobs.inactive);
				villager.SetJob(NPC.Jobs.Idle);
				run.Do("key Space", "key Escape");
				Assert.Equal(2, villager.RelationValue);
			}
		}

		[Fact]
		public void TheFemaleLoveInterestIntroducesHerselfByHerNameOnceAndTakesPralines()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Save.LoveInterestIsMale = false;
				// The first carrier is the love interest, shown female after the flag is cleared.
				NPC lover = Bm.Postboten[0];
				Assert.False(lover.Male);
				lover.SetPosition(19, 42);
				lover.SetJob(NPC.Jobs.Zeitung);
				lover.CurrentCooldown = 99f;
				Face(run, 18, 42, 1, 0);
				run.Do("key Space");
				// Slip S4: her own name, not the male one.
				Assert.Equal(Save.LoveInterestFemaleName, GameManager.GuiReference.Dialog.NameLabel.text);
				// Her introduction ends with her own name followed by a full stop.
				Assert.EndsWith(" " + Save.LoveInterestFemaleName + ".", GameManager.GuiReference.Dialog.DialogText.text);

				// The right button gives pralines, when there are any.
				Save.GainItem(new Item(Item.ItemTypes.Pralinen), true);
				// The right button gives the pralines, removing them and showing text 5010; a
				// second right click shows the cat's text 5011.
				run.Do("mouse 1");
				Assert.False(Save.CheckItemInInventory(Item.ItemTypes.Pralinen, 1));
				Assert.Equal(Text("5010"), GameManager.GuiReference.Dialog.DialogText.text);
				run.Do("mouse 1");
				Assert.Equal(Text("5011"), GameManager.GuiReference.BumbleCat.CatText.text);

				run.Do("mouse 0");
				// Closing with the left button records the introduction, saved as "True" at slot
				// index 31, and the next talk only says Hello.
				Assert.True(Save.LoveInterestIntroduction);
				Assert.Equal("True", run.Slot()[31]);
				run.Do("key Space");
				Assert.Equal("Hello!", GameManager.GuiReference.Dialog.DialogText.text);
				run.Do("key Escape");

				// After a restart and the menu clicks the flag is still true, so the introduction
				// survives reloading.
				run.Start();
				run.Do("click 4", "click 12 0", "frames 2");
				Assert.True(GameManager.FlowManager.CurrentSaveGame.LoveInterestIntroduction);
			}
		}

		[Fact]
		public void TheCarrierDeliversAnUnreadNewspaperThatIsReadAtTheMailbox()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				List<string> ids = GoogleDocRetriever.GetNewsPapers().Keys.ToList();
				// All newspapers but the first are marked read, so the carrier has to deliver the
				// first one.
				Save.NewspaperRead.AddRange(ids.Skip(1));
				Face(run, 17, 43, 0, 1);
				NPC carrier = Bm.Postboten[0];
				carrier.SetPosition(19, 41);
				carrier.SetJob(NPC.Jobs.Zeitung);
				// Waits up to 400 frames for the carrier to fill the mailbox, after which it
				// leaves the village.
				Until(run, () => !GameManager.GuiReference.Mailbox.IsEmpty, 400);
				Assert.Equal(ids[0], Save.CurrentNewspaperID);
				Assert.True(GameManager.GuiReference.Mailbox.InteractionIndicator.activeInHierarchy);
				Assert.Equal(NPC.Jobs.LeaveVillage, carrier.CurrentJob);

				// One step down and Space open the mailbox, show the paper's first text and mark
				// it read.
				run.Do("axis Vertical 1 1", "key Space");
				Assert.Contains("window Mailbox", run.Host.Screen());
				Assert.Equal(GoogleDocRetriever.GetNewsPapers()[ids[0]].GetText1(), GameManager.GuiReference.Mailbox.NewspaperText.text);
				Assert.Contains(ids[0], Save.NewspaperRead);

				// A click closes it and takes the newspaper out, without opening it again.
				run.Do("mouse 0");
				Assert.DoesNotContain("window Mailbox", run.Host.Screen());
				Assert.True(GameManager.GuiReference.Mailbox.IsEmpty);
				Assert.False(GameManager.GuiReference.Mailbox.InteractionIndicator.activeInHierarchy);
				Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);

				// A zero autosave timer saves on the next frame: slot index 40 holds the current
				// newspaper and index 65 the semicolon-separated read list, where every id appears
				// once after Distinct.
				Bm.AutoSave = 0f;
				run.Do("frames 1");
				Assert.Equal(ids[0], run.Slot()[40]);
				Assert.Equal(ids.Count, run.Slot()[65].Split(';').Distinct().Count());
			}
		}

		[Fact]
		public void OpaGivesQuestsThatPayWhenFinishedAndABonusForAllThree()
		{
			using (GameRun run = new GameRun().NewGame().OnFarm())
			{
				Face(run, 19, 42, 0, 1);
				// Talking to the quest giver and closing hands out three quests in this order, the
				// trough quest showing 0/2.
				run.Do("key Space", "key Escape");
				Assert.Equal(new[] { QuestSystem.QuestTypes.Bewaessern, QuestSystem.QuestTypes.Trog, QuestSystem.QuestTypes.Karotten },
					Save.Quests.Select(q => q.Type).ToArray());
				Assert.Equal(Text("1340") + " 0/2", GameManager.GuiReference.BattleUI.Quest2.text);
				int gold = Save.PlayerGold;

				// Two pours into the trough finish the trough quest.
				Face(run, 25, 43, 0, 1);
				run.Do("key Space");
				Face(run, 30, 27, 0, -1);
				run.Do("key Space");
				Assert.Equal(Text("1340") + " 1/2", GameManager.GuiReference.BattleUI.Quest2.text);
				Face(run, 30, 27, 0, -1);
				run.Do("key Space");
				// Finishing the trough quest pays 35 gold, shows its marker and removes it,
				// leaving two quests.
				Assert.Equal(gold + 35, Save.PlayerGold);
				Assert.True(GameManager.GuiReference.BattleUI.QuestMarker2.activeInHierarchy);
				Assert.Equal(2, Save.Quests.Count);

				// With the other two nearly done, sowing and watering a carrot finish them and the day's bonus.
				Save.Quests.ForEach(q => q.remaining = 1);
				Face(run, 25, 43, 0, 1);
				run.Do("key Space");
				Face(run, 21, 43, 0, 1);
				run.Do("key LeftControl", "key Space", "frames 10", "key Space");
				Assert.Empty(Save.Quests);
				// Paid 35 for the trough quest, 40 and 20 for the other two, and a bonus of 100
				// for finishing all three.
				Assert.Equal(gold + 35 + 40 + 20 + 100, Save.PlayerGold);
				Assert.True(GameManager.GuiReference.BattleUI.QuestAreaHide.activeInHierarchy);
				// With no quests left the saved quest field at slot index 67 is empty.
				Assert.Equal(string.Empty, run.Slot()[67]);
			}
		}
	}
}
