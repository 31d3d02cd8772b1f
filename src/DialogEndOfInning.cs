/*
 * Fills an end-of-inning scoreboard. SetText writes each team's name, runs, hits and errors, plus
 * an inning caption, into the matching labels. Any label left unassigned is skipped, so the dialog
 * works with only some of these fields present.
 */
using Zenmetor.Localization;
using UnityEngine;

public class DialogEndOfInning : UIDialog 
{
    public UILabel HTeamErrors;
    public UILabel HTeamHits;
    public UILabel HTeamName;
    public UILabel HTeamScore;
    public UILabel InningStr;
    public UILabel VTeamErrors;
    public UILabel VTeamHits;
    public UILabel VTeamName;
    public UILabel VTeamScore;

    /// <summary>
    /// Arguments arrive visitor first, then home, but are written home first; the order of the
    /// writes does not matter because each label is independent. Numbers use plain ToString, so 7
    /// hits shows as "7".
    /// </summary>
    public void SetText(string _VTeamName, int _VTeamScore, int _VTeamHits, int _VTeamErrors, string _HTeamName, int _HTeamScore,	int _HTeamHits, int _HTeamErrors, string _InningStr)
    {
        if(this.HTeamErrors != null)
        {
            this.HTeamErrors.text = _HTeamErrors.ToString();
        }
        
        if(this.HTeamHits != null)
        {
            this.HTeamHits.text = _HTeamHits.ToString();
        }

        if(this.HTeamName != null)
        {
            this.HTeamName.text = _HTeamName;
        }
       
        if(this.HTeamScore != null)
        {
            this.HTeamScore.text = _HTeamScore.ToString();
        }

        if(this.InningStr != null)
        {
            this.InningStr.text = _InningStr;
        }

        if(this.VTeamErrors != null)
        {
            this.VTeamErrors.text = _VTeamErrors.ToString();
        }

        if(this.VTeamHits != null)
        {
            this.VTeamHits.text = _VTeamHits.ToString();
        }

        if(this.VTeamName != null)
        {
            this.VTeamName.text = _VTeamName;
        }

        if(this.VTeamScore != null)
        {
            this.VTeamScore.text = _VTeamScore.ToString();
        }
    }
}
