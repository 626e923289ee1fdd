// The start: plays the game for the seconds asked (default 60), printing the state once a game second,
// then leaves so that the game saves; the next run loads that save.
using System;
using System.Globalization;

public static class Program
{
	public static void Main(string[] args)
	{
		int seconds = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 60;
		GameHost.Start();
		for (int s = 1; s <= seconds; s++)
		{
			GameHost.Play(1);
			Console.WriteLine($"[Host] {s,4} s  {GameHost.State()}");
		}
		GameHost.Exit();
	}
}
