/*
 * Runs a turn-status dialog for the active game. Setup fills its labels, shows or hides its
 * buttons and reward panels from the caller's values and the active game, then asks the mail
 * service for messages tagged with the game's ID so a message indicator can be lit. Setup also
 * registers the dialog with BackKeyManager, and Dismiss removes it again. The other public methods
 * are button handlers that read AppManager's active game to build stats or last-inning text for a
 * scrollable popup, open chat or matchup views, request a rematch or offer a resignation. The
 * callback stored by Setup runs when the dialog closes through Dismiss or Autoplay.
 */
using zenmetor.Telbeto;
using System;
using Zenmetor.Localization;
using System.Collections.Generic;
using UnityEngine;

public class DialogNotYourTurn : MonoBehaviour {
    /// <summary>
    /// Setup checks each of these button references for null before changing it, so any of them may
    /// be left unassigned.
    /// </summary>
    public GameObject LastInningButton;
    public GameObject RematchButton;
    public GameObject NoRematchButton;
    public GameObject ExitButton;
    public GameObject ResignButton;
    /// <summary>
    /// These two are containers that Setup shows or hides as a whole; their text labels are written
    /// only when the container is shown.
    /// </summary>
    public GameObject CurrencyEarnedForInning = null;
    public GameObject AchievementEarned = null;
    /// <summary>
    /// Lit by the mail query result or by a matching mail notification, and cleared only in
    /// StartChatAction.
    /// </summary>
    public GameObject MessageIndicator;
    /// <summary>
    /// Written only by SetText; Setup leaves it untouched.
    /// </summary>
    public UILabel Text;
    /// <summary>
    /// Each of these labels gets the matching string and colour argument in Setup.
    /// </summary>
    public UILabel Text1Label;
    public UILabel Text2Label;
    public UILabel Text3Label;
    public UILabel Text4Label;
    public UILabel TextExtraLabel;
    public UILabel TextCurrencyEarnedForInning = null;
    public UILabel TextAchievementEarnedTitle = null;
    public UILabel TextAchievementEarnedName = null;
    public UILabel TextAchievementPromptToCollectReward = null;

    public GameObject ChatButton;
    /// <summary>
    /// Set by Setup and invoked by Dismiss and Autoplay; when it is null, closing the dialog calls
    /// nothing.
    /// </summary>
    Action _onDismiss;


    /// <summary>
    /// Resets the dialog for the current turn. Rematch, no-rematch and resign are always hidden and
    /// exit is always shown. The last-inning button is shown when there is a log and hidden when
    /// there is none. Chat is offered only in a non-simulated game whose matchup is
    /// not a playoff, tournament or league simulation.
    /// </summary>
    public void Setup(string text1, string text2, string text3, string text4, string textExtra, int iCurrencyEarnedForInning, string strEndOfInningAwardAchieved, int iQuantityOfAchievements, Color32 color1, Color32 color2, Color32 color3, Color32 color4, Color32 colorExtra, Action onDismiss)
    {
        _onDismiss = onDismiss;
		// Both flags are read from the active game each time Setup runs, so ChatButton follows
		// whichever game is currently loaded.
		bool isSimulated = AppManager.Instance.ActiveGame.SimulatePartsOfGame;
		bool isTournament = AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation || AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation || AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation;
        bool showChat = !isSimulated && !isTournament;
        if (RematchButton != null)
        {
            RematchButton.SetActive(false);
        }
        if (NoRematchButton != null)
        {
            NoRematchButton.SetActive(false);
        }
        if (ExitButton != null)
        {
            ExitButton.SetActive(true);
        }
        if (LastInningButton != null)
        {
            // The last-inning button is only useful when ShowLastInning has a log to render, so
            // its visibility follows whether LastInningLog exists.
            LastInningButton.SetActive(AppManager.Instance.ActiveGame.LastInningLog != null);
        }
        if (Text1Label != null)
        {
            Text1Label.text = text1;
            Text1Label.color = color1;
        }
        if (Text2Label != null)
        {
            Text2Label.text = text2;
            Text2Label.color = color2;
        }
        if (Text3Label != null)
        {
            Text3Label.text = text3;
            Text3Label.color = color3;
        }
        if (Text4Label != null)
        {
            Text4Label.text = text4;
            Text4Label.color = color4;
        }
        if (TextExtraLabel != null)
        {
            TextExtraLabel.text = textExtra;
            TextExtraLabel.color = colorExtra;
        }

        if (CurrencyEarnedForInning != null)
        {
            // Only a positive amount shows the panel. For example, 150 gives "+ 150 Cash", while 0
            // or a negative amount hides it. The text is built directly and not passed through
            // Strings.
            if (iCurrencyEarnedForInning > 0)
            {
                CurrencyEarnedForInning.SetActive(true);
                TextCurrencyEarnedForInning.text = string.Format("+ {0} Cash", iCurrencyEarnedForInning);
            }
            else
            {
                CurrencyEarnedForInning.SetActive(false);
            }
        }




        if (AchievementEarned != null)
        {
            // A count of 0 hides the panel, 1 shows the single award's name, and any other count,
            // negative included, shows the count instead.
            if (iQuantityOfAchievements == 0)
            {
                AchievementEarned.SetActive(false);
            }
            else
            {
                AchievementEarned.SetActive(true);

                if (iQuantityOfAchievements == 1)
                {
                    if (TextAchievementEarnedTitle != null)
                    {
                        TextAchievementEarnedTitle.text = Strings.GetString("Achievement Unlocked:");
                    }

                    if (TextAchievementEarnedName != null)
                    {
                        // The award string passed in is itself used as the localization key.
                        TextAchievementEarnedName.text = Strings.GetString(strEndOfInningAwardAchieved);
                    }


                }
                else
                {
                    if (TextAchievementEarnedTitle != null)
                    {
                        TextAchievementEarnedTitle.text = Strings.GetString("Achievement(s) Unlocked:");
                    }

                    if (TextAchievementEarnedName != null)
                    {
                        // With 3 achievements, the localized "{0} Achievements!" pattern yields "3
                        // Achievements!".
                        TextAchievementEarnedName.text = string.Format(Strings.GetString("{0} Achievements!"), iQuantityOfAchievements);
                    }
                }


                // The reward prompt is set for both the single and the multiple case.
                if (TextAchievementPromptToCollectReward != null)
                {
                    TextAchievementPromptToCollectReward.text = Strings.GetString("Go to Stats/Achievements to Collect A Reward!");
                }
            }
        }

        if (ChatButton != null)
        {
            ChatButton.SetActive(showChat);
        }

        // check if we have a message waiting....

        List<string> tags = new List<string>();
        // The tag list holds only the active game's ID, so only messages tagged with that game are
        // requested.
        tags.Add(AppManager.Instance.ActiveGame.ID);

        // The reply is handled in OnGetMailForThisGame, which can only turn the indicator on.
        Telbeto.Instance.GetMail(0, 20, true, tags, OnGetMailForThisGame);

        if (ResignButton != null)
        {
            ResignButton.SetActive(false);
        }

        // Registers the dialog with BackKeyManager; Dismiss is the method here that removes it.
        BackKeyManager.Instance.AddToStack(this.gameObject);
    }

    /// <summary>
    /// Lights the indicator only when the status is OK and at least one message came back. Any
    /// other reply leaves the indicator as it was and never hides it.
    /// </summary>
    void OnGetMailForThisGame(GetMailMessage message)
    {
        if (message.response.status == Status.OK && message.response.messages != null && message.response.messages.Count > 0)
        {
            if (MessageIndicator != null)
            {
                MessageIndicator.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Every notification's body is logged, but the indicator is lit only when the message's tags
    /// include the active game's ID.
    /// </summary>
    void OnMailMessageNotification(MailMessageNotification mailMessageNotification)
    {
        Debug.Log("Mail Message Notification: " + mailMessageNotification.message.body);

        if (mailMessageNotification.message.tags.Contains(AppManager.Instance.ActiveGame.ID))
        {
            if (MessageIndicator != null)
            {
                MessageIndicator.SetActive(true);
            }
        }
    }



    /// <summary>
    /// The stack entry is removed and the object is deactivated before the callback runs, so the
    /// callback sees the dialog already hidden.
    /// </summary>
    public void Dismiss()
    {
        BackKeyManager.Instance.RemoveFromStack(this.gameObject);
        this.gameObject.SetActive(false);

        if (_onDismiss != null)
        {
            _onDismiss();
        }
    }

    /// <summary>
    /// The auto-sim flag is set before the callback runs, so anything the callback starts can
    /// already read it.
    /// </summary>
    public void Autoplay()
    {
        this.gameObject.SetActive(false);
        GameplayManager.Instance.bUserWantsToAutoSimOneTurn = true;
        if (_onDismiss != null)
        {
            _onDismiss();
        }
    }

    /// <summary>
    /// Writes to the separate Text label, not to the four numbered labels, and does nothing when
    /// Text is unassigned.
    /// </summary>
    public void SetText(string text)
    {
        if (Text != null)
        {
            Text.text = text;
        }
    }

    /// <summary>
    /// Builds one block of text in this order: visiting batting, home batting, visiting pitching,
    /// then home pitching, separated by newlines.
    /// </summary>
    public void ShowStats()
    {
        string strStats = string.Empty;

        strStats += BaseballStatFormat.GetInGameBattingStatsTextForPlayersAndTeam(AppManager.Instance.ActiveGame.VisitingTeam);
        strStats += "\n";
        strStats += BaseballStatFormat.GetInGameBattingStatsTextForPlayersAndTeam(AppManager.Instance.ActiveGame.HomeTeam);
        strStats += "\n";

        strStats += BaseballStatFormat.GetInGamePitchingStatsTextForPlayersAndTeam(AppManager.Instance.ActiveGame.VisitingTeam);
        strStats += "\n";
        strStats += BaseballStatFormat.GetInGamePitchingStatsTextForPlayersAndTeam(AppManager.Instance.ActiveGame.HomeTeam);


        // Assigning transform.parent keeps the world transform, so position, rotation and scale
        // are reset as local values. The popup then sits at popupsRoot's origin, moved to -10 on
        // the local z axis.
        GameObject dialog = (GameObject)GameObject.Instantiate(HUDController.Instance.dialogScrollableText);
        dialog.transform.parent = HUDController.Instance.popupsRoot;
        dialog.transform.localPosition = Vector3.zero + (Vector3.forward * -10.0f);
        dialog.transform.localRotation = Quaternion.identity;
        dialog.transform.localScale = Vector3.one;
        DialogScrollableText dialogScript = dialog.GetComponent<DialogScrollableText>();
        if (dialogScript != null)
        {
            dialogScript.SetText(strStats);
            dialogScript.Show();
        }
    }

    public void ShowMatchup()
    {
        HUDController.Instance.ShowMatchupPopup();
    }

    /// <summary>
    /// Does nothing when the active game has no last-inning log, so no popup appears.
    /// </summary>
    public void ShowLastInning()
    {
        string strInning;

        InningLogEntry log = AppManager.Instance.ActiveGame.LastInningLog;
        if(log != null)
        {
            string strInningSummary = string.Empty;

            strInningSummary += string.Format(Strings.GetString("Previously:") + "\n");
            // The score at the start of the inning names the leader first. For example, visitors 2
            // and home 4 gives "<home name> led, 4 - 2", and a 3 - 3 tie reuses {0} for both
            // numbers.
            if (log.VisitingTeamIncomingScore > log.HomeTeamIncomingScore)
            {
                strInning = Strings.GetString("{0} led, {1} - {2}");
                strInningSummary += string.Format(strInning, AppManager.Instance.ActiveGame.VisitingTeam.Name, log.VisitingTeamIncomingScore, log.HomeTeamIncomingScore);
            }
            else if (log.HomeTeamIncomingScore > log.VisitingTeamIncomingScore)
            {
                strInning = Strings.GetString("{0} led, {1} - {2}");
                strInningSummary += string.Format(strInning, AppManager.Instance.ActiveGame.HomeTeam.Name, log.HomeTeamIncomingScore, log.VisitingTeamIncomingScore);
            }
            else
            {
                strInning = Strings.GetString("The game was tied, {0} - {0}");
                strInningSummary += string.Format(strInning, log.VisitingTeamIncomingScore);
            }
            strInningSummary += "\n\n";

            // The pitcher line is written once per log, before any plays.
            strInningSummary += string.Format(Strings.GetString("{0} Pitcher: {1}"), log.PitchingTeamName, log.PitcherName) + "\n\n";
            foreach (InningLogEntry.PlayLogEntry play in log.Plays)
            {
                // The batter header appears only when the play has a batter name. Outs and base
                // status are added only when MenOnBaseStatus is set, and outs only when there is
                // at least one.
                if (play.BatterName != null)
                {
                    strInningSummary += string.Format(Strings.GetString("{0} Batter: {1}"), log.BattingTeamName, play.BatterName) + "\n";
                    if (play.MenOnBaseStatus != null)
                    {
                        if (play.OutsCount > 0)
                        {
                            strInningSummary += string.Format(Strings.GetString("Outs: {0}"), play.OutsCount) + "\n";
                        }
                        strInningSummary += Strings.GetString(play.MenOnBaseStatus) + "\n";
                    }
                }
                // Events are appended for every play, whether or not a batter header was written.
                foreach (InningLogEntry.EventLogEntry evt in play.Events)
                {
                    strInningSummary += evt.GetLocalizedString() + "\n";
                }
                strInningSummary += "\n";
            }
            // Runs, hits and the closing score appear only for a completed inning. An inning still
            // in progress ends the text after its plays.
            if (log.InningIsComplete)
            {
                strInningSummary += Strings.GetString("End of Inning\n");
                strInningSummary += string.Format(Strings.GetString("Runs: {0}"), log.RunsCount) + "\n";
                strInningSummary += string.Format(Strings.GetString("Hits: {0}"), log.HitsCount) + "\n\n";
                if (AppManager.Instance.ActiveGame.Complete)
                {
                    strInningSummary += string.Format(Strings.GetString("The Game Is Over!") + "\n");
                    strInning = Strings.GetString("{0} wins, {1} - {2}");
                    // The winner is chosen by the scores at the end of the inning. The visitors
                    // must have strictly more; in any other case the home team is named.
                    if (log.VisitingTeamOutgoingScore > log.HomeTeamOutgoingScore)
                    {
                        strInningSummary += string.Format(strInning, AppManager.Instance.ActiveGame.VisitingTeam.Name, log.VisitingTeamOutgoingScore, log.HomeTeamOutgoingScore);
                    }
                    else
                    {
                        strInningSummary += string.Format(strInning, AppManager.Instance.ActiveGame.HomeTeam.Name, log.HomeTeamOutgoingScore, log.VisitingTeamOutgoingScore);
                    }
                    strInningSummary += "\n\n";
                }
                else
                {
                    // Mirrors the opening score logic in the present tense, using the scores at
                    // the end of the inning instead of those at its start.
                    strInningSummary += string.Format(Strings.GetString("Currently:") + "\n");
                    if (log.VisitingTeamOutgoingScore > log.HomeTeamOutgoingScore)
                    {
                        strInning = Strings.GetString("{0} leads, {1} - {2}");
                        strInningSummary += string.Format(strInning, AppManager.Instance.ActiveGame.VisitingTeam.Name, log.VisitingTeamOutgoingScore, log.HomeTeamOutgoingScore);
                    }
                    else if (log.HomeTeamOutgoingScore > log.VisitingTeamOutgoingScore)
                    {
                        strInning = Strings.GetString("{0} leads, {1} - {2}");
                        strInningSummary += string.Format(strInning, AppManager.Instance.ActiveGame.HomeTeam.Name, log.HomeTeamOutgoingScore, log.VisitingTeamOutgoingScore);
                    }
                    else
                    {
                        strInning = Strings.GetString("The game is tied, {0} - {0}");
                        strInningSummary += string.Format(strInning, log.VisitingTeamOutgoingScore);
                    }
                    strInningSummary += "\n\n";
                }
            }

            // The popup is built the same way as in ShowStats, under popupsRoot at local z -10.
            GameObject dialog = (GameObject)GameObject.Instantiate(HUDController.Instance.dialogScrollableText);
            dialog.transform.parent = HUDController.Instance.popupsRoot;
            dialog.transform.localPosition = Vector3.zero + (Vector3.forward * -10.0f);
            dialog.transform.localRotation = Quaternion.identity;
            dialog.transform.localScale = Vector3.one;
            DialogScrollableText dialogScript = dialog.GetComponent<DialogScrollableText>();
            if (dialogScript != null)
            {
                dialogScript.SetText(strInningSummary);
                dialogScript.Show();
            }
        }
    }

    public void StartChatAction()
    {
        // HUDController decides from this object's collider whether the click is accepted. If it
        // is rejected, nothing changes, including the indicator.
        if (!HUDController.Instance.ProposeClick(gameObject.collider))
        {
            return;
        }
        Debug.Log("Start Chat Action Pressed");

        // Opening chat counts as seeing any waiting message, so the indicator is cleared first.
        if (MessageIndicator != null)
        {
            MessageIndicator.SetActive(false);
        }

        HUDController.Instance.ShowChatDialog(OnChatDismiss);
    }

    public void OnChatDismiss()
    {
    }

    public void RematchAction()
    {
        Debug.Log("Rematch Action");


        // For Facebook matches the current user's team name is passed first. A visiting user sends
        // the visiting name then the home name, and a home user sends the reverse.
        if (AppManager.Instance.ActiveGame.IsFacebookMatch)
        {
            if (AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam())
            {
                HUDController.Instance.FacebookRematch(
                    AppManager.Instance.ActiveGame.OpponentID(AppManager.Instance.StorageManager.UserData.ID), 
                    AppManager.Instance.ActiveGame.VisitingTeamFacebookName, 
                    AppManager.Instance.ActiveGame.HomeTeamFacebookName, 
                    OnRematch);
            }
            else
            {
                HUDController.Instance.FacebookRematch(
                    AppManager.Instance.ActiveGame.OpponentID(AppManager.Instance.StorageManager.UserData.ID), 
                    AppManager.Instance.ActiveGame.HomeTeamFacebookName, 
                    AppManager.Instance.ActiveGame.VisitingTeamFacebookName, 
                    OnRematch);
            }
        }
        else
        {
            // Non-Facebook matches need only the opponent's ID, resolved against the stored user's
            // ID.
            HUDController.Instance.Rematch(AppManager.Instance.ActiveGame.OpponentID(AppManager.Instance.StorageManager.UserData.ID), OnRematch);
        }
    }

    public void ResignAction()
    {
        Debug.Log("Resign Action");

        // The penalty flag is worked out before the confirmation opens, so the prompt can reflect
        // it; the other two arguments are passed as null.
        bool penalize = AppManager.Instance.GameManager.WouldCurrentUserGetPenaltyIfHeResignedActiveGame();            
        HUDController.Instance.ShowResignGameConfirmation(null, null, penalize);
    }

    /// <summary>
    /// Completion callback shared by both rematch paths. It opens a "Rematch Created" text popup
    /// whose close handler does nothing.
    /// </summary>
    void OnRematch(bool success, string opponentID)
    {
        HUDController.Instance.ShowTextPopup("Rematch Created", OnCloseRematchFeedbackDialog);
    }

    void OnCloseRematchFeedbackDialog()
    {
    }
}
