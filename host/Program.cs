using System;

/// <summary>
/// The start: builds the scene (with "rig", the rigs' test scene), then reads typed commands from
/// standard input until quit or the end of the input. What look prints goes to standard output;
/// the game's log to standard error.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Build(args.Length > 0 && args[0] == "rig");
		Console.Error.WriteLine(Commands.Help);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(Commands.Run(line));
		Commands.Run("quit");
	}
}
