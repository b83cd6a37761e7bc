using System;

namespace Harvest.Host
{
	/// <summary>
	/// The start command: builds the scene, then reads one command per line from standard input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			HarvestHost host = HarvestHost.Start(args);
			string line;
			while (!host.Ended && (line = Console.ReadLine()) != null)
				host.Execute(line);
			return 0;
		}
	}
}
