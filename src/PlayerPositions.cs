using System.Collections.Generic;

/// <summary>
/// Short labels for a player's card position (EPlayerPosition), as opposed to the roster slot
/// labels of RosterData.
/// </summary>
public static class PlayerPositions
{
	/// <summary>
	/// Localized once, when the class is first used, like RosterData's slot labels.
	/// </summary>
	private static Dictionary<EPlayerPosition, string> Abbreviations = new Dictionary<EPlayerPosition, string>()
	{
		{EPlayerPosition.Catcher, Zenmetor.Localization.Strings.GetString("C")},
		{EPlayerPosition.FirstBase, Zenmetor.Localization.Strings.GetString("1B")},
		{EPlayerPosition.SecondBase, Zenmetor.Localization.Strings.GetString("2B")},
		{EPlayerPosition.ThirdBase, Zenmetor.Localization.Strings.GetString("3B")},
		{EPlayerPosition.Shortstop, Zenmetor.Localization.Strings.GetString("SS")},
		{EPlayerPosition.LeftField, Zenmetor.Localization.Strings.GetString("LF")},
		{EPlayerPosition.CenterField, Zenmetor.Localization.Strings.GetString("CF")},
		{EPlayerPosition.RightField, Zenmetor.Localization.Strings.GetString("RF")},
		{EPlayerPosition.Outfield, Zenmetor.Localization.Strings.GetString("OF")},
		{EPlayerPosition.DesignatedHitter, Zenmetor.Localization.Strings.GetString("DH")},
		{EPlayerPosition.Starter, Zenmetor.Localization.Strings.GetString("SP")},
		{EPlayerPosition.LongRelief, Zenmetor.Localization.Strings.GetString("LR")},
		{EPlayerPosition.MiddleRelief, Zenmetor.Localization.Strings.GetString("MR")},
		{EPlayerPosition.ShortRelief, Zenmetor.Localization.Strings.GetString("SR")},
	};

	/// <summary>
	/// A player holding several positions gets their labels joined by "/", lowest flag first, e.g.
	/// FirstBase | Outfield gives "1B/OF". None gives an empty string.
	/// </summary>
	public static string Abbr(EPlayerPosition position) {
		string abbr;
		if (Abbreviations.TryGetValue(position, out abbr)) {
			return abbr;
		}

		List<string> labels = new List<string>();
		foreach (KeyValuePair<EPlayerPosition, string> entry in Abbreviations) {
			if ((position & entry.Key) != 0) {
				labels.Add(entry.Value);
			}
		}
		return string.Join("/", labels.ToArray());
	}
}
