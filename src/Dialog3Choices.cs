/*
 * Three-button variant of the same pattern: Setup fills the prompt and three captions and keeps
 * one callback per button. Each choice handler invokes its callback when present and then calls
 * Close().
 */
using UnityEngine;
using System;

public class Dialog3Choices : UIDialog
{
    public UILabel textLabel = null;
    public UILabel choice1Label = null;
    public UILabel choice2Label = null;
    public UILabel choice3Label = null;

    System.Action choice1action = null;
    System.Action choice2action = null;
    System.Action choice3action = null;

    public void Setup(string text, string choice1, string choice2, string choice3, System.Action _choice1action, System.Action _choice2action, System.Action _choice3action)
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

        if (choice3Label != null)
        {
            choice3Label.text = choice3;
        }

        choice1action = _choice1action;
        choice2action = _choice2action;
        choice3action = _choice3action;
    }

    /// <summary>
    /// Close() is called only after the callback returns, and the same order holds for the other
    /// two handlers.
    /// </summary>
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

    public void Choice3Action()
    {
        if (choice3action != null)
        {
            choice3action();
        }
        Close();
    }

}
