/*
 * Shows up to three lines of text about an updated score, and SetText writes each string to its
 * label while skipping any label that is not assigned.
 */
using UnityEngine;

public class DialogUpdatedScore : UIDialog
{
    public UILabel text1Label;
    public UILabel text2Label;
    public UILabel text3Label;

    public void SetText(string text1, string text2, string text3)
    {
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
    }
}
