/*
 * Shows the given text on its title label, or does nothing when no label is assigned.
 */
using UnityEngine;
using Zenmetor.Localization;

public class NewGameItem : MonoBehaviour
{
    public UILabel title;

    public void Set(string _title)
    {
        if (title != null)
        {
            title.text = _title;
        }
    }
}
