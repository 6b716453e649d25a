/*
 * Maps a progress value onto one of three environments, each a 120-wide band of a 360 cycle, and
 * stores the result in CurrentEnvironment.
 */
using UnityEngine;

public static class EnvironmentManager
{
    public enum EnvironmentType
    {
        Tropical,
        Volcano,
        Monster
    }

    public static EnvironmentType CurrentEnvironment { get; private set; }

    public static EnvironmentType GetEnvironmentBasedOnProgress(uint _progress)
    {
        // Progress wraps every 360: 400 becomes 40, which is Tropical; 130 is Volcano and 250 is
        // Monster.
        _progress = ((_progress + 360) % 360);
        if (_progress < 120)
        {
            return EnvironmentType.Tropical;
        }
        if (_progress < 240)
        {
            return EnvironmentType.Volcano;
        }
        return EnvironmentType.Monster;
    }

    public static void SetEnvironmentBasedOnProgress(uint _progress)
    {
        CurrentEnvironment = GetEnvironmentBasedOnProgress(_progress);
    }
}
