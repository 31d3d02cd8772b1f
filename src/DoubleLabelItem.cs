/*
 * Fills two optional labels with text and colour in one call, turning an unset colour into white.
 */
using Zenmetor.Localization;
using UnityEngine;

public class DoubleLabelItem : MonoBehaviour
{
	public UILabel Label1;
	public UILabel Label2;

	public void Set( string text1, string text2, Color color1 = default(Color), Color color2 = default(Color) )
	{
		// default(Color) is transparent black, so passing that colour on purpose also ends up
		// white.
		if ( color1 == default(Color) )
		{
			color1 = Color.white;
		}		
		
		if ( color2 == default(Color) )
		{
			color2 = Color.white;
		}
		
		if (Label1 != null)
		{
			Label1.text = text1;
			Label1.color = color1;
		}

		if (Label2 != null)
		{
			Label2.text = text2;
			Label2.color = color2;
		}
	}
}
