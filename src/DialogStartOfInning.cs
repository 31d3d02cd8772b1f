/*
 * Drives the start-of-inning popup, which shows up to five colored text lines and decides from the
 * active game's state which action buttons appear. Setup must run first. It stores the dismiss
 * callback, toggles the last-inning, autoplay, resign and chat buttons, and asks the mail service
 * for messages tagged with the game's ID to light a message indicator. It also builds text labels
 * and widened colliders for the exit and resign buttons. Most button handlers first ask
 * HUDController.ProposeClick to accept the click on this dialog's collider, then either close the
 * dialog and run the stored callback or open another popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogStartOfInning : MonoBehaviour
{
	public GameObject LastInningButton;
	public GameObject AutoplayButton;
	public GameObject ResignButton;
	public GameObject MessageIndicator;
	public UILabel Text1Label;
	public UILabel Text2Label;
	public UILabel Text3Label;
	public UILabel Text4Label;
	public UILabel TextExtraLabel;
	public UILabel Text;
	public GameObject ChatButton;

	/// <summary>
	/// Stored by Setup and invoked by Dismiss and Autoplay after the dialog is hidden; when it is
	/// null, nothing runs on close.
	/// </summary>
	private System.Action _onDismiss;
	/// <summary>
	/// When true, Dismiss closes the dialog without asking HUDController to accept the click.
	/// </summary>
	public bool force = false;

	/// <summary>
	/// These are found or created at the end of Setup and stay null until it runs.
	/// </summary>
	private GameObject exitButton;
	private GameObject resignText;
	private GameObject exitText;

	public void Setup(string text1, string text2, string text3, string text4, string textExtra, Color32 color1, Color32 color2, Color32 color3, Color32 color4, Color32 colorExtra, System.Action onDismiss)
	{
		// Registers this dialog with the back key manager so the back key can act on it.
		BackKeyManager.Instance.AddToStack(gameObject);

		_onDismiss = onDismiss;
		
		bool isComplete = AppManager.Instance.ActiveGame.Complete;
		bool simulatingPartOfGame = AppManager.Instance.ActiveGame.SimulatePartsOfGame;
		bool netPlay = AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation;
		// Chat is offered only when the game is neither partly simulated nor a playoff simulation.
		bool isAllowAsyncSim = !simulatingPartOfGame && !netPlay;
		
		if(LastInningButton != null)
		{
			// The button is hidden when there is no log, because ShowLastInning has nothing to
			// display without one.
			if(AppManager.Instance.ActiveGame.LastInningLog == null)
			{
				//First inning or else not sure why last inning log would be empty
				LastInningButton.SetActive(false);
			}
			else
			{
				LastInningButton.SetActive(true);
			}
		}
		if(AutoplayButton != null)
		{
			bool autoPlayButtonIsAppropriate = false;
			
			// A completed game never gets autoplay. A partly simulated game that is not a playoff
			// simulation gets it only in the bottom half. Every other game needs a lead of more
			// than two runs, and a playoff simulation must also be in the bottom half. Example:
			// home 7, visiting 3 gives a difference of 4, which qualifies; 5 to 3 gives 2, which
			// does not.
			if(!isComplete)
			{
				if(simulatingPartOfGame && !netPlay)
				{
					if(AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom)
					{
						autoPlayButtonIsAppropriate = true;
					}
				}
				else
				{
						int scoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
						
						if(scoreDiff > 2 || scoreDiff < -2)
						{
							if((AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom && netPlay) || !netPlay)
							{
								autoPlayButtonIsAppropriate = true;
							}
						}
				}
			}

			// This runs only when AutoplayButton is assigned, because it sits inside that block.
			// It applies to whatever object the field holds at this point.
			if (ResignButton != null)
			{
				ResignButton.SetActive(!isComplete);
			}

			if(autoPlayButtonIsAppropriate)
			{
				AutoplayButton.SetActive(true);
			}
			else
			{
				AutoplayButton.SetActive(false);
			}

		}
		
		// Each label is null-checked, so a prefab that lacks some labels still sets up.
		if(Text1Label != null)
		{
			Text1Label.text = text1;
			Text1Label.color = color1;
		}
		
		if(Text2Label != null)
		{
			Text2Label.text = text2;
			Text2Label.color = color2;
		}
		
		if(Text3Label != null)
		{
			Text3Label.text = text3;
			Text3Label.color = color3;
		}
		
		if(Text4Label != null)
		{
			Text4Label.text = text4;
			Text4Label.color = color4;
		}
		
		if(TextExtraLabel != null)
		{
			TextExtraLabel.text = textExtra;
			TextExtraLabel.color = colorExtra;
		}
		
		if(ChatButton != null)
		{
			ChatButton.SetActive(isAllowAsyncSim);
		}
		
		List<string> tags = new List<string>();
		tags.Add(AppManager.Instance.ActiveGame.ID);
		
		// Requests up to 20 messages from index 0 that carry the game's ID as a tag; the reply
		// arrives later in OnGetMailForThisGame.
		zenmetor.Telbeto.Telbeto.Instance.GetMail(0, 20, true, tags, OnGetMailForThisGame, 0f);


		// The exit button is the first child of TopRightAnchor. A localized label is placed 91
		// units to its left, and the collider is widened to 240 and centered at -90 so the label
		// area also takes taps. The collider's Y and Z size and center are kept.
		exitButton = transform.FindChild("TopRightAnchor").GetChild(0).gameObject;
		exitText = new GameObject("ExitText");
		exitText.transform.parent = exitButton.transform;
		exitText.transform.localPosition = Vector3.zero;
		UILabel label = exitText.AddComponent<UILabel>();
		// The new label borrows its font from Text1Label.
		label.font = Text1Label.font;
		label.text = Zenmetor.Localization.Strings.GetString("Exit");
		exitText.transform.localPosition = new Vector3(-91.0f, 0.0f, 0.0f);
		exitText.transform.localScale = new Vector3(72, 54, 1);
		exitButton.GetComponent<BoxCollider>().size = new Vector3(240.0f,exitButton.GetComponent<BoxCollider>().size.y, exitButton.GetComponent<BoxCollider>().size.z);
		exitButton.GetComponent<BoxCollider>().center = new Vector3(-90.0f,exitButton.GetComponent<BoxCollider>().center.y, exitButton.GetComponent<BoxCollider>().center.z);

		// Replaces the ResignButton field with the first child of TopLeftAnchor. Only the
		// visibility set earlier in Setup used the previous reference.
		ResignButton = transform.FindChild("TopLeftAnchor").GetChild(0).gameObject;
		resignText = new GameObject("ResignText");
		resignText.transform.parent = ResignButton.transform;
		resignText.transform.localPosition = Vector3.zero;
		UILabel label2 = resignText.AddComponent<UILabel>();
		label2.font = Text1Label.font;
		label2.text = Zenmetor.Localization.Strings.GetString("Resign");
		// Mirrors the exit button on the right side: the label sits at +95 and the collider is 270
		// wide, centered at 92.
		resignText.transform.localPosition = new Vector3(95.0f, 0.0f, 0.0f);
		resignText.transform.localScale = new Vector3(45, 62, 1);
		ResignButton.GetComponent<BoxCollider>().size = new Vector3(270.0f,ResignButton.GetComponent<BoxCollider>().size.y, ResignButton.GetComponent<BoxCollider>().size.z);
		ResignButton.GetComponent<BoxCollider>().center = new Vector3(92.0f, ResignButton.GetComponent<BoxCollider>().center.y, ResignButton.GetComponent<BoxCollider>().center.z);
	}
	
	/// <summary>
	/// Shows the indicator only for an OK reply with at least one message. It never hides it.
	/// </summary>
	void OnGetMailForThisGame(zenmetor.Telbeto.GetMailMessage message)
	{
		if (message.response.status == zenmetor.Telbeto.Status.OK &&
			message.response.messages != null && message.response.messages.Count > 0)
		{
			if (MessageIndicator != null)
			{
				MessageIndicator.SetActive(true);
			}
		}
	}
	
	// callback when the server notifies us a message was sent from another user,
	// or that they changed the tags on one of our existing messages (which is how the gamedata is sent) 
	void OnMailMessageNotification(zenmetor.Telbeto.MailMessageNotification mailMessageNotification)
	{
		// show the message indicator if the game id is one of the tags
		Debug.Log("Mail Message Notification: " + mailMessageNotification.message.body);

		// Once shown, the indicator is turned off only by StartChatAction.
		if (mailMessageNotification.message.tags.Contains(AppManager.Instance.ActiveGame.ID))
		{
			if (MessageIndicator != null)
			{
				MessageIndicator.SetActive(true);
			}
		}
	}
	
	public void Dismiss()
	{
		// If ProposeClick refuses, the click is dropped and the dialog stays open.
		if (!force && !HUDController.Instance.ProposeClick(gameObject.collider))
			return;
		
		// Close the dialog
		gameObject.SetActive(false);
		
		if (_onDismiss != null)
		{
			_onDismiss();
		}
	}

	public void Autoplay()
	{
        if (!HUDController.Instance.ProposeClick(gameObject.collider))
            return;

        // Close the dialog
		gameObject.SetActive(false);
		
		// The flag is set before the callback runs, so code reached from the callback can already
		// read it.
		GameplayManager.Instance.bUserWantsToAutoSimOneTurn = true;
		
		if (_onDismiss != null)
		{
			_onDismiss();
		}
	}

	public void ShowStats()
	{
        if (!HUDController.Instance.ProposeClick(gameObject.collider))
            return;

        // Visiting team first batters
		string inGameText = string.Empty;
		inGameText += BaseballStatFormat.GetInGameBattingStatsTextForPlayersAndTeam(AppManager.Instance.ActiveGame.VisitingTeam);
		inGameText += "\n";
		inGameText += BaseballStatFormat.GetInGameBattingStatsTextForPlayersAndTeam(AppManager.Instance.ActiveGame.HomeTeam);
		inGameText += "\n";
		
		inGameText += BaseballStatFormat.GetInGamePitchingStatsTextForPlayersAndTeam(AppManager.Instance.ActiveGame.VisitingTeam);
		inGameText += "\n";
		inGameText += BaseballStatFormat.GetInGamePitchingStatsTextForPlayersAndTeam(AppManager.Instance.ActiveGame.HomeTeam);
		
		// Spawns a scrollable text popup under popupsRoot, resets its rotation and scale, and puts
		// it at z -10. It is filled and shown only if the prefab carries DialogScrollableText.
		GameObject scrollableDialog = (GameObject)Instantiate(HUDController.Instance.dialogScrollableText);
		scrollableDialog.transform.parent = HUDController.Instance.popupsRoot;
		scrollableDialog.transform.localPosition = Vector3.zero + Vector3.forward * -10; 	// zero out the tiny offset so the dialogs are pixel perfect in terms of 
		scrollableDialog.transform.localRotation = Quaternion.identity;
		scrollableDialog.transform.localScale = Vector3.one;
		DialogScrollableText dialog = scrollableDialog.GetComponent<DialogScrollableText>();
		if (dialog != null)
		{
			dialog.SetText(inGameText);
			dialog.Show();
		}
	}
	

	public void ShowMatchup()
	{
		// Unlike the other handlers, this one opens the matchup popup without a ProposeClick
		// check.
		HUDController.Instance.ShowMatchupPopup(null, false);
	}

	public void SetText(string text)
	{
		// Writes to the separate Text label, not to the labels filled by Setup.
		if(Text != null)
		{
			Text.text = text;
		}
	}
	
	public void ShowLastInning()
	{
		// Builds a readable summary of the previous inning and shows it in a scrollable popup. If
		// LastInningLog is null, nothing is shown.
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
			return;
		
		string format;
		
		InningLogEntry lastInning = AppManager.Instance.ActiveGame.LastInningLog;
		
		if(lastInning != null)
		{
			string stringText = string.Empty;
			
			stringText += string.Format(Zenmetor.Localization.Strings.GetString("Previously:") + "\n");
			
			// Incoming scores are the scores when the logged inning began. The leader's name and
			// score come first, so visiting 4 and home 2 yields the visiting team's name led, 4 -
			// 2. A tie fills one placeholder twice.
			if(lastInning.VisitingTeamIncomingScore > lastInning.HomeTeamIncomingScore)
			{
				format = Zenmetor.Localization.Strings.GetString("{0} led, {1} - {2}");
				stringText += string.Format(format, AppManager.Instance.ActiveGame.VisitingTeam.Name, lastInning.VisitingTeamIncomingScore, lastInning.HomeTeamIncomingScore);
			}
			else if(lastInning.HomeTeamIncomingScore > lastInning.VisitingTeamIncomingScore)
			{
				format = Zenmetor.Localization.Strings.GetString("{0} led, {1} - {2}");
				stringText += string.Format(format, AppManager.Instance.ActiveGame.HomeTeam.Name, lastInning.HomeTeamIncomingScore, lastInning.VisitingTeamIncomingScore);
			}
			else
			{
				format = Zenmetor.Localization.Strings.GetString("The game was tied, {0} - {0}");
				stringText += string.Format(format, lastInning.VisitingTeamIncomingScore);
			}
			stringText += "\n\n";
			
			stringText += string.Format(Zenmetor.Localization.Strings.GetString("{0} Pitcher: {1}"), lastInning.PitchingTeamName, lastInning.PitcherName) + "\n\n";
			
			// For each play, a batter header appears only when BatterName is set. An outs line
			// appears only when a base status exists and outs are above zero. The status string
			// itself is used as a localization key. Every event line follows, then a blank line.
			foreach(InningLogEntry.PlayLogEntry play in lastInning.Plays)
			{
				if(play.BatterName != null)
				{
					stringText += string.Format(Zenmetor.Localization.Strings.GetString("{0} Batter: {1}"), lastInning.BattingTeamName, play.BatterName) + "\n";
					
					if(play.MenOnBaseStatus != null)
					{
						if(play.OutsCount > 0)
						{
							stringText += string.Format(Zenmetor.Localization.Strings.GetString("Outs: {0}"), play.OutsCount) + "\n";
						}
						stringText += Zenmetor.Localization.Strings.GetString(play.MenOnBaseStatus) + "\n";
					}
				}
				
				foreach(InningLogEntry.EventLogEntry evnt in play.Events)
				{
					stringText += evnt.GetLocalizedString() + "\n";
				}
				
				stringText += "\n";
			}
			
			// The end-of-inning summary and the score lines are added only when the logged inning
			// finished.
			if(lastInning.InningIsComplete)
			{
				stringText += Zenmetor.Localization.Strings.GetString("End of Inning\n");
				stringText += string.Format(Zenmetor.Localization.Strings.GetString("Runs: {0}"), lastInning.RunsCount) + "\n";
				stringText += string.Format(Zenmetor.Localization.Strings.GetString("Hits: {0}"), lastInning.HitsCount) + "\n\n";
				
				if(AppManager.Instance.ActiveGame.Complete)
				{
					stringText += string.Format(Zenmetor.Localization.Strings.GetString("The Game Is Over!") + "\n");
					format = Zenmetor.Localization.Strings.GetString("{0} wins, {1} - {2}");
					
					// The winner is picked from outgoing scores. If those are equal, this branch
					// names the home team.
					if(lastInning.VisitingTeamOutgoingScore > lastInning.HomeTeamOutgoingScore)
					{
						stringText += string.Format(format, AppManager.Instance.ActiveGame.VisitingTeam.Name, lastInning.VisitingTeamOutgoingScore, lastInning.HomeTeamOutgoingScore);
					}
					else
					{
						stringText += string.Format(format, AppManager.Instance.ActiveGame.HomeTeam.Name, lastInning.HomeTeamOutgoingScore, lastInning.VisitingTeamOutgoingScore);
					}
					
					stringText += "\n\n";
				}
				else
				{
					// For an unfinished game, the current leader or a tie is worked out from the
					// outgoing scores, the same way the incoming scores were used above.
					stringText += string.Format(Zenmetor.Localization.Strings.GetString("Currently:") + "\n");
					
					if(lastInning.VisitingTeamOutgoingScore > lastInning.HomeTeamOutgoingScore)
					{
						format = Zenmetor.Localization.Strings.GetString("{0} leads, {1} - {2}");
						stringText += string.Format(format, AppManager.Instance.ActiveGame.VisitingTeam.Name, lastInning.VisitingTeamOutgoingScore, lastInning.HomeTeamOutgoingScore);
					}
					else if(lastInning.HomeTeamOutgoingScore > lastInning.VisitingTeamOutgoingScore)
					{
						format = Zenmetor.Localization.Strings.GetString("{0} leads, {1} - {2}");
						stringText += string.Format(format, AppManager.Instance.ActiveGame.HomeTeam.Name, lastInning.HomeTeamOutgoingScore, lastInning.VisitingTeamOutgoingScore);
					}
					else
					{
						format = Zenmetor.Localization.Strings.GetString("The game is tied, {0} - {0}");
						stringText += string.Format(format, lastInning.VisitingTeamOutgoingScore);
					}
					
					stringText += "\n\n";
				}
			}



			// Uses the same popup placement as ShowStats.
			GameObject scrollableDialog = (GameObject)Instantiate(HUDController.Instance.dialogScrollableText);
			scrollableDialog.transform.parent = HUDController.Instance.popupsRoot;
			scrollableDialog.transform.localPosition = Vector3.zero + Vector3.forward * -10; 	// zero out the tiny offset so the dialogs are pixel perfect in terms of 
			scrollableDialog.transform.localRotation = Quaternion.identity;
			scrollableDialog.transform.localScale = Vector3.one;
			DialogScrollableText dialog = scrollableDialog.GetComponent<DialogScrollableText>();
			if (dialog != null)
			{
				dialog.SetText(stringText);
				dialog.Show();
			}
		}
	}
	
	public void StartChatAction()
	{
        if (!HUDController.Instance.ProposeClick(gameObject.collider))
            return;

        Debug.Log("Start Chat Action Pressed");
		
		// Opening chat clears the unread indicator.
		if (MessageIndicator != null)
		{
			MessageIndicator.SetActive(false);
		}
		
		HUDController.Instance.ShowChatDialog(OnChatDismiss);
	}
	
	/// <summary>
	/// Passed as the chat close callback; closing chat does nothing here.
	/// </summary>
	public void OnChatDismiss()
	{
	}
	
	public void ResignAction()
	{
        if (!HUDController.Instance.ProposeClick(gameObject.collider))
            return;

        Debug.Log("Resign Action");
		
		// Asks the game manager whether resigning would bring a penalty and passes that to the
		// confirmation popup. This dialog itself is not hidden here.
		bool penalize = AppManager.Instance.GameManager.WouldCurrentUserGetPenaltyIfHeResignedActiveGame();
		
		HUDController.Instance.ShowResignGameConfirmation(null, null, penalize);
	}
}
