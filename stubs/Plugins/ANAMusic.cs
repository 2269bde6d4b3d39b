// Stands in for the device's native music player (Android Native Audio): keeps what was loaded, what plays or is paused and the volumes.
using System.Collections.Generic;

public static class ANAMusic
{
    /// <summary>
    /// Loaded music files by id.
    /// </summary>
    public static Dictionary<int, string> Loaded = new Dictionary<int, string>();

    /// <summary>
    /// Ids playing, in the order they started.
    /// </summary>
    public static List<int> Playing = new List<int>();

    public static List<int> Paused = new List<int>();

    /// <summary>
    /// Volume set per id (unset means full).
    /// </summary>
    public static Dictionary<int, float> Volumes = new Dictionary<int, float>();

    /// <summary>
    /// Ids that pauseAll stopped; resumeAll starts only these again.
    /// </summary>
    static List<int> pausedByAll = new List<int>();

    /// <summary>
    /// File names of the music playing (comma-separated if several), or null when none plays.
    /// </summary>
    public static string PlayingName
    {
        get { return Playing.Count == 0 ? null : string.Join(", ", Playing.ConvertAll(id => Loaded[id])); }
    }

    public static int load(string audioFile, bool persistent, bool prepareNow)
    {
        int id = Loaded.Count + 1;
        Loaded[id] = audioFile;
        return id;
    }

    public static void setPlayInBackground(int musicId, bool playInBackground)
    {
    }

    public static void seekTo(int musicId, int milliseconds)
    {
    }

    public static void setLooping(int musicId, bool looping)
    {
    }

    public static void play(int musicId)
    {
        Paused.Remove(musicId);
        if (!Playing.Contains(musicId))
        {
            Playing.Add(musicId);
        }
    }

    public static void pause(int musicId)
    {
        if (Playing.Remove(musicId))
        {
            Paused.Add(musicId);
        }
    }

    public static void pauseAll()
    {
        pausedByAll = new List<int>(Playing);
        pausedByAll.ForEach(pause);
    }

    public static void resumeAll()
    {
        pausedByAll.ForEach(play);
        pausedByAll.Clear();
    }

    public static void setVolume(int musicId, float volume)
    {
        Volumes[musicId] = volume;
    }
}
