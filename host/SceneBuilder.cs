using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.General;
using Selnotor.Harvest.GUI;
using Selnotor.Harvest.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Harvest.Host
{
	/// <summary>
	/// Builds the scenes in code, as Unity's scene files would: scene 0 is the game, scene 1 a bare scene
	/// that only switches back. Fields the scene would fill are filled with placeholders by the stand-in.
	/// </summary>
	public static class SceneBuilder
	{
		static GuiReference gui;

		public static void Build(int scene)
		{
			GameObject camera = new GameObject("SceneSwitcher");
			camera.AddComponent<SceneSwitcher>();
			EngineLoop.AddSceneComponent<global::Logger>(new GameObject("Logger"));
			if (scene != 0)
			{
				gui = null;
				return;
			}

			EngineLoop.AddSceneComponent<GameManager>(new GameObject("GameManager"));
			gui = EngineLoop.AddSceneComponent<GuiReference>(new GameObject("GuiReference"));
			EngineLoop.AddSceneComponent<PrefabManager>(new GameObject("PrefabManager"));
			GameObject music = new GameObject("Music");
			MusicMono musicMono = EngineLoop.AddSceneComponent<MusicMono>(music);
			// iTween fades the music source and sends its oncomplete to the same object, so both sit together.
			musicMono.MusicSource = music.AddComponent<AudioSource>();
			EngineLoop.AddSceneComponent<GoogleDocRetriever>(new GameObject("GoogleDocRetriever"));
			EngineLoop.AddSceneComponent<StartGameSetup>(new GameObject("StartGameSetup"));
			EngineLoop.AddSceneComponent<Cheats>(new GameObject("Cheats"));
			EngineLoop.AddSceneComponent<SteamMatchmakingTest>(new GameObject("SteamMatchmakingTest"));

			// Every window starts closed; the main menu and its background are what the player sees first.
			// A window's controls sit on its Main panel, so they show only while it is open.
			foreach (Component window in Windows())
			{
				GameObject main = Panel(window);
				foreach (FieldInfo field in window.GetType().GetFields())
				{
					object value = field.GetValue(window);
					Transform part = value is GameObject ? ((GameObject)value).transform : value is Component ? ((Component)value).transform : null;
					if (part != null && part != main.transform && part.parent == window.transform)
						part.SetParent(main.transform, false);
				}
				main.SetActive(false);
			}
			foreach (GameObject overlay in new[] { gui.FadeIn, gui.FadeInOut, gui.CinemaMode, gui.CheatMode, gui.WoodcuttingCamera.gameObject })
				overlay.SetActive(false);
			// The fades are only ever switched on; like their animation, this switches them off again.
			gui.FadeIn.AddComponent<AutoHideMono>();
			gui.FadeInOut.AddComponent<AutoHideMono>();

			Label(gui.MainMenu, "10");
			Buttons(gui.MainMenu, 0, 0, 3, 4);
			Buttons(gui.MainMenu, 4, 0);
			Buttons(gui.MainMenu, 1, 0, 1, 2, 3, 4, 5, 6, 7);
			Buttons(gui.SureYesNo.Main, 14, 0, 1);
			Buttons(gui.Options.Main, 5, 0, 1, 2, 3, 4, 5);
			Buttons(gui.Options.Main, 27, 0);
			Buttons(gui.Options.Main, 28, 0);
			EngineLoop.AddSceneComponent<OptionsMono>(gui.Options.Main).MainWindow = true;
			Buttons(gui.Credits.Main, 6, 0);
			Buttons(gui.ProfileSelection.Main, 10, 0);
			Buttons(gui.ProfileSelection.Main, 11, 0, 1, 2);
			foreach (OpenWindow load in Buttons(gui.ProfileSelection.Main, 12, 0, 1, 2))
				load.gameObject.AddComponent<Button>();
			Buttons(gui.CharakterErstellung.Main, 9, 0, 1, 2, 3, 4, 5, 6, 7, 8);
			Buttons(gui.MessageWindow.Main, 7, 0);
			Buttons(gui.Gluecksrad.Main, 8, 0);
			Buttons(gui.Eingabe.Main, 15, 0);
			int[] items = Enumerable.Range(0, 12).ToArray();
			Buttons(gui.Storage.Main, 16, items);
			Buttons(gui.Storage.Main, 17, items);
			Buttons(gui.Storage.Main, 25, items);
			Buttons(gui.Storage.Main, 26, items);
			Buttons(gui.Storage.Main, 19, items);
			Buttons(gui.Storage.Main, 18, 0);
			Buttons(gui.WoodCutting.Main, 13, 0);
			// The woodcutting set on its panel, away from the farm: the spawners throw their pieces up in the
			// plane z = 0, where the blade follows the pointer through the woodcutting camera.
			GameObject woodcutting = Part(gui.WoodCutting.Main, "WoodcuttingSet");
			woodcutting.transform.position = new Vector3(0, -50, 0);
			gui.WoodcuttingCamera.transform.position = new Vector3(0, -50, -10);
			EngineLoop.AddSceneComponent<WoodSpawner>(Part(woodcutting, "WoodSpawner"));
			EngineLoop.AddSceneComponent<AppleSpawner>(Part(woodcutting, "AppleSpawner"));
			EngineLoop.AddSceneComponent<Blade>(Part(woodcutting, "Blade")).cam = gui.WoodcuttingCamera;
			Buttons(gui.PlayerEditorUI.Main, 20, 0);
			Buttons(gui.PlayerEditorUI.Main, 21, 0);
			Buttons(gui.PlayerEditorUI.Main, 22, 0);
			Buttons(gui.PlayerEditorUI.Main, 23, 0);
			Buttons(gui.PlayerEditorUI.Main, 24, 0);
			Buttons(gui.EditorUI.Main, 2, 0, 1);
			// The editors' lists: one SelectListTile entry per object the farm editor has a price for;
			// the enemies are the level editor's alone.
			Tiles(gui.PlayerEditorUI.Selection);
			Tiles(gui.EditorUI.Main, "wolf", "bear");
		}

		static void Tiles(GameObject parent, params string[] more)
		{
			foreach (string id in new FlowManager().EditorPrices.Keys.Concat(more))
				Part(parent, "Tile_" + id).AddComponent<Selnotor.Heaven.General.SelectListTile>().Identifier = id;
		}

		static GameObject Part(GameObject parent, string name)
		{
			GameObject part = new GameObject(name);
			part.transform.SetParent(parent.transform, false);
			return part;
		}

		/// <summary>A label whose text follows the language.</summary>
		static void Label(GameObject parent, string id)
		{
			GameObject label = Part(parent, "Label" + id);
			label.AddComponent<Text>();
			label.AddComponent<LocalLoka>().ID = id;
		}

		static List<OpenWindow> Buttons(GameObject parent, int id, params int[] additionalIDs)
		{
			List<OpenWindow> buttons = new List<OpenWindow>();
			foreach (int additionalID in additionalIDs)
			{
				OpenWindow button = Part(parent, "Button" + id + "_" + additionalID).AddComponent<OpenWindow>();
				button.id = id;
				button.AdditionalID = additionalID;
				buttons.Add(button);
			}
			return buttons;
		}

		/// <summary>A window's Main panel.</summary>
		public static GameObject Panel(Component window)
		{
			return window.GetType().GetField("Main").GetValue(window) as GameObject;
		}

		/// <summary>The window components GuiReference holds (each with a Main panel).</summary>
		public static IEnumerable<Component> Windows()
		{
			if (gui == null)
				yield break;
			foreach (FieldInfo field in typeof(GuiReference).GetFields())
			{
				Component window = field.GetValue(gui) as Component;
				if (window != null && window.GetType().GetField("Main") != null)
					yield return window;
			}
		}

		/// <summary>Screens that are plain objects rather than windows.</summary>
		public static IEnumerable<GameObject> Screens()
		{
			if (gui == null)
				return new GameObject[0];
			return new[] { gui.MainMenu, gui.CheatMode };
		}
	}
}
