/*
 * Runs the step after a pitch or play ends and the handlers for the user's menu answers. Each path
 * updates the active game's scoreboard, batting order or purchase data, then picks the next state
 * through SetState. HandleHitBallPlayEnd is the main router after a live play.
 * HandleEndOfSimulatedBatterOrOtherPlay covers simulated plays. The choice handlers (strategy,
 * game length, handicap, batting boost, ice wrap, rating) set flags on this class or on
 * AppManager.Instance.ActiveGame for the state machine to read. The pitch helpers judge strikes
 * and describe misses from the pitcher's current target and the ball-strike count.
 */
using Zenmetor.Localization;
using UnityEngine;

public partial class GameplayManager : MonoBehaviour
{
	/// <summary>
	/// Does nothing in the tutorial, so the dismiss flag keeps whatever value it had before.
	/// Otherwise it records whether an infield message is on screen, so the choice actions below
	/// know whether to call DismissDefendingPositioningMessage.
	/// </summary>
	public void DisplayInfieldPositioningMessageIfAppropriate()
	{
		if (!AppManager.Instance.ActiveGame.IsTutorial)
		{
			string text;
			switch (fieldingManager.defenseTypeInfield)
			{
			case FieldingManager.DefenseType.InfieldIn:
				text = Strings.GetString("Infield In!");
				break;
			case FieldingManager.DefenseType.DoublePlayDepth:
				text = Strings.GetString("Infield: DP Depth");
				break;
			case FieldingManager.DefenseType.ShiftForLefty:
				text = Strings.GetString("Infield: Shifted Right");
				break;
			case FieldingManager.DefenseType.ShiftForRighty:
				text = Strings.GetString("Infield: Shifted Left");
				break;
			default:
				text = string.Empty;
				break;
			}
			// An empty string marks a defense type with no message; in that case the dismiss flag
			// is cleared rather than left over from an earlier pitch.
			if (text != string.Empty)
			{
				HUDController.Instance.ShowSmallText(text, true);
				bNeedToDismissDefendingPositioningMessage = true;
			}
			else
			{
				bNeedToDismissDefendingPositioningMessage = false;
			}
		}
	}

	/// <summary>
	/// Takes the ControlStateController argument only to match the callback shape; the argument is
	/// ignored.
	/// </summary>
	public void OnPostPitchTextDone(ControlStateController notUsed)
	{
		HandlePitchEnd();
	}

	private void HandlePitchEnd()
	{
		// Only a pitchout can go straight to the strategy dialog, and only when at least one of
		// the bunt, steal, pinch-hitter or pinch-runner choices applies. Every other pitch waits
		// for idle and returns to pre-pitch.
		if (isPitchout)
		{
			if (baseballSim.ShouldUserGetChoiceForBunt() || baseballSim.ShouldUserGetChoiceForSteal() || baseballSim.ShouldUserGetChoiceForPinchHitter() || baseballSim.ShouldUserGetChoiceForPinchRunner())
			{
				SetState(STATE_SHOW_CHOOSE_STRATEGY_DIALOG);
			}
			else
			{
				SetState(STATE_WAIT_FOR_IDLE_AND_SWITCH_TO_PRE_PITCH);
			}
		}
		else
		{
			SetState(STATE_WAIT_FOR_IDLE_AND_SWITCH_TO_PRE_PITCH);
		}
	}

	private void ILikeItAction()
	{
		// Each of the three rating answers records the user's rating status with StorageManager.
		// Each then ends in CompleteRateAction, so the game flow resumes whichever answer is
		// picked.
		HUDController.Instance.ShowRateGameDialog(RateAction, RateMaybeLaterAction, RateNotThisVersionAction);
	}

	private void RateAction()
	{
		AIAP_Wrapper.Instance.LaunchRateGame();
		AppManager.Instance.StorageManager.MarkUserAsCannotRate(null);
		CompleteRateAction();
	}

	private void RateMaybeLaterAction()
	{
		AppManager.Instance.StorageManager.MarkUserAsCanRateLater(null);
		CompleteRateAction();
	}

	private void RateNotThisVersionAction()
	{
		AppManager.Instance.StorageManager.MarkUserAsCannotRate(null);
		CompleteRateAction();
	}

	/// <summary>
	/// After the rating dialog, the user is offered a rematch when the active game allows one;
	/// otherwise the not-your-turn popup is shown.
	/// </summary>
	private void CompleteRateAction()
	{
		if (AppManager.Instance.ActiveGame.IsRematchAllowed())
		{
			SetState(STATE_SHOW_DO_YOU_WANT_A_REMATCH);
		}
		else
		{
			HUDController.Instance.ShowNotYourTurnPopup(DismissNotYourTurnPopup, false);
		}
	}

	private void UpdateStatesAfterPitchOnStealAttempt()
	{
		// The catcher's throw timing comes from the sim's arrival delta against the runner, and
		// the pitchout flag is passed on. The hit result is stored before the state waits for the
		// key runner.
		fieldingManager.HaveCatcherThrowBallOnStealAttempt(baseballSim.GetDeltaTimeForStealingThrowToArriveVsRunner(), isPitchout);
		HUDController.Instance.DimScoreboard(true);
		StoreGameHitResult();
		SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
	}

	private void UpdateStatesAfterWildPitchOrPassedBall()
	{
		// Runners and fielders start moving before the announcer, the crowd and the text react.
		// Any result other than WildPitch is labelled a passed ball.
		fieldingManager.StartBaserunnersOnWildPitchOrPassedBall();
		fieldingManager.StartFieldersAtBeginningOfSteal();
		HUDController.Instance.DimScoreboard(true);
		if (baseballSim.hitResult == BaseballSim.EHitResult.WildPitch)
		{
			soundManager.PlayAnnouncerWildPitchAfterBriefDelay(Vector3.zero);
		}
		else
		{
			soundManager.PlayAnnouncerOhMy(Vector3.zero, true);
		}
		HaveCrowdReactToError(bSpecialCaseForWildPitchOrPassedBall: true);
		string text = ((baseballSim.hitResult != BaseballSim.EHitResult.WildPitch) ? Strings.GetString("Passed Ball!") : Strings.GetString("Wild Pitch!"));
		HUDController.Instance.ShowSmallText(text, false);
		// Pushes the infielders off the baserunners' paths so they do not block the runners on
		// this play; the arguments are passed as shown.
		fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(0.4f, -1);
		StoreGameHitResult();
		SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
	}

	private void DecideRunnerGoChoiceAndUpdateStates()
	{
		// The sim decides the extra-base outcome first, so hitResult already says whether the
		// runner is safe. The runner animation then reads that result, and the throw timing is
		// taken after it.
		baseballSim.DetermineIfRunnerMakesExtraBaseSafely(playerRunnerForDecision.SpeedRating, playerRunnerForDecision.ID, fieldingManager.Ball);
		fieldingManager.StartBaserunnerGoingForExtraBase(iBasesGainedByRunnersBeforeExtraBaseChoice, baseballSim.hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase);
		fieldingManager.StartFieldersAndHaveFielderThrowBallOnExtraBaseAttempt(iFieldingPlayerWithBall, baseballSim.GetDeltaTimeForExtraBaseThrowToArriveVsRunner(), iBasesGainedByRunnersBeforeExtraBaseChoice);
		soundManager.PlayAnnouncerTheRunnerGoesAfterBriefDelay(Vector3.zero);
		float currentVolume = soundManager.CrowdCurrentVolume();
		// Raises the crowd gradually by 0.4 over its current level; for example, 0.5 becomes a
		// target of 0.9.
		float newVolume = currentVolume + 0.4f;
		soundManager.SetBackgroundCrowdVolumeGradual(newVolume, true);
		if (cameraManager.state != CameraManager.State.FollowingBall)
		{
			cameraManager.SwitchBackToFollowBallMode(fieldingManager.Ball);
		}
		StoreGameHitResult();
		SetState(STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE);
	}

	/// <summary>
	/// Holding the runner needs no extra animation; the play simply ends as usual.
	/// </summary>
	private void DecideRunnerStayChoice()
	{
		HandleHitBallPlayEnd();
	}

	private void HandleHitBallPlayEnd(bool bSpecialCaseComingOutOfMidPlaySave = false)
	{
		// Clears the per-play fielding flags first, so no branch below carries a fielder or error
		// state into the next pitch.
		bBallFieldedOrCaught = false;
		iFieldingPlayerWithBall = -1;
		bFielderTouchingBaseWithBall = false;
		iBaseTouchedByFielder = -1;
		bBallErrored = false;
		HUDController.Instance.DimScoreboard(false);
		// Foul balls do not advance the batter. With two strikes on a bunt, the user confirms
		// taking the bunt off. On a hit-and-run with one strike, the strategy dialog is offered
		// only if a steal choice exists and no pinch-hitter choice does. Every other foul goes to
		// state 0.
		if (baseballSim.IsHitResultAFoul())
		{
			if (IsBunting && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2)
			{
				SetState(STATE_SHOW_TAKING_OFF_BUNT_CONFIRMATION);
			}
			else if (isHitAndRun && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1)
			{
				if (baseballSim.ShouldUserGetChoiceForSteal() && !baseballSim.ShouldUserGetChoiceForPinchHitter())
				{
					SetState(STATE_SHOW_CHOOSE_STRATEGY_DIALOG);
				}
				else
				{
					SetState(0);
				}
			}
			else
			{
				SetState(0);
			}
		}
		else if (baseballSim.IsHitResultAStealAttempt() || isPickoff || baseballSim.hitResult == BaseballSim.EHitResult.WildPitch || baseballSim.hitResult == BaseballSim.EHitResult.PassedBall)
		{
			isStealing = false;
			isPickoff = false;
			if (AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3)
			{
				if (AppManager.Instance.ActiveGame.IsGameNowOver())
				{
					UpdateLeaderboardEntriesForUserRunsAndHits(AppManager.Instance.ActiveGame.CurrentInningLog);
					AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
					AppManager.Instance.ActiveGame.MarkComplete();
					GameAnalytics.ReportGameCompleted(AppManager.Instance.ActiveGame);
					SetState(STATE_SHOW_END_OF_GAME);
				}
				else
				{
					AwardUserEndOfInningCurrencyIfAppropriate();
					UpdateUserAchievementsAsAppropriate(false);
					SetState(STATE_SHOW_END_OF_INNING);
				}
			}
			else if (bSpecialCaseComingOutOfMidPlaySave)
			{
				SetState(STATE_SHOW_START_OF_INNING);
			}
			else if (baseballSim.ShouldUserGetChoiceForBunt() || baseballSim.ShouldUserGetChoiceForSteal() || baseballSim.ShouldUserGetChoiceForPinchHitter() || baseballSim.ShouldUserGetChoiceForPinchRunner())
			{
				SetState(STATE_SHOW_CHOOSE_STRATEGY_DIALOG);
			}
			else
			{
				SetState(0);
			}
		}
		else
		{
			// The batted ball completed the plate appearance, so the batting team's slot advances
			// and wraps at 9: slot 8 becomes 0. The count then resets to 0-0.
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot++;
				if (AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot >= 9)
				{
					AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot = 0;
				}
			}
			else
			{
				AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot++;
				if (AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot >= 9)
				{
					AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot = 0;
				}
			}
			AppManager.Instance.ActiveGame.Scoreboard.Strikes = 0;
			AppManager.Instance.ActiveGame.Scoreboard.Balls = 0;
			// In the tutorial, any out other than a lineout shows the try-again dialog. It returns
			// before the step advances, so the same step is replayed.
			if (AppManager.Instance.ActiveGame.IsTutorial)
			{
				if (AppManager.Instance.ActiveGame.Scoreboard.Outs > 0 && baseballSim.hitResult != BaseballSim.EHitResult.Lineout)
				{
					SetState(SHOW_TUTORIAL_TRY_AGAIN_DIALOG);
					return;
				}
				if (AppManager.Instance.ActiveGame.IsTutorial)
				{
					string ctaEventName;
					int stepNumber;
					// Maps the tutorial step to an analytics event: step 0 reports step number 4,
					// step 1 reports 7, and any later step reports 10.
					if (AppManager.Instance.ActiveGame.TutorialStep == 0)
					{
						ctaEventName = "MT_Player_Hits";
						stepNumber = 4;
					}
					else if (AppManager.Instance.ActiveGame.TutorialStep == 1)
					{
						ctaEventName = "RC_Player_Hits";
						stepNumber = 7;
					}
					else
					{
						ctaEventName = "MC_Player_Hits";
						stepNumber = 10;
					}
					GameAnalytics.ReportTutorialStepCompleted(ctaEventName, stepNumber);
				}
				// Advancing TutorialStep and clearing the attempt counter makes the next dialog
				// show the following lesson.
				AppManager.Instance.ActiveGame.TutorialStep++;
				iTutorialAttemptsOnThisStep = 0;
				SetState(SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP);
			}
			else if (AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3)
			{
				if (AppManager.Instance.ActiveGame.IsGameNowOver())
				{
					AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
					UpdateLeaderboardEntriesForUserRunsAndHits(AppManager.Instance.ActiveGame.CurrentInningLog);
					AppManager.Instance.ActiveGame.MarkComplete();
					GameAnalytics.ReportGameCompleted(AppManager.Instance.ActiveGame);
					cameraManager.SwitchToFreezeMode();
					bCameraTrackingRunner = false;
					iIndexRunnerCameraTracking = 0;
					fieldingManager.SendAllPlayersToBenchesForEndOfInning();
					SetState(STATE_SHOW_END_OF_GAME);
				}
				else
				{
					AwardUserEndOfInningCurrencyIfAppropriate();
					UpdateUserAchievementsAsAppropriate(false);
					SetState(STATE_SHOW_END_OF_INNING);
				}
			}
			else if (didRunsScore)
			{
				if (AppManager.Instance.ActiveGame.IsGameNowOver())
				{
					AppManager.Instance.ActiveGame.MarkComplete();
					GameAnalytics.ReportGameCompleted(AppManager.Instance.ActiveGame);
					if (baseballSim.hitResult != 0 && baseballSim.hitResult != BaseballSim.EHitResult.HomeRunWeak)
					{
						cameraManager.SwitchToFreezeMode();
						bCameraTrackingRunner = false;
						iIndexRunnerCameraTracking = 0;
						fieldingManager.SendAllPlayersToBenchesForEndOfInning();
					}
					AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
					UpdateLeaderboardEntriesForUserRunsAndHits(AppManager.Instance.ActiveGame.CurrentInningLog);
					SetState(STATE_SHOW_END_OF_GAME);
				}
				else
				{
					SetState(STATE_SHOW_UPDATED_SCORE);
				}
			}
			else if (bSpecialCaseComingOutOfMidPlaySave)
			{
				SetState(STATE_SHOW_START_OF_INNING);
			}
			else
			{
				// The usual case: the inning log is kept and play moves on to the next batter or
				// to a strategy choice.
				TransitionToShowBatterInfoOrStrategyChoice(true);
			}
		}
	}

	/// <summary>
	/// Ends a simulated play. The batting slot advances only when asked, with the same wrap at 9.
	/// Game over is checked before the out count, so a final out ends the game without moving the
	/// inning half.
	/// </summary>
	private void HandleEndOfSimulatedBatterOrOtherPlay(bool bUpdateBattingOrderSlot)
	{
		if (bUpdateBattingOrderSlot)
		{
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot++;
				if (AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot >= 9)
				{
					AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot = 0;
				}
			}
			else
			{
				AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot++;
				if (AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot >= 9)
				{
					AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot = 0;
				}
			}
		}
		if (AppManager.Instance.ActiveGame.IsGameNowOver())
		{
			AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
			UpdateLeaderboardEntriesForUserRunsAndHits(AppManager.Instance.ActiveGame.CurrentInningLog);
			bUserWantsToAutoSimOneTurn = false;
			AppManager.Instance.ActiveGame.MarkComplete();
			GameAnalytics.ReportGameCompleted(AppManager.Instance.ActiveGame);
			// Forces a silent save, so the completed game is stored even where a normal silent
			// save would be skipped.
			StoreGameSilent(bForceSilentSaveNoMatterWhat: true);
			SetState(STATE_SHOW_END_OF_GAME);
		}
		else if (AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3)
		{
			// On the third out the pitcher gets an inning pitched for fatigue, the inning log is
			// kept and auto-sim is cleared. The scoreboard then moves to the next inning half.
			baseballSim.CreditTeamPitcherWithInningPitchedForFatigueComputation();
			AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
			UpdateLeaderboardEntriesForUserRunsAndHits(AppManager.Instance.ActiveGame.CurrentInningLog);
			bUserWantsToAutoSimOneTurn = false;
			AppManager.Instance.ActiveGame.Scoreboard.InningHalf++;
			// The relief-pitcher choice is made by the sim rather than the user here. When the sim
			// puts in a reliever, the pitcher's outfit is updated to match.
			if (baseballSim.ShouldUserGetChoiceForReliefPitcher(false))
			{
				bool bPutInReliever = baseballSim.SimulateDecisionForReliefPitcherChoice();
				if (bPutInReliever)
				{
					baseballSim.ManualPutInNewPitcher(true);
					AppManager.Instance.OutfitManager.UpdatePitcher(AppManager.Instance.ActiveGame);
				}
			}
			bool bSimulateNextHalf = SeeIfTheUpcomingHalfInningShouldBeSimulated();
			bool bEndTurn = false;
			if (!bSimulateNextHalf)
			{
				bEndTurn = true;
			}
			// The next half is the user's to play, so the turn ends. If the game is complete or it
			// is not this user's turn, the session ends; that state uploads the game too.
			if (bEndTurn)
			{
				if (AppManager.Instance.ActiveGame.Complete || !AppManager.Instance.ActiveGame.IsYourTurn())
				{
					SetState(STATE_END_OF_CURRENT_SESSION);
					return;
				}
				SetState(STATE_WAITING_FOR_SERVER_RESPONSE);
				StoreGameToServer();
			}
			else
			{
				// The next half is also simulated, so the scoreboard is moved to the new inning
				// with the safety check overridden.
				AppManager.Instance.GameManager.UpdateScoreboardForNewInning(AppManager.Instance.ActiveGame, bOverrideSafetyCheckDuringSimulation: true);
			}
		}
	}

	/// <summary>
	/// Outside the tutorial, the current inning log can be kept as the last one, and a non-forced
	/// silent save runs. The strategy dialog opens if any of the four choices applies; otherwise
	/// the state is 7.
	/// </summary>
	private void TransitionToShowBatterInfoOrStrategyChoice(bool bShowCurrentInningLog)
	{
		if (!AppManager.Instance.ActiveGame.IsTutorial)
		{
			if (bShowCurrentInningLog)
			{
				AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
			}
			StoreGameSilent(bForceSilentSaveNoMatterWhat: false);
		}
		if (baseballSim.ShouldUserGetChoiceForBunt() || baseballSim.ShouldUserGetChoiceForSteal() || baseballSim.ShouldUserGetChoiceForPinchHitter() || baseballSim.ShouldUserGetChoiceForPinchRunner())
		{
			SetState(STATE_SHOW_CHOOSE_STRATEGY_DIALOG);
		}
		else
		{
			SetState(7);
		}
	}

	/// <summary>
	/// A swing and miss is always a strike, and so is dead centre. Other in-zone targets depend on
	/// the expected at-bat style. A miss past the near-left or near-right columns, or above High or
	/// below Low, is a ball.
	/// </summary>
	private bool WasPitchAStrike()
	{
		EHorizontalTarget currentHorizontalTarget = fieldingManager.Pitcher.currentHorizontalTarget;
		EVerticalTarget currentVerticalTarget = fieldingManager.Pitcher.currentVerticalTarget;
		BaseballSim.EAtBatExpectedStyle atBatExpectedStyle = baseballSim.atBatExpectedStyle;
		if (DidBatterSwingAndMiss())
		{
			return true;
		}
		if (currentHorizontalTarget == EHorizontalTarget.Center && currentVerticalTarget == EVerticalTarget.Medium)
		{
			return true;
		}
		if (currentHorizontalTarget == EHorizontalTarget.NearLeft || currentHorizontalTarget == EHorizontalTarget.NearRight || currentHorizontalTarget == EHorizontalTarget.Center)
		{
			if (currentVerticalTarget == EVerticalTarget.High || currentVerticalTarget == EVerticalTarget.Low || currentVerticalTarget == EVerticalTarget.Medium)
			{
				// Walk is always a ball and Strikeout always a strike. AlmostWalk gives a strike
				// only at three balls, and AlmostStrikeout only below two strikes. The default
				// style returns a ball at two strikes, a strike at three balls, and otherwise a
				// strike one time in eight. At a full 3-2 count the strike check comes first, so
				// the default gives a ball.
				switch (atBatExpectedStyle)
				{
				case BaseballSim.EAtBatExpectedStyle.Walk:
					return false;
				case BaseballSim.EAtBatExpectedStyle.AlmostWalk:
					if (AppManager.Instance.ActiveGame.Scoreboard.Balls < 3)
					{
						return false;
					}
					return true;
				case BaseballSim.EAtBatExpectedStyle.Strikeout:
					return true;
				case BaseballSim.EAtBatExpectedStyle.AlmostStrikeout:
					if (AppManager.Instance.ActiveGame.Scoreboard.Strikes < 2)
					{
						return true;
					}
					return false;
				default:
					if (AppManager.Instance.ActiveGame.Scoreboard.Strikes >= 2)
					{
						return false;
					}
					if (AppManager.Instance.ActiveGame.Scoreboard.Balls >= 3)
					{
						return true;
					}
					if (Random.Range(0f, 1f) < 0.125f)
					{
						return true;
					}
					return false;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Builds the miss description. High covers High and VeryHigh; any other non-Medium row counts
	/// as low. Inside or away depends on the batter's hand, and a switch hitter takes the side
	/// opposite the pitcher's hand. A Center, Medium target returns an empty string.
	/// </summary>
	private string GetWherePitchMissedString()
	{
		string result = string.Empty;
		bool bHigh = false;
		bool bLow = false;
		bool bInside = false;
		bool bAway = false;
		EHorizontalTarget currentHorizontalTarget = fieldingManager.Pitcher.currentHorizontalTarget;
		EVerticalTarget currentVerticalTarget = fieldingManager.Pitcher.currentVerticalTarget;
		if (currentVerticalTarget != EVerticalTarget.Medium)
		{
			if (currentVerticalTarget == EVerticalTarget.High || currentVerticalTarget == EVerticalTarget.VeryHigh)
			{
				bHigh = true;
			}
			else
			{
				bLow = true;
			}
		}
		if (currentHorizontalTarget != EHorizontalTarget.Center)
		{
			PlayerData batterData = fieldingManager.Batter.Data;
			PlayerData pitcherData = fieldingManager.Pitcher.Data;
			// For the left-side targets, inside means a right-handed batter, or a switch hitter
			// facing a left-handed pitcher. The right-side branch mirrors this; any non-inside
			// miss is away.
			if (currentHorizontalTarget == EHorizontalTarget.FarLeft || currentHorizontalTarget == EHorizontalTarget.PitchoutLeft || currentHorizontalTarget == EHorizontalTarget.NearLeft)
			{
				if (batterData.Handedness == EHandedness.Right || (batterData.Handedness == EHandedness.Both && pitcherData.Handedness == EHandedness.Left))
				{
					bInside = true;
				}
			}
			else if (batterData.Handedness == EHandedness.Left || (batterData.Handedness == EHandedness.Both && pitcherData.Handedness == EHandedness.Right))
			{
				bInside = true;
			}
			if (!bInside)
			{
				bAway = true;
			}
		}
		if (bHigh)
		{
			if (bAway)
			{
				result = Strings.GetString("High and Away");
			}
			else if (bInside)
			{
				result = Strings.GetString("High and Inside");
			}
			else
			{
				result = Strings.GetString("High");
			}
		}
		else if (bLow)
		{
			if (bAway)
			{
				result = Strings.GetString("Low and Away");
			}
			else if (bInside)
			{
				result = Strings.GetString("Low and Inside");
			}
			else
			{
				result = Strings.GetString("Low");
			}
		}
		else if (bAway)
		{
			result = Strings.GetString("Outside");
		}
		else if (bInside)
		{
			result = Strings.GetString("Inside");
		}
		return result;
	}

	public bool DidBatterSwingAndMiss()
	{
		return didSwing && !didHit;
	}

	/// <summary>
	/// Counts as a foul tip only when the batter missed, the sim rules the swing timing a tip, and
	/// there are fewer than two strikes, so a tip never makes the third strike here.
	/// </summary>
	private bool WasItAFoulTip()
	{
		if (DidBatterSwingAndMiss() && baseballSim.WasSwingAFoulTip(bSwungTooEarly, bSwungTooLate) && AppManager.Instance.ActiveGame.Scoreboard.Strikes < 2)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Moves on without copying the current inning log into LastInningLog.
	/// </summary>
	private void DismissPitcherPopup()
	{
		TransitionToShowBatterInfoOrStrategyChoice(false);
	}

	private void DismissUpdatedScorePopup(ControlStateController unused)
	{
		// The score popup can close on a finished game, so game over is checked before moving to
		// the next batter.
		if (AppManager.Instance.ActiveGame.IsGameNowOver())
		{
			AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
			UpdateLeaderboardEntriesForUserRunsAndHits(AppManager.Instance.ActiveGame.CurrentInningLog);
			AppManager.Instance.ActiveGame.MarkComplete();
			GameAnalytics.ReportGameCompleted(AppManager.Instance.ActiveGame);
			SetState(STATE_SHOW_END_OF_GAME);
		}
		else
		{
			TransitionToShowBatterInfoOrStrategyChoice(true);
		}
	}

	/// <summary>
	/// Hit Away and Bunt extend the pre-pitch time and go to state 8. Steal does not extend it; it
	/// sets isStealing and clears bunting. Any infield message still on screen is dismissed first.
	/// </summary>
	private void HitAwayAction()
	{
		isBunting = false;
		bExtendPrePitchTime = true;
		if (bNeedToDismissDefendingPositioningMessage)
		{
			DismissDefendingPositioningMessage();
		}
		SetState(8);
	}

	private void StealAction()
	{
		isBunting = false;
		isStealing = true;
		if (bNeedToDismissDefendingPositioningMessage)
		{
			DismissDefendingPositioningMessage();
		}
		SetState(8);
	}

	private void BuntAction()
	{
		isBunting = true;
		bExtendPrePitchTime = true;
		if (bNeedToDismissDefendingPositioningMessage)
		{
			DismissDefendingPositioningMessage();
		}
		SetState(8);
	}

	/// <summary>
	/// Pinch hit and pinch run dismiss the infield message, then open their player selection
	/// states.
	/// </summary>
	private void PinchHitAction()
	{
		if (bNeedToDismissDefendingPositioningMessage)
		{
			DismissDefendingPositioningMessage();
		}
		SetState(STATE_SHOW_PINCH_HITTER_SELECTION);
	}

	private void PinchRunAction()
	{
		if (bNeedToDismissDefendingPositioningMessage)
		{
			DismissDefendingPositioningMessage();
		}
		SetState(STATE_SHOW_PINCH_RUNNER_SELECTION);
	}

	/// <summary>
	/// After the start-of-game popup, the handicap choice is offered if allowed, then the prime
	/// batting boost, and otherwise the inning starts.
	/// </summary>
	private void DismissStartOfGamePopup()
	{
		if (AppManager.Instance.ActiveGame.IsHandicapChoiceAllowed())
		{
			SetState(STATE_SHOW_HANDICAP_CHOICE);
		}
		else if (AppManager.Instance.ActiveGame.IsPrimeEventBattingBoostChoiceAllowed())
		{
			SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_PRIME_EVENT_BATTING_BOOST);
		}
		else
		{
			SetState(STATE_SHOW_START_OF_INNING);
		}
	}

	/// <summary>
	/// UseHandicaps is set before DismissHandicapPopup reports the handicap choice for the active
	/// game; declining skips straight to that report.
	/// </summary>
	private void EnableHandicap()
	{
		AppManager.Instance.ActiveGame.UseHandicaps = true;
		DismissHandicapPopup();
	}

	private void DismissHandicapPopup()
	{
		GameAnalytics.ReportHandicapChoice(AppManager.Instance.ActiveGame);
		SetState(STATE_SHOW_START_OF_INNING);
	}

	/// <summary>
	/// A short game starts the scoreboard at inning 6. Both lengths report the choice and share the
	/// same transition.
	/// </summary>
	private void OnShortGameSelected()
	{
		AppManager.Instance.ActiveGame.ShortGameLength = true;
		AppManager.Instance.ActiveGame.Scoreboard.Inning = 6;
		GameAnalytics.ReportGameLengthChosen(AppManager.Instance.ActiveGame, isShortGame: true);
		TransitionAfterGameLengthSelected();
	}

	private void OnFullGameSelected()
	{
		GameAnalytics.ReportGameLengthChosen(AppManager.Instance.ActiveGame, isShortGame: false);
		TransitionAfterGameLengthSelected();
	}

	/// <summary>
	/// Checks the choices in a fixed order: ice wrap pitcher swap, handicap, prime batting boost,
	/// auto matchup, then the start of the inning. Only the first choice that applies is shown.
	/// </summary>
	private void TransitionAfterGameLengthSelected()
	{
		if (AppManager.Instance.ActiveGame.IsStartingPitcherSwapAllowed())
		{
			SetState(STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE);
		}
		else if (AppManager.Instance.ActiveGame.IsHandicapChoiceAllowed())
		{
			SetState(STATE_SHOW_HANDICAP_CHOICE);
		}
		else if (AppManager.Instance.ActiveGame.IsPrimeEventBattingBoostChoiceAllowed())
		{
			SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_PRIME_EVENT_BATTING_BOOST);
		}
		else if (AppManager.Instance.ActiveGame.IsAutoMatchupScreenAppropriate())
		{
			SetState(STATE_SHOW_MATCHUP_SCREEN);
		}
		else
		{
			SetState(STATE_SHOW_START_OF_INNING);
		}
	}

	private void OnAutoMatchupComplete()
	{
		SetState(STATE_SHOW_START_OF_INNING);
	}

	/// <summary>
	/// Remembers the boost in _battingBoostUserAttemptedToPurchase so OnBuyABattingBoostToUse can
	/// apply it, since the purchase reports only success. A missing or inactive boost skips
	/// straight to the start of the inning.
	/// </summary>
	private void OnBattingBoost1Selected()
	{
		BattingBoost battingBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID("1");
		if (battingBoost != null && battingBoost.Active)
		{
			_battingBoostUserAttemptedToPurchase = battingBoost;
			AppManager.Instance.StorageManager.BuyBattingBoost(battingBoost, OnBuyABattingBoostToUse, bSupressInsufficientFundsPopup: true);
		}
		else
		{
			OnBattingBoostChoiceComplete();
		}
	}

	private void OnBattingBoost2Selected()
	{
		BattingBoost battingBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID("2");
		if (battingBoost != null && battingBoost.Active)
		{
			_battingBoostUserAttemptedToPurchase = battingBoost;
			AppManager.Instance.StorageManager.BuyBattingBoost(battingBoost, OnBuyABattingBoostToUse, bSupressInsufficientFundsPopup: true);
		}
		else
		{
			OnBattingBoostChoiceComplete();
		}
	}

	private void OnBattingBoost3Selected()
	{
		BattingBoost battingBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID("3");
		if (battingBoost != null && battingBoost.Active)
		{
			_battingBoostUserAttemptedToPurchase = battingBoost;
			AppManager.Instance.StorageManager.BuyBattingBoost(battingBoost, OnBuyABattingBoostToUse, bSupressInsufficientFundsPopup: true);
		}
		else
		{
			OnBattingBoostChoiceComplete();
		}
	}

	/// <summary>
	/// The prime variants look up the same boost IDs but award them free, with no purchase.
	/// </summary>
	private void OnPrimeBoost1SelectedCVA()
	{
		BattingBoost battingBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID("1");
		if (battingBoost != null && battingBoost.Active)
		{
			AwardFreeBattingBoost(battingBoost);
		}
		else
		{
			OnBattingBoostChoiceComplete();
		}
	}

	private void OnPrimeBoost2SelectedCVA()
	{
		BattingBoost battingBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID("2");
		if (battingBoost != null && battingBoost.Active)
		{
			AwardFreeBattingBoost(battingBoost);
		}
		else
		{
			OnBattingBoostChoiceComplete();
		}
	}

	private void OnPrimeBoost3SelectedCVA()
	{
		BattingBoost battingBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID("3");
		if (battingBoost != null && battingBoost.Active)
		{
			AwardFreeBattingBoost(battingBoost);
		}
		else
		{
			OnBattingBoostChoiceComplete();
		}
	}

	/// <summary>
	/// On success with a remembered boost, the home team gets its ID and the spend is reported with
	/// the item ID "BattingBoost_" plus the ID, for example "BattingBoost_2". A forced save
	/// follows. On failure the hard-currency purchase dialog opens. If the purchase succeeds but no
	/// boost is remembered, nothing happens.
	/// </summary>
	public void OnBuyABattingBoostToUse(bool success)
	{
		if (success)
		{
			if (_battingBoostUserAttemptedToPurchase != null)
			{
				AppManager.Instance.ActiveGame.HomeTeam.BattingBoostID = _battingBoostUserAttemptedToPurchase.ID;
				string itemID = "BattingBoost_" + _battingBoostUserAttemptedToPurchase.ID;
				int cost = _battingBoostUserAttemptedToPurchase.Price;
				bool isHardCurrency = _battingBoostUserAttemptedToPurchase.CurrencyType == ECurrencyType.HARD;
				GameAnalytics.ReportCurrencySpentOnAnItem(isHardCurrency, cost, itemID, "In-Game Boost");
				StoreGameSilent(bForceSilentSaveNoMatterWhat: true);
				OnBattingBoostChoiceComplete();
			}
		}
		else
		{
			HUDController.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, OnBattingBoostPurchaseCurrencyComplete);
		}
	}

	/// <summary>
	/// Sets the boost on the home team and force-saves before the inning starts, so the boost is
	/// stored with the game.
	/// </summary>
	public void AwardFreeBattingBoost(BattingBoost boost)
	{
		AppManager.Instance.ActiveGame.HomeTeam.BattingBoostID = boost.ID;
		StoreGameSilent(bForceSilentSaveNoMatterWhat: true);
		OnBattingBoostChoiceComplete();
	}

	private void OnBattingBoostChoiceComplete()
	{
		SetState(STATE_SHOW_START_OF_INNING);
	}

	/// <summary>
	/// Spends one ice wrap consumable; OnUseIceWrap receives whether that worked.
	/// </summary>
	private void UseIceWrap()
	{
		AppManager.Instance.StorageManager.UseConsumable(CONSUMABLE_CATEGORY_ICE_WRAP, OnUseIceWrap);
	}

	private void OnUseIceWrap(bool success)
	{
		if (success)
		{
			// Clears the stored rotation before choosing the best available slot. Without
			// SimulatePartsOfGame the visiting team gets the pitcher and the home lineup is
			// rebuilt against him; otherwise the sides are swapped and the inning log's pitcher
			// name is updated.
			AppManager.Instance.StorageManager.UserData.PitchingRotationData = null;
			int bestAvailablePitchingRotationSlotForUser = AppManager.Instance.GameManager.GetBestAvailablePitchingRotationSlotForUser();
			if (!AppManager.Instance.ActiveGame.SimulatePartsOfGame)
			{
				AppManager.Instance.GameManager.SetStartingPitcherForTeam(AppManager.Instance.ActiveGame.VisitingTeam, bestAvailablePitchingRotationSlotForUser);
				AppManager.Instance.GameManager.SetBattingOrderForTeamGivenOpposingPitcher(AppManager.Instance.ActiveGame.HomeTeam, AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
			}
			else
			{
				AppManager.Instance.GameManager.SetStartingPitcherForTeam(AppManager.Instance.ActiveGame.HomeTeam, bestAvailablePitchingRotationSlotForUser);
				AppManager.Instance.GameManager.SetBattingOrderForTeamGivenOpposingPitcher(AppManager.Instance.ActiveGame.VisitingTeam, AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
				if (AppManager.Instance.ActiveGame.CurrentInningLog != null)
				{
					PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
					AppManager.Instance.ActiveGame.CurrentInningLog.PitcherName = playerData.Firstname + " " + playerData.Lastname;
				}
			}
			bThisUserSuccessfullyUsedAnIceWrap = true;
			GameAnalytics.ReportConsumableUsed(isConsumableCookie: false, isConsumableBaggie: false, isConsumableIceWrap: true, isConsumableSpikeous: false);
			// Success and failure both go on through DismissStartOfGamePopup; only success sets
			// the used flag and reports the consumable.
			DismissStartOfGamePopup();
		}
		else
		{
			DismissStartOfGamePopup();
		}
	}

	/// <summary>
	/// The buy dialog shows the price and currency of the single ice-wrap pack. With no such pack
	/// the user goes back to the ice wrap choice.
	/// </summary>
	private void TransitionToDoYouWantToBuyAnIceWrap()
	{
		ConsumablePack consumablePack = null;
		consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(CONSUMABLE_CATEGORY_ICE_WRAP);
		if (consumablePack != null)
		{
			buySingleConsumableCost = consumablePack.GetPriceForUser();
			buySingleConsumableCurrency = consumablePack.PriceCurrencyType;
			SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ICE_WRAP);
		}
		else
		{
			SetState(STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE);
		}
	}

	private void TransitionToShowStartOfGameIceWrapChoice()
	{
		SetState(STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE);
	}

	private void TransitionToNotYourTurn()
	{
		SetState(STATE_NOT_YOUR_TURN);
	}
}
