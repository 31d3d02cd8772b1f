/*
 * Fills one leaderboard row's rank, name and value labels and toggles its highlight object,
 * skipping any of the four references left unassigned.
 */
using System;
using UnityEngine;

public class LeadersItemMinimum : MonoBehaviour
{
    public UILabel Rank;
    public UILabel Name;
    public UILabel Value;
    public GameObject Highlight;

    public void Set(String rank, String name, String value, Boolean highlighted)
    {
        if (Rank != null)
            Rank.text = rank;
        if (Name != null)
            Name.text = name;
        if (Value != null)
            Value.text = value;
        if (Highlight != null)
        {
            // The highlight follows the flag on every call, so a reused row drops an earlier
            // highlight.
            if (highlighted)
                Highlight.SetActive(true);
            else
                Highlight.SetActive(false);
        }
    }
}
