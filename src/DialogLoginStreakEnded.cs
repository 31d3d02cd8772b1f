/*
 * Shows the streak-ended dialog: the missed day and reward, a hint to start again, and a countdown
 * to when the next bonus day begins. Setup fills the labels once and attaches the caller's action
 * to OnClose. Update recomputes the countdown label every frame so it keeps ticking while the
 * dialog is open.
 */
using Zenmetor.Localization;
using UnityEngine;
using System;
public class DialogLoginStreakEnded : UIDialog {

    public UILabel HeaderLabel;
    public UILabel DescriptionLabel;
    public UILabel MissedOutLabel;
    public UILabel DayNumberLabel;

    public UILabel MissedLabel;
    public UILabel StartAgainLabel;
    public UILabel WhenLabel;

    public UILabel okButtonLabel;

    public void Setup(int iDayMissed, string strRewardText, Action _okChoiceAction)
    {
        OnClose += _okChoiceAction;

        if (HeaderLabel != null)
            HeaderLabel.text = Strings.GetString("LOGIN STREAK ENDED");

        if (DescriptionLabel != null)
            DescriptionLabel.text = Strings.GetString("You missed a day and your login streak has ended");

        if (MissedOutLabel != null)
            MissedOutLabel.text = string.Format(Strings.GetString("You missed out on {0}!"), strRewardText);


        if (DayNumberLabel != null)
            DayNumberLabel.text = string.Format(Strings.GetString("Day {0}"), iDayMissed);

        if (MissedLabel != null)
            MissedLabel.text = Strings.GetString("MISSED");

        if (StartAgainLabel != null)
            StartAgainLabel.text = Strings.GetString("Login Tomorrow to Earn First Day Bonus");

        if (WhenLabel != null)
            WhenLabel.text = SetWhenLabelTextIncludingClock();

        if (okButtonLabel != null)
            okButtonLabel.text      = Strings.GetString("OK");
    }

    public void OKChoiceAction()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();

        //Close will destroy Dialog so any calls to its members after Close() will fail as the reference is destroyed
        Close();
    }

    public string SetWhenLabelTextIncludingClock()
    {
        string strLabelText = null;

        // The next bonus day begins one day after LoginBonusStartTime, measured against the
        // storage manager's current time. Example: if that moment is 3 hours away, the label shows
        // the prompt with that remaining time; once it has passed, the label is blank.
        System.TimeSpan timeSpanTilNextLoginDayStarts = AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusStartTime.AddDays(1) - AppManager.Instance.StorageManager.CurrentDateTime();
        if (timeSpanTilNextLoginDayStarts > System.TimeSpan.Zero)
        {
            strLabelText = string.Format(Strings.GetString("Bonus Available in {0}"), StringUtils.GetTimeRemainingLabel(timeSpanTilNextLoginDayStarts));
        }
        else
        {
            strLabelText = string.Empty;
        }
        return strLabelText;
    }

    void Update()
    {
        // Runs every frame; the null check keeps a dialog without this label from failing.
        if (WhenLabel != null)
            WhenLabel.text = SetWhenLabelTextIncludingClock();
    }
}
