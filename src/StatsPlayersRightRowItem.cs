/*
 * Data cell of the stats grid. When highlighted, it gets the color parsed from strTintColor;
 * otherwise its color is left as it was.
 */
using UnityEngine;

public class StatsPlayersRightRowItem : MonoBehaviour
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
