using System;
using System.Collections.Generic;
using Zenmetor.Localization;

public static class StringUtils
{
    /// <summary>
    /// Countdown text with the two largest units: "2D 05H" over a day, "5H 07M" over an hour,
    /// else "7M 09S". A negative span shows as zero.
    /// </summary>
    public static string GetTimeRemainingLabel(TimeSpan timeRemaining)
    {
        if (timeRemaining < TimeSpan.Zero)
        {
            timeRemaining = TimeSpan.Zero;
        }

        if (timeRemaining.Days > 0)
        {
            return string.Format(Strings.GetString("{0}D {1:00}H"), timeRemaining.Days, timeRemaining.Hours);
        }
        if (timeRemaining.Hours > 0)
        {
            return string.Format(Strings.GetString("{0}H {1:00}M"), timeRemaining.Hours, timeRemaining.Minutes);
        }
        return string.Format(Strings.GetString("{0}M {1:00}S"), timeRemaining.Minutes, timeRemaining.Seconds);
    }

    /// <summary>
    /// 1st, 2nd, 3rd, 4th ... with 11th, 12th and 13th (and 111th...) taking "th".
    /// </summary>
    public static string Ordinalize(int number)
    {
        string suffix = "th";
        int lastTwo = Math.Abs(number) % 100;
        if (lastTwo < 11 || lastTwo > 13)
        {
            switch (lastTwo % 10)
            {
                case 1: suffix = "st"; break;
                case 2: suffix = "nd"; break;
                case 3: suffix = "rd"; break;
            }
        }
        return number.ToString() + Strings.GetString(suffix);
    }

    /// <summary>
    /// The pitcher's pitches by localized name, joined with a localized ", " as the pitcher
    /// dialogs show them.
    /// </summary>
    public static string GetPitchTypes(EPitchType[] pitchTypes)
    {
        if (pitchTypes == null)
        {
            return string.Empty;
        }

        List<string> stringValues = new List<string>();
        foreach (EPitchType type in pitchTypes)
        {
            stringValues.Add(Strings.GetString(type.ToString()));
        }
        return string.Join(Strings.GetString(", "), stringValues.ToArray());
    }
}
