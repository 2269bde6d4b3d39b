using System;
using System.IO;

/// <summary>
/// Starts the game as the host does, on a fresh or given data folder.
/// </summary>
static class Play
{
    public static string NewDataDir()
    {
        return Path.Combine(Path.GetTempPath(), "gunfight-test-" + Guid.NewGuid().ToString("N"));
    }

    public static GameHost Boot(string dataDir = null)
    {
        return GameHost.Boot(dataDir ?? NewDataDir(), 1);
    }

    /// <summary>
    /// Runs the given command lines and returns all they printed.
    /// </summary>
    public static string Do(this GameHost host, params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
        {
            output += host.Run(line);
        }
        return output;
    }
}
