/*
 * Sets one optional label's text and colour, turning the default transparent black into white.
 */
using Zenmetor.Localization;
using UnityEngine;

public class SingleLabelItem : MonoBehaviour
{
	public UILabel Label;

	public void Set(string text, Color color = default(Color))
	{
		if (color == default(Color))
		{
			color = Color.white;
		}		
		
		if (Label != null)
		{
			Label.text = text;
			Label.color = color;
		}
	}
}
