/*
 * Puts text into a label and appends seven line breaks, so blank lines follow it.
 */
using UnityEngine;

public class DialogScrollableText : UIDialog
{

    public UILabel textLabel;

    #region Overrides
	
    #endregion
	
	#region Public Methods
	public void SetText(string text)
	{
        if (textLabel != null) 
		{
            textLabel.text = text + "\n \n \n \n \n \n \n";
        }
    }
	
	#endregion	
}
