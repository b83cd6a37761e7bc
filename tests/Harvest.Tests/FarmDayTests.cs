/*
 * Plays a fresh game on the farm and checks a day's systems through GameRun scripts. These are
 * walking and facing on the grid, the camera, sowing, watering and harvesting, eating, hunger and
 * energy, sleep, the day-night cycle with its weather, and hints and pop-ups. Tests usually place
 * the player with Face or Sow and then press keys, so each check reads what the player currently
 * targets. Time passes only through "frames" steps, which the hunger test shows last 0.05 s each,
 * so 20 frames make one second. Some tests write save fields directly to reach a state quickly,
 * then read results back from the save, the player character and the GUI references.
 */
using System.Linq;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using UnityEngine;
using Xunit;

namespace Harvest.Tests
{
	/// <summary>A day on the farm (issue 5): walking, fields, food, sleep, time and weather, hints and messages.</summary>
	public class FarmDayTests
	{
		/// <summary>
		/// These helpers read through GameManager at each call, so they follow whichever run is
		/// current.
		/// </summary>
		static PlayerCharacter Player { get { return GameManager.BattleManager.PlayerCharacter; } }
		static SaveGame Save { get { return GameManager.FlowManager.CurrentSaveGame; } }
		static Vector3 Position { get { return Player.gameObject.transform.position; } }
		static string Text(string id) { return GoogleDocRetriever.GetLocalizedText(id); }

		/// <summary>A new game, out of the house at the spawn (18,42).</summary>
		static GameRun Farm()
		{
			return new GameRun().NewGame().OnFarm();
		}

		/// <summary>Puts the player at (x,y) and turns it one step towards dx/dy, which looks at the thing there.</summary>
		static void Face(GameRun run, int x, int y, int dx, int dy)
		{
			// SetPosition moves the player without walking, and the one-frame axis press that
			// follows only turns it. Example: Face(run, 21, 43, 0, 1) stands on (21,43) and sends
			// "axis Vertical 1 1", which faces north onto (21,44). When dx and dy are both
			// non-zero, dx wins.
			Player.SetPosition(x, y);
			run.Do(dx != 0 ? "axis Horizontal " + dx + " 1" : "axis Vertical " + dy + " 1");
		}

		/// <summary>Sows the selected seed on the field north of (x,y) and waits out the sowing.</summary>
		static Interactable Sow(GameRun run, int x, int y)
		{
			// Standing one tile south and pressing north puts the field at (x,y) in front of the
			// player. Space then sows the seed currently selected, and 31 frames (about 1.55 s)
			// cover the sowing.
			Face(run, x, y - 1, 0, 1);
			run.Do("key Space", "frames 31");
			// The field is fetched from the grid, not from CurrentTarget, so the caller keeps it
			// after the player turns away.
			return GameManager.BattleManager.Spielfeld[x, y].Interactable;
		}

		static bool CatShows(string text)
		{
			// The cat counts only when its window is active and it shows exactly this text.
			return GameManager.GuiReference.BumbleCat.Main.activeInHierarchy && GameManager.GuiReference.BumbleCat.CatText.text == text;
		}

		[Fact]
		public void WalkingMovesOverTheGridStopsAtWaterFollowsWithTheCameraAndZoomsWithinLimits()
		{
			using (GameRun run = Farm())
			{
				// Sixteen frames of walking south move exactly one tile: y drops by one and the
				// player faces South, so negative Vertical means south.
				int x = GameManager.BattleManager.SpawnX, y = GameManager.BattleManager.SpawnY;
				Assert.Equal(new[] { x, y }, new[] { Save.GridPositionX, Save.GridPositionY });
				run.Do("axis Vertical -1 16");
				Assert.Equal(new[] { x, y - 1 }, new[] { Save.GridPositionX, Save.GridPositionY });
				Assert.Equal(GameManager.DirectionExtended.South, Player.FaceDirection);

				// The water at (17,41) stops the player; it now faces it and sees its name and its action.
				Player.SetPosition(18, 41);
				// Forty frames of pressing west from (18,41) run into the water at (17,41).
				run.Do("axis Horizontal -1 40");
				Assert.Equal(18, Save.GridPositionX);
				// Tiles are two world units apart, so tile 18 sits at x 36. The range expects the
				// body to have moved half a unit to one unit toward the water while the grid cell
				// stays 18.
				Assert.InRange(Position.x, 35f, 35.5f);
				Assert.Equal(GameManager.DirectionExtended.West, Player.FaceDirection);
				Assert.True(GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.activeInHierarchy);
				Assert.Equal(Text("710"), GameManager.GuiReference.BattleUI.ObjektNameLabel.text);
				Assert.True(GameManager.GuiReference.BattleUI.Action1Image.gameObject.activeInHierarchy);
				Assert.Same(GameManager.PrefabManager.WaterAction, GameManager.GuiReference.BattleUI.Action1Image.sprite);

				Transform camera = GameManager.GuiReference.MainCamera.transform;
				// The camera keeps the player's x and stays behind it on the z axis.
				Assert.Equal(Position.x, camera.position.x, 3);
				Assert.True(camera.position.z < Position.z);

				// The wheel zooms out only below height 7 and in only down to height 2.
				Assert.Equal(8f, camera.position.y, 3);
				// At height 8 the camera is already above the limit of 7, so three frames of
				// scrolling out leave it at 8.
				run.Do("axis \"Mouse ScrollWheel\" -1 3");
				Assert.Equal(8f, camera.position.y, 3);
				// Ten frames of scrolling in stop between 2 and 5; ten frames out then bring it
				// back into 7 to 10, still following the player's x.
				run.Do("axis \"Mouse ScrollWheel\" 1 10");
				Assert.InRange(camera.position.y, 2f, 5f);
				run.Do("axis \"Mouse ScrollWheel\" -1 10");
				Assert.InRange(camera.position.y, 7f, 10f);
				Assert.Equal(Position.x, camera.position.x, 3);
			}
		}

		[Fact]
		public void FieldIsSownWateredFromTheWellGrownAndHarvestedAndTheTroughFilled()
		{
			using (GameRun run = Farm())
			{
				// Standing on (21,43) facing north targets the field at (21,44), whose name label
				// is text 700.
				Face(run, 21, 43, 0, 1);
				Interactable feld = Player.CurrentTarget;
				Assert.Equal(new[] { 21, 44 }, new[] { feld.GridPositionX, feld.GridPositionY });
				Assert.Equal(Text("700"), GameManager.GuiReference.BattleUI.ObjektNameLabel.text);

				// Action2 picks the next seed, Action1 sows it.
				run.Do("mouse 1");
				// Action2 (mouse 1) moves the seed index from 0 to 1, the carrots, and the Action1
				// icon changes with it.
				Assert.Equal(1, Player.AktuelleSaat);
				Assert.Same(GameManager.PrefabManager.Saat_KarottenAction, GameManager.GuiReference.BattleUI.Action1Image.sprite);
				run.Do("key Space");
				// A new game starts with no water, so the carrots are sown dry: WateredSeconds is
				// 0 and the bucket holds 0.
				Assert.Equal(Saat.SaatTypes.Karotten, feld.Saat.SaatTyp);
				Assert.Equal(0f, feld.Saat.WateredSeconds);
				Assert.Equal(0, Save.RemainingWater);

				// The well at (25,44) fills the bucket.
				run.Do("frames 30", "axis Horizontal 1 60", "axis Vertical 1 2");
				// Thirty frames finish the sowing; 60 frames east and one north then face the
				// well.
				Assert.Equal("brunnen", Player.CurrentTarget.Identifier);
				run.Do("key Space");
				// One use fills the bucket to Bucket1Loads, shown as "8/8", so eight loads here.
				Assert.Equal(GameManager.FlowManager.Bucket1Loads, Save.RemainingWater);
				Assert.Equal("8/8", GameManager.GuiReference.BattleUI.WaterLabel.text);

				// Back at the crop, Action1 waters it and the floor turns wet.
				run.Do("axis Horizontal -1 76", "axis Vertical 1 2");
				// Walking back west and pressing north once faces the same field object again.
				Assert.Same(feld, Player.CurrentTarget);
				run.Do("key Space");
				// One watering takes one load (8 to 7) and gives the crop about 300 watered
				// seconds. The floor under it is swapped for a wet-field clone.
				Assert.Equal(7, Save.RemainingWater);
				Assert.InRange(feld.Saat.WateredSeconds, 299f, 300f);
				Assert.Equal(GameManager.PrefabManager.FeldFeucht.name + "(Clone)", GameManager.BattleManager.Spielfeld[21, 44].Floor.gameObject.name);

				// A crop one second from ripe (as a saved one may be) grows while wet; Action1 harvests it.
				feld.Saat.MaturedInSeconds = 1f;
				// With the crop set one second from ripe, 40 frames (2 s) of wet growth bring
				// MaturedInSeconds to zero or below.
				run.Do("frames 40");
				Assert.True(feld.Saat.MaturedInSeconds <= 0f);
				run.Do("key Space");
				// After one Space the icon shows the harvest action. The second Space empties the
				// field, puts one carrot in slot 0 and returns the dry field floor.
				Assert.Same(GameManager.PrefabManager.ErntenAction, GameManager.GuiReference.BattleUI.Action1Image.sprite);
				run.Do("key Space");
				Assert.Null(feld.Saat);
				Assert.Equal(Item.ItemTypes.Karotten, Save.Inventory[0].Type);
				Assert.Equal("x1", GameManager.GuiReference.BattleUI.Inventar1Amount.text);
				Assert.Equal(GameManager.PrefabManager.Feld.name + "(Clone)", GameManager.BattleManager.Spielfeld[21, 44].Floor.gameObject.name);

				// The trough at (30,26) takes up to 4 loads.
				run.Do("frames 20");
				// After 20 more frames the player is put beside the trough and faced east.
				Face(run, 29, 26, 1, 0);
				Assert.Equal("wassertrog", Player.CurrentTarget.Identifier);
				run.Do("key Space");
				// The trough takes four of the seven loads (7 to 3), and its fill value reaches
				// WassertrogFuellungen.
				Assert.Equal(3, Save.RemainingWater);
				Assert.Equal(GameManager.FlowManager.WassertrogFuellungen, Player.CurrentTarget.FillValue);
			}
		}

		[Fact]
		public void RipeCropStaysWhenTheInventoryIsFull()
		{
			using (GameRun run = Farm())
			{
				// One load is enough for the single watering here; the Space after Sow waters the
				// crop and empties the bucket.
				Save.RemainingWater = 1;
				Interactable feld = Sow(run, 22, 44);
				run.Do("key Space");
				Assert.Equal(0, Save.RemainingWater);
				// After these three items the inventory counts as full, so the ripe crop cannot be
				// taken.
				Save.GainItem(new Item(Item.ItemTypes.Holz), false);
				Save.GainItem(new Item(Item.ItemTypes.Fish), false);
				Save.GainItem(new Item(Item.ItemTypes.Apple), false);
				// Half a second from ripe, the 40 frames (2 s) ripen the crop, and both Spaces
				// then try to harvest it.
				feld.Saat.MaturedInSeconds = 0.5f;
				run.Do("frames 40", "key Space", "key Space");
				// The crop stays on the field, the cat names the full inventory (text 960), and no
				// beet or cabbage reached the inventory.
				Assert.NotNull(feld.Saat);
				Assert.True(CatShows(Text("960")));
				Assert.DoesNotContain(Save.Inventory, i => i.Type == Item.ItemTypes.Beet || i.Type == Item.ItemTypes.Kohl);
			}
		}

		[Fact]
		public void KeysEatFromTheInventoryTheBushFeedsAndTheBeeTreePaysOnceTheBeesAreSaved()
		{
			using (GameRun run = Farm())
			{
				Save.Hunger = 40f;
				// The apple goes to slot 0 and the fish to slot 1.
				Save.GainItem(new Item(Item.ItemTypes.Apple), false);
				Save.GainItem(new Item(Item.ItemTypes.Fish), false);
				// Alpha2 eats slot 1: the fish lifts hunger from 40 to 75 (plus 35), minus at most
				// 0.1 of drain. Alpha1 then eats the apple in slot 0 for 15 more, reaching 90.
				run.Do("key Alpha2");
				Assert.Null(Save.Inventory[1]);
				Assert.InRange(Save.Hunger, 74.9f, 75f);
				run.Do("key Alpha1");
				Assert.Null(Save.Inventory[0]);
				Assert.InRange(Save.Hunger, 89.9f, 90f);
				Assert.Equal(Save.Hunger, GameManager.GuiReference.BattleUI.HungerBar.value, 2);

				// The berry bush at (15,44), once grown.
				Face(run, 15, 43, 0, 1);
				// Facing north from (15,43) targets the bush at (15,44), named by text 790.
				Interactable bush = Player.CurrentTarget;
				Assert.Equal(Text("790"), GameManager.GuiReference.BattleUI.ObjektNameLabel.text);
				Save.Hunger = 40f;
				// A 0.1 s timer and 3 frames (0.15 s) make the bush grown. The one-frame press
				// north re-faces it, after which the icon is the eat action.
				bush.ZeitNahrung.MaturedInSeconds = 0.1f;
				run.Do("frames 3", "axis Vertical 1 1");
				Assert.Same(GameManager.PrefabManager.EssenAction, GameManager.GuiReference.BattleUI.Action1Image.sprite);
				run.Do("key Space");
				// Eating berries adds 10 hunger (40 to 50) and restarts the bush's timer at
				// StrauchBeerenRequiredSeconds.
				Assert.InRange(Save.Hunger, 49.9f, 50f);
				Assert.Equal(GameManager.FlowManager.StrauchBeerenRequiredSeconds, bush.ZeitNahrung.MaturedInSeconds, 0);

				// The bee tree at (12,45): a hint while the bees are gone, 100 gold once they are saved.
				run.Do("frames 30");
				// Facing west from (13,45) targets the bee tree at (12,45). Its timer is then run
				// out the same way as the bush's.
				Face(run, 13, 45, -1, 0);
				Interactable tree = Player.CurrentTarget;
				Assert.Equal("bienenbaum", tree.Identifier);
				tree.ZeitNahrung.MaturedInSeconds = 0.1f;
				run.Do("frames 3", "axis Horizontal -1 1", "key Space");
				// Before the bees are saved, using the ripe tree shows hint 1740 and pays nothing.
				// Once BeesRescued is set, the next Space pays 100 gold (100 to 200), and the gold
				// label shows it.
				Assert.True(CatShows(Text("1740")));
				Assert.Equal(100, Save.PlayerGold);
				Save.BeesRescued = true;
				run.Do("key Space");
				Assert.Equal(200, Save.PlayerGold);
				Assert.Equal("200", GameManager.GuiReference.BattleUI.Gold.text);
			}
		}

		[Fact]
		public void HungerAndEnergyFallAndRunningOutOrdersPizzaOrPutsThePlayerToSleep()
		{
			using (GameRun run = Farm())
			{
				float hunger = Save.Hunger, energy = Save.Energy;
				run.Do("frames 20");
				// Twenty frames of 0.05 s make one second, so hunger and energy each fall by
				// exactly their per-second rate, and the bars follow.
				Assert.Equal(hunger - 20 * 0.05f * GameManager.FlowManager.HungerPerSecond, Save.Hunger, 3);
				Assert.Equal(energy - 20 * 0.05f * GameManager.FlowManager.EnergyPerSecond, Save.Energy, 3);
				Assert.Equal(Save.Hunger, GameManager.GuiReference.BattleUI.HungerBar.value, 3);
				Assert.Equal(Save.Energy, GameManager.GuiReference.BattleUI.EnergyBar.value, 3);

				// Starving with 100 gold: a pizza for a tenth of it, delivered into the house.
				Save.Hunger = 0.001f;
				// Hunger of 0.001 runs out within one frame. With 100 gold the pizza costs a
				// tenth, 10; it refills hunger to 100 and moves the player into the house at
				// (3,3).
				run.Do("frames 1");
				Assert.Equal(100f, Save.Hunger, 1);
				Assert.Equal(90, Save.PlayerGold);
				Assert.True(GameManager.GuiReference.MessageWindow.Main.activeInHierarchy);
				// The message joins text 410, the cost and text 160.
				Assert.Equal(Text("410") + " -10 " + Text("160"), GameManager.GuiReference.MessageWindow.MessageText.text);
				Assert.Equal(BattleManager.MapTypes.house, Save.CurrentMap);
				Assert.Equal(new[] { 3, 3 }, new[] { Save.GridPositionX, Save.GridPositionY });
				// The message stays until it is closed.
				run.Do("frames 200");
				// After 200 frames (10 s) the message is still open; the "click 7" and mouse steps
				// then close it.
				Assert.True(GameManager.GuiReference.MessageWindow.Main.activeInHierarchy);
				run.Do("click 7", "mouse 0");
				Assert.False(GameManager.GuiReference.MessageWindow.Main.activeInHierarchy);

				// With 50 gold or less it costs a flat 50, even into debt.
				Save.PlayerGold = 30;
				// With 30 gold, which is 50 or less, the flat 50 leaves -20, and the label shows
				// the minus sign.
				Save.Hunger = 0.001f;
				run.Do("frames 1");
				Assert.Equal(-20, Save.PlayerGold);
				Assert.Equal("-20", GameManager.GuiReference.BattleUI.Gold.text);
				run.Do("click 7", "mouse 0");

				// Out of energy, the player falls asleep on the floor where it stands.
				Save.Energy = 0.001f;
				// Energy of 0.001 runs out within two frames. The player sleeps where it stands,
				// still on (3,3) in the house after the pizza; the cat's text starts with text 550
				// and time runs 18 times faster.
				run.Do("frames 2");
				Assert.Equal(PlayerCharacter.PlayerStatus.asleep, Player.CurrentStatus);
				Assert.Equal(new[] { 3, 3 }, new[] { Save.GridPositionX, Save.GridPositionY });
				Assert.StartsWith(Text("550"), GameManager.GuiReference.BumbleCat.CatText.text);
				Assert.Equal(18f, Time.timeScale);
			}
		}

		[Fact]
		public void BedSleepsAtEighteenTimesSpeedUntilEnergyIsFullAndEscWakesOnlyFrom15()
		{
			using (GameRun run = new GameRun().NewGame())
			{
				// A new game without OnFarm begins in the house, and 12 frames west face the bed.
				run.Do("axis Horizontal -1 12");
				Assert.Equal("bed", Player.CurrentTarget.Identifier);
				Save.Energy = 5f;
				// Using the bed at energy 5 starts sleep at time scale 18, with the sleeping
				// overlay and a cat text that opens with text 530 and ends with 520.
				run.Do("key Space");
				Assert.Equal(PlayerCharacter.PlayerStatus.asleep, Player.CurrentStatus);
				Assert.Equal(18f, Time.timeScale);
				Assert.True(GameManager.GuiReference.BattleUI.Sleeping.activeInHierarchy);
				Assert.StartsWith(Text("530"), GameManager.GuiReference.BumbleCat.CatText.text);
				Assert.EndsWith(Text("520"), GameManager.GuiReference.BumbleCat.CatText.text);

				run.Do("key Escape");
				// Esc below 15 energy keeps the player asleep.
				Assert.Equal(PlayerCharacter.PlayerStatus.asleep, Player.CurrentStatus);
				Assert.True(Save.Energy < 15f);

				// After 300 frames the energy is nearly full and the player is awake. Status is
				// normal, time scale is back to 1, the overlay and cat are hidden, and the player
				// is still on (3,3).
				run.Do("frames 300");
				Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);
				Assert.InRange(Save.Energy, 99f, 100f);
				Assert.Equal(1f, Time.timeScale);
				Assert.False(GameManager.GuiReference.BattleUI.Sleeping.activeInHierarchy);
				Assert.False(GameManager.GuiReference.BumbleCat.Main.activeInHierarchy);
				Assert.Equal(new[] { 3, 3 }, new[] { Save.GridPositionX, Save.GridPositionY });

				run.Do("axis Horizontal -1 12", "key Space");
				Assert.Equal(PlayerCharacter.PlayerStatus.asleep, Player.CurrentStatus);
				// Back in bed, energy is set to 20, above 15, so Esc now wakes the player and
				// restores normal speed.
				Save.Energy = 20f;
				run.Do("key Escape");
				Assert.Equal(PlayerCharacter.PlayerStatus.normal, Player.CurrentStatus);
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void DawnStartsANewDayWithTheDrawnWeatherMailCarrierOpaAndSave()
		{
			using (GameRun run = Farm())
			{
				// Two fields are sown side by side, so the rain check covers more than one crop.
				Interactable first = Sow(run, 21, 44);
				Interactable second = Sow(run, 22, 44);

				Building lantern = GameManager.BattleManager.Buildings.First(b => b.Identifier == "laterne");
				NPC opa = GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa);
				// Day 1 of a saved game: the next day brings the newspaper.
				Save.DaysPassed = 1;
				int days = Save.DaysPassed;
				// SetTime takes a fraction of the day: 0.332 x 24 = 7.97, which is hour 7, still
				// night with the lantern lit. It changes no day count.
				run.Do("call GameManager.BattleManager.DayNightCycle.SetTime 0.332", "set GameManager.FlowManager.CurrentSaveGame.NextWeather Rain");
				Assert.Equal(7, GameManager.BattleManager.DayNightCycle.GetHour());
				Assert.False(GameManager.BattleManager.DayNightCycle.isDay);
				Assert.True(lantern.Light.activeInHierarchy);
				Assert.Equal(days, Save.DaysPassed);

				// Forty frames carry the clock over 8:00. This turns on day, switches the lantern
				// off and counts one more day.
				run.Do("frames 40");
				Assert.Equal(8, GameManager.BattleManager.DayNightCycle.GetHour());
				Assert.True(GameManager.BattleManager.DayNightCycle.isDay);
				Assert.False(lantern.Light.activeInHierarchy);
				Assert.Equal(days + 1, Save.DaysPassed);
				// The drawn weather becomes today's: rain without thunder. The rain waters every
				// sown crop for WateredSecondsByRain seconds.
				Assert.Equal(WeatherSystem.WeatherTypes.Rain, Save.CurrentWeather);
				Assert.True(GameManager.GuiReference.Liquidum.RainEmit && GameManager.GuiReference.Liquidum.Emit);
				Assert.False(GameManager.GuiReference.Liquidum.ThundersActive);
				Assert.Equal(GameManager.FlowManager.WateredSecondsByRain, first.Saat.WateredSeconds, 0);
				Assert.Equal(GameManager.FlowManager.WateredSecondsByRain, second.Saat.WateredSeconds, 0);
				Assert.True(GameManager.GuiReference.Mailbox.IsEmpty);
				// The mail carrier is chosen by LoveInterestIsMale (index 1 if true, else 0) and
				// is on the newspaper job, while Opa heads to the bank.
				NPC carrier = GameManager.BattleManager.Postboten[Save.LoveInterestIsMale ? 1 : 0];
				Assert.Equal(NPC.Jobs.Zeitung, carrier.CurrentJob);
				Assert.Equal(NPC.Jobs.OpaZurBank, opa.CurrentJob);

				// The save is written at dawn: field 9 of the slot line holds the day count and
				// field 38 the weather.
				string[] slot = run.File("Savegame.sav").Split('\n')[1].Split(',');
				Assert.Equal((days + 1).ToString(), slot[9]);
				Assert.Equal("Rain", slot[38]);
			}
		}

		[Fact]
		public void SetTimeNeverStartsADayDuskSendsOpaHomeAndThunderComesWithItsBolts()
		{
			using (GameRun run = Farm())
			{
				Building lantern = GameManager.BattleManager.Buildings.First(b => b.Identifier == "laterne");
				NPC opa = GameManager.BattleManager.NPCs.First(n => n.NPCType == NPC.NPCTypes.Opa);
				int days = Save.DaysPassed;
				// Jumping from 0.2 to 0.5 passes 8:00 without counting a day and leaves the
				// lantern off; a day starts only as frames pass.
				GameManager.BattleManager.DayNightCycle.SetTime(0.2f);
				GameManager.BattleManager.DayNightCycle.SetTime(0.5f);
				Assert.Equal(days, Save.DaysPassed);
				Assert.False(lantern.Light.activeInHierarchy);

				// 18:59 is still day; at 19:00 the lamps go on and Opa walks home.
				GameManager.BattleManager.DayNightCycle.SetTime(0.79f);
				// 0.79 x 24 = 18.96, just before 19:00. Sixty frames (3 s) pass 19:00, light the
				// lamps and send Opa home.
				run.Do("frames 60");
				Assert.Equal(19, GameManager.BattleManager.DayNightCycle.GetHour());
				Assert.True(lantern.Light.activeInHierarchy);
				Assert.Equal(NPC.Jobs.OpaNachHause, opa.CurrentJob);

				// Midnight only wraps the time.
				GameManager.BattleManager.DayNightCycle.SetTime(0.9999f);
				// 0.9999 is a few frames short of midnight.
				run.Do("frames 5");
				Assert.True(Save.CurrentTime < 0.01f);
				Assert.Equal(days, Save.DaysPassed);

				// Thunder is drawn for the next day, and 0.3333 x 24 = 7.9992 is just before 8:00,
				// so five frames start a day with thunder and bolts.
				Save.NextWeather = WeatherSystem.WeatherTypes.Thunder;
				GameManager.BattleManager.DayNightCycle.SetTime(0.3333f);
				run.Do("frames 5");
				Assert.Equal(days + 1, Save.DaysPassed);
				Assert.True(GameManager.GuiReference.Liquidum.ThundersActive && GameManager.GuiReference.Liquidum.UseThunderBolts);
				// The first bolt is due within 14 s. Waiting its seconds divided by 0.05, plus two
				// frames, passes it, and the next is then set 7 to 80 s ahead.
				float first = GameManager.BattleManager.WeatherSystem.nextThunderIn;
				Assert.InRange(first, 0f, 14f);
				run.Do("frames " + (int)(first / 0.05f + 2));
				Assert.InRange(GameManager.BattleManager.WeatherSystem.nextThunderIn, 7f, 80f);
			}
		}

		[Fact]
		public void HintHidesAfterItsTimeAndGainsPopUpOneAtATime()
		{
			using (GameRun run = Farm())
			{
				// The feed machine at (30,28) without beets or carrots: a hint for 5 seconds.
				Face(run, 29, 28, 1, 0);
				// With no beets or carrots, using the feed machine at (30,28) shows hint 980.
				run.Do("key Space");
				Assert.True(CatShows(Text("980")));
				// Ninety-five frames (4.75 s) keep the hint; five more reach 5 s and hide it.
				run.Do("frames 95");
				Assert.True(GameManager.GuiReference.BumbleCat.Main.activeInHierarchy);
				run.Do("frames 5");
				Assert.False(GameManager.GuiReference.BumbleCat.Main.activeInHierarchy);

				// The first wood fills a slot; each further one pops up "+ Wood", one every 1.5 seconds.
				int shown = Popups().Length;
				// Three woods are gained with pop-ups on. The two beyond the first wait in
				// SCTList, and none is shown yet.
				for (int i = 0; i < 3; i++)
					Save.GainItem(new Item(Item.ItemTypes.Holz), true);
				Assert.Equal(2, Player.SCTList.Count);
				// One frame shows the first queued "+ Wood" (text 1070).
				run.Do("frames 1");
				Assert.Equal(shown + 1, Popups().Length);
				Assert.Equal("+ " + Text("1070"), Popups().Last().text);
				// After 28 more frames (29 in all, 1.45 s) there is still one pop-up. By 32 frames
				// (1.6 s) the second appears, past the 1.5 s gap, and the queue is empty.
				run.Do("frames 28");
				Assert.Equal(shown + 1, Popups().Length);
				run.Do("frames 3");
				Assert.Equal(shown + 2, Popups().Length);
				Assert.Empty(Player.SCTList);
			}
		}

		static TextMesh[] Popups()
		{
			// Pop-ups are counted as all TextMesh children under the player's ObjectParent, which
			// is why the test compares against a count taken beforehand.
			return Player.ObjectParent.GetComponentsInChildren<TextMesh>();
		}
	}
}
