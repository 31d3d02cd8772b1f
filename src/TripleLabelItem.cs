/*
 * Sets the text and colour of up to three labels, skipping any that is unassigned.
 */
using UnityEngine;

public class TripleLabelItem : MonoBehaviour
{
	public UILabel Label1;
	public UILabel Label2;
	public UILabel Label3;
	
	public void Set(string text1, string text2, string text3, Color color1=default(Color), Color color2=default(Color), Color color3=default(Color))
	{
		// An omitted colour arrives as default(Color), with all components zero, and becomes
		// white; passing that value explicitly also yields white.
		if (color1 == default(Color))
			color1 = Color.white;

		if (color2 == default(Color))
			color2 = Color.white;

		if (color3 == default(Color))
			color3 = Color.white;

		if(Label1 != null)
		{
			Label1.text = text1;
			Label1.color = color1;
		}

		if(Label2 != null)
		{
			Label2.text = text2;
			Label2.color = color2;
		}
		
		if(Label3 != null)
		{
			Label3.text = text3;
			Label3.color = color3;
		}
	}
}
