/*
 * Header cell of the stats grid. Highlighted headers are tinted with the color parsed from
 * strTintColor, and others keep the label's existing color.
 */
using UnityEngine;

public class StatsPlayersRightRowHeaderItem : MonoBehaviour
{
	public UILabel ValueLabel;
	private string strTintColor = "0x2286ff";

	public void Set(string text, bool bHighlight)
	{
		if (ValueLabel != null)
		{
			ValueLabel.text = text;
			if (bHighlight)
			{
				Color32 tintColor = UniformData.StringToColor(strTintColor);
				ValueLabel.color = tintColor;
			}
		}
	}
}
