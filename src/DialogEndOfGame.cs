/// <summary>
/// Displays a finished game's result. SetText writes the won or lost heading and, for the visiting
/// and home teams, the name, score, hits and errors into whichever labels are assigned. It converts
/// the numbers to text and skips any label left null. It keeps no state of its own, and each call
/// overwrites the values shown before.
/// </summary>
public class DialogEndOfGame : UIDialog 
{
	public UILabel HTeamErrors;
	public UILabel HTeamHits;
	public UILabel HTeamName;
	public UILabel HTeamScore;
	public UILabel VTeamErrors;
	public UILabel VTeamHits;
	public UILabel VTeamName;
	public UILabel VTeamScore;
	public UILabel GameResultLabel;
	
	public void SetText(bool bUserWonGame,
			string _VTeamName, int _VTeamScore, int _VTeamHits, int _VTeamErrors,
			string _HTeamName, int _HTeamScore, int _HTeamHits, int _HTeamErrors)
	{
		if (GameResultLabel != null)
		{
			if (bUserWonGame)
				GameResultLabel.text = Zenmetor.Localization.Strings.GetString("You Won!");
			else
				GameResultLabel.text = Zenmetor.Localization.Strings.GetString("You Lost!");
		}

		if (HTeamErrors != null)
			HTeamErrors.text = _HTeamErrors.ToString();
		
		if (HTeamHits != null)
			HTeamHits.text = _HTeamHits.ToString();
		
		if (HTeamName != null)
			HTeamName.text = _HTeamName;
		
		if (HTeamScore != null)
			HTeamScore.text = _HTeamScore.ToString();
		
		if (VTeamErrors != null)
			VTeamErrors.text = _VTeamErrors.ToString();
		
		if (VTeamHits != null)
			VTeamHits.text = _VTeamHits.ToString();
		
		if (VTeamName != null)
			VTeamName.text = _VTeamName;
		
		if (VTeamScore != null)
			VTeamScore.text = _VTeamScore.ToString();
	}
}
