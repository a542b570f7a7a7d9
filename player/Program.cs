/*
 * Parses an optional "--seed N" and takes the first other argument as the mini-game name. It lists
 * the mini-games when that name is missing (exit 0) or unknown (exit 1), and otherwise feeds each
 * input line to PlayerSession until end of input or "quit".
 */
using System;
using System.Linq;

static class Program {
	static int Main(string[] args) {
		int seed = 1;
		int seedAt = Array.IndexOf(args, "--seed");
		if (seedAt >= 0 && (seedAt + 1 >= args.Length || !int.TryParse(args[seedAt + 1], out seed))) {
			Console.WriteLine("usage: player <MiniGame> [--seed N]");
			return 1;
		}
		string miniGame = args.Where((a, i) => i != seedAt && i != seedAt + 1 || seedAt < 0).FirstOrDefault();
		if (miniGame == null || !PlayerSession.MiniGames.Contains(miniGame)) {
			if (miniGame != null)
				Console.WriteLine("no mini-game named " + miniGame);
			Console.WriteLine("mini-games:");
			foreach (string name in PlayerSession.MiniGames)
				Console.WriteLine("  " + name);
			return miniGame == null ? 0 : 1;
		}
		PlayerSession.Start(miniGame, seed);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			PlayerSession.Execute(line);
		return 0;
	}
}
