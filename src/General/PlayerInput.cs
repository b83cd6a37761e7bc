/*
 * Turns Unity input into game and GUI actions. There is one Check method for each game state:
 * menu, paused battle, battle, generator, Gluecksrad, lumberjack, dialog, fishing, sleep and level
 * editor. Each reads Input and calls into objects reached through GameManager. They rely on
 * GetKeyDown and Time.deltaTime, so they are meant to run once per frame. State carried between
 * frames is mouseHold, which tells a click from a held button in CheckInputBattle, and
 * scrollingBlockedUntil, which throttles editor camera panning. Three of the states also share
 * CheckScrollWheel for zooming.
 */
using UnityEngine;
using Selnotor.Harvest.Management;

namespace Selnotor.Harvest.General
{
	public class PlayerInput
	{
		private float scrollingDelay;
		/// <summary>
		/// Time.time before which checkScrollingEditor skips its work. It is set to the current
		/// time plus scrollingDelay scaled by Time.timeScale.
		/// </summary>
		private float scrollingBlockedUntil;
		/// <summary>
		/// Seconds the left mouse button has been held in mouse control mode. Below 0.14 at release
		/// the press counts as a click; above it the player steers toward the cursor.
		/// </summary>
		public float mouseHold;
		private float moveBy = 100f;       //how much the camera zoom should move upwards

		/// <summary>
		/// Reacts only to keys pressed this frame. Escape closes the first open panel in a fixed
		/// order, so at most one panel closes per press.
		/// </summary>
		public void CheckInputMenu() {
			if(!Input.anyKeyDown)
				return;
				
			if(Input.GetKeyDown(KeyCode.Escape)) {
				// Escape on the main menu hides it and opens the yes/no dialog with mode 0,
				// instead of closing anything.
				if(GameManager.GuiReference.MainMenu.activeInHierarchy) {
					GameManager.GuiReference.MainMenu.SetActive(false);
					GameManager.GuiReference.SureYesNo.Show(0);
				}
				else if(GameManager.GuiReference.SureYesNo.Main.activeInHierarchy) {
					GameManager.GuiReference.SureYesNo.Hide(true);
				}
				else if(GameManager.GuiReference.Credits.Main.activeInHierarchy) {
					GameManager.GuiReference.Credits.Hide();
				}
				else if(GameManager.GuiReference.Options.Main.activeInHierarchy) {
					GameManager.GuiReference.Options.Hide(false);
				}
				else if(GameManager.GuiReference.CharakterErstellung.Main.activeInHierarchy) {
					GameManager.GuiReference.CharakterErstellung.Hide(true);
				}
				else if(GameManager.GuiReference.ProfileSelection.Main.activeInHierarchy) {
					GameManager.GuiReference.ProfileSelection.Hide();
					// Leaving profile selection brings the main menu back, since nothing else is
					// open at that point.
					GameManager.GuiReference.MainMenu.SetActive(true);
				}

				return;
			}
		}

		public void CheckInputBattlePaused() {
			// The tutorial cut scene advances even while paused, and before the key check, so it
			// runs on frames with no input.
			if(GameManager.FlowManager.Tutorial)
				GameManager.BattleManager.UpdateCutScene();
			
			// The zoom is read before the anyKey return, so wheel movement works with no key held.
			CheckScrollWheel();

			if(!Input.anyKey)
				return;

			if(Input.GetKeyDown(KeyCode.Escape)) {

				if(GameManager.GuiReference.Options.Main.activeInHierarchy) {
					GameManager.GuiReference.Options.Hide (false);
				}
				else if(GameManager.GuiReference.Mailbox.Main.activeInHierarchy) {
					GameManager.GuiReference.Mailbox.Hide();
				}
				else if(GameManager.GuiReference.Storage.Main.activeInHierarchy) {
					GameManager.GuiReference.Storage.Hide();
				}
				else if(GameManager.GuiReference.SureYesNo.Main.activeInHierarchy) {
					GameManager.GuiReference.SureYesNo.Hide (true);
				}
			}
			else if(Input.GetMouseButtonDown(0)) {
				if(GameManager.GuiReference.Mailbox.Main.activeInHierarchy) {
					GameManager.GuiReference.Mailbox.Hide();
				}
			}
		}

		public void CheckScrollWheel() {
			//zooms out
			if(Input.GetAxis ("Mouse ScrollWheel") < 0) {
				// Zooming out is only allowed while the camera's local height is under 7.
				if(GameManager.GuiReference.MainCamera.transform.localPosition.y < 7) {
					GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, 0, -68 * Time.deltaTime));  //camera speed

					GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
				}
			}
			else if(Input.GetAxis ("Mouse ScrollWheel") > 0) {
				GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, 0, 68 * Time.deltaTime));  //camera speed

				// Zooming in first moves the camera. If that takes its height below 2, the same
				// step is undone, so the height cannot stay under 2.
				if(GameManager.GuiReference.MainCamera.transform.localPosition.y < 2) {
					GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, 0, -68 * Time.deltaTime));  //camera speed re-set zoom in
				}
				else {
					GameManager.BattleManager.PlayerCharacter.CenterCameraOnObject();
				}
			}
		}

		public void CheckInputBattle() {
			// Analog axis values come first. The keyboard checks further down overwrite them with
			// full speed when a direction key is held.
			float moveX = Input.GetAxis("Horizontal") * GameManager.BattleManager.PlayerCharacter.CurrentMovementSpeed;
			float moveZ = Input.GetAxis("Vertical") * GameManager.BattleManager.PlayerCharacter.CurrentMovementSpeed;

			CheckScrollWheel();

			// A release of the left button, Space, or joystick button 0 is handled as an action
			// press. When it is treated as a click it returns, so movement and inventory are
			// skipped that frame.
			if (Input.GetMouseButtonUp(0) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown("joystick 1 button 0")) {
				// Only a short press counts as a click. A release after a hold over 0.14 s just
				// resets the timer and falls through to movement.
				if(mouseHold < 0.14f) {
					// Action runs only while its icon is visible in the battle UI. The same holds
					// for Action2 below.
					if(GameManager.GuiReference.BattleUI.Action1Image.gameObject.activeInHierarchy) {
						GameManager.BattleManager.PlayerCharacter.Action();
					}

					if(GameManager.BattleManager.PlayerCharacter != null)
						GameManager.BattleManager.PlayerCharacter.CheckInteractables();

					mouseHold = 0;
					return;
				}
				mouseHold = 0;
			}
			else if(Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl) || Input.GetKeyDown("joystick 1 button 1")) {
				if(GameManager.GuiReference.BattleUI.Action2Image.gameObject.activeInHierarchy) {
					GameManager.BattleManager.PlayerCharacter.Action2();
				}

				if(GameManager.BattleManager.PlayerCharacter != null)
					GameManager.BattleManager.PlayerCharacter.CheckInteractables();

				return;
			}

			// With no key and no axis input the walk animation is set to zero and nothing else
			// runs, inventory included.
			if(!Input.anyKey && moveX == 0 && moveZ == 0) {
				GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0);
				return;
			}
			else if(Input.GetKeyDown(KeyCode.Escape)) {
				GameManager.GuiReference.Options.Show (true);
				return;
			}
			else {
				bool mouseInput = false;

				if(GameManager.FlowManager.CurrentControlType == FlowManager.ControlTypes.mouse) {
					if(Input.GetMouseButton(0)) {
						// Time accumulates while the button is held. Once past 0.14 s the
						// character faces the cursor and moves, and keyboard steering is skipped.
						mouseHold += Time.deltaTime;

						if(mouseHold > 0.14f) {
							mouseInput = true;

							// The cursor is projected to a world point 9 units in front of the
							// camera. The model then looks at it, but at its own height, so it
							// only turns around the vertical axis.
							Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 9.0f)); //9 hard-coded but something like Camera.main.transform.position.y gives a better result
							GameManager.BattleManager.PlayerCharacter.Model.transform.LookAt(new Vector3(mousePosition.x, GameManager.BattleManager.PlayerCharacter.Model.transform.position.y, mousePosition.z));             
							Quaternion rotation = Quaternion.Euler(new Vector3(0, GameManager.BattleManager.PlayerCharacter.Model.transform.rotation.y, 0));
							GameManager.BattleManager.PlayerCharacter.MoveMouseControl();
						}
					}
					else {
						GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0);
					}
				}

				if(!mouseInput) {
					// Right wins over left and down over up when both keys of a pair are held.
					if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {  //right
						moveX = GameManager.BattleManager.PlayerCharacter.CurrentMovementSpeed;
					}
					else if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)){ //left
						moveX = -GameManager.BattleManager.PlayerCharacter.CurrentMovementSpeed;
					}
					
					if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {  //down
						moveZ = -GameManager.BattleManager.PlayerCharacter.CurrentMovementSpeed;
					}
					else if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)){ //up
						moveZ = GameManager.BattleManager.PlayerCharacter.CurrentMovementSpeed;
					}
		
					if(moveX != 0 || moveZ != 0) {
						GameManager.BattleManager.PlayerCharacter.Move(moveX, moveZ);
					}
					else {
						GameManager.BattleManager.PlayerCharacter.Animator.SetFloat("Forward", 0);
					}
				}
			}

			//Inventory
			if(Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1)) {
				// Keys 1 to 3, on the number row or keypad, use inventory slots 0 to 2. An empty
				// slot does nothing, and only one slot can be used per frame.
				if(GameManager.FlowManager.CurrentSaveGame.Inventory[0] != null) {
					GameManager.FlowManager.CurrentSaveGame.Inventory[0].Use();
				}
			}
			else if(Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2)) {
				if(GameManager.FlowManager.CurrentSaveGame.Inventory[1] != null) {
					GameManager.FlowManager.CurrentSaveGame.Inventory[1].Use();
				}
			}
			else if(Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3)) {
				if(GameManager.FlowManager.CurrentSaveGame.Inventory[2] != null) {
					GameManager.FlowManager.CurrentSaveGame.Inventory[2].Use();
				}
			}
		}

		public void CheckInputGenerator() {
			if(!Input.anyKey)
				return;

			if(Input.GetKeyDown(KeyCode.Escape)) {
				GameManager.BattleManager.Generator.Cancel();
			}
			else if(Input.GetMouseButtonDown(0)) {
				// The pressed mouse button's index, 0, 1 or 2, is passed straight to the
				// generator.
				GameManager.BattleManager.Generator.Clicked (0);
			}
			else if(Input.GetMouseButtonDown(1)) {
				GameManager.BattleManager.Generator.Clicked(1);
			}
			else if(Input.GetMouseButtonDown(2)) {
				GameManager.BattleManager.Generator.Clicked (2);
			}
		}
		
		public void CheckInputGluecksrad() {
			if(!Input.anyKey)
				return;

			if(Input.GetMouseButtonDown(0)) {
				GameManager.BattleManager.Gluecksrad.Clicked();
			}
		}
		
		public void CheckInputLumberjack() {
			if(!Input.anyKey)
				return;
			
			if(Input.GetKeyDown(KeyCode.Escape)) {
				GameManager.BattleManager.Lumberjack.Delete ();
			}
		}

		public void CheckInputTalking() {
			CheckScrollWheel();

			if(!Input.anyKey)
				return;

			if(Input.GetMouseButtonDown(0)) {
				GameManager.GuiReference.Dialog.Next();
			}
			else if(Input.GetMouseButtonDown(1)) {
				// A right click gives a gift when Postbotin is set. Otherwise, if Animal is set
				// and Animal2 exists, it opens the input prompt with localized text key 940 and
				// that animal.
				if(GameManager.GuiReference.Dialog.Postbotin) {
					GameManager.GuiReference.Dialog.Gift();
				}
				else if(GameManager.GuiReference.Dialog.Animal && GameManager.GuiReference.Dialog.Animal2 != null) {
					GameManager.GuiReference.Eingabe.ShowAnimal(GoogleDocRetriever.GetLocalizedText("940"), GameManager.GuiReference.Dialog.Animal2);
				}
			}
			else if(Input.GetKeyDown(KeyCode.Escape)) {
				GameManager.GuiReference.Dialog.Hide();
			}
		}

		public void CheckInputFishingAuswurf() {
			if(!Input.anyKey)
				return;
			
			if(Input.GetMouseButtonDown(0)) {
				GameManager.BattleManager.Fishing.Clicked ();
			}
			else if(Input.GetKeyDown(KeyCode.Escape)) {
				GameManager.BattleManager.Fishing.EndFishing();
			}
		}

		public void CheckInputFishing() {
			if(!Input.anyKey)
				return;
			
			// These are two separate ifs, so a click and Escape in the same frame both take
			// effect. CheckInputFishingAuswurf handles only one of them.
			if(Input.GetMouseButtonDown(0)) {
				GameManager.BattleManager.Fishing.Clicked();
			}
			if(Input.GetKeyDown(KeyCode.Escape)) {
				GameManager.BattleManager.Fishing.EndFishing();
			}
		}

		public void CheckInputSleep() {
			if(!Input.anyKey)
				return;
			
			if(Input.GetKeyDown(KeyCode.Escape)) {
				GameManager.BattleManager.PlayerCharacter.WakeUp();
				GameManager.GuiReference.BumbleCat.Hide();
			}
		}

		public void CheckInputEditor() {
			// Outside PlayerEditor mode the wheel zooms freely at 50 units per second. In
			// PlayerEditor mode zooming out stops at local height 15, and zooming in is undone
			// below height 2, as in CheckScrollWheel.
			if(!GameManager.LevelEditor.PlayerEditor) {
				if(Input.GetAxis ("Mouse ScrollWheel") < 0) {
					GameManager.GuiReference.MainCamera.transform.Translate(new Vector3(0, 0, -50 * Time.deltaTime));
				}
				else if(Input.GetAxis ("Mouse ScrollWheel") > 0) {
					GameManager.GuiReference.MainCamera.transform.Translate(new Vector3(0, 0, 50 * Time.deltaTime));
				}
			}
			else {
				//zooms out
				if(Input.GetAxis ("Mouse ScrollWheel") < 0)
				{
					if(GameManager.GuiReference.MainCamera.transform.localPosition.y < 15)
					{
						GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, 0, -50 * Time.deltaTime));  //camera speed
					}
				}
				else if(Input.GetAxis ("Mouse ScrollWheel") > 0)
				{
					GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, 0, 50 * Time.deltaTime));  //camera speed

					if(GameManager.GuiReference.MainCamera.transform.localPosition.y < 2)
					{
						GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, 0, -50 * Time.deltaTime));  //camera speed re-set zoom in
					}
				}
			}

			// The zoom above runs before this return, because wheel movement alone does not count
			// as a held key.
			if(!Input.anyKey) {
				return;
			}
								
			checkScrollingEditor();

			if(Input.GetKeyDown(KeyCode.Space)) {
				// Space jumps the view straight to field 18, 42.
				GameManager.BattleManager.CenterToFieldDirectly(18, 42);
			}

			if(Input.GetKeyDown(KeyCode.Escape)) {
				GameManager.GuiReference.SureYesNo.Show(7);
			}

			//rotate hand-object
			if(Input.GetMouseButtonDown(1)) {
				// Each right click turns the held object a further 90 degrees. At 270 + 90 = 360
				// the stored value wraps to 0, and the GameObject is rotated by the same 90
				// degrees.
				GameManager.LevelEditor.HandObjectRotation += 90;
				
				if(GameManager.LevelEditor.HandObjectRotation >= 360) {
					GameManager.LevelEditor.HandObjectRotation = 0;
				}

				GameManager.LevelEditor.HandObjectGO.transform.Rotate(new Vector3(0, 90, 0));
			}
		}

		/// <summary>
		/// Pans the editor camera by dragging with the middle mouse button (50 units per second) or
		/// with the arrow or WASD keys (moveBy, 100 units per second). The camera stays inside
		/// local x 15 to 62 and local z 30.2 to 92.
		/// </summary>
		void checkScrollingEditor() {//move camera
			//hard-coded camera position
			//NOTE: made hard-coded, because searching assets, checking components etc. is rather expensive
			//		also testing shows that the behavior fits with the level-size and camera placement
			if(scrollingBlockedUntil > Time.time)//dont scroll at every frame	
				return;
			scrollingBlockedUntil = Time.time + scrollingDelay * Time.timeScale;

			if(Input.GetMouseButton(2)) {
				if(Input.GetAxis("Mouse X") > 0f) {
					if(GameManager.GuiReference.MainCamera.transform.localPosition.x < 62) {
						GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(50 * Time.deltaTime, 0, 0));
					}
				}
				else if(Input.GetAxis("Mouse X") < 0f) {
					if(GameManager.GuiReference.MainCamera.transform.localPosition.x > 15) {
						GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(-50 * Time.deltaTime, 0, 0));
					}
				}
				
				if(Input.GetAxis("Mouse Y") < 0f) {
					if(GameManager.GuiReference.MainCamera.transform.localPosition.z > 30.2f) {
						// The move is along the camera's local y axis, while the limit is checked
						// against its local z position.
						GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, -50 * Time.deltaTime, 0));
					}
				}
				else if(Input.GetAxis("Mouse Y") > 0f) {
					if(GameManager.GuiReference.MainCamera.transform.localPosition.z < 92) {
						GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, 50 * Time.deltaTime, 0));
					}
				}
			}
			// Key panning is checked apart from the middle-button drag, so both can add movement
			// in the same frame.
			if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {
				if(GameManager.GuiReference.MainCamera.transform.localPosition.x < 62) {
					GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(moveBy * Time.deltaTime, 0, 0));  //camera speed
				}
			}
			else if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)){
				if(GameManager.GuiReference.MainCamera.transform.localPosition.x > 15) {
					GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(-moveBy * Time.deltaTime, 0, 0));  //camera speed
				}
			}
			
			if(Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)){  //down
				if(GameManager.GuiReference.MainCamera.transform.localPosition.z > 30.2f) {
					GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, -moveBy * Time.deltaTime, 0));  //camera speed
				}
			}
			else if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) {  //up
				if(GameManager.GuiReference.MainCamera.transform.localPosition.z < 92) {
					GameManager.GuiReference.MainCamera.transform.Translate (new Vector3(0, moveBy * Time.deltaTime, 0));  //camera speed
				}
			}
		}
	}
}
