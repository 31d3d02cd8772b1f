/*
 * Sets a section header's title text, and does nothing when no label is assigned.
 */
using UnityEngine;

public class DraftPicksHeader : MonoBehaviour
{
    #region Public Properties
    public UILabel Title;
    #endregion Public Properties

    public void Set(string title)
    {
        if (Title != null)
        {
            Title.text = title;
        }
    }
}
