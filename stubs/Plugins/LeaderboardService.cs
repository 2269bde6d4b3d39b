// Stands in for the leaderboard service: keeps submitted scores and prints them when shown.
using System.Collections.Generic;
using UnityEngine;

namespace Plugins
{
    public static class LeaderboardService
    {
        public static List<int> Scores = new List<int>();

        public static void Submit(int score)
        {
            Scores.Add(score);
        }

        public static void Show()
        {
            Debug.Log("Leaderboard: " + (Scores.Count == 0 ? "no scores" : string.Join(", ", Scores)));
        }
    }
}
