using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The point thresholds of a prime event, in rising points. Each threshold owns the stretch of the
/// progress bar from the previous threshold's points to its own.
/// </summary>
[Serializable]
[XmlType("PrimeEventPointThresholdsAndRewards")]
public class PrimeEventPointThresholdsAndRewards
{
    [XmlElement("PrimeEventThreshold")]
    public List<PrimeEventThreshold> Thresholds = new List<PrimeEventThreshold>();

    /// <summary>
    /// The threshold at that zero-based index, or null outside the list.
    /// </summary>
    public PrimeEventThreshold GetThresholdForIndex(int index)
    {
        if (index < 0 || index >= Thresholds.Count)
        {
            return null;
        }
        return Thresholds[index];
    }

    /// <summary>
    /// The threshold the score is working toward: the first not reached yet, or the last once all
    /// are reached; -1 without thresholds.
    /// </summary>
    public int GetThresholdIndex(int score)
    {
        for (int i = 0; i < Thresholds.Count; i++)
        {
            if (score < Thresholds[i].Points)
            {
                return i;
            }
        }
        return Thresholds.Count - 1;
    }

    /// <summary>
    /// Progress through the threshold's own stretch, from 0 to 1.
    /// </summary>
    public float GetPercentProgress(int index, int score)
    {
        float percent = GetNormalizedPercentForThreshold(index, score);
        return percent < 0f ? 0f : (percent > 1f ? 1f : percent);
    }

    /// <summary>
    /// The same fraction, not clamped: below 0 before the previous threshold, above 1 past this
    /// one. Example: thresholds 100 and 300 with 200 points give 0.5 for index 1.
    /// </summary>
    public float GetNormalizedPercentForThreshold(int index, int score)
    {
        PrimeEventThreshold threshold = GetThresholdForIndex(index);
        if (threshold == null)
        {
            return 0f;
        }
        int previousPoints = index > 0 ? Thresholds[index - 1].Points : 0;
        int stretch = threshold.Points - previousPoints;
        if (stretch <= 0)
        {
            return score >= threshold.Points ? 1f : 0f;
        }
        return (float)(score - previousPoints) / stretch;
    }
}
