// Stands in for the device's native sound pool (Android Native Audio): keeps what was loaded and the tones played.
using System.Collections.Generic;

public static class AndroidNativeAudio
{
    /// <summary>
    /// Loaded sound files by id.
    /// </summary>
    public static Dictionary<int, string> Loaded = new Dictionary<int, string>();

    /// <summary>
    /// File names of the tones played, oldest first; whoever prints them clears the list.
    /// </summary>
    public static List<string> Played = new List<string>();

    public static int PoolSize;

    public static void makePool(int maxStreams)
    {
        PoolSize = maxStreams;
    }

    /// <returns>The id that play takes.</returns>
    public static int load(string audioFile, bool persistent)
    {
        int id = Loaded.Count + 1;
        Loaded[id] = audioFile;
        return id;
    }

    public static void play(int fileId, float leftVolume, float rightVolume, int priority, int loop, float rate)
    {
        Played.Add(Loaded[fileId]);
    }
}
