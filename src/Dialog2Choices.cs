/*
 * Two-button dialog: Setup writes the prompt and both button captions and stores one callback per
 * button. Each choice handler runs its callback if one was given and then calls Close(), so a null
 * callback still closes the dialog.
 */
using UnityEngine;
using System;

public class Dialog2Choices : UIDialog
{
    public UILabel textLabel = null;
    public UILabel choice1Label = null;
    public UILabel choice2Label = null;

    System.Action choice1action = null;
    System.Action choice2action = null;

    public void Setup(string text, string choice1, string choice2, System.Action _choice1action, System.Action _choice2action)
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

        // These callbacks replace any stored by an earlier Setup.
        choice1action = _choice1action;
        choice2action = _choice2action;
    }

    public void Choice1Action()
    {
        if (choice1action != null)
        {
            choice1action();
        }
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
