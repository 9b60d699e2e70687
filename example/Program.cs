// Example host's entry: dotnet run --project example -- [SCRIPT] [--prefs FILE]
// Reads the input script from SCRIPT or standard input; PlayerPrefs are kept in FILE
// (prefs.txt in the working folder by default).
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string sScript = null, sPrefs = "prefs.txt";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length) sPrefs = args[++i];
			else sScript = args[i];
		}
		Runner runner = new Runner(sPrefs, Console.Out);
		using (TextReader script = sScript == null ? Console.In : new StreamReader(sScript))
			runner.Run(script);
		return 0;
	}
}
