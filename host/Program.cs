using System;
using System.IO;

/// <summary>
/// The start: boots the game on a data folder and reads the player's commands from stdin, one a
/// line, printing what each shows.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataDir = "data";
        int seed = Environment.TickCount;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
            {
                dataDir = args[i + 1];
            }
            else if (args[i] == "--seed")
            {
                seed = int.Parse(args[i + 1]);
            }
        }
        GameHost host = GameHost.Boot(dataDir, seed);
        Console.Write(host.Run(""));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line.Trim());
            Console.Write(host.Run(line));
        }
        return 0;
    }
}
