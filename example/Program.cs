using System;
using UnityEngine;

/// <summary>
/// Runs the game on the engine stand-in and reads the device's input from stdin, one command a line:
/// tap NAME | touch X Y [FINGER] | move X Y [FINGER] | release [FINGER] | key Escape | wait SECONDS | roll SECONDS |
/// knock PIN... (1..10) | hit NAME | hit A B | leave NAME | screen | sound | pause | audio taken|back | quit.
/// Lines starting with # are comments. What Debug writes is printed.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Property.ApiUrl = RankingServer.Start();   // the ranking server's stand-in, on this machine
		Host host = new Host();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				string output = host.Do(line);
				if (output != null) Console.Write(output);
			}
			catch (Exception e) { Console.WriteLine(e.Message); }   // a mistaken command: say why, read the next
			if (line.Trim() == "quit") return 0;
		}
		EngineHost.Quit();
		return 0;
	}
}
