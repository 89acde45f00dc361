// The Player's start: dotnet run --project player -- [scene] [--data DIR] [--seed N], then one command a line.
using System;

namespace GamePlayer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = null, data = null;
			int seed = 1;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
				else if (!args[i].StartsWith("--")) scene = args[i];
				else { Console.Error.WriteLine("usage: Player [scene] [--data DIR] [--seed N]"); return 2; }
			}
			using (Session session = Session.Start(scene, data, seed))
			{
				string line;
				while (!session.Ended && (line = Console.ReadLine()) != null)
				{
					if (!session.Command(line))
						Console.Error.WriteLine("commands: tap X Y | down X Y | move X Y | up | wait N | screen | background | foreground | quit");
				}
			}
			return 0;
		}
	}
}
