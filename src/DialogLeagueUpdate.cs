/*
 * Fills a league update dialog with a title and two lines of text, and sends the user to the
 * leagues screen from its button. Set picks the message in priority order: a completed league,
 * then a list of played road games, then a league close to expiring, then a default progress
 * message. Every label is optional and is skipped when it is unassigned.
 */
using Zenmetor.Localization;
using UnityEngine;
using System.Collections.Generic;
using System;

public class DialogLeagueUpdate : UIDialog
{
    public UILabel titleLabel;
    public UILabel text1Label;
    public UILabel text2Label;
    public UILabel buttonLabel;

    public void Set(bool bComplete, List<LeagueGameProgressionData> lgpdList, string strOppName, bool bTimeRunningOut)
    {
        if (titleLabel != null)
            titleLabel.text      = Strings.GetString("LEAGUE UPDATE");

        // Completion overrides everything else, so game results and the expiry warning are ignored
        // when bComplete is true.
        if (bComplete)
        {
            if (text1Label != null)
                text1Label.text      = Strings.GetString("A League has completed!");

            if (text2Label != null)
                text2Label.text      = Strings.GetString("See if you have earned a reward!");
        }
        else if ((lgpdList != null) && (lgpdList.Count > 0))
        {
            // A single game gets a line naming the opponent and the score; two or more games get
            // tallied counts instead. A null or empty list falls through to the expiry check.
            if (lgpdList.Count == 1)
            {
                if (text1Label != null)
                    text1Label.text      = Strings.GetString("Your team played a road game!");

                if (text2Label != null)
                {
                    if (lgpdList[0].UserFinalScore > lgpdList[0].OpponentFinalScore)
                        text2Label.text      = String.Format( Strings.GetString("{0} won, {1} - {2}"), strOppName, lgpdList[0].UserFinalScore, lgpdList[0].OpponentFinalScore);
                    else
                        text2Label.text      = String.Format( Strings.GetString("You beat {0}, {1} - {2}"), strOppName, lgpdList[0].OpponentFinalScore, lgpdList[0].UserFinalScore);
                }
            }
            else      // multiple games played -- show Win/Loss
            {
                int iLossNum = 0;
                int iWinNum  = 0;

                foreach (LeagueGameProgressionData data in lgpdList) 
                {
                    // A tie counts as a loss, since only a strictly higher user score adds a win.
                    if (data.UserFinalScore > data.OpponentFinalScore)
                        iWinNum ++;
                    else
                        iLossNum ++;
                }   

                if (text1Label != null)
                    text1Label.text = String.Format( Strings.GetString("Your team played {0} road games!"), (iLossNum + iWinNum) );

                if (text2Label != null)
                {
                    if (iWinNum == 0)
                        text2Label.text = String.Format( Strings.GetString("You got {0} Wins!"), iLossNum );
                    else if (iLossNum == 0)
                        text2Label.text = String.Format( Strings.GetString("You got {0} Losses"), iWinNum );     
                    else
                        text2Label.text = String.Format( Strings.GetString("You Won {0} and Lost {1}"), iLossNum, iWinNum );     
                }
            }
        }
        else if (bTimeRunningOut)
        {
            if (text1Label != null)
                text1Label.text      = Strings.GetString("Your League has almost expired!");

            if (text2Label != null)
                text2Label.text      = Strings.GetString("Play remaining games now to avoid forfeits!");
        }
        else
        {
            if (text1Label != null)
                text1Label.text      = Strings.GetString("League Play continues");

            if (text2Label != null)
                text2Label.text      = Strings.GetString("See your current standing!");
        }

        // The button label is set in every case, after the message branch.
        if (buttonLabel != null)
            buttonLabel.text = Strings.GetString("VIEW LEAGUES");
    }

    public void GoToLeagueAction()
    {        
        ShellManager.Instance.CompeteLeaguesPressed();
                   
        //Close will destroy Dialog so any calls to its members after Close() will fail as the reference is destroyed       
        Close();
    }   
}
