/*
 * Plain message dialog whose SetText writes into the text label if one is assigned.
 */
using UnityEngine;

public class DialogOk : UIDialog 
{
	public UILabel textLabel;
	
	public void SetText(string text)
	{
		if(textLabel != null)
		{
			textLabel.text = text;
		}
	}
}
