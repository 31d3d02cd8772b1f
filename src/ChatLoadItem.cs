/*
 * Drives a chat "load" row: SetText writes the label and shows both arrow icons only while the
 * text is non-empty, and SetButtonMessage points the row's NGUI button message at the object that
 * should receive its click.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class ChatLoadItem : MonoBehaviour
{
    public GameObject ArrowIcon1 = null;
    public GameObject ArrowIcon2 = null;

    public UILabel TextLabel = null;

    public UIButtonMessage ButtonMessage = null;

    public void SetText(string text)
    {
        if (TextLabel != null)
        {
            TextLabel.text = text;
        }
        
        // The arrows toggle together, and only when both are assigned; null or empty text hides
        // them.
        if (ArrowIcon1 != null && ArrowIcon2 != null)
        {
            if (String.IsNullOrEmpty(text))
            {
                ArrowIcon1.SetActive(false);
                ArrowIcon2.SetActive(false);
            }
            else
            {
                ArrowIcon1.SetActive(true);
                ArrowIcon2.SetActive(true);
            }
        }
    }

    public void SetButtonMessage(GameObject target)
    {
        if (ButtonMessage != null)
        {
            ButtonMessage.target = target;
        }
    }
}
