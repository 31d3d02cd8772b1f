/*
 * Shows a two-choice confirmation. Setup fills whichever labels are assigned and stores one
 * callback per choice, and each choice handler runs its callback, if any, before closing the
 * dialog.
 */
using UnityEngine;

public class DialogAreYouSure : UIDialog
{
	public UILabel				textLabel;
	public UILabel				choice1Label;
	public UILabel				choice2Label;
	
	private System.Action		choice1action = null;
	private System.Action		choice2action = null;
	
		
	public void Setup( string text, string choice1, string choice2, System.Action _choice1action, System.Action _choice2action  )
	{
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
	
	
	public void Choice1Action()
	{
		if (choice1action != null)
		{
			choice1action();
		}
		
		// Close runs even when no callback is stored, so a choice with a null action simply
		// dismisses the dialog.
		Close();
	}
	
	public void Choice2Action()
	{
		if (choice2action != null)
		{
			choice2action();
		}
		
		Close();		
	}
	
}
