using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: sets up the game as the engine would and plays the commands of a file, or of
/// standard input, one a line.
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		// Preferences last from one start to the next, as on a device; without the file, a start is a first run.
		Host.PrefsFile = "playerprefs.txt";
		Setup.Start(1);
		try {
			TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null)
				Commands.Run(line);
		} finally {
			Setup.Server.Stop();
		}
		return 0;
	}
}
