/*
 * Shows a two-choice prompt: Setup fills the message and button labels and stores one callback per
 * choice, and each Choice method runs its callback, if any, before closing the dialog.
 */
using UnityEngine;


public class DialogRematchInGame : UIDialog
{

    public UILabel textLabel;
    public UILabel choice1Label;
    public UILabel choice2Label;

	private System.Action choice1action;
	private System.Action choice2action;

    #region Overrides

    #endregion
	
	#region Public Methods
	public void Setup(string text, string choice1,string choice2, System.Action _choice1action, System.Action _choice2action) {

        if (textLabel != null)
        {
            textLabel.text = text;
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
	
	public void Choice1Action() {
        if (choice1action != null)
		{
		    // The callback runs before Close, so it executes while the dialog is still open.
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
