using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Stored settings: sound, premium, and each mode's best five scores with their dates.
/// </summary>
public static class PrefManager
{
    private const int TOP_SCORE_COUNT = 5;

    private const string SOUND_KEY = "Sound";
    private const string PREMIUM_KEY = "Premium";
    private const string TOP_SCORES_KEY = "TopScores_";

    /// <summary>
    /// Sound is on until it is turned off.
    /// </summary>
    public static bool IsSound()
    {
        return PlayerPrefs.GetInt(SOUND_KEY, 1) == 1;
    }

    public static void SetSound(bool isSound)
    {
        PlayerPrefs.SetInt(SOUND_KEY, isSound ? 1 : 0);
    }

    public static bool HasPremiumVersion()
    {
        return PlayerPrefs.GetInt(PREMIUM_KEY, 0) == 1;
    }

    public static void SetHasPremium(bool hasPremium)
    {
        PlayerPrefs.SetInt(PREMIUM_KEY, hasPremium ? 1 : 0);
    }

    /// <summary>
    /// The mode's stored scores, best first.
    /// </summary>
    public static IEnumerable<TopScoreAndDate> GetTopScores(GameMode gameMode)
    {
        var json = PlayerPrefs.GetString(TOP_SCORES_KEY + gameMode, "");
        if (json == "")
        {
            return new List<TopScoreAndDate>();
        }
        return JsonUtility.FromJson<TopScoreAndDateListJson>(json).ToTopScoreAndDates();
    }

    /// <summary>
    /// Adds the score with today's date and keeps the best five, best first; an equal score stays
    /// below the ones saved before it.
    /// </summary>
    public static void CheckAndSaveTheScore(int score, GameMode gameMode)
    {
        var scores = GetTopScores(gameMode).ToList();
        scores.Add(new TopScoreAndDate() { score = score, date = DateTime.Now });
        var best = scores.OrderByDescending(s => s.score).Take(TOP_SCORE_COUNT);
        PlayerPrefs.SetString(TOP_SCORES_KEY + gameMode, JsonUtility.ToJson(new TopScoreAndDateListJson(best)));
    }
}
