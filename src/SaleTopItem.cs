/*
 * Writes the given text, unlocalized, into the name label if assigned.
 */
using UnityEngine;

public class SaleTopItem : MonoBehaviour
{
    public UILabel nameLabel;

    public void Set(string nameText)
    {		
        if (nameLabel != null)
        {
            nameLabel.text = nameText;
        }
    }
}
