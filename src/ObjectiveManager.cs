/*
 * Tracks the next progress thresholds for narrative and gift objectives. Callers check a value
 * against a threshold and then advance it.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveManager
{
    public const uint ProgressPerRoom = 1u;

    private const uint minGiftObjectiveDelta = 160u;

    private const uint maxGiftObjectiveDelta = 200u;

    public uint NextNarrativeObjectivePercent { get; private set; }

    public uint NextGiftObjectivePercent { get; private set; }

    public ObjectiveManager()
    {
        // Both thresholds start at 0, so the first narrative goal becomes 120 and the first gift
        // goal falls in 160–199.
        UpdateNextNarrativeObject();
        UpdateNextGiftObjective();
    }

    public bool CheckIfReachedNarrativeObjective(uint _percent)
    {
        return _percent >= NextNarrativeObjectivePercent;
    }

    public void UpdateNextNarrativeObject()
    {
        // Narrative goals run 120, 240, 360. Advancing from 360 sets uint.MaxValue, so after that
        // only a value of uint.MaxValue reaches the goal.
        if (NextNarrativeObjectivePercent < 360)
        {
            NextNarrativeObjectivePercent += 120u;
        }
        else
        {
            NextNarrativeObjectivePercent = uint.MaxValue;
        }
    }

    public bool CheckIfReachedGiftObjective(uint _percent)
    {
        return _percent >= NextGiftObjectivePercent;
    }

    public void UpdateNextGiftObjective()
    {
        // The cast truncates toward zero, and float Range seldom returns the maximum, so the gap
        // is almost always 160 to 199.
        NextGiftObjectivePercent += (uint)UnityEngine.Random.Range(minGiftObjectiveDelta, maxGiftObjectiveDelta);
    }
}
