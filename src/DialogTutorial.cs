/*
 * Shows a tutorial message, setting the title and body text on whichever of the two labels is
 * assigned.
 */
using UnityEngine;

public class DialogTutorial : UIDialog
{
    public UILabel textLabel = null;
    public UILabel titleLabel = null;
    public void SetText(string title, string text)
    {
        if (titleLabel != null)
        {
            titleLabel.text = title;
        }
        if (textLabel != null)
        {
            textLabel.text = text;
        }
    }
}
