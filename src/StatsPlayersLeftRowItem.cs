/*
 * Row cell for the names table; it writes the text only when a label is assigned.
 */
using UnityEngine;

public class StatsPlayersLeftRowItem : MonoBehaviour
{
	public UILabel TextLabel;

	public void Set(string text)
	{
		if (TextLabel != null)
		{
			TextLabel.text = text;
		}
	}
}
