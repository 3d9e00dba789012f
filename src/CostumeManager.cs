/*
 * Adds an owned costume with its color to the cached user stats and logs it, without writing to
 * disk.
 */
using UnityEngine;

public class CostumeManager
{
    public static readonly CostumeManager Instance = new CostumeManager();

    // The caller saves the stats.
    public void AddNewCostume(int id, int color)
    {
        UserStatsManager.GetUserStats().Data.Costumes.Add(new OwnedCostume { Id = id, Color = color });
        Debug.LogFormat("New costume {0}, color {1}", id, color);
    }
}
