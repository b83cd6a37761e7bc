using System;
using System.IO;
using Harvest.Host;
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

		public string Output { get { return this.output.ToString(); } }

		public string File(string name) { return System.IO.File.ReadAllText(Path.Combine(this.Data, name)); }

		public void Dispose()
		{
			Console.SetOut(this.console);
			try { Directory.Delete(this.Data, true); } catch (IOException) { }
		}
	}
}
