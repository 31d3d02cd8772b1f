/*
 * Shows a two-choice prompt with three lines of text and an outs count, storing one callback per
 * choice. Each Choice method runs its callback, if set, and then closes the dialog.
 */
using UnityEngine;

public class DialogRunnerTryForExtraBase : UIDialog
{
    public UILabel text1Label;
    public UILabel text2Label;
    public UILabel text3Label;
    public UILabel textOutsLabel;
    public UILabel choice1Label;
    public UILabel choice2Label;

	private System.Action choice1action;
	private System.Action choice2action;

    #region Overrides

    #endregion
	
	#region Public Methods
	public void Setup( string text1, string text2, string text3, int iOuts, string choice1, string choice2, System.Action _choice1action, System.Action _choice2action) {
	    if (text1Label != null)
        {
            text1Label.text = text1;
        }
        if (text2Label != null)
        {
            text2Label.text = text2;
        }
        if (text3Label != null)
        {
            text3Label.text = text3;
        }
        if (textOutsLabel != null)
        {
			// The outs count goes into a fixed, non-localized prefix: 2 becomes "Outs: 2".
			textOutsLabel.text = string.Format("Outs: {0}", iOuts);	
		}
        if (choice1Label != null)
        {
			choice1Label.text = choice1;	
		}
        if (choice2Label != null)
        {
			choice2Label.text = choice2;	
		}
		
		choice1action = _choice1action;
		choice2action = _choice2action;
	}	
	
	/// <summary>
	/// Close runs even when the callback is null, and Setup's callbacks stay in place until Setup
	/// is called again.
	/// </summary>
	public void Choice1Action() {
        if (choice1action != null)
		{
		    choice1action();
		}
        
        Close();
    }
	
	public void Choice2Action() {
        if (choice2action != null) {
            choice2action();
        }
			
        Close();
    }	
	
	#endregion

}
