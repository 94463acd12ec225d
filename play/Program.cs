// The start: play [--seed N] [--prefs FILE] [--scores FILE] [SCRIPT] launches the game and runs
// its commands, one a line, from SCRIPT or standard input (see README.md).
using System;
using System.IO;

public static class Program {
	public static int Main(string[] args) {
		int seed = 0;
		string prefs = null;
		string scores = null;
		string script = null;
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
			case "--seed":
				seed = int.Parse(args[++i]);
				break;
			case "--prefs":
				prefs = args[++i];
				break;
			case "--scores":
				scores = args[++i];
				break;
			default:
				script = args[i];
				break;
			}
		}
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		PlaySession session = new PlaySession(seed, prefs, scores);
		string line;
		while ((line = input.ReadLine()) != null) {
			if (!session.Run(line, Console.Out)) {
				break;
			}
		}
		return 0;
	}
}
