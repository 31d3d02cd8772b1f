/*
 * Shows the user's progress within the current division. Set looks up the current division and,
 * below the top rank, the next one. It then fills the name, rank, wins count, next-rank name and
 * icons, and scales a progress bar to the share of the wins needed for playoffs. Update keeps the
 * name current once storage is Ready, and OnClickAction runs the callback stored by Set.
 */
using UnityEngine;

public class ProgressionNewItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel RankLabel;
	public UILabel WinsTextLabel;
	public UILabel NextRankLabel;
    public UILabel PlayoffsLabel;
    public UISprite RankIcon;
    public UISprite RankIconNext;
	
	public GameObject progressBarForeground;
	public GameObject progressBarBackground;
	
	private System.Action _action;

	public void Update()
	{
		UserData ud = AppManager.Instance.StorageManager.UserData;		
		if(NameLabel != null && AppManager.Instance.StorageManager.State == StorageManagerState.Ready)
		{
			NameLabel.text = ud.Name.ToUpper();
		}
	}

    public void Set(System.Action action)
    {
        UserData ud = AppManager.Instance.StorageManager.UserData;
        ProgressionDivision pdCurr = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(ud.UserProgressionData.DivisionRank);
        ProgressionDivision pdNext = null;
        // At the highest rank pdNext stays null, which blanks NextRankLabel and hides RankIconNext
        // further down.
        if (ud.UserProgressionData.DivisionRank < AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getMaxDivisionRank())
        {
            pdNext = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(ud.UserProgressionData.DivisionRank + 1);
        }

        if (NameLabel != null)
        {
            NameLabel.text = ud.Name.ToUpper();
        }

        if (RankLabel != null)
        {
            RankLabel.text = Zenmetor.Localization.Strings.GetString(pdCurr.Name).ToUpper();
        }

		if(WinsTextLabel != null)
		{
			// Shows raw counts from DivisionWins and WinsToReachPlayoffs, for example "WINS: 3 of
			// 10".
			WinsTextLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("WINS: {0} of {1}"), 
				ud.UserProgressionData.DivisionWins,
				pdCurr.WinsToReachPlayoffs);
		}
		
        if (NextRankLabel != null)
        {
            if (pdNext == null)
            {
                NextRankLabel.text = string.Empty;
            }
            else
            {
                NextRankLabel.text = Zenmetor.Localization.Strings.GetString(pdNext.Name).ToUpper();
            }
        }

        if (PlayoffsLabel != null)
        {
            PlayoffsLabel.text = Zenmetor.Localization.Strings.GetString("PLAYOFFS");
        }

		if(RankIcon != null && RankIcon != null)
		{
			RankIcon.spriteName = pdCurr.IconName;
		}
		
		if(RankIconNext != null)
		{
            if (pdNext != null)
			{
                RankIconNext.spriteName = pdNext.IconName;
			}
			else
			{
				RankIconNext.gameObject.SetActive(false);
			}
		}
		
		if(progressBarBackground != null)
		{
			progressBarBackground.SetActive(true);
		}
		
		if (progressBarForeground != null)
		{
			// The width is taken from the background bar, so when the user has all the required
			// wins the foreground matches it exactly.
			Vector3 initialScale = progressBarBackground.transform.localScale;
			Vector3 wantedScale;
			wantedScale = new Vector3();
			// The float casts keep the ratio from being cut off by integer division. For example,
			// 3 wins of 10 with a background x scale of 2 gives 0.6, while 3 / 10 in integers
			// would give 0.
			wantedScale.x = ((float)ud.UserProgressionData.DivisionWins / (float)pdCurr.WinsToReachPlayoffs) * initialScale.x;
			wantedScale.y = initialScale.y;
			wantedScale.z = initialScale.z;
			
			progressBarForeground.transform.localScale = wantedScale;	
			progressBarForeground.SetActive(true);
		}
		
		_action = action;
        // Overrides the SetActive(true) above. With zero wins the foreground is hidden entirely
        // rather than shown at zero width.
        if (progressBarForeground != null)
        {
            if (ud.UserProgressionData.DivisionWins == 0)
            {
                progressBarForeground.SetActive(false);
            }
            else
            {
                progressBarForeground.SetActive(true);
            }
        }
    }

    public void OnClickAction()
    {
        if (_action != null)
        {
            _action();
        }
    }
}
