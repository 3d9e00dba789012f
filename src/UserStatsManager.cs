/*
 * Keeps one UserStats in memory, read from userstats.json in the data folder or created fresh when
 * the file is missing. Callers change that shared object and then call SaveUserStats to write it
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class UserStatsManager
{
    private static UserStats _stats;
    private static string _path;

    // Loaded once for each data folder.
    public static UserStats GetUserStats()
    {
        var path = Path.Combine(Application.persistentDataPath, "userstats.json");
        // A changed data folder drops the cached stats and reads that folder's file, which is what
        // gives each test its own stats.
        if (_stats == null || _path != path)
        {
            _path = path;
            _stats = File.Exists(path) ? JsonUtility.FromJson<UserStats>(File.ReadAllText(path)) : new UserStats();
        }
        return _stats;
    }

    public static void SaveUserStats()
    {
        var stats = GetUserStats();
        // Going through GetUserStats first makes sure _path is set even when nothing was read
        // before.
        File.WriteAllText(_path, JsonUtility.ToJson(stats));
    }
}

[Serializable]
public class UserStats
{
    public UserStatsData Data = new UserStatsData();
}

[Serializable]
public class UserStatsData
{
    public const int ChaptersCount = 5;

    /// <summary>
    /// Field names are the JSON keys, so renaming a field leaves its value in saved files unread.
    /// </summary>
    public bool IsRecievedNotification;
    public bool IsZendelorVideoShown;
    public bool IsZendelorRewardClaimed;
    public int UnlockedChapters = 1;
    public List<OwnedCostume> Costumes = new List<OwnedCostume>();

    public void UnlockAllChapters()
    {
        UnlockedChapters = ChaptersCount;
    }
}

[Serializable]
public class OwnedCostume
{
    public int Id;
    public int Color;
}
