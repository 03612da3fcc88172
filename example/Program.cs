// Starts the game as Unity would, then passes the user's actions from standard input to it.
// Arguments: --offline (no network override), --cheat (cheat mode), --training (bot training).
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args);
		Console.WriteLine(Host.Show());
		Host.Run(Console.In, Console.Out);
	}
}
