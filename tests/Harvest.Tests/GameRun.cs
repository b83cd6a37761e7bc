using System;
using System.IO;
using Harvest.Host;
using Selnotor.Harvest.Game;
using Selnotor.Harvest.Management;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Harvest.Tests
{
	/// <summary>
	/// Starts the game through the host, as the start command does, in a fresh data folder, and keeps what it printed.
	/// </summary>
	public class GameRun : IDisposable
	{
		public readonly string Data;
		public HarvestHost Host;
		readonly StringWriter output = new StringWriter();
		readonly TextWriter console = Console.Out;

		public GameRun(string data = null)
		{
			this.Data = data ?? Path.Combine(Path.GetTempPath(), "harvest-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.Data);
			Console.SetOut(this.output);
		}

		/// <summary>Starts (or restarts) the game on the same data folder and runs its first frames.</summary>
		public GameRun Start(params string[] flags)
		{
			string[] args = new string[flags.Length + 4];
			args[0] = "--data"; args[1] = this.Data; args[2] = "--seed"; args[3] = "7";
			flags.CopyTo(args, 4);
			this.Host = HarvestHost.Start(args);
			this.Host.Frames(2);
			return this;
		}

		public GameRun Do(params string[] commands)
		{
			foreach (string command in commands)
				this.Host.Execute(command);
			return this;
		}

		/// <summary>
		/// Plays a new game in slot 0 (a free slot) the way a player does: click 4, click 11 0, the name, click 9 2;
		/// Esc skips the wagon ride, clicks go through the intro's lines, and Esc wakes the player from the intro's
		/// sleep. Afterwards the player stands in the house at (3,3) (CurrentMap house), playing.
		/// </summary>
		public GameRun NewGame(string name = "Anna")
		{
			if (this.Host == null)
				this.Start();
			this.Do("click 4", "click 11 0", "set GuiReference.CharakterErstellung.PlayerName.text " + name, "click 9 2", "frames 30", "key Escape");
			for (int i = 0; i < 20 && GameManager.BattleManager.PlayerCharacter.CurrentStatus != PlayerCharacter.PlayerStatus.asleep; i++)
				this.Do("mouse 0", "frames 10");
			return this.Do("key Escape");
		}

		/// <summary>
		/// After NewGame: marks the cat lesson as played (ChildTutorial, which the first way out would start), walks
		/// from (3,3) onto the house door at (4,1) and uses it. The player then stands at the farm's spawn (18,43), the door front.
		/// </summary>
		public GameRun OnFarm()
		{
			GameManager.FlowManager.CurrentSaveGame.ChildTutorial = true;
			return this.Do("axis Horizontal 1 15", "axis Vertical -1 30", "key Space");
		}

		public string Output { get { return this.output.ToString(); } }

		public string File(string name) { return System.IO.File.ReadAllText(Path.Combine(this.Data, name)); }

		/// <summary>The fields of a slot's line in Savegame.sav (slot 0 by default).</summary>
		public string[] Slot(int slot = 0) { return this.File("Savegame.sav").Split('\n')[1 + slot].Trim().Split(','); }

		public void Dispose()
		{
			Console.SetOut(this.console);
			try { Directory.Delete(this.Data, true); } catch (IOException) { }
		}
	}
}
