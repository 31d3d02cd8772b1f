/*
 * Gives the game scene a single UI entry point: a static instance set on wake, two timed HUD
 * labels counted down each frame in Update, pass-through calls to the network popups and storage,
 * and a set of dialog openers. Each opener goes through OpenDialog, which clones a prefab under
 * popupsRoot with its local transform reset, then fills the dialog and usually shows it, wiring
 * the caller's actions to its buttons or OnClose. The two text timers, the pending big-text
 * callback and the last accepted click are the state kept between calls. The between-turn dialogs
 * and the team helpers read the active game from AppManager at the moment they are called.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The in-game UI of the game scene. Opens the game's dialogs the way ShellManager does in the
/// menu scene (instantiate the editor-set prefab under popupsRoot, fill it, show it) and drives the
/// HUD's own labels: the big pitch text, the small hint text and the play result banner.
/// </summary>
public class HUDController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points at this object. If a newer
	/// HUD wakes first, destroying the older one does not unset it.
	/// </summary>
	public static HUDController Instance = null;

	/// <summary>
	/// Seconds the big text stays up before Update dismisses it. Every ShowText call reloads the
	/// timer with this value.
	/// </summary>
	public const float TEXT_DISPLAY_TIME = 1.5f;
	/// <summary>
	/// Seconds a timed small text stays up. ShowSmallText with bStayUntilDismissed uses zero
	/// instead, which Update treats as no countdown.
	/// </summary>
	public const float SMALL_TEXT_DISPLAY_TIME = 3.0f;

	/// <summary>
	/// Parent of every dialog that OpenDialog creates. Each clone takes this transform's space at
	/// its origin and scale.
	/// </summary>
	public Transform popupsRoot;
	public PlayerInfo playerInfo;
	public GameObject dialogScrollableText;

	/// <summary>
	/// Any of these may be left unset. SetLabel and the show and hide methods check for null and
	/// skip a missing object.
	/// </summary>
	public UILabel textLabel;
	/// <summary>
	/// Optional animator for the big text. When set, the text is brought in and dismissed through
	/// it, and the done callback waits for its dismiss to finish.
	/// </summary>
	public ControlStateController textController;
	public UILabel smallTextLabel;
	public UILabel playResultLabel;
	public GameObject playResultEffects;
	public GameObject scoreboardDimmer;
	public GameObject exitButton;

	/// <summary>
	/// Prefabs that OpenDialog clones, one per dialog kind. Each must carry the component type its
	/// Show method requests; if GetComponent finds none, that method skips setup and Show.
	/// </summary>
	public GameObject dialogOkPrefab;
	public GameObject dialog2ChoicesPrefab;
	public GameObject dialogTutorialPrefab;
	public GameObject dialogBatterChoicesPrefab;
	public GameObject dialogBatterCenteredPrefab;
	public GameObject dialogPitcherCenteredPrefab;
	public GameObject dialogRunnerTryForExtraBasePrefab;
	public GameObject dialogEndOfInningPrefab;
	public GameObject dialogEndOfGamePrefab;
	public GameObject dialogStartOfInningPrefab;
	public GameObject dialogNotYourTurnPrefab;
	public GameObject dialogFirstTurnPrefab;
	public GameObject dialogMatchUpPrefab;
	public GameObject dialogHandicapChoicePrefab;
	public GameObject dialogChooseGameLengthPrefab;
	public GameObject dialogBoostPrimeGamePrefab;
	public GameObject dialogBuyInGameFlowPrefab;
	public GameObject dialogTournamentRestartInGamePrefab;
	public GameObject dialogPitcherChangedPrefab;
	public GameObject dialogChangePitcherPrefab;
	public GameObject dialogChangePitcherSelectionPrefab;
	public GameObject dialogChangePinchHitterSelectionPrefab;
	public GameObject dialogPostGamePrizePrefab;
	public GameObject dialogPostLevelUpPrizePrefab;
	public GameObject dialogUpdatedScorePrefab;
	public GameObject dialogPreScreenRateGamePrefab;
	public GameObject dialogRateGamePrefab;
	public GameObject dialogResignationConfirmationPrefab;
	public GameObject dialogPurchaseCurrencyPrefab;
	public GameObject dialogCVAdsConfirmPrefab;
	public GameObject dialogChatPrefab;

	/// <summary>
	/// Seconds left for the big text. Zero or less means no countdown is running.
	/// </summary>
	private float textTimer = 0f;
	/// <summary>
	/// The caller's callback for the current big text, held until its timer runs out.
	/// </summary>
	private Action<ControlStateController> textDoneAction = null;
	/// <summary>
	/// Seconds left for the small text. Zero means either no text or a text that stays until
	/// dismissed.
	/// </summary>
	private float smallTextTimer = 0f;
	/// <summary>
	/// Realtime of the last accepted click. The value -1 means none yet, so the first click always
	/// passes.
	/// </summary>
	private float lastClickTime = -1f;
	/// <summary>
	/// Collider of the last accepted click. A repeat click on it skips the one-second wait.
	/// </summary>
	private Collider lastClickCollider = null;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Counts both label timers down by frame time. Each acts only on the frame its timer crosses
	/// zero; after that the timer stays at or below zero until a Show call sets it again.
	/// </summary>
	void Update()
	{
		if (textTimer > 0f)
		{
			textTimer -= Time.deltaTime;
			if (textTimer <= 0f)
			{
				// Cleared before the call, since the callback may show the next text.
				Action<ControlStateController> done = textDoneAction;
				textDoneAction = null;
				if (textController != null)
				{
					// The label is cleared and the callback run only after the controller finishes
					// its dismiss, so the text stays visible through its exit. The callback
					// receives that same controller.
					textController.OnDismissComplete = delegate(ControlStateController controller)
					{
						SetLabel(textLabel, null);
						if (done != null)
						{
							done(controller);
						}
					};
					textController.Dismiss();
				}
				else
				{
					// Without a controller the text is cleared at once, and the callback gets null
					// in place of a controller.
					SetLabel(textLabel, null);
					if (done != null)
					{
						done(null);
					}
				}
			}
		}
		if (smallTextTimer > 0f)
		{
			// Example: a 3 second text at 60 frames per second is cleared on about the 180th frame
			// after ShowSmallText.
			smallTextTimer -= Time.deltaTime;
			if (smallTextTimer <= 0f)
			{
				SetLabel(smallTextLabel, null);
			}
		}
	}

	#region HUD labels
	/// <summary>
	/// Brings the big text in for TEXT_DISPLAY_TIME, then dismisses it and calls onDone with its
	/// controller.
	/// </summary>
	public void ShowText(string text, Action<ControlStateController> onDone)
	{
		// Calling this again while a text is up replaces the label and the pending callback. The
		// earlier callback is dropped without being called, and the timer restarts at 1.5 seconds.
		SetLabel(textLabel, text);
		if (textController != null)
		{
			textController.BringIn();
		}
		textDoneAction = onDone;
		textTimer = TEXT_DISPLAY_TIME;
	}

	/// <summary>
	/// A text that stays up is removed by DismissSmallTextManually; others go after
	/// SMALL_TEXT_DISPLAY_TIME.
	/// </summary>
	public void ShowSmallText(string text, bool bStayUntilDismissed)
	{
		SetLabel(smallTextLabel, text);
		// With zero here, Update never clears the text on its own. A later timed call replaces the
		// text and starts a fresh 3 second countdown.
		smallTextTimer = bStayUntilDismissed ? 0f : SMALL_TEXT_DISPLAY_TIME;
	}

	/// <summary>
	/// Also works on timed texts: the countdown stops and the label is hidden at once.
	/// </summary>
	public void DismissSmallTextManually()
	{
		smallTextTimer = 0f;
		SetLabel(smallTextLabel, null);
	}

	public void ShowPlayResult(string text)
	{
		// The text stays until HidePlayResult or the next result; no timer applies. The effects
		// object is left in whatever state it was.
		SetLabel(playResultLabel, text);
	}

	public void HidePlayResult()
	{
		// Also turns off the effects object that the WithEffects variants switched on.
		SetLabel(playResultLabel, null);
		if (playResultEffects != null)
		{
			playResultEffects.SetActive(false);
		}
	}

	/// <summary>
	/// Every WithEffects variant ends in ShowPlayResultWithEffects with only the text, so all of
	/// them turn on the same single effects object.
	/// </summary>
	public void ShowPlayResultForHomeRunWithEffects(string text, PlayerData batter)
	{
		ShowPlayResultWithEffects(text);
	}

	public void ShowPlayResultForRunScoredPlayWithEffects(string text, PlayerData batter)
	{
		ShowPlayResultWithEffects(text);
	}

	/// <summary>
	/// The flags tell a single from a double from a triple; the result text already names it.
	/// </summary>
	public void ShowPlayResultForSingleDoubleOrTripleWithEffects(string text, bool bSingle, bool bDouble, bool bTriple, PlayerData batter)
	{
		ShowPlayResultWithEffects(text);
	}

	public void ShowPlayResultForErrorWithEffects(string text)
	{
		ShowPlayResultWithEffects(text);
	}

	public void ShowPlayResultForDoublePlayWithEffects(string text)
	{
		ShowPlayResultWithEffects(text);
	}

	public void ShowPlayResultForStrikeoutWithEffects(string text)
	{
		ShowPlayResultWithEffects(text);
	}

	public void ShowPlayResultForWalkWithEffects(string text)
	{
		ShowPlayResultWithEffects(text);
	}

	/// <summary>
	/// The label is set first, then the effects. The effects object turns on even for an empty
	/// text, which hides the label.
	/// </summary>
	private void ShowPlayResultWithEffects(string text)
	{
		ShowPlayResult(text);
		if (playResultEffects != null)
		{
			playResultEffects.SetActive(true);
		}
	}

	/// <summary>
	/// Passing true turns the dimmer object on. With no dimmer set, this does nothing.
	/// </summary>
	public void DimScoreboard(bool dim)
	{
		if (scoreboardDimmer != null)
		{
			scoreboardDimmer.SetActive(dim);
		}
	}

	/// <summary>
	/// SetActive(false) takes the button out of view entirely rather than only disabling it.
	/// </summary>
	public void EnableOrDisableExitButton(bool enable)
	{
		if (exitButton != null)
		{
			exitButton.SetActive(enable);
		}
	}

	/// <summary>
	/// Same rule as ShellManager.ProposeClick: a second click within a second is dropped unless it
	/// is on the same collider.
	/// </summary>
	public bool ProposeClick(Collider collider)
	{
		// Uses the realtime clock, so a timeScale of zero does not freeze the throttle.
		float now = Time.realtimeSinceStartup;
		// A click passes if it is the first, if a second or more has passed, or if it hits the
		// same non-null collider as the last accepted click. Example: after a click at 10.0 on A,
		// a click at 10.4 on B is dropped, while 10.4 on A passes and moves the window to 10.4. A
		// dropped click leaves the stored time and collider unchanged, so B passes from 11.0 on.
		if (lastClickTime == -1f || lastClickTime + 1f <= now || (collider == lastClickCollider && collider != null))
		{
			lastClickTime = now;
			lastClickCollider = collider;
			return true;
		}
		Debug.Log("This click was too fast, skipping...");
		return false;
	}

	private static void SetLabel(UILabel label, string text)
	{
		if (label != null)
		{
			// A null text becomes empty on the label. The object is hidden for null or empty text,
			// so showing a blank text also hides it.
			label.text = text ?? string.Empty;
			label.gameObject.SetActive(!string.IsNullOrEmpty(text));
		}
	}
	#endregion

	#region Network
	public void ShowNetworkProgress()
	{
		// Pass-through to NetworkPopupsManager; this class keeps no state about the popup.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
	}

	public void HideNetworkProgress()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
	}

	public void ShowNetworkRetry(Action onRetry)
	{
		NetworkPopupsManager.Instance.ShowNetworkRetry(onRetry);
	}
	#endregion

	#region Game actions
	public void Rematch(string opponentID, Action<bool, string> callback)
	{
		// Progress goes up before the request. This method does not hide it again, so the callback
		// or its caller has to.
		ShowNetworkProgress();
		AppManager.Instance.StorageManager.Rematch(opponentID, callback);
	}

	public void FacebookRematch(string opponentID, string myName, string facebookName, Action<bool, string> callback)
	{
		ShowNetworkProgress();
		// Same order as Rematch: progress first, then the request with the names passed through
		// unchanged.
		AppManager.Instance.StorageManager.FacebookRematch(opponentID, myName, facebookName, callback);
	}

	/// <summary>
	/// Marks the active game resigned by this user and saves it; the callback gets the save result.
	/// </summary>
	public void ResignFromActiveGame(Action<bool> callback)
	{
		// Marking comes before saving, so the saved game already carries the resignation. No
		// progress popup is shown here.
		AppManager.Instance.GameManager.MarkActiveGameAsResigned();
		AppManager.Instance.StorageManager.SaveActiveGame(callback);
	}
	#endregion

	#region Dialogs
	/// <summary>
	/// Setting the parent keeps the clone's world transform, so the three resets are what place it
	/// at the root's origin with the root's rotation and scale, whatever the prefab's own
	/// transform. Returns the requested component, or null if the clone lacks it.
	/// </summary>
	private T OpenDialog<T>(GameObject prefab) where T : Component
	{
		GameObject dlgObj = (GameObject)Instantiate(prefab);
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		return dlgObj.GetComponent<T>();
	}

	public void ShowPauseDialog(Action onDismiss)
	{
		// Paused is set only once a dialog exists. It is cleared in OnClose before the caller's
		// onDismiss runs, so onDismiss already sees the game unpaused.
		DialogOk dlg = OpenDialog<DialogOk>(dialogOkPrefab);
		if (dlg != null)
		{
			BackKeyManager.Instance.IsPaused = true;
			dlg.SetText(Strings.GetString("Game Paused"));
			dlg.OnClose = delegate
			{
				BackKeyManager.Instance.IsPaused = false;
				if (onDismiss != null)
				{
					onDismiss();
				}
			};
			dlg.Show();
		}
	}

	public void ShowTextPopup(string text, Action onDismiss)
	{
		DialogOk dlg = OpenDialog<DialogOk>(dialogOkPrefab);
		if (dlg != null)
		{
			dlg.SetText(text);
			dlg.OnClose = onDismiss;
			dlg.Show();
		}
	}

	/// <summary>
	/// The dialog appears after fDelay seconds.
	/// </summary>
	public void Show2ChoicesPopup(string text, string choice1, string choice2, Action choice1action, Action choice2action, float fDelay)
	{
		// Setup runs at once even when the show is delayed, so the texts and choice actions are
		// fixed at this call.
		Dialog2Choices dlg = OpenDialog<Dialog2Choices>(dialog2ChoicesPrefab);
		if (dlg != null)
		{
			dlg.Setup(text, choice1, choice2, choice1action, choice2action);
			// A delay of zero or less shows the dialog at once. Otherwise the dialog exists, set
			// up but hidden, until the coroutine fires; for example, 0.5 shows it half a second
			// later in scaled game time.
			if (fDelay > 0f)
			{
				// The coroutine runs on this HUD, so destroying the HUD before the delay ends
				// stops it and the dialog is not shown.
				StartCoroutine(ShowAfterDelay(dlg, fDelay));
			}
			else
			{
				dlg.Show();
			}
		}
	}

	private IEnumerator ShowAfterDelay(UIDialog dlg, float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		// Uses Unity's overloaded null check: a dialog destroyed during the wait compares equal to
		// null and is skipped.
		if (dlg != null)
		{
			dlg.Show();
		}
	}

	public void ShowTutorialPopup(string headerText, string bodyText, Action onDismiss)
	{
		DialogTutorial dlg = OpenDialog<DialogTutorial>(dialogTutorialPrefab);
		if (dlg != null)
		{
			dlg.SetText(headerText, bodyText);
			dlg.OnClose = onDismiss;
			dlg.Show();
		}
	}

	public void ShowChooseStrategyDialog(PlayerData playerData, string strBatterName, int iBattingOrderSlot,
		int iBatterHitRating, int iBatterPowerRating, int iBatterSpeedRating,
		bool bShowBatterBuntInformation, int iBatterBuntRating,
		string runnerHeaderText, bool bShowRunnerInformation, string runnerName,
		int iRunnerSpeedRating, bool bFranchisePlayer, string strBattingBoostID,
		string hitAwayTitle, Action hitAwayAction, string stealTitle, Action stealAction,
		string buntTitle, Action buntAction, string pinchHitTitle, Action pinchHitAction, Action pinchRunAction,
		bool showSteal, bool showBunt, bool showPinchHit, bool showPinchRun)
	{
		// Arguments go straight through to Setup in the same order; this opener adds only creation
		// and Show.
		DialogBatterChoices dlg = OpenDialog<DialogBatterChoices>(dialogBatterChoicesPrefab);
		if (dlg != null)
		{
			dlg.Setup(playerData, strBatterName, iBattingOrderSlot, iBatterHitRating, iBatterPowerRating, iBatterSpeedRating,
				bShowBatterBuntInformation, iBatterBuntRating, runnerHeaderText, bShowRunnerInformation, runnerName,
				iRunnerSpeedRating, bFranchisePlayer, strBattingBoostID, hitAwayTitle, hitAwayAction, stealTitle, stealAction,
				buntTitle, buntAction, pinchHitTitle, pinchHitAction, pinchRunAction, showSteal, showBunt, showPinchHit, showPinchRun);
			dlg.Show();
		}
	}

	public void ShowBatterInfoDialogCentered(PlayerData player, int iBattingOrderSlot, ERosterPositionType rosterPosition,
		DictionaryOfStats statsThisGame, DictionaryOfStats statsAllTime, bool bOpposingPitcherIsLefty, bool bNeedMatchupMessage,
		PlayerData pitcher, bool bFranchisePlayer, string strBattingBoostID, Action okAction)
	{
		DialogBatterCentered dlg = OpenDialog<DialogBatterCentered>(dialogBatterCenteredPrefab);
		if (dlg != null)
		{
			dlg.Setup(player, iBattingOrderSlot, rosterPosition, statsThisGame, statsAllTime, bOpposingPitcherIsLefty, bNeedMatchupMessage, pitcher, bFranchisePlayer, strBattingBoostID, okAction);
			dlg.Show();
		}
	}

	public void ShowPitcherInfoDialogCentered(PlayerData player, TeamData teamData, Action okAction)
	{
		DialogPitcherCentered dlg = OpenDialog<DialogPitcherCentered>(dialogPitcherCenteredPrefab);
		if (dlg != null)
		{
			dlg.Setup(player, teamData, okAction);
			dlg.Show();
		}
	}

	public void ShowRunnerExtraBaseChoicesPopup(string text1, string text2, string text3, int iOuts, string choice1, string choice2, Action choice1action, Action choice2action)
	{
		DialogRunnerTryForExtraBase dlg = OpenDialog<DialogRunnerTryForExtraBase>(dialogRunnerTryForExtraBasePrefab);
		if (dlg != null)
		{
			dlg.Setup(text1, text2, text3, iOuts, choice1, choice2, choice1action, choice2action);
			dlg.Show();
		}
	}

	public void ShowEndOfInningPopup(string vTeamName, int vTeamScore, int vTeamHits, int vTeamErrors, string hTeamName, int hTeamScore, int hTeamHits, int hTeamErrors, string inningStr, Action onDismiss)
	{
		DialogEndOfInning dlg = OpenDialog<DialogEndOfInning>(dialogEndOfInningPrefab);
		if (dlg != null)
		{
			dlg.SetText(vTeamName, vTeamScore, vTeamHits, vTeamErrors, hTeamName, hTeamScore, hTeamHits, hTeamErrors, inningStr);
			dlg.OnClose = onDismiss;
			dlg.Show();
		}
	}

	public void ShowEndOfGamePopup(bool bVisitingTeamWon, string vTeamName, int vTeamScore, int vTeamHits, int vTeamErrors, string hTeamName, int hTeamScore, int hTeamHits, int hTeamErrors, Action onDismiss)
	{
		DialogEndOfGame dlg = OpenDialog<DialogEndOfGame>(dialogEndOfGamePrefab);
		if (dlg != null)
		{
			// The user won when the winning side is the side the user plays. Example: if the
			// visiting team won and the user is visiting, true == true gives a win; if the user is
			// home, true == false gives a loss.
			bool bUserWon = (bVisitingTeamWon == AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam());
			dlg.SetText(bUserWon, vTeamName, vTeamScore, vTeamHits, vTeamErrors, hTeamName, hTeamScore, hTeamHits, hTeamErrors);
			dlg.OnClose = onDismiss;
			dlg.Show();
		}
	}

	public void ShowUpdatedScorePopup(string text1, string text2, string text3, Action<ControlStateController> onDismiss)
	{
		DialogUpdatedScore dlg = OpenDialog<DialogUpdatedScore>(dialogUpdatedScorePrefab);
		if (dlg != null)
		{
			dlg.SetText(text1, text2, text3);
			// Wrapped so the callback receives the dialog's controller when the dialog closes; the
			// delegate captures dlg for that.
			dlg.OnClose = delegate
			{
				if (onDismiss != null)
				{
					onDismiss(dlg.controller);
				}
			};
			dlg.Show();
		}
	}

	public void ShowStartOfInningPopup(Action onDismiss)
	{
		DialogStartOfInning dlg = OpenDialog<DialogStartOfInning>(dialogStartOfInningPrefab);
		if (dlg != null)
		{
			string[] texts;
			Color32[] colors;
			// Passing false fills the last-inning entry whenever a log exists. Setup reads exactly
			// the five texts and five colours built there.
			BuildInningTexts(false, out texts, out colors);
			dlg.Setup(texts[0], texts[1], texts[2], texts[3], texts[4], colors[0], colors[1], colors[2], colors[3], colors[4], onDismiss);
		}
	}

	public void ShowNotYourTurnPopup(Action onDismiss, bool bOverrideInningLogText)
	{
		DialogNotYourTurn dlg = OpenDialog<DialogNotYourTurn>(dialogNotYourTurnPrefab);
		if (dlg != null)
		{
			string[] texts;
			Color32[] colors;
			BuildInningTexts(bOverrideInningLogText, out texts, out colors);
			GameplayManager gm = GameplayManager.Instance;
			// The end-of-inning currency, award and achievement count are read from the gameplay
			// manager as they stand at this call.
			dlg.Setup(texts[0], texts[1], texts[2], texts[3], texts[4], gm.iEndOfInningSoftCurrencyEarned, gm.strEndOfInningAwardAchieved, gm.iAchievementCount,
				colors[0], colors[1], colors[2], colors[3], colors[4], onDismiss);
		}
	}

	/// <summary>
	/// Lines of the between-turns dialogs: the inning, each team's score in its colour, the
	/// summary of the last inning played (unless overridden), and whose turn it is.
	/// </summary>
	private void BuildInningTexts(bool bOverrideInningLogText, out string[] texts, out Color32[] colors)
	{
		GameData game = AppManager.Instance.ActiveGame;
		ScoreboardData score = game.Scoreboard;
		Color32 white = new Color32(255, 255, 255, 255);
		texts = new string[5];
		// Five entries, all white unless team colours replace entries 1 and 2.
		colors = new Color32[] { white, white, white, white, white };

		if (game.Complete)
		{
			texts[0] = Strings.GetString("Final");
		}
		else
		{
			// Middle uses the same Bottom text as Bottom itself; only Top gets the other format.
			string half = (score.InningHalf == EInningHalf.Bottom || score.InningHalf == EInningHalf.Middle) ? Strings.GetString("Bottom of the {0}") : Strings.GetString("Top of the {0}");
			texts[0] = string.Format(half, StringUtils.Ordinalize(score.Inning));
		}
		texts[1] = string.Format("{0}  {1}", game.VisitingTeam.Name, score.VisitingTeamScore);
		// A null colour string falls back to the hex form of white before conversion.
		colors[1] = UniformData.StringToColor(game.VisitingTeamPrimaryLightColor ?? "0xffffff");
		texts[2] = string.Format("{0}  {1}", game.HomeTeam.Name, score.HomeTeamScore);
		colors[2] = UniformData.StringToColor(game.HomeTeamPrimaryLightColor ?? "0xffffff");

		InningLogEntry log = game.LastInningLog;
		// An override or a missing log leaves entry 3 empty rather than null.
		if (!bOverrideInningLogText && log != null)
		{
			texts[3] = string.Format(Strings.GetString("Last inning: {0} runs, {1} hits"), log.RunsCount, log.HitsCount);
		}
		else
		{
			texts[3] = string.Empty;
		}

		if (game.Complete)
		{
			// A finished game shows the result instead of the turn. An unfinished one checks whose
			// turn it is, and otherwise names the opponent relative to the stored user ID.
			texts[4] = game.DidCurrentUserWon() ? Strings.GetString("You Won!") : Strings.GetString("You Lost!");
		}
		else if (game.IsYourTurn())
		{
			texts[4] = Strings.GetString("It's your turn!");
		}
		else
		{
			texts[4] = string.Format(Strings.GetString("Waiting for {0}"), game.OpponentTeamName(AppManager.Instance.StorageManager.UserData.ID));
		}
	}

	/// <summary>
	/// bHaveIceWrap picks the first choice: use the ice wrap the user owns, or buy one.
	/// </summary>
	public void ShowFirstTurnPopup(bool bHaveIceWrap, Action iceWrapAction, Action onDismiss)
	{
		DialogFirstTurn dlg = OpenDialog<DialogFirstTurn>(dialogFirstTurnPrefab);
		if (dlg != null)
		{
			// Both teams come from the active game at call time. yourPitcher is passed in two
			// argument places.
			TeamData yourTeam = GetUserTeam();
			TeamData opposingTeam = GetOpposingTeam();
			PlayerDataList players = AppManager.Instance.StorageManager.PlayerDataList;
			PlayerData yourPitcher = players.getByID(yourTeam.Pitcher);
			dlg.Setup(yourTeam, opposingTeam, yourTeam.Name, yourPitcher, opposingTeam.Name, players.getByID(opposingTeam.Pitcher), yourPitcher,
				Strings.GetString("Your First Turn!"), Strings.GetString("Wrap your pitcher's arm in ice so he stays fresh?"),
				bHaveIceWrap ? Strings.GetString("Use Ice Wrap") : Strings.GetString("Buy Ice Wrap"), Strings.GetString("No Thanks"),
				iceWrapAction, onDismiss);
			dlg.Show();
		}
	}

	/// <summary>
	/// Each team's star is its best-rated player in the batting order.
	/// </summary>
	public void ShowMatchupPopup(Action okAction = null, bool bAuto = false)
	{
		DialogMatchUp dlg = OpenDialog<DialogMatchUp>(dialogMatchUpPrefab);
		if (dlg != null)
		{
			GameData game = AppManager.Instance.ActiveGame;
			TeamData yourTeam = GetUserTeam();
			TeamData opposingTeam = GetOpposingTeam();
			// Uniforms follow the sides: a visiting user gets the visiting uniform and the
			// opponent the home one, swapped when the user is home.
			bool bUserVisiting = game.IsCurrentUserVisitingTeam();
			PlayerData star1 = GetStarPlayer(yourTeam);
			PlayerData star2 = GetStarPlayer(opposingTeam);
			dlg.Setup(yourTeam, opposingTeam, yourTeam.Name, star1, bUserVisiting ? game.VisitingTeamUniform : game.HomeTeamUniform, IsFranchisePlayer(yourTeam, star1),
				opposingTeam.Name, star2, bUserVisiting ? game.HomeTeamUniform : game.VisitingTeamUniform, IsFranchisePlayer(opposingTeam, star2), okAction);
			dlg.Show();
		}
	}

	public void ShowHandicapChoicePopup(int iDeltaRanks, Action yesAction, Action noAction)
	{
		DialogHandicapChoice dlg = OpenDialog<DialogHandicapChoice>(dialogHandicapChoicePrefab);
		if (dlg != null)
		{
			GameData game = AppManager.Instance.ActiveGame;
			bool bUserVisiting = game.IsCurrentUserVisitingTeam();
			// Uses the same side rule as the matchup dialog: the user's team and uniform first,
			// then the opponent's.
			dlg.Setup(GetUserTeam(), GetOpposingTeam(), bUserVisiting ? game.VisitingTeamUniform : game.HomeTeamUniform, bUserVisiting ? game.HomeTeamUniform : game.VisitingTeamUniform,
				iDeltaRanks, yesAction, noAction);
			dlg.Show();
		}
	}

	public void ShowChooseGameLengthPopup(bool bAllowShort, bool bAllowFull, Action shortAction, Action fullAction)
	{
		DialogChooseGameLength dlg = OpenDialog<DialogChooseGameLength>(dialogChooseGameLengthPrefab);
		if (dlg != null)
		{
			dlg.Setup(bAllowShort, bAllowFull, shortAction, fullAction);
			dlg.Show();
		}
	}

	public void ShowBuyPrimeEventBattingBoostPopup(Action boost1Action, Action boost2Action, Action boost3Action, Action boost1ActionCVA, Action boost2ActionCVA, Action boost3ActionCVA, Action doneAction)
	{
		DialogBoostPrimeGame dlg = OpenDialog<DialogBoostPrimeGame>(dialogBoostPrimeGamePrefab);
		if (dlg != null)
		{
			dlg.Setup(boost1Action, boost2Action, boost3Action, boost1ActionCVA, boost2ActionCVA, boost3ActionCVA, doneAction);
			dlg.Show();
		}
	}

	public void ShowDoYouWantToBuyInGameFlowPopup(string text, int price, bool bHardCurrency, bool bEnergyBar, bool bIceWrap, Action buyAction, Action cancelAction)
	{
		DialogBuyInGameFlow dlg = OpenDialog<DialogBuyInGameFlow>(dialogBuyInGameFlowPrefab);
		if (dlg != null)
		{
			dlg.Setup(text, price, bHardCurrency, 0, false, false, bEnergyBar, bIceWrap, buyAction, cancelAction, null);
			dlg.Show();
		}
	}

	public void ShowDoYouWantToRestartATournamentGame(string titleText, string promptText, string declineText, int price, bool bHardCurrency, Action restartAction, Action dontRestartAction, Action cvaAction)
	{
		DialogTournamentRestartInGame dlg = OpenDialog<DialogTournamentRestartInGame>(dialogTournamentRestartInGamePrefab);
		if (dlg != null)
		{
			dlg.Setup(titleText, promptText, declineText, price, bHardCurrency, restartAction, dontRestartAction, cvaAction);
			dlg.Show();
		}
	}

	public void ShowNewPitcherPopup(string text, string playerID, Action onDismiss)
	{
		DialogPitcherChanged dlg = OpenDialog<DialogPitcherChanged>(dialogPitcherChangedPrefab);
		if (dlg != null)
		{
			dlg.Set(text, playerID);
			dlg.OnClose = onDismiss;
			dlg.Show();
		}
	}

	/// <summary>
	/// bHaveEnergyBar names the energy bar choice: use one the user owns, or buy one.
	/// </summary>
	public void ShowChangePitcherPopup(PlayerData pitcher, TeamData teamData, string text, bool bHaveEnergyBar, Action changeAction, Action energyBarAction, Action keepGoingAction)
	{
		DialogChangePitcher dlg = OpenDialog<DialogChangePitcher>(dialogChangePitcherPrefab);
		if (dlg != null)
		{
			dlg.Setup(pitcher, teamData, text, bHaveEnergyBar ? Strings.GetString("Use Energy Bar") : Strings.GetString("Buy Energy Bar"), changeAction, energyBarAction, keepGoingAction);
			dlg.Show();
		}
	}

	public void ShowChangePitcherSelectionPopup(PlayerData player, TeamData teamData, string playerStatus, PlayerData sub1, PlayerData sub2, Action select1, Action select2, Action keepGoing)
	{
		DialogChangePitcherSelection dlg = OpenDialog<DialogChangePitcherSelection>(dialogChangePitcherSelectionPrefab);
		if (dlg != null)
		{
			dlg.Setup(player, teamData, playerStatus, sub1, sub2, select1, select2, keepGoing);
			dlg.Show();
		}
	}

	public void ShowChangePinchHitterSelectionPopup(PlayerData player, PlayerData sub1, PlayerData sub2, string strBattingBoostID, Action select1, Action select2, Action keepGoing, bool bHitting)
	{
		DialogChangePinchHitterSelection dlg = OpenDialog<DialogChangePinchHitterSelection>(dialogChangePinchHitterSelectionPrefab);
		if (dlg != null)
		{
			dlg.Setup(player, sub1, sub2, strBattingBoostID, select1, select2, keepGoing, bHitting);
			dlg.Show();
		}
	}

	public void ShowPostGamePrizePopup(GameData game, UserPrimeEventData primeEvent, string overallTitle, string prizeTitle, string prizeText, RewardData reward,
		string status1Str, string status2Str, string status3Str, Action okAction)
	{
		DialogPostGamePrize dlg = OpenDialog<DialogPostGamePrize>(dialogPostGamePrizePrefab);
		if (dlg != null)
		{
			dlg.Setup(game, primeEvent, overallTitle, prizeTitle, prizeText, reward, status1Str, status2Str, status3Str, okAction);
			dlg.Show();
		}
	}

	public void ShowPostLevelUpPrizePopup(string overallTitle, string status1Str, string prizesTitle, RewardData[] rewards, Action okAction)
	{
		DialogPostLevelUpPrize dlg = OpenDialog<DialogPostLevelUpPrize>(dialogPostLevelUpPrizePrefab);
		if (dlg != null)
		{
			dlg.Setup(overallTitle, status1Str, prizesTitle, rewards, okAction);
			dlg.Show();
		}
	}

	public void ShowPreScreenRateGameDialog(Action iLikeItAction, Action notThisVersionAction)
	{
		DialogPreScreenRateGame dlg = OpenDialog<DialogPreScreenRateGame>(dialogPreScreenRateGamePrefab);
		if (dlg != null)
		{
			dlg.Set(iLikeItAction, notThisVersionAction);
			dlg.Show();
		}
	}

	public void ShowRateGameDialog(Action rateAction, Action maybeLaterAction, Action notThisVersionAction)
	{
		DialogRateGame dlg = OpenDialog<DialogRateGame>(dialogRateGamePrefab);
		if (dlg != null)
		{
			dlg.Set(rateAction, maybeLaterAction, notThisVersionAction);
			dlg.Show();
		}
	}

	/// <summary>
	/// onClose runs when the dialog closes; the dialog itself resigns on yes.
	/// </summary>
	public void ShowResignGameConfirmation(Action onClose, Action unused, bool bWillUserGetPenaltyByResigning)
	{
		DialogResignationConfirmation dlg = OpenDialog<DialogResignationConfirmation>(dialogResignationConfirmationPrefab);
		if (dlg != null)
		{
			dlg.Setup(bWillUserGetPenaltyByResigning);
			dlg.OnClose = onClose;
			dlg.Show();
		}
	}

	/// <summary>
	/// Free-gold offers need the menu scene, so they are left out in the game.
	/// </summary>
	public void ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode mode, Action<bool> callback)
	{
		DialogPurchaseCurrency dlg = OpenDialog<DialogPurchaseCurrency>(dialogPurchaseCurrencyPrefab);
		if (dlg != null)
		{
			dlg.Setup(mode, callback, true);
			dlg.Show();
		}
	}

	public void ShowCVAdsConfirm(string text, Action onAction)
	{
		DialogCVAdsConfirm dlg = OpenDialog<DialogCVAdsConfirm>(dialogCVAdsConfirmPrefab);
		if (dlg != null)
		{
			dlg.Init(text, onAction);
			dlg.Show();
		}
	}

	public void ShowChatDialog(Action onDismiss)
	{
		DialogChat dlg = OpenDialog<DialogChat>(dialogChatPrefab);
		if (dlg != null)
		{
			dlg.Initialize(AppManager.Instance.ActiveGame);
			dlg.OnClose = onDismiss;
			dlg.Show();
		}
	}
	#endregion

	private TeamData GetUserTeam()
	{
		GameData game = AppManager.Instance.ActiveGame;
		// Decided fresh on each call from the active game; GetOpposingTeam is its mirror.
		return game.IsCurrentUserVisitingTeam() ? game.VisitingTeam : game.HomeTeam;
	}

	private TeamData GetOpposingTeam()
	{
		GameData game = AppManager.Instance.ActiveGame;
		return game.IsCurrentUserVisitingTeam() ? game.HomeTeam : game.VisitingTeam;
	}

	private static PlayerData GetStarPlayer(TeamData team)
	{
		PlayerData star = null;
		// Strict greater-than keeps the first player found with the top rating. IDs not found in
		// the player list are skipped, and an empty order or no found players returns null.
		foreach (string id in team.BattingOrder)
		{
			PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(id);
			if (player != null && (star == null || player.OverallRating > star.OverallRating))
			{
				star = player;
			}
		}
		return star;
	}

	private static bool IsFranchisePlayer(TeamData team, PlayerData player)
	{
		// Returns false for a null player or a null franchise list, so a null star from
		// GetStarPlayer is handled here.
		return player != null && team.FranchisePlayersInGame != null && team.FranchisePlayersInGame.Contains(player.ID);
	}
}
