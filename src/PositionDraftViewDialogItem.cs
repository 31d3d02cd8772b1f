/*
 * Shows a fixed, localized entry inviting the user to draft by position and forwards clicks to the
 * action given to Set. If there is no action, or Set has not run yet, a click does nothing.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class PositionDraftViewDialogItem : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelDescription;
	public UILabel labelButton;

    private Action _clickAction = null;
	
    public void Set(Action clickAction)
    {		
		_clickAction = clickAction;
        if (labelName != null)
        {
			labelName.text = Strings.GetString("DRAFT BY POSITION");
		}

        if (labelDescription != null)
        {
			labelDescription.text = Strings.GetString("Get a player for a specific position!");
		}
		
		if (labelButton != null)
        {
			labelButton.text = Strings.GetString("View");
		}				
    }

    public void ClickAction()
    {
        if(_clickAction != null)
        {
			_clickAction.Invoke();
        }
    }
}
