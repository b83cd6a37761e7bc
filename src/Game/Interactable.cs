/*
 * Places interactive map objects on the game grid and runs what happens when the player comes near
 * one or uses it. The constructor marks the object's rectangular footprint on the shared
 * BattleManager.Spielfeld tiles, adding to each tile's blocking counters and pointing the tile at
 * the object. It then picks an InteractableTypes value from the identifier string, spawns a prefab
 * where one is used, and registers the object in BattleManager lists. IsClose fills the battle
 * UI's name label and the two action slots, Interact carries out the chosen action, and Update
 * forwards per-frame work to an attached crop or timed food source. Delete undoes the registration
 * and the tile blocking, and the gates in Interact add and remove that same blocking as they close
 * and open.
 */
using Selnotor.Harvest.Extensions;
using Selnotor.Harvest.General;
using Selnotor.Harvest.Management;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selnotor.Harvest.Game
{
	/// <summary>
	/// A grid object the player can act on, such as a bed, field, tree, trough, gate, chest or
	/// shop. All state is public and shared with BattleManager, GuiReference and the savegame
	/// through GameManager.
	/// </summary>
	public class Interactable
	{
		/// <summary>
		/// sizeX and sizeY give the footprint in tiles, starting at (gridX, gridY). blocking and
		/// blockingEnemies are added to each footprint tile. modelID -99 asks for a random prefab
		/// variant where one is offered, and newObject decides whether some types spawn and place a
		/// prefab at all.
		/// </summary>
		public Interactable(string identifier, int gridX, int gridY, int sizeX, int sizeY, int blocking, int blockingEnemies, GameManager.Direction faceDirection, bool newObject, int modelID, bool save)
		{
			// Outside the editor a spawn marker only records the player's spawn tile and returns
			// early. No field is set, Blocked stays null and the object is never added to
			// BattleManager.Interactables.
			if (identifier.Equals("spawn") && GameManager.CurrentGameScene != GameManager.GameScene.Editor)
			{
				GameManager.BattleManager.SpawnX = gridX;
				GameManager.BattleManager.SpawnY = gridY;
				return;
			}
			// Blocked lists every footprint tile. Delete and the gate code in Interact walk this
			// same list to undo exactly what was added here.
			Blocked = new List<Vector2>();
			Identifier = identifier;
			GridPositionX = gridX;
			ModelID = modelID;
			GridPositionY = gridY;
			BlocksMovement = blocking;
			BlocksMovementEnemies = blockingEnemies;
			FaceDirection = faceDirection;
			SaveInSavegame = save;
			// Tiles past Map_Size are dropped by the breaks, so the footprint is clipped at the
			// map edge. Example: gridX 38, sizeX 4, Map_Size 40 gives columns 38 and 39 only.
			for (int i = GridPositionX; i < GridPositionX + sizeX; i++)
			{
				if (i >= GameManager.BattleManager.Map_Size)
				{
					break;
				}
				for (int j = GridPositionY; j < GridPositionY + sizeY; j++)
				{
					if (j >= GameManager.BattleManager.Map_Size)
					{
						break;
					}
					Blocked.Add(new Vector2(i, j));
				}
			}
			// Blocking is kept as counters, not flags, so overlapping objects add up and removing
			// one leaves the others' blocking in place.
			foreach (Vector2 vector in Blocked)
			{
				GameManager.BattleManager.Spielfeld[(int)vector.x, (int)vector.y].MovementBlocked += blocking;
				GameManager.BattleManager.Spielfeld[(int)vector.x, (int)vector.y].MovementBlockedEnemies += blockingEnemies;
				// The last object built on a tile owns the tile's Interactable reference. Delete
				// therefore clears only tiles that still point at this object.
				GameManager.BattleManager.Spielfeld[(int)vector.x, (int)vector.y].Interactable = this;
			}
			// Each case sets the type and, for some identifiers, instantiates a prefab under
			// InteractableParent. Bed, drawing table, graveyard gate, well, storage and fence gate
			// spawn one only when newObject is true. Trees, mailbox, bridges, fields, water,
			// doors, berry bushes and the bee tree spawn none in this switch.
			switch (identifier)
			{
			case "bed":
				InteractableType = InteractableTypes.bed;
				if (newObject)
				{
					gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Bed, GameManager.GuiReference.InteractableParent, true);
				}
				break;
			case "trees":
				InteractableType = InteractableTypes.tree;
				break;
			case "mailbox":
				InteractableType = InteractableTypes.mailbox;
				break;
			case "lumber":
				InteractableType = InteractableTypes.lumber;
				gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Lumber, GameManager.GuiReference.InteractableParent, true);
				break;
			case "wassertrog":
				// A trough starts empty; CheckFill, UseFill and FillUp manage its level and the
				// visibility of its water child.
				FillValue = 0;
				InteractableType = InteractableTypes.wasser;
				gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.WasserTrog, GameManager.GuiReference.InteractableParent, true);
				// Registered in BattleManager.Water next to the open "water" tiles. Delete takes
				// it out again.
				GameManager.BattleManager.Water.Add(this);
				break;
			case "laden":
				InteractableType = InteractableTypes.laden;
				gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Laden, GameManager.GuiReference.InteractableParent, true);
				// The shop prefab's "Coins" child is handed to the storage GUI as its GoldCoin
				// object.
				GameManager.GuiReference.Storage.GoldCoin = gameObject.GetChildByName("Coins").gameObject;
				break;
			case "bienenbaum":
				InteractableType = InteractableTypes.bienenBaum;
				GameManager.BattleManager.ZeitNahrung.Add(this);
				// The bee tree gets a ZeitNahrung of the beehive kind, and the kind's indicator is
				// the "indicator" child under the parent of GuiReference.Bienenstock.
				ZeitNahrung = new Game.ZeitNahrung(Game.ZeitNahrung.ZeitNahrungTypes.bienenStock, this);
				ZeitNahrung.SetIndicator(GameManager.GuiReference.Bienenstock.transform.parent.gameObject.GetChildByName("indicator").gameObject);
				break;
			case "goldchest":
				InteractableType = InteractableTypes.goldChest;
				// -99 means no variant was stored yet, so one is picked at random. Unity's integer
				// Random.Range excludes the upper bound, so the index always lies inside
				// Goldchest. The pick is written back to ModelID, and Interact later uses the same
				// index for GoldchestOpen.
				if (ModelID == -99)
				{
					ModelID = Random.Range(0, GameManager.PrefabManager.Goldchest.Count());
				}
				gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Goldchest[ModelID], GameManager.GuiReference.InteractableParent, true);
				break;
			case "bridgeTop":
				InteractableType = InteractableTypes.bridgebuilder;
				break;
			case "bridgeBottom":
				InteractableType = InteractableTypes.bridgebuilder;
				break;
			case "leaderboards":
				InteractableType = InteractableTypes.Leaderboards;
				break;
			// Reached only in the editor scene because of the early return above, so the spawn
			// marker is visible there. InteractableType is not assigned for it.
			case "spawn":
				gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Spawn, GameManager.GuiReference.InteractableParent, true);
				break;
			case "futtermaschine":
				InteractableType = InteractableTypes.futtermaschine;
				gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Futtermaschine, GameManager.GuiReference.InteractableParent, true);
				break;
			case "zeichentisch":
				InteractableType = InteractableTypes.zeichentisch;
				if (newObject)
				{
					gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Zeichentisch, GameManager.GuiReference.InteractableParent, true);
				}
				break;
			case "friedhofTor":
				InteractableType = InteractableTypes.door;
				if (newObject)
				{
					gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.GraveyardTor, GameManager.GuiReference.InteractableParent, true);
				}
				break;
			case "brunnen":
				InteractableType = InteractableTypes.wasser;
				if (newObject)
				{
					gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Brunnen, GameManager.GuiReference.InteractableParent, true);
				}
				break;
			case "lager":
				InteractableType = InteractableTypes.lager;
				if (newObject)
				{
					gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Lager, GameManager.GuiReference.InteractableParent, true);
				}
				break;
			case "chickenCoopFillWater":
				InteractableType = InteractableTypes.ChickenCoopFillWater;
				break;
			case "zauntor":
				InteractableType = InteractableTypes.door;
				if (newObject)
				{
					if (ModelID == -99)
					{
						ModelID = Random.Range(0, GameManager.PrefabManager.ZaunTor.Count());
					}
					gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.ZaunTor[ModelID], GameManager.GuiReference.InteractableParent, true);
				}
				break;
			case "generator":
				InteractableType = InteractableTypes.generator;
				gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Generator, GameManager.GuiReference.InteractableParent, true);
				break;
			case "strauchBeeren":
				InteractableType = InteractableTypes.zeitNahrung;
				GameManager.BattleManager.ZeitNahrung.Add(this);
				ZeitNahrung = new Game.ZeitNahrung(Game.ZeitNahrung.ZeitNahrungTypes.strauchBeeren, this);
				break;
			case "gluecksrad":
				InteractableType = InteractableTypes.gluecksrad;
				gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.Gluecksrad, GameManager.GuiReference.InteractableParent, true);
				break;
			case "door":
				InteractableType = InteractableTypes.door;
				break;
			case "feld":
				InteractableType = InteractableTypes.field;
				GameManager.BattleManager.Fields.Add(this);
				break;
			case "water":
				// Open water starts with 999999 uses, so UseFill can lower it without it ever
				// really running dry.
				FillValue = 999999;
				InteractableType = InteractableTypes.wasser;
				GameManager.BattleManager.Water.Add(this);
				break;
			case "forestEntrance":
				InteractableType = InteractableTypes.forestEntrance;
				gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.ForestEntrance, GameManager.GuiReference.InteractableParent, true);
				break;
			default:
				// An unknown identifier is only logged. The object keeps its footprint blocking
				// and is still added to Interactables below.
				Debug.LogError("error 9728 - invalid identifier: " + identifier);
				break;
			}
			// Every object that gets past the spawn check is registered here, whatever its type.
			GameManager.BattleManager.Interactables.Add(this);
			if (newObject)
			{
				IsNewObject = true;
				// Grid coordinates become local world units through UnitsPerField. Grid X maps to
				// world x, grid Y to world z, and height is 0.
				gameObject.transform.localPosition = new Vector3((float)GridPositionX * GameManager.BattleManager.UnitsPerField, 0f, (float)GridPositionY * GameManager.BattleManager.UnitsPerField);
				// Facing Up turns the prefab 180 degrees, Left 90 and Right 270 about the vertical
				// axis. Any other direction keeps the prefab's own rotation.
				GameManager.Direction direction = faceDirection;
				if (direction != GameManager.Direction.Up)
				{
					if (direction != GameManager.Direction.Left)
					{
						if (direction == GameManager.Direction.Right)
						{
							gameObject.transform.Rotate(0f, 270f, 0f);
						}
					}
					else
					{
						gameObject.transform.Rotate(0f, 90f, 0f);
					}
				}
				else
				{
					gameObject.transform.Rotate(0f, 180f, 0f);
				}
			}
			// In the level editor the spawned prefab has its physics colliders stripped.
			if (GameManager.CurrentGameScene == GameManager.GameScene.Editor)
			{
				DeleteCollider();
			}
		}

		/// <summary>
		/// Only a "wassertrog" has a visual level. It shows its "wasser" child while FillValue is
		/// above 0 and hides it at 0 or below. Other identifiers are ignored.
		/// </summary>
		public void CheckFill()
		{
			if (FillValue <= 0)
			{
				if (Identifier == "wassertrog")
				{
					gameObject.GetChildByName("wasser").gameObject.SetActive(false);
				}
			}
			else if (Identifier == "wassertrog")
			{
				gameObject.GetChildByName("wasser").gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Lowers the stored uses by one and refreshes the trough visual. There is no lower bound,
		/// so a value may go negative, which CheckFill still shows as empty. Example: FillValue 1
		/// gives 0 and hides the water.
		/// </summary>
		public void UseFill()
		{
			FillValue--;
			CheckFill();
		}

		/// <summary>
		/// Removes only Box, Capsule and Mesh colliders on the root GameObject; colliders on child
		/// objects stay. Unity's Object.Destroy acts at the end of the frame, not at once.
		/// </summary>
		public void DeleteCollider()
		{
			if (gameObject != null)
			{
				if (gameObject.GetComponent<BoxCollider>() != null)
				{
					Object.Destroy(gameObject.GetComponent<BoxCollider>());
				}
				if (gameObject.GetComponent<CapsuleCollider>() != null)
				{
					Object.Destroy(gameObject.GetComponent<CapsuleCollider>());
				}
				if (gameObject.GetComponent<MeshCollider>() != null)
				{
					Object.Destroy(gameObject.GetComponent<MeshCollider>());
				}
			}
		}

		/// <summary>
		/// Sets the trough level to amount instead of adding to it, and shows the water child even
		/// if amount is 0. Other identifiers do nothing.
		/// </summary>
		public void FillUp(int amount)
		{
			if (Identifier == "wassertrog")
			{
				FillValue = amount;
				gameObject.GetChildByName("wasser").gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Sets up the battle UI for a player standing next to this object. The first switch picks
		/// the name label by Identifier, and the second switch sets the action icons and action
		/// values by InteractableType. Some types delegate to their Saat or ZeitNahrung instead.
		/// </summary>
		public void IsClose()
		{
			GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(true);
			// The player's target becomes this object, and the animal and NPC targets are cleared
			// so one target is active at a time.
			GameManager.BattleManager.PlayerCharacter.CurrentTarget = this;
			GameManager.BattleManager.PlayerCharacter.CurrentTargetAnimal = null;
			GameManager.BattleManager.PlayerCharacter.CurrentTargetNPC = null;
			GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(true);
			// The strings passed to GetLocalizedText are keys into the localization table.
			// Identifiers not listed here hide the label, and the second switch may turn it on
			// again (bridges, leaderboards, bee tree).
			string identifier = Identifier;
			switch (identifier)
			{
			case "feld":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("700");
				break;
			case "water":
				if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
				{
					GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("710");
					GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.WaterAction);
					GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.wasser;
					// Fishing is always offered on open water on the main map. FishingTutorial
					// only chooses the normal or the grey icon, and Action2 is set to fishing in
					// both branches.
					if (GameManager.FlowManager.CurrentSaveGame.FishingTutorial)
					{
						GameManager.GuiReference.BattleUI.Action2 = InteractableTypes.fishing;
						GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
						GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.FishingAction);
					}
					else
					{
						GameManager.GuiReference.BattleUI.Action2 = InteractableTypes.fishing;
						GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
						GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.FishingActionGray);
					}
				}
				else
				{
					GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(false);
				}
				break;
			case "bed":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("720");
				break;
			case "door":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("730");
				break;
			case "trees":
				if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
				{
					// A tree that has taken three counted hits is felled and shows no prompt.
					// Trees have no case in the second switch, so this branch sets their whole
					// prompt.
					if (Hits < 3)
					{
						GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("990");
						GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.LumberjackAction);
						GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.lumber;
					}
					else
					{
						GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(false);
						GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(false);
					}
				}
				else
				{
					GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(false);
				}
				break;
			case "mailbox":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("800");
				break;
			case "lumber":
				// The lumber pile offers the lumberjack action only on the main map and while Hits
				// is below 3. Elsewhere just the label is hidden.
				if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main && Hits < 3)
				{
					GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("740");
					GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.LumberjackAction);
					GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.lumber;
				}
				else
				{
					GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(false);
				}
				break;
			case "wassertrog":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("750");
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.WaterAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.wasser;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				break;
			case "laden":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("760");
				break;
			case "chickenCoopFillWater":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("1800");
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.WaterAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.wasser;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				break;
			case "lager":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("1000");
				break;
			case "futtermaschine":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("350");
				break;
			case "zeichentisch":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("360");
				break;
			case "forestEntrance":
				if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
				{
					GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("810");
				}
				else
				{
					GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("400");
				}
				break;
			case "goldchest":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("820");
				break;
			case "gluecksrad":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("580");
				break;
			case "strauchBeeren":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("790");
				// Away from the main map berry bushes add an eat action in slot 2 before the
				// second switch hands the rest to ZeitNahrung.
				if (GameManager.FlowManager.CurrentSaveGame.CurrentMap != BattleManager.MapTypes.main)
				{
					GameManager.GuiReference.BattleUI.Action2 = InteractableTypes.zeitNahrung;
					GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
					GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.EssenAction);
				}
				break;
			case "friedhofTor":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("830");
				break;
			case "brunnen":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("910");
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.WaterAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.wasser;
				break;
			case "zauntor":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("830");
				break;
			case "generator":
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("780");
				break;
			default:
				GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(false);
				break;
			}
			// The value given to Action1 or Action2 here is the one the UI passes on when that
			// slot is used. Most cases return; wasser, lumber and generator fall through to the
			// end with the prompt set above.
			switch (InteractableType)
			{
			case InteractableTypes.bed:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BedAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.bed;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				return;
			// A field with a crop lets the crop build its own prompt. An empty field offers to sow
			// the player's selected seed type, AvailableSaat indexed by AktuelleSaat, with slot 2
			// switching to the next seed.
			case InteractableTypes.field:
				if (Saat != null)
				{
					Saat.IsClose();
					return;
				}
				switch (GameManager.BattleManager.PlayerCharacter.AvailableSaat[GameManager.BattleManager.PlayerCharacter.AktuelleSaat])
				{
				case Game.Saat.SaatTypes.Beet:
					GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.Saat_BeetAction);
					GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.field;
					break;
				case Game.Saat.SaatTypes.Karotten:
					GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.Saat_KarottenAction);
					GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.field;
					break;
				case Game.Saat.SaatTypes.Kohl:
					GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.Saat_KohlAction);
					GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.field;
					break;
				case Game.Saat.SaatTypes.Kuerbisse:
					GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.Saat_KuerbisseAction);
					GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.field;
					break;
				case Game.Saat.SaatTypes.Tomate:
					GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.Saat_TomateAction);
					GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.field;
					break;
				}
				GameManager.GuiReference.BattleUI.Action2Image.sprite = GameManager.PrefabManager.Saat_NextAction;
				GameManager.GuiReference.BattleUI.Action2 = InteractableTypes.nextAction;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
				return;
			case InteractableTypes.wasser:
				break;
			case InteractableTypes.door:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.door;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				return;
			case InteractableTypes.mailbox:
				if (!GameManager.GuiReference.Mailbox.IsEmpty)
				{
					GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
					GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.mailbox;
				}
				else
				{
					GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(false);
				}
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				return;
			// Chests use action slot 2, not slot 1.
			case InteractableTypes.goldChest:
				GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.Action2 = InteractableTypes.goldChest;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
				return;
			case InteractableTypes.futtermaschine:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.futtermaschine;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				return;
			case InteractableTypes.zeichentisch:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.zeichentisch;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				return;
			case InteractableTypes.lumber:
				break;
			// Bridge builders get a use icon and label "1360" but no Action1 value.
			case InteractableTypes.bridgebuilder:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("1360");
				GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(true);
				return;
			case InteractableTypes.Leaderboards:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("1750");
				GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(true);
				return;
			// On the main map the hive's timed food source builds the prompt. On other maps only a
			// use icon is shown in slot 2. Either way the label is "1760".
			case InteractableTypes.bienenBaum:
				if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
				{
					if (ZeitNahrung != null)
					{
						ZeitNahrung.IsClose();
					}
				}
				else
				{
					GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.BenutzenAction);
					GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
				}
				GameManager.GuiReference.BattleUI.ObjektNameLabel.text = GoogleDocRetriever.GetLocalizedText("1760");
				GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(true);
				return;
			case InteractableTypes.lager:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.lager;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				return;
			case InteractableTypes.laden:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.laden;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				return;
			// On the forest and forest-escort maps the entrance uses slot 2; on any other map it
			// uses slot 1 and hides slot 2.
			case InteractableTypes.forestEntrance:
				if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forestEscort || GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.forest)
				{
					GameManager.GuiReference.BattleUI.SetAction2Image(GameManager.PrefabManager.BenutzenAction);
					GameManager.GuiReference.BattleUI.Action2 = InteractableTypes.forestEntrance;
					GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(true);
					return;
				}
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.forestEntrance;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				return;
			// A berry bush without a ZeitNahrung falls out with only the label set.
			case InteractableTypes.zeitNahrung:
				if (ZeitNahrung != null)
				{
					ZeitNahrung.IsClose();
					return;
				}
				break;
			case InteractableTypes.gluecksrad:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.gluecksrad;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				return;
			case InteractableTypes.generator:
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.BenutzenAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.generator;
				GameManager.GuiReference.BattleUI.Action2Image.gameObject.SetActive(false);
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Runs the action for this object's InteractableType. Most results go straight into the
		/// savegame, the map tiles or the GUI through GameManager.
		/// </summary>
		public void Interact()
		{
			switch (InteractableType)
			{
			// The first use of an empty field plants the selected seed. Every later use goes to
			// the Saat, and the prompt switches to watering right after planting.
			case InteractableTypes.field:
				if (Saat != null)
				{
					Saat.Interact();
					return;
				}
				GameManager.MusicMono.PlaySound(GameManager.MusicMono.Saen, true);
				Saat = new Game.Saat(GameManager.BattleManager.PlayerCharacter.AvailableSaat[GameManager.BattleManager.PlayerCharacter.AktuelleSaat], this, false);
				GameManager.GuiReference.BattleUI.SetAction1Image(GameManager.PrefabManager.WaterAction);
				GameManager.GuiReference.BattleUI.Action1 = InteractableTypes.wasser;
				return;
			case InteractableTypes.zeitNahrung:
				if (ZeitNahrung != null)
				{
					ZeitNahrung.Interact();
				}
				break;
			// Top and bottom bridge builders open the yes/no dialog with different arguments, 2
			// and 3.
			case InteractableTypes.bridgebuilder:
				if (Identifier.Equals("bridgeTop"))
				{
					GameManager.GuiReference.SureYesNo.Show(2);
					return;
				}
				GameManager.GuiReference.SureYesNo.Show(3);
				return;
			case InteractableTypes.ChickenCoopFillWater:
			{
				// The coop is found as the Building at the same grid anchor. First throws
				// InvalidOperationException if none matches.
				Building building = GameManager.BattleManager.Buildings.First(f => f.GridPositionX == GridPositionX && f.GridPositionY == GridPositionY);
				// With any water left the coop is set to 12 water, whatever was in it, and the
				// savegame loses up to 4. Example: RemainingWater 3 gives waterUsed 3, leaving 0.
				if (GameManager.FlowManager.CurrentSaveGame.RemainingWater > 0)
				{
					building.waterAmount = 12;
					building.UpdateWater();
					int waterUsed = 4;
					if (waterUsed > GameManager.FlowManager.CurrentSaveGame.RemainingWater)
					{
						waterUsed = GameManager.FlowManager.CurrentSaveGame.RemainingWater;
					}
					GameManager.FlowManager.CurrentSaveGame.RemainingWater -= waterUsed;
					GameManager.BattleManager.PlayerCharacter.UpdateInventory();
				}
				// The chicken message is shown even when no water was left. Russian puts the text
				// first and the count as "count/6"; other languages put the count first.
				if (GoogleDocRetriever.Instance.CurrentLanguage != Languages.Russian)
				{
					GameManager.GuiReference.BumbleCat.Show("sad", building.Chicken + " " + GoogleDocRetriever.GetLocalizedText("1810"), 5f);
				}
				else
				{
					GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1810") + " " + building.Chicken + "/6", 5f);
				}
				break;
			}
			case InteractableTypes.zeichentisch:
				// The drawing table is locked until ChildTutorial is set.
				if (!GameManager.FlowManager.CurrentSaveGame.ChildTutorial)
				{
					GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1660"), 3f);
					return;
				}
				// Savegame and map are written to file before the level editor and BattleManager
				// are reset and the scene switches to Editor.
				GameManager.FileManager.UpdateSavegameFile();
				GameManager.FileManager.UpdateSavegameFileMap();
				GameManager.CurrentGameScene = GameManager.GameScene.Editor;
				GameManager.MusicMono.PauseWeatherTheme();
				GameManager.LevelEditor.Reset();
				GameManager.BattleManager.Reset();
				GameManager.GuiReference.BattleUI.Hide();
				GameManager.LevelEditor.SetupPlayer();
				Cursor.SetCursor(GameManager.GuiReference.CursorMain, new Vector2(0f, 0f), CursorMode.Auto);
				GameManager.MusicMono.PlayThemeAfterFading(GameManager.MusicMono.MainTheme, true);
				break;
			// Chopping happens only on the main map. A swing is ignored while the player is still
			// movement-blocked from the last one, or once the tree has three counted hits.
			case InteractableTypes.tree:
				if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
				{
					if (GameManager.BattleManager.PlayerCharacter.movementBlocked > 0f)
					{
						return;
					}
					if (Hits >= 3)
					{
						return;
					}
					GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0f);
					// movementBlocked 1.1 stops further swings and movement until it runs down,
					// which the check above depends on.
					GameManager.BattleManager.PlayerCharacter.movementBlocked = 1.1f;
					GameManager.BattleManager.PlayerCharacter.Animator.Play("Angriff");
					GameManager.BattleManager.PlayerCharacter.Axe.SetActive(true);
					GameManager.MusicMono.PlaySound(GameManager.MusicMono.ChoppingTrees, false);
					// Random.Range(0, 100) gives 0..99, so a value above 35 counts the swing 64
					// times in 100. The apple roll above 50 then succeeds 49 times in 100, about
					// 31 percent per swing overall.
					if (Random.Range(0, 100) > 35)
					{
						Hits++;
						GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Holz), true);
						if (Random.Range(0, 100) > 50)
						{
							GameManager.FlowManager.CurrentSaveGame.GainItem(new Item(Item.ItemTypes.Apple), true);
						}
						// The third counted hit fells the tree. The prompt is hidden, the tree is
						// queued in TreesToReset, its model is hidden and a random stump is placed
						// on the same tile under DecorationParent.
						if (Hits >= 3)
						{
							GameManager.SteamController.IncreaseStat("trees", 1);
							GameManager.GuiReference.BattleUI.ObjektNameLabel.gameObject.SetActive(false);
							GameManager.GuiReference.BattleUI.Action1Image.gameObject.SetActive(false);
							GameManager.BattleManager.TreesToReset.Add(this);
							gameObject.SetActive(false);
							gameObjectAlternative = Object.Instantiate<GameObject>(GameManager.PrefabManager.TreeChopped[Random.Range(0, GameManager.PrefabManager.TreeChopped.Count())], GameManager.GuiReference.DecorationParent, true);
							gameObjectAlternative.transform.localPosition = new Vector3((float)GridPositionX * GameManager.BattleManager.UnitsPerField, 0f, (float)GridPositionY * GameManager.BattleManager.UnitsPerField);
							// The stump's "korrektur" child gets a whole-degree yaw from 0 to 359
							// so stumps don't all look the same.
							gameObjectAlternative.GetChildByName("korrektur").Rotate(0f, (float)Random.Range(0, 360), 0f);
						}
					}
				}
				break;
			case InteractableTypes.laden:
				GameManager.GuiReference.Storage.Show();
				return;
			// The lumberjack activity starts only when the player is not movement-blocked.
			case InteractableTypes.lumber:
				if (GameManager.BattleManager.PlayerCharacter.movementBlocked <= 0f)
				{
					GameManager.BattleManager.Lumberjack.Setup();
					return;
				}
				break;
			// The main-map hive gives food only after the bees were rescued on another map. That
			// rescue happens once, in the branch below, and is saved at once.
			case InteractableTypes.bienenBaum:
				if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
				{
					if (GameManager.FlowManager.CurrentSaveGame.BeesRescued)
					{
						if (ZeitNahrung != null)
						{
							ZeitNahrung.Interact();
							return;
						}
						Debug.Log("zeit-fehler 3728");
						return;
					}
					else
					{
						GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("1740"), 7f);
					}
				}
				else if (!GameManager.FlowManager.CurrentSaveGame.BeesRescued)
				{
					GameManager.SteamController.SetAchievement("bees");
					GameManager.GuiReference.Dialog.Show(GoogleDocRetriever.GetLocalizedText("1770"), Color.black, "npc", false, GameManager.FlowManager.CurrentSaveGame.PlayerName, GameManager.FlowManager.CurrentSaveGame.Male, GameManager.FlowManager.CurrentSaveGame.ModelID, null);
					GameManager.FlowManager.CurrentSaveGame.BeesRescued = true;
					GameManager.FileManager.UpdateSavegameFile();
					return;
				}
				break;
			case InteractableTypes.lager:
				GameManager.GuiReference.Storage.Show();
				return;
			case InteractableTypes.goldChest:
				// Opened makes a chest pay out only once.
				if (!Opened)
				{
					GameManager.SteamController.IncreaseStat("chests", 1);
					Opened = true;
					// Integer Random.Range excludes the maximum, so the gold is 30 to 74.
					GameManager.BattleManager.PlayerCharacter.GainGold(Random.Range(30, 75));
					GameManager.BattleManager.PlayerCharacter.GoldCoin.SetActive(true);
					Object.Destroy(gameObject);
					// The closed model is swapped for the open model with the same ModelID, at the
					// same tile.
					gameObject = Object.Instantiate<GameObject>(GameManager.PrefabManager.GoldchestOpen[ModelID], GameManager.GuiReference.InteractableParent, true);
					gameObject.transform.localPosition = new Vector3((float)GridPositionX * GameManager.BattleManager.UnitsPerField, 0f, (float)GridPositionY * GameManager.BattleManager.UnitsPerField);
					return;
				}
				break;
			case InteractableTypes.futtermaschine:
				// The feeder refuses when feed is already at TierFutterMax, then uses one Beet, or
				// else one Karotten, or refuses when neither is held. A successful use refills to
				// the maximum in one step from any lower level.
				if (GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter >= GameManager.FlowManager.TierFutterMax)
				{
					GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("970"), 3f);
					return;
				}
				if (GameManager.FlowManager.CurrentSaveGame.CheckItemInInventory(Item.ItemTypes.Beet, 1))
				{
					GameManager.FlowManager.CurrentSaveGame.RemoveItemFromInventory(Item.ItemTypes.Beet, 1);
				}
				else
				{
					if (!GameManager.FlowManager.CurrentSaveGame.CheckItemInInventory(Item.ItemTypes.Karotten, 1))
					{
						GameManager.GuiReference.BumbleCat.Show("sad", GoogleDocRetriever.GetLocalizedText("980"), 5f);
						return;
					}
					GameManager.FlowManager.CurrentSaveGame.RemoveItemFromInventory(Item.ItemTypes.Karotten, 1);
				}
				GameManager.FlowManager.CurrentSaveGame.RemainingTierfutter = GameManager.FlowManager.TierFutterMax;
				GameManager.BattleManager.PlayerCharacter.UpdateInventory();
				return;
			case InteractableTypes.door:
				// The gates keep a fixed rule: a closed gate holds its blocking on the footprint
				// tiles and an open gate has given it back. Each toggle below adds or removes the
				// amounts once, matching Delete.
				if (Identifier.Equals("zauntor"))
				{
					Opened = !Opened;
					if (!Opened)
					{
						Transform gate = gameObject.GetChildByName("Tor").gameObject.GetChildByName("tuer");
						gate.localRotation = Quaternion.Euler(0f, 0f, 0f);
						// If the player collides with the fence gate once it is swung shut, it is
						// swung back open and stays open. No blocking changes, because the gate
						// never became closed.
						if (GameManager.BattleManager.PlayerCharacter.Collides())
						{
							gate.localRotation = Quaternion.Euler(0f, -90f, 0f);
							Opened = true;
							return;
						}
						foreach (Vector2 position in Blocked)
						{
							GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].MovementBlocked += BlocksMovement;
							GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].MovementBlockedEnemies += BlocksMovementEnemies;
						}
					}
					else
					{
						// Opening the fence gate turns the leaf to -90 degrees and frees the
						// footprint tiles.
						Transform gate = gameObject.GetChildByName("Tor").gameObject.GetChildByName("tuer");
						gate.localRotation = Quaternion.Euler(0f, -90f, 0f);
						foreach (Vector2 position in Blocked)
						{
							GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].MovementBlocked -= BlocksMovement;
							GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].MovementBlockedEnemies -= BlocksMovementEnemies;
						}
					}
				}
				else if (Identifier.Equals("friedhofTor"))
				{
					Opened = !Opened;
					if (!Opened)
					{
						// The graveyard gate won't close while the player's saved grid position
						// equals the gate's anchor tile. It stays open and Opened is set back to
						// true.
						if (GridPositionX == GameManager.FlowManager.CurrentSaveGame.GridPositionX && GridPositionY == GameManager.FlowManager.CurrentSaveGame.GridPositionY)
						{
							Opened = true;
							return;
						}
						// Closing turns tor1 to 0 and tor2 to 180 degrees over 2 seconds with
						// iTween. The blocking is added at once, not at the end of the animation.
						Transform gateWing = gameObject.GetChildByName("tor1");
						iTween.RotateTo(gateWing.gameObject, iTween.Hash(new object[]
						{
							"rotation",
							new Vector3(0f, 0f, 0f),
							"time",
							2f,
							"easetype",
							iTween.EaseType.linear
						}));
						gateWing = gameObject.GetChildByName("tor2");
						iTween.RotateTo(gateWing.gameObject, iTween.Hash(new object[]
						{
							"rotation",
							new Vector3(0f, 180f, 0f),
							"time",
							2f,
							"easetype",
							iTween.EaseType.linear
						}));
						foreach (Vector2 position in Blocked)
						{
							GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].MovementBlocked += BlocksMovement;
							GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].MovementBlockedEnemies += BlocksMovementEnemies;
						}
					}
					else
					{
						// Opening turns both leaves to 90 degrees over 2 seconds, and the tiles
						// are freed at once.
						Transform gateWing = gameObject.GetChildByName("tor1");
						iTween.RotateTo(gateWing.gameObject, iTween.Hash(new object[]
						{
							"rotation",
							new Vector3(0f, 90f, 0f),
							"time",
							2f,
							"easetype",
							iTween.EaseType.linear
						}));
						gateWing = gameObject.GetChildByName("tor2");
						iTween.RotateTo(gateWing.gameObject, iTween.Hash(new object[]
						{
							"rotation",
							new Vector3(0f, 90f, 0f),
							"time",
							2f,
							"easetype",
							iTween.EaseType.linear
						}));
						foreach (Vector2 position in Blocked)
						{
							GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].MovementBlocked -= BlocksMovement;
							GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].MovementBlockedEnemies -= BlocksMovementEnemies;
						}
					}
				}
				else if (Identifier.Equals("door"))
				{
					// A plain "door" moves between the main map and the house. The fade starts
					// first, then the player is moved and CurrentMap is switched.
					GameManager.GuiReference.FadeIn.SetActive(true);
					// From the main map the player goes to house tile (4, 2) with their light off,
					// and the map file is saved.
					if (GameManager.FlowManager.CurrentSaveGame.CurrentMap == BattleManager.MapTypes.main)
					{
						GameManager.BattleManager.PlayerCharacter.SetPosition(4, 2);
						GameManager.FlowManager.CurrentSaveGame.CurrentMap = BattleManager.MapTypes.house;
						GameManager.BattleManager.PlayerCharacter.Light.SetActive(false);
						GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
						GameManager.FileManager.UpdateSavegameFileMap();
					}
					else
					{
						// Back on the main map the player goes to the stored spawn tile and
						// BattleManager.CheckLights runs.
						GameManager.BattleManager.PlayerCharacter.SetPosition(GameManager.BattleManager.SpawnX, GameManager.BattleManager.SpawnY);
						GameManager.FlowManager.CurrentSaveGame.CurrentMap = BattleManager.MapTypes.main;
						GameManager.BattleManager.CheckLights();
						GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
						// Leaving the house starts tutorial stage (2, 0) while ChildTutorial is
						// unset. Otherwise, after at least one day and before the love-interest
						// introduction, a second visitor scene runs.
						if (!GameManager.FlowManager.CurrentSaveGame.ChildTutorial)
						{
							GameManager.TutorialManager.Setup(2, 0);
						}
						else if (GameManager.FlowManager.CurrentSaveGame.DaysPassed > 0 && !GameManager.FlowManager.CurrentSaveGame.LoveInterestIntroduction)
						{
							GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0f);
							// The love interest's gender picks Postboten[1] or Postboten[0]. It is
							// placed at (18, 41), faces south, is made inactive and shown, and the
							// dialog ends with the saved name.
							if (GameManager.FlowManager.CurrentSaveGame.LoveInterestIsMale)
							{
								GameManager.BattleManager.Postboten[1].SetPosition(18, 41);
								GameManager.BattleManager.Postboten[1].FaceDirection = GameManager.DirectionExtended.South;
								GameManager.BattleManager.Postboten[1].SetFacing();
								GameManager.BattleManager.Postboten[1].SetJob(NPC.Jobs.inactive);
								GameManager.BattleManager.Postboten[1].gameObject.SetActive(true);
								GameManager.GuiReference.Dialog.Show(string.Concat(new string[]
								{
									GoogleDocRetriever.GetDialogue("LoveInterestIntroduction", GameManager.FlowManager.CurrentSaveGame.Male),
									" ",
									GameManager.FlowManager.CurrentSaveGame.LoveInterestMaleName,
									"."
								}), Color.black, "lover", false, GameManager.FlowManager.CurrentSaveGame.LoveInterestMaleName, true, 0, null);
							}
							else
							{
								GameManager.BattleManager.Postboten[0].SetPosition(18, 41);
								GameManager.BattleManager.Postboten[0].FaceDirection = GameManager.DirectionExtended.South;
								GameManager.BattleManager.Postboten[0].SetFacing();
								GameManager.BattleManager.Postboten[0].SetJob(NPC.Jobs.inactive);
								GameManager.BattleManager.Postboten[0].gameObject.SetActive(true);
								GameManager.GuiReference.Dialog.Show(string.Concat(new string[]
								{
									GoogleDocRetriever.GetDialogue("LoveInterestIntroduction", GameManager.FlowManager.CurrentSaveGame.Male),
									" ",
									GameManager.FlowManager.CurrentSaveGame.LoveInterestFemaleName,
									"."
								}), Color.black, "lover", false, GameManager.FlowManager.CurrentSaveGame.LoveInterestFemaleName, false, 0, null);
							}
						}
					}
					// Every plain-door transition ends by writing the savegame.
					GameManager.FileManager.UpdateSavegameFile();
				}
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Per-frame forwarding: fields update their Saat, and zeitNahrung and bienenBaum types
		/// update their ZeitNahrung. All other types do nothing.
		/// </summary>
		public void Update()
		{
			InteractableTypes interactableType = InteractableType;
			if (interactableType != InteractableTypes.field)
			{
				if (interactableType != InteractableTypes.zeitNahrung)
				{
					if (interactableType == InteractableTypes.bienenBaum && ZeitNahrung != null)
					{
						ZeitNahrung.Update();
					}
				}
				else if (ZeitNahrung != null)
				{
					ZeitNahrung.Update();
					return;
				}
			}
			else if (Saat != null)
			{
				Saat.Update();
			}
		}

		/// <summary>
		/// Takes the object out of the world. The blocking it added is subtracted from every
		/// footprint tile, unless it is an open gate, which has already given its blocking back.
		/// </summary>
		public void Delete()
		{
			// Visuals are destroyed first: the main model, the tree stump, the crop's and the
			// timed food's objects. Then sub-objects are deleted recursively.
			if (gameObject != null)
			{
				Object.Destroy(gameObject);
			}
			if (gameObjectAlternative != null)
			{
				Object.Destroy(gameObjectAlternative);
			}
			if (Saat != null)
			{
				Object.Destroy(Saat.gameObject);
			}
			if (ZeitNahrung != null && ZeitNahrung.gameObject != null)
			{
				Object.Destroy(ZeitNahrung.gameObject);
			}
			if (SubInteractables != null)
			{
				for (int i = 0; i < SubInteractables.Count; i++)
				{
					SubInteractables[i].Delete();
				}
				SubInteractables.Clear();
			}
			// Only an open "door" type skips this. A closed gate and every non-door object give
			// back the blocking added in the constructor.
			if (!Opened || InteractableType != InteractableTypes.door)
			{
				foreach (Vector2 vector in Blocked)
				{
					GameManager.BattleManager.Spielfeld[(int)vector.x, (int)vector.y].MovementBlocked -= BlocksMovement;
					GameManager.BattleManager.Spielfeld[(int)vector.x, (int)vector.y].MovementBlockedEnemies -= BlocksMovementEnemies;
				}
			}
			// A footprint tile is cleared only while it still points at this object.
			foreach (Vector2 position in Blocked)
			{
				if (GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].Interactable == this)
				{
					GameManager.BattleManager.Spielfeld[(int)position.x, (int)position.y].Interactable = null;
				}
			}
			// Removing from Water and ZeitNahrung does nothing for an object that was never added
			// to them.
			GameManager.BattleManager.Water.Remove(this);
			GameManager.BattleManager.ZeitNahrung.Remove(this);
			GameManager.BattleManager.Interactables.Remove(this);
			// The anchor tile gets the same ownership check, which also covers an object whose
			// Blocked list is empty.
			if (GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Interactable == this)
			{
				GameManager.BattleManager.Spielfeld[GridPositionX, GridPositionY].Interactable = null;
			}
		}

		/// <summary>
		/// Main visual model. It may be null for identifiers that spawn no prefab here.
		/// </summary>
		public GameObject gameObject;

		/// <summary>
		/// Chopped-tree stump placed when a tree is felled; Delete destroys it too.
		/// </summary>
		public GameObject gameObjectAlternative;

		public Sprite Sprite;

		public string Identifier;

		/// <summary>
		/// Amount added to each footprint tile's MovementBlocked. It is subtracted again when a
		/// gate opens or the object is deleted.
		/// </summary>
		public int BlocksMovement;

		/// <summary>
		/// The same as BlocksMovement, for the tiles' MovementBlockedEnemies counter.
		/// </summary>
		public int BlocksMovementEnemies;

		public InteractableTypes InteractableType;

		public int GridPositionX;

		public int GridPositionY;

		/// <summary>
		/// Footprint tiles, clipped to the map size.
		/// </summary>
		public List<Vector2> Blocked;

		public GameManager.Direction FaceDirection;

		/// <summary>
		/// Prefab variant index into the Goldchest, GoldchestOpen or ZaunTor arrays. The
		/// constructor replaces -99 with a random index.
		/// </summary>
		public int ModelID;

		/// <summary>
		/// Remaining uses: a trough starts at 0, open water at 999999.
		/// </summary>
		public int FillValue;

		/// <summary>
		/// Crop planted on a field; null while the field is empty.
		/// </summary>
		public Game.Saat Saat;

		/// <summary>
		/// Timed food source of berry bushes and the bee tree.
		/// </summary>
		public Game.ZeitNahrung ZeitNahrung;

		/// <summary>
		/// Counted chops. Three hits fell a tree and also end the lumber prompt.
		/// </summary>
		public int Hits;

		/// <summary>
		/// A chest that has paid out, or a gate that is open.
		/// </summary>
		public bool Opened;

		/// <summary>
		/// Set when the constructor spawned and placed its own model.
		/// </summary>
		public bool IsNewObject;

		/// <summary>
		/// Objects deleted together with this one. Delete clears the list afterwards.
		/// </summary>
		public List<Interactable> SubInteractables;

		/// <summary>
		/// Stored from the constructor's save argument.
		/// </summary>
		public bool SaveInSavegame;

		/// <summary>
		/// Serves as both the object type and the action value given to the battle UI slots. In
		/// this class nextAction and fishing appear only as action values.
		/// </summary>
		public enum InteractableTypes
		{
			bed,
			field,
			wasser,
			lumber,
			tree,
			laden,
			lager,
			door,
			nextAction,
			fishing,
			generator,
			gluecksrad,
			zeitNahrung,
			mailbox,
			forestEntrance,
			goldChest,
			zeichentisch,
			futtermaschine,
			bridgebuilder,
			bienenBaum,
			Leaderboards,
			ChickenCoopFillWater
		}
	}
}
