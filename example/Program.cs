// The example host: plays the sample book from a terminal. Saves and prefs live in a folder of
// their own: --data <folder>, else BOOKBOUND_DATA, else ~/.bookbound.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("BOOKBOUND_DATA");
		if (args.Length == 2 && args[0] == "--data") data = args[1];
		if (string.IsNullOrEmpty(data)) data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bookbound");

		BookboundScenes.start(data);
		BookboundHost host = new BookboundHost(Console.Out);
		host.boot();
		host.print();
		Console.WriteLine("Type: click <name> [n], next, prev, type <text>, a console command (help), or quit.");
		string line;
		while ((line = Console.ReadLine()) != null && host.run(line)) host.print();
		UnityEngine.UnityHost.Quit();
		return 0;
	}
}
