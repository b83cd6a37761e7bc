/*
 * Runs the game without a player. Start resets the engine loop and Steam state, reads the
 * command-line options, points persistent data at a folder and builds scene 0. Execute then turns
 * one text command at a time into simulated input, frame steps, or reflective reads, writes and
 * calls on scene components. The input helpers press, advance time through Frames and release, so
 * a command takes effect only as frames run. Ended is set by quit or by the engine's quit request;
 * it stops Frames and Program's reading loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Selnotor.Harvest.General;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Harvest.Host
{
	/// <summary>
	/// Plays the part of Unity's player: builds the scene, runs frames and turns typed commands into input.
	/// </summary>
	public class HarvestHost
	{
		public bool Ended;
		public bool Steam;

		public static HarvestHost Start(params string[] args)
		{
			// Reset comes before the options are read, because --seed and --debug write into
			// EngineLoop after this point.
			EngineLoop.Clear();
			Steamworks.SteamAPI.Reset();
			EngineLoop.DebugBuild = false;
			HarvestHost host = new HarvestHost();
			string data = "data";
			// Unknown words are skipped. An option's value is taken with ++i, so a trailing
			// "--data" or "--seed" with no value throws here, before any scene exists.
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--data": data = args[++i]; break;
					case "--seed": EngineLoop.Seed(int.Parse(args[++i], CultureInfo.InvariantCulture)); break;
					case "--debug": EngineLoop.DebugBuild = true; break;
					case "--steam": host.Steam = true; break;
				}
			}
			Directory.CreateDirectory(data);
			Application.persistentDataPath = Path.GetFullPath(data);
			// Later scene loads also go through BuildScene, so the Steam flag reaches every
			// rebuilt scene 0, and Steam is initialised before the first build.
			EngineLoop.LoadSceneHandler = host.BuildScene;
			if (host.Steam)
				Steamworks.SteamAPI.Init();
			host.BuildScene(0);
			return host;
		}

		void BuildScene(int scene)
		{
			SceneBuilder.Build(scene);
			// Only scene 0 gets a GuiReference from SceneBuilder, so the lookup would find nothing
			// in any other scene.
			if (scene == 0)
				GameObject.FindObjectOfType<Selnotor.Harvest.GUI.GuiReference>().SteamVersion = this.Steam;
		}

		public void Frames(int n)
		{
			// Quit is checked after the callbacks, so the frame that asks to quit still runs
			// fully, and later frames in the same call are skipped.
			for (int i = 0; i < n && !this.Ended; i++)
			{
				EngineLoop.Frame();
				Steamworks.SteamAPI.RunCallbacks();
				if (EngineLoop.QuitRequested)
					this.Ended = true;
			}
		}

		public void Execute(string line)
		{
			// Runs of spaces count as one separator, and a line starting with "#" is a comment.
			string[] p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0 || p[0].StartsWith("#"))
				return;
			try
			{
				switch (p[0])
				{
					case "frames": this.Frames(Int(p, 1, 1)); break;
					case "key": this.Key(p); break;
					case "mouse": this.Hold(down => Input.SetMouseButton(Int(p, 1, 0), down), Int(p, 2, 1)); break;
					case "axis":
						// The line is split again so a quoted axis name with spaces stays one
						// word. For example, axis "Mouse X" 0.5 3 holds 0.5 for 3 frames, then 0
						// for one frame.
						p = Words(line).ToArray();
						this.Hold(down => Input.SetAxis(p[1], down ? Float(p[2]) : 0f), Int(p, 3, 1));
						break;
					case "pointer": Input.SetMousePosition(new Vector3(Float(p[1]), Float(p[2]), 0f)); break;
					case "drag": this.Drag(p); break;
					case "over": EngineLoop.PointerWorld = new Vector3(Float(p[1]), 0f, Float(p[2])); break;
					case "click": this.Click(Int(p, 1, 0), Int(p, 2, 0)); break;
					case "tile": this.Tile(p[1]); break;
					// The value is rejoined with single spaces, so it keeps its words but loses
					// any runs of spaces.
					case "set": this.Set(p[1], string.Join(" ", p.Skip(2))); break;
					case "call": this.Call(p[1], Words(line).Skip(2).ToArray()); break;
					case "look": this.Look(); break;
					case "quit": this.Ended = true; break;
					default: Console.WriteLine("unknown command: " + p[0]); break;
				}
			}
			catch (Exception e)
			{
				// Methods run through reflection have their exceptions wrapped, so the inner
				// exception is printed instead. Every failure is printed rather than thrown, so a
				// bad line does not end the session.
				Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
			}
		}

		/// <summary>The line's words; "..." is one word with its spaces, "" an empty one.</summary>
		static IEnumerable<string> Words(string line)
		{
			// The quoted group is tried first; "" matches it with an empty capture and yields an
			// empty word.
			foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
				yield return m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
		}

		static int Int(string[] p, int i, int fallback)
		{
			// A missing word gives the fallback; a word that is present but not a number throws,
			// and Execute prints the error.
			return p.Length > i ? int.Parse(p[i], CultureInfo.InvariantCulture) : fallback;
		}

		static float Float(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		void Key(string[] p)
		{
			// "joystick 1 button 0" is a key name with spaces.
			bool joystick = p[1] == "joystick";
			// For example, key joystick 1 button 0 3 gives the name "joystick 1 button 0", and its
			// frame count is read from p[5], which is 3.
			string name = joystick ? string.Join(" ", p.Skip(1).Take(4)) : p[1];
			KeyCode code;
			// Case is ignored. A name that is no KeyCode is passed on as a key name string
			// instead.
			bool isCode = Enum.TryParse(name, true, out code);
			this.Hold(down => { if (isCode) Input.SetKey(code, down); else Input.SetKey(name, down); }, Int(p, joystick ? 5 : 2, 1));
		}

		/// <summary>Holds an input for n frames, then releases it for one frame.</summary>
		void Hold(Action<bool> press, int n)
		{
			// A hold of n frames takes n + 1 frames in all, because of the release frame.
			press(true);
			this.Frames(n);
			press(false);
			this.Frames(1);
		}

		void Drag(string[] p)
		{
			float x1 = Float(p[1]), y1 = Float(p[2]), x2 = Float(p[3]), y2 = Float(p[4]);
			// A count of at least 1 keeps the division below from dividing by zero. The pointer
			// moves before the first frame runs: drag 0 0 100 0 4 shows x = 25, 50, 75 and 100,
			// then one release frame.
			int n = Math.Max(1, Int(p, 5, 1));
			Input.SetMousePosition(new Vector3(x1, y1, 0f));
			Input.SetMouseButton(0, true);
			for (int i = 1; i <= n; i++)
			{
				Input.SetMousePosition(new Vector3(x1 + (x2 - x1) * i / n, y1 + (y2 - y1) * i / n, 0f));
				this.Frames(1);
			}
			Input.SetMouseButton(0, false);
			this.Frames(1);
		}

		public void Click(int id, int additionalID)
		{
			// Only buttons active in the hierarchy match, and the first one found in AllObjects
			// order wins.
			OpenWindow button = Components<OpenWindow>().FirstOrDefault(b => b.id == id && b.AdditionalID == additionalID && b.gameObject.activeInHierarchy);
			if (button == null)
			{
				Console.WriteLine("button " + id + " " + additionalID + " is not on screen");
				return;
			}
			this.Press(button.gameObject);
		}

		/// <summary>Clicks the editor list entry (SelectListTile) with that identifier if it is on screen.</summary>
		public void Tile(string identifier)
		{
			Selnotor.Heaven.General.SelectListTile tile = Components<Selnotor.Heaven.General.SelectListTile>().FirstOrDefault(t => t.Identifier == identifier && t.gameObject.activeInHierarchy);
			if (tile == null)
			{
				Console.WriteLine("tile " + identifier + " is not on screen");
				return;
			}
			this.Press(tile.gameObject);
		}

		/// <summary>
		/// A click as the player makes it: the pointer enters the control, button 0 goes down for a frame and comes
		/// up on it, the click event comes first in that frame (the game's scripts see the release too), then the
		/// pointer leaves.
		/// </summary>
		void Press(GameObject control)
		{
			EventSystem.Enter(control);
			Input.SetMouseButton(0, true);
			this.Frames(1);
			Input.SetMouseButton(0, false);
			EventSystem.Click(control);
			this.Frames(1);
			EventSystem.Exit(control);
		}

		static IEnumerable<T> Components<T>() where T : Component
		{
			return EngineLoop.AllObjects().SelectMany(o => o.GetComponents<T>());
		}

		/// <summary>
		/// Resolves "Type.member.member": the first part is a scene component's type name (its static
		/// fields are reached too), each further part a field or property.
		/// </summary>
		object Resolve(string[] parts, int count)
		{
			// Types are matched by short name, with an active component preferred over an inactive
			// one. The last part of the path is left for the caller, because Set and Call pass
			// count = length - 1.
			object target = Components<Component>().FirstOrDefault(c => c.GetType().Name == parts[0] && c.gameObject.activeInHierarchy)
				?? Components<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
			if (target == null)
				throw new ArgumentException("no scene component " + parts[0]);
			for (int i = 1; i < count; i++)
				target = Member(target, parts[i], null, false);
			return target;
		}

		static object Member(object target, string name, object value, bool set)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
			Type type = target.GetType();
			FieldInfo field = type.GetField(name, flags);
			// A field wins over a property of the same name. Static members are found too, and
			// reading one ignores the target.
			PropertyInfo property = field == null ? type.GetProperty(name, flags) : null;
			if (field == null && property == null)
				throw new ArgumentException(type.Name + " has no member " + name);
			Type memberType = field != null ? field.FieldType : property.PropertyType;
			if (!set)
				return field != null ? field.GetValue(target) : property.GetValue(target);
			// Enums are parsed ignoring case. Other types go through ChangeType with the invariant
			// culture, which throws for types that are not IConvertible.
			object converted = Convert(value as string, memberType);
			if (field != null) field.SetValue(target, converted); else property.SetValue(target, converted);
			return converted;
		}

		static object Convert(string text, Type type)
		{
			if (type == typeof(string)) return text;
			if (type.IsEnum) return Enum.Parse(type, text, true);
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		public void Set(string path, string value)
		{
			string[] parts = path.Split('.');
			Member(this.Resolve(parts, parts.Length - 1), parts[parts.Length - 1], value, true);
		}

		public void Call(string path, string[] args)
		{
			string[] parts = path.Split('.');
			object target = this.Resolve(parts, parts.Length - 1);
			string name = parts[parts.Length - 1];
			// Only the name and the count are checked: the overload with the fewest parameters
			// that still takes every argument wins, and parameter types are not compared.
			MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.Where(m => m.Name == name && m.GetParameters().Length >= args.Length)
				.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			if (method == null)
				throw new ArgumentException(target.GetType().Name + " has no method " + name);
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
				values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType)
					: parameters[i].HasDefaultValue ? parameters[i].DefaultValue
					: parameters[i].ParameterType.IsValueType ? Activator.CreateInstance(parameters[i].ParameterType) : null;
			object result = method.Invoke(method.IsStatic ? null : target, values);
			if (method.ReturnType != typeof(void))
				Console.WriteLine("= " + result);
			// One frame runs after the call, so its effects show before the next command.
			this.Frames(1);
		}

		public void Look()
		{
			foreach (string line in this.Screen())
				Console.WriteLine(line);
		}

		/// <summary>What the screen shows, one line each: windows, texts, buttons and the on-screen log.</summary>
		public List<string> Screen()
		{
			// Lines come in a fixed order: windows, plain screens, non-empty texts with newlines
			// shown as " / ", buttons, the tile identifiers on one line, then the GUI labels.
			List<string> lines = new List<string>();
			foreach (Component window in SceneBuilder.Windows())
				if (SceneBuilder.Panel(window).activeInHierarchy)
					lines.Add("window " + window.GetType().Name);
			foreach (GameObject screen in SceneBuilder.Screens())
				if (screen.activeInHierarchy)
					lines.Add("window " + screen.name);
			foreach (UnityEngine.UI.Text text in Components<UnityEngine.UI.Text>())
				if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
					lines.Add("text " + text.gameObject.name + ": " + text.text.Replace("\n", " / "));
			foreach (OpenWindow button in Components<OpenWindow>())
				if (button.gameObject.activeInHierarchy)
					lines.Add("button " + button.id + " " + button.AdditionalID + (button.GetComponent<UnityEngine.UI.Button>() != null && !button.GetComponent<UnityEngine.UI.Button>().interactable ? " (disabled)" : ""));
			List<string> tiles = Components<Selnotor.Heaven.General.SelectListTile>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.Identifier).ToList();
			if (tiles.Count > 0)
				lines.Add("tiles " + string.Join(" ", tiles));
			foreach (string label in EngineLoop.GuiLabels)
				lines.Add("label " + label);
			return lines;
		}
	}
}
