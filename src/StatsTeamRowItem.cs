/*
 * Stat row for the team stats table, with an abbreviation and for and against values; each label
 * is written only when assigned.
 */
using UnityEngine;

public class StatsTeamRowItem : MonoBehaviour
{
	public UILabel TextLabel;
	public UILabel Col1Label;
	public UILabel Col2Label;

	public void Set(string text, string col1, string col2)
	{
		if (TextLabel != null)
		{
			TextLabel.text = text;
		}
		
		if (Col1Label != null)
		{
			Col1Label.text = col1;
		}
		
		if (Col2Label != null)
		{
			Col2Label.text = col2;
		}
	}
}
