/*
 * Header cell for the names table; it sets its label only when one is assigned.
 */
using UnityEngine;

public class StatsPlayersLeftRowHeaderItem : MonoBehaviour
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
