/*
 * Fills the post-game result dialog: title, prize text, an optional reward and one of two status
 * panels. With no prime event the three division status lines are shown; with a prime event the
 * prime panel shows whether the game was won and, on a win, the points earned or that the event
 * has ended. The OK callback is subscribed to the close event, so it runs whenever the dialog
 * closes.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogPostGamePrize : UIDialog
{
    public UILabel ButtonOKLabel;
    public UILabel OverallTitleLabel;
    public UILabel PrizeTitleLabel;
    public UILabel PrizeTextLabel;
    public RewardItem RewardItem;
    public GameObject RewardItemRoot;
    public UILabel StatusLine1Label;
    public UILabel StatusLine2Label;
    public UILabel StatusLine3Label;
    public GameObject DivisionStatus;
    public GameObject PrimeGameStatus;
    public PrimeEventItem PrimeEventItem;
    public UILabel YouNowHaveLabel;
    public UILabel YouWonLabel;
    public UILabel PointsLabel;

    public void Setup(GameData activeGame, UserPrimeEventData primeEvent, string overallTitle, string prizeTitle, string prizeText, RewardData rewardData,
        string status1Str, string status2Str, string status3Str, System.Action _okButtonAction)
    {
        // Subscribing with += means the callback fires on close however the dialog is closed, and
        // each Setup call adds one more subscription.
        OnClose += _okButtonAction;

        if (ButtonOKLabel != null)
        {
            ButtonOKLabel.text = Strings.GetString("OK");
        }

        if (OverallTitleLabel != null)
        {
            OverallTitleLabel.text = overallTitle;
        }

        if (PrizeTitleLabel != null)
        {
            PrizeTitleLabel.text = prizeTitle;
        }

        if (PrizeTextLabel != null)
        {
            PrizeTextLabel.text = prizeText;
        }

        // The reward root is only switched on here; with no reward data it is left in whatever
        // state the prefab has.
        if (rewardData != null)
        {
            if (RewardItem != null)
            {
                RewardItem.Set(rewardData);
            }

            if (RewardItemRoot != null)
            {
                RewardItemRoot.SetActive(true);
            }
        }

        // division
        if (primeEvent == null)
        {
            if (StatusLine1Label != null)
            {
                StatusLine1Label.text = status1Str;
            }
            if (StatusLine2Label != null)
            {
                StatusLine2Label.text = status2Str;
            }
            if (StatusLine3Label != null)
            {
                StatusLine3Label.text = status3Str;
            }

            DivisionStatus.SetActive(true);
            PrimeGameStatus.SetActive(false);
        }
        // prime game
        else
        {
            DivisionStatus.SetActive(false);
            PrimeGameStatus.SetActive(true);

            if (PrimeEventItem != null)
            {
                PrimeEventItem.Set(primeEvent);
            }

            // The game result is only consulted for prime events.
            if (activeGame.DidCurrentUserWon())
            {
                if (YouNowHaveLabel != null) YouNowHaveLabel.text = Strings.GetString("You Now Have");
                if (YouWonLabel != null) YouWonLabel.text = Strings.GetString("You Won!");
                if (PointsLabel != null) 
                {
                    // The event counts as ended when there is no next active event or the next
                    // active one is not the event the user is in; for example if the user is in
                    // event A and the next active event is B, the label reads "Event complete".
                    PrimeEventConfig nextScoringPrimeEvent = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetNextActive();                
                    bool eventEnded = false;
                    if (nextScoringPrimeEvent == null || 
                        nextScoringPrimeEvent.ID != AppManager.Instance.StorageManager.UserData.PrimeEventData.PrimeEventID)
                    {
                        eventEnded = true;
                    }

                    if (!eventEnded)
                    {
                        // Points come from the configured score for the user's overall win-streak
                        // index.
                        PointsLabel.text = string.Format(
                            Zenmetor.Localization.Strings.GetString("+{0} POINTS"),
                            AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetScoreForWinningStreakLen(primeEvent.OverallWinStreakIndex));
                    }
                    else
                    {
                        PointsLabel.text = Zenmetor.Localization.Strings.GetString("Event complete");
                    }
                }
            }
            else
            {
                if (YouNowHaveLabel != null) YouNowHaveLabel.text = Strings.GetString("You Still Have");
                if (YouWonLabel != null) YouWonLabel.text = Strings.GetString("You Lost");
                // A loss shows no points text.
                if (PointsLabel != null) PointsLabel.text = string.Empty;
            }
        }               
    }

    public void OKButtonAction()
    {                       
        Close();
    }
}
