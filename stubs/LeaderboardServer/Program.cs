// Command line of the leaderboard server stand-in (stands in for the game's leaderboard web service,
// which can't be had; see LeaderboardServer.cs for what it answers and how far it goes).
// Usage: LeaderboardServer [port] [accountsFile]   (defaults: 5080, accounts.txt next to the program).
// Serves http://127.0.0.1:port/ until the process is killed.
using System;
using System.IO;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
		string accountsFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "accounts.txt");

		LeaderboardServer server = LeaderboardServer.Start(port, File.ReadAllLines(accountsFile));
		Console.WriteLine("Leaderboard server stand-in listening on " + server.Endpoint);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}
