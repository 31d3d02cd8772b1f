/*
 * Shows a compact division entry: the localized, upper-cased name plus one rank icon chosen by the
 * division's RankID. Each unassigned icon is skipped.
 */
using UnityEngine;

public class ProgressionRankMinimizedItem : MonoBehaviour
{
    public UILabel NameLabel;

    public GameObject RookieIcon;
    public GameObject SemiProIcon;
    public GameObject ProIcon;
    public GameObject AllStarIcon;
    public GameObject MVPIcon;
    public GameObject HallOfFameIcon;
    public GameObject LegendsIcon;
	
    public void Set(ProgressionDivision pd)
    {
        if (NameLabel != null)
        {
            NameLabel.text = Zenmetor.Localization.Strings.GetString(pd.Name).ToUpper();
        }

        if (RookieIcon != null)
        {
            // RankIDs 0 through 5 each map to their own icon. Every RankID of 6 or more falls
            // through to the legends icon below, so higher ranks still show an icon.
            RookieIcon.SetActive(pd.RankID == 0);
        }

        if (SemiProIcon != null)
        {
            SemiProIcon.SetActive(pd.RankID == 1);
        }

        if (ProIcon != null)
        {
            ProIcon.SetActive(pd.RankID == 2);
        }

        if (AllStarIcon != null)
        {
            AllStarIcon.SetActive(pd.RankID == 3);
        }

        if (MVPIcon != null)
        {
            MVPIcon.SetActive(pd.RankID == 4);
        }

        if (HallOfFameIcon != null)
        {
            HallOfFameIcon.SetActive(pd.RankID == 5);
        }

        if (LegendsIcon != null)
        {
            LegendsIcon.SetActive(pd.RankID >= 6);
        }
    }

}
