// The console: `dotnet run --project host -- [options]`, then commands on standard input, one a
// line, until the input ends. See Host.cs for the options and the commands.
using System;
using System.Collections.Generic;

public static class Program
{
	public static int Main(string[] args)
	{
		Host.Options options;
		try
		{
			options = Host.Parse(args);
		}
		catch (ArgumentException e)
		{
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine(Host.Usage);
			return 2;
		}
		Print(Host.Start(options));
		string line;
		while ((line = Console.In.ReadLine()) != null) Print(Host.Run(line));
		return 0;
	}

	static void Print(List<string> lines)
	{
		foreach (string l in lines) Console.WriteLine(l);
		Console.Out.Flush();
	}
}
