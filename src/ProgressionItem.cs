/*
 * Fills a player progression card from the stored user data and configuration. Set writes the
 * name, the playoff heading and series summary, and the current and next division icons, then
 * keeps a callback that OnClickAction runs on click. Update rewrites only the upper-cased name
 * each frame, and only once the storage manager reports Ready. Each label and sprite is optional
 * and is skipped when unassigned.
 */
using UnityEngine;

public class ProgressionItem : MonoBehaviour
{
    public UILabel Name;
    public UILabel Rank;
    public UILabel InfoText;
    public UISprite RankIcon;
    public UISprite RankIconNext;
	
	private System.Action _action;
		
	/// <summary>
	/// Runs every frame so that a name change after Set still shows. ud is read before the Ready
	/// check but only used inside it.
	/// </summary>
	public void Update()
	{
		UserData ud = AppManager.Instance.StorageManager.UserData;		
		if(Name != null && AppManager.Instance.StorageManager.State == StorageManagerState.Ready)
		{
			Name.text = ud.Name.ToUpper();
		}
	}
	
	public void Set(System.Action action)
	{
        UserData ud = AppManager.Instance.StorageManager.UserData;
        // The current division is looked up by the rank stored in the user's progression data.
        // Later steps read its name, icon, playoff length and RankID.
        ProgressionDivision pdCurr = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(ud.UserProgressionData.DivisionRank);
		
		if(Name != null)
		{
			Name.text = ud.Name.ToUpper();
		}
		
		// Rank and InfoText are written only while the user is in playoffs. Otherwise they keep
		// whatever text they already held.
		if(ud.UserProgressionData.CurrentlyInPlayoffs)
		{
            string str = Zenmetor.Localization.Strings.GetString("{0} Playoffs");
            if(Rank != null)
			{
                Rank.text = string.Format(str, Zenmetor.Localization.Strings.GetString(pdCurr.Name));
			}			
			if(InfoText != null)
			{
                string gameText;
                if (pdCurr.WinsToCompletePlayoffs == 1)
                {
                    gameText = Zenmetor.Localization.Strings.GetString("One-Game Playoff");
                }
                else
                {
                    str = Zenmetor.Localization.Strings.GetString("Best {0} of {1} Games");
                    // A best-of series needing N wins lasts at most 2N - 1 games. With 3 wins this
                    // gives "Best 3 of 5 Games".
                    gameText = string.Format(str, pdCurr.WinsToCompletePlayoffs, (pdCurr.WinsToCompletePlayoffs * 2) - 1);
                }

                string series;
                if (ud.UserProgressionData.PlayoffWins > ud.UserProgressionData.PlayoffLosses)
                {
                    str = Zenmetor.Localization.Strings.GetString("You Lead, {0} - {1}");
                    series = string.Format(str, ud.UserProgressionData.PlayoffWins, ud.UserProgressionData.PlayoffLosses);
                }
                else if (ud.UserProgressionData.PlayoffWins < ud.UserProgressionData.PlayoffLosses)
                {
                    str = Zenmetor.Localization.Strings.GetString("You Trail, {0} - {1}");
                    // The larger count always comes first, so 1 win and 2 losses reads "You Trail,
                    // 2 - 1".
                    series = string.Format(str, ud.UserProgressionData.PlayoffLosses, ud.UserProgressionData.PlayoffWins);
                }
                else if (ud.UserProgressionData.PlayoffWins > 0)
                {
                    str = Zenmetor.Localization.Strings.GetString("It's Tied, {0} - {1}");
                    series = string.Format(str, ud.UserProgressionData.PlayoffWins, ud.UserProgressionData.PlayoffLosses);
                }
                else
                {
                    // At 0 - 0 no series text is built, so InfoText shows only the series length.
                    series = string.Empty;
                }

                if (series != string.Empty)
                {
                    str = Zenmetor.Localization.Strings.GetString("{0}: {1}");
                    InfoText.text = string.Format(str, gameText, series);
                }
                else
                {
                    InfoText.text = gameText;
                }
			}
		}
		
		if(RankIcon != null && RankIcon != null)
		{
			RankIcon.spriteName = pdCurr.IconName;
		}
		
		if(RankIconNext != null)
		{
			// The next icon comes from RankID + 1. When no division has that rank, the icon object
			// is hidden instead.
			int nextRankID = pdCurr.RankID + 1;
			ProgressionDivision pdNext = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(nextRankID);
			if(pdNext != null)
			{
				RankIconNext.spriteName = pdNext.IconName;
			}
			else
			{
				RankIconNext.gameObject.SetActive(false);
			}
		}
		
		// Stored last. OnClickAction does nothing until Set has run with a non-null action.
		_action = action;
	}
	
	public void OnClickAction()
	{
		if(_action != null)
		{
			_action();
		}
	}

}
