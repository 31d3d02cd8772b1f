using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GameplayManager : MonoBehaviour
{
	public static GameplayManager Instance;

	#region States
	// Each state has one number. SetState does a state's entry work and Update its per-frame
	// work, and the two switches often call one state by different names: those names share a
	// number here. Numbers the other pieces write as literals (SetState(0), (6), (7), (8), (50),
	// case 32, AllowPause) are kept.

	// The at-bat: pre-pitch, windup, pitch in flight, then a call or a ball in play.
	const int STATE_PREPARING_GAME = 0;
	const int STATE_PRE_PITCH = STATE_PREPARING_GAME;
	const int STATE_PITCHER_WINDING_UP = 46;
	const int STATE_PITCH_READY_ON_MOUND = STATE_PITCHER_WINDING_UP;
	const int STATE_PITCH_BALL = 2;
	const int STATE_BATTER_SWINGING = STATE_PITCH_BALL;
	const int STATE_RESOLVE_BALL_OR_STRIKE = 62;
	const int STATE_WAITING_FOR_BALL_TO_POP_FAR_BEHIND_PLATE = STATE_RESOLVE_BALL_OR_STRIKE;
	const int STATE_HIT_BY_PITCH_WAIT = 22;
	const int STATE_WAIT_FOR_BATTER_TO_RUN_TO_1B_BEFORE_WALK = STATE_HIT_BY_PITCH_WAIT;
	const int STATE_WAIT_FOR_IDLE_AND_SWITCH_TO_PRE_PITCH = 9;
	const int STATE_EVENT_RUN_PICKOFF = 1;
	const int STATE_WAITING_FOR_INFIELD_CUT_THROW_TO_MEET_RUNNER_TO_SWITCH_CAMERAS = STATE_EVENT_RUN_PICKOFF;

	// The ball in play.
	const int STATE_SET_TRAJECTORY = 3;
	const int STATE_TRACK_BALL_FLIGHT = STATE_SET_TRAJECTORY;
	const int STATE_SHOW_TUTORIAL_POPUP_FIRST_HIT = 4;
	const int STATE_PLAY_SEQUENCE_IN_PROGRESS = STATE_SHOW_TUTORIAL_POPUP_FIRST_HIT;
	const int STATE_SHOW_TUTORIAL_POPUP_OUT = 5;
	const int STATE_HIT_CAUGHT_ON_FLY = STATE_SHOW_TUTORIAL_POPUP_OUT;
	const int STATE_START_FIELDERS_AFTER_GROUNDER_FIELDED = 10;
	const int STATE_HIT_FIELDED_IN_INFIELD = STATE_START_FIELDERS_AFTER_GROUNDER_FIELDED;
	const int STATE_HIT_FIELDED_IN_OUTFIELD = 11;
	const int STATE_RESTART_FIELDERS_AFTER_FIELD_ERROR = 12;
	const int STATE_REACT_TO_FLY_BALL_ERROR = STATE_RESTART_FIELDERS_AFTER_FIELD_ERROR;
	const int STATE_RESTART_FIELDERS_AFTER_THROW_ERROR = 13;
	const int STATE_REACT_TO_GROUNDER_OR_THROWING_ERROR = STATE_RESTART_FIELDERS_AFTER_THROW_ERROR;
	const int STATE_WAITING_FOR_ERRORED_BALL_TO_BE_FIELDED = 14;
	const int STATE_WAIT_FOR_BALL_TO_BE_THROWN_TO_FIRST_OR_PICKED_UP_FOR_IN_PLAY_DOUBLE_AND_TRIPLE_PICTURES = 15;
	const int STATE_WAITING_FOR_NEXT_FIELDING_PLAY_TO_COMPLETE = STATE_WAIT_FOR_BALL_TO_BE_THROWN_TO_FIRST_OR_PICKED_UP_FOR_IN_PLAY_DOUBLE_AND_TRIPLE_PICTURES;
	const int STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_FIRST = 16;
	const int STATE_FIELDED_BALL_AT_FIRST_BASE = STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_FIRST;
	const int STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_SECOND = 17;
	const int STATE_FIELDED_BALL_AT_SECOND_BASE = STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_SECOND;
	const int STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_THIRD = 18;
	const int STATE_FIELDED_BALL_AT_THIRD_BASE = STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_THIRD;
	const int STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_HOME = 19;
	const int STATE_FIELDED_BALL_AT_HOME = STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_HOME;
	const int STATE_WAITING_FOR_KEY_RUNNER_TO_COMPLETE = 32;
	const int STATE_DECIDE_RUNNER_EXTRA_BASE = 23;
	const int STATE_SHOW_END_OF_PLAY = 21;
	const int STATE_END_OF_PLAY = STATE_SHOW_END_OF_PLAY;

	// Between batters and half innings.
	const int STATE_CHOOSE_ATHLETE_AS_PITCHER = 6;
	const int STATE_CHOOSE_ATHLETE_AS_BATTER = 7;
	const int STATE_COMPUTE_EXPECTED_AT_SWING_TYPE = 8;
	const int STATE_PITCHING = STATE_COMPUTE_EXPECTED_AT_SWING_TYPE;
	const int STATE_SHOW_CHOOSE_STRATEGY_DIALOG = 24;
	const int STATE_SHOW_PINCH_HITTER_SELECTION = 25;
	const int STATE_SHOW_PINCH_RUNNER_SELECTION = 26;
	const int STATE_SHOW_NEW_RUNNER_INFO = 27;
	const int STATE_SHOW_RUNNER_CHANGE_CONFIRMATION = STATE_SHOW_NEW_RUNNER_INFO;
	const int STATE_SHOW_TAKING_OFF_BUNT_CONFIRMATION = 28;
	const int STATE_SHOW_POINTS_POPUP = 29;
	const int STATE_SHOW_UPDATED_SCORE = STATE_SHOW_POINTS_POPUP;
	const int STATE_SHOW_START_OF_INNING = 30;
	const int STATE_SHOW_END_OF_INNING = 20;
	const int STATE_WAITING_FOR_SIMULATION_TO_FINISH = 31;
	const int STATE_DO_SIMULATION_FOR_HALF_INNING = STATE_WAITING_FOR_SIMULATION_TO_FINISH;
	const int STATE_WAITING_FOR_SERVER_RESPONSE = 33;
	const int STATE_SHOW_CHANGE_PITCHER_CHOICE = 34;
	const int STATE_SHOW_PITCHER_STATUS = STATE_SHOW_CHANGE_PITCHER_CHOICE;
	const int STATE_SHOW_CHANGE_PITCHER_CHOICE_SELECTION = 35;
	const int STATE_SHOW_PITCHER_SELECTION = STATE_SHOW_CHANGE_PITCHER_CHOICE_SELECTION;
	const int STATE_SHOW_NEW_PITCHING_ATHLETE_INFO = 36;
	const int STATE_SHOW_PITCHING_CHANGE_CONFIRMATION = STATE_SHOW_NEW_PITCHING_ATHLETE_INFO;
	const int STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ENERGY_BAR = 37;
	const int STATE_SHOW_NEW_STATS = 38;
	const int STATE_END_OF_CURRENT_SESSION = STATE_SHOW_NEW_STATS;
	const int STATE_SHOW_NOT_YOUR_TURN = 39;
	const int STATE_NOT_YOUR_TURN = STATE_SHOW_NOT_YOUR_TURN;
	const int STATE_SHOW_NEW_SUBSTITUTION_INFO = 40;
	const int STATE_SHOW_DEBUG_INFO = STATE_SHOW_NEW_SUBSTITUTION_INFO;

	// Before the first pitch of a turn.
	const int STATE_SHOW_CHOOSE_GAME_LENGTH_POPUP = 41;
	const int STATE_SHOW_START_OF_GAME = 42;
	const int STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE = STATE_SHOW_START_OF_GAME;
	const int STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ICE_WRAP = 43;
	const int STATE_SHOW_HANDICAP_POPUP = 44;
	const int STATE_SHOW_HANDICAP_CHOICE = STATE_SHOW_HANDICAP_POPUP;
	const int STATE_SHOW_BATTING_BOOST_POPUP = 47;
	const int STATE_SHOW_DO_YOU_WANT_TO_BUY_PRIME_EVENT_BATTING_BOOST = STATE_SHOW_BATTING_BOOST_POPUP;
	const int STATE_SHOW_AUTO_TURN_BUTTON_POPUP = 48;
	const int STATE_SHOW_MATCHUP_SCREEN = STATE_SHOW_AUTO_TURN_BUTTON_POPUP;

	// The end of the game: stats, progression and rewards, each saved before the next.
	const int STATE_END_GAME = 45;
	const int STATE_SHOW_END_OF_GAME = STATE_END_GAME;
	const int STATE_CHECK_SERVER_FOR_BRACKET_TOURNEY_RESULT = 49;
	const int STATE_UPDATE_PROGRESSION_DATA_FOR_USER = STATE_CHECK_SERVER_FOR_BRACKET_TOURNEY_RESULT;
	const int STATE_UPDATE_PROGRESSION = 51;
	const int DETERMINE_AND_SAVE_PROGRESSION_CHAMPIONSHIP_REWARDS = STATE_UPDATE_PROGRESSION;
	const int STATE_CREATE_BRACKET_MATCH_FOR_OPPONENT = 52;
	const int STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS = STATE_CREATE_BRACKET_MATCH_FOR_OPPONENT;
	const int STATE_UPDATE_NEW_STATS = 53;
	const int STATE_UPDATE_USER_REWARDS = STATE_UPDATE_NEW_STATS;
	const int STATE_SHOW_PROGRESSION_PRIZE_INFORMATION = 50;
	const int STATE_SHOW_GAME_PRIZE_AND_PROGRESSION_INFORMATION = 54;
	const int STATE_SHOW_REWARDS_AND_PROGRESSION_STATUS = STATE_SHOW_GAME_PRIZE_AND_PROGRESSION_INFORMATION;
	const int STATE_SHOW_DO_YOU_WANT_TO_CREATE_REMATCH_POPUP = 55;
	const int STATE_SHOW_DO_YOU_WANT_A_REMATCH = STATE_SHOW_DO_YOU_WANT_TO_CREATE_REMATCH_POPUP;
	const int STATE_SHOW_DO_YOU_WANT_TO_RESTART_TOURNAMENT_GAME = 56;
	const int STATE_SHOW_DO_YOU_WANT_TO_BUY_ANOTHER_CHANCE_IN_TOURNAMENT_GAME = STATE_SHOW_DO_YOU_WANT_TO_RESTART_TOURNAMENT_GAME;
	const int STATE_ASK_USER_FOR_GIVE_APP_POSITIVE_STAR_RATING = 57;
	const int STATE_SHOW_RATE_DIALOG = STATE_ASK_USER_FOR_GIVE_APP_POSITIVE_STAR_RATING;

	// The tutorial.
	const int STATE_SHOW_TUTORIAL_POPUP = 58;
	const int SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP = STATE_SHOW_TUTORIAL_POPUP;
	const int STATE_SHOW_TUTORIAL_TRY_AGAIN_POPUP = 59;
	const int SHOW_TUTORIAL_TRY_AGAIN_DIALOG = STATE_SHOW_TUTORIAL_TRY_AGAIN_POPUP;
	#endregion

	#region Timing and tuning
	// Seconds from the end of one pitch's setup to the windup: longer on a first pitch, after a
	// foul or a strategy choice, longest around steals and on the tutorial's first pitch.
	const float STANDARD_PRE_PITCH_TIME = 1.5f;
	const float EXTENDED_PRE_PITCH_TIME = 2.5f;
	const float SUPER_EXTENDED_PRE_PITCH_TIME = 3.5f;
	const float TUTORIAL_FIRST_PITCH_EXTENDED_PRE_PITCH_TIME = 4.0f;
	const float PRACTICE_SWING_DURATION = 1.0f;
	const float TAP_HOME_DURATION = 1.0f;
	const float PITCHER_WINDUP_TIL_RELEASE_TIME = Pitcher.WINDUP_THROW_TIME;
	// A stealing runner goes this long before the release, so he is off before a pickoff throw.
	const float HOW_SOON_BEFORE_PITCH_TO_STEAL_TIME = 0.6f;
	const float END_OF_PLAY_STATE_TIME = 2.5f;
	const float END_OF_PLAY_STATE_FOUL_BALL_TIME = 1.5f;
	const float END_OF_PLAY_PRE_CAMERA_CUT_TIME = 1.0f;
	const float IN_PLAY_PRE_CAMERA_CUT_TO_RUNNER_TIME = 1.0f;
	const float STEAL_PRE_CAMERA_CUT_TIME = 0.5f;
	const float DELAY_BETWEEN_CLOSE_PLAY_AND_END_OF_PLAY_STATE = 1.0f;
	// Pitch speed factor at arm rating 5 and its step per rating point; the step is also the
	// chance of a balk on a pickoff move.
	const float GAMEPLAY_PITCH_SPEED_MULTIPLIER = 1.0f;
	const float GAMEPLAY_PITCH_SPEED_OFFSET_FOR_ARM_RATING = 0.02f;
	#endregion

	// Consumable categories as the configuration names them.
	const String CONSUMABLE_CATEGORY_ENERGY_BAR = "Energy Bar";
	const String CONSUMABLE_CATEGORY_BONUS_GAME = "Bonus Game";
	const String CONSUMABLE_CATEGORY_ICE_WRAP = "Ice Wrap";
	const String CONSUMABLE_CATEGORY_FRANCHISE_PLAYER_COIN = "Franchise Player Coin";

	#region Scene objects (set in the editor)
	public FieldingManager fieldingManager;
	public BaseballSim baseballSim;
	public CameraManager cameraManager;

	public AudioSource AudioBackgroundCrowd;
	public AudioSource AudioCrowdBigCheer;
	public AudioSource AudioCrowdMediumCheer;
	public AudioSource AudioCrowdSmallCheer;
	public AudioSource AudioCrowdBoo;
	public AudioSource AudioCrowdGroan;
	public AudioSource AudioCrowdSurprise;

	public bool bShowDebugMenus;
	#endregion

	public GameSoundManager soundManager;

	/// <summary>
	/// Raised after every state change with the new state and the one before it.
	/// </summary>
	public event Action<int, int> OnStateChange;

	private int state;
	private bool isLoading = true;

	#region Pitch and swing
	private float prePitchTime;
	private bool bExtendPrePitchTime;
	private bool bTellingBatterToTapToHit;
	private bool practiceSwingEnabled;
	private bool practiceSwingPending;
	private float practiceSwingDelay;
	private bool tapHomePlatePending;
	private bool didRandomTapHomePlate;
	private float timeRemainingTilPitcherReleasesPitch;

	private EPitchType targetPitchType;
	private Vector3 targetWorldPoint;
	private List<Vector3> targetTrajectory;
	private float targetTime;
	private Vector3 targetRotationAxis;
	private float targetRotationSpeed;
	private float fSpeedCurrentPitch;
	private float fCurrentPitchFeetPerSecondUsedInGameplay;

	private bool didSwing;
	private bool didHit;
	private bool didBackAway;
	private bool didHitByPitch;
	private bool alreadyStartedBuntAnimation;
	private bool bSwungAtBadPitch;
	private bool bSwungTooEarly;
	private bool bSwungTooLate;
	private float hitBallTime;
	private float hitAngle;
	private Vector3 hitPosition;
	private Vector3 hitDirection;
	private EHorizontalTarget hitPosX;
	private EVerticalTarget hitPosY;
	private float hitByPitchTime;

	private bool isBunting;
	public bool isStealing;
	public bool isHitAndRun;
	public bool isIntentionalWalk;
	private bool isPitchout;
	private bool isHitByPitch;
	private bool isPickoff;
	#endregion

	#region Fielding play (the flags are set by the players as they catch, err and touch bases)
	public bool bBallFieldedOrCaught;
	public bool bBallErrored;
	public bool bFielderTouchingBaseWithBall;
	public int iFieldingPlayerWithBall = -1;
	public int iBaseTouchedByFielder = -1;
	private bool bPreFoulHitResultWasAPopup;
	private bool didRunsScore;
	private int iLeadRunnerToCheckIfScored;
	private int iBasesGainedByRunnersBeforeExtraBaseChoice;
	private PlayerData playerRunnerForDecision;
	private float ballLandTime;
	private float preCutToBaseTime;

	private bool bCameraTrackingRunner;
	private int iIndexRunnerCameraTracking;
	private int iKeyRunnerCameraShouldFollow;
	private bool bNeedInPlayCameraCutToRunner;
	private float inPlayCameraCutToRunnerTime;
	private bool bConsiderEndOfPlayCameraCut;
	private float postPlayCameraCutTime;
	private bool bDelayRunnerCompleteToEndOfPlayDueToClosePlay;
	private float fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay;
	#endregion

	#region Choices, turns and rewards
	private PlayerData pinchHitter1;
	private PlayerData pinchHitter2;
	private bool bRestrictOrganCheerForNextBatter;
	private bool bNeedToDismissDefendingPositioningMessage;
	public bool bUserWantsToAutoSimOneTurn;
	private bool bOverrideInningLogText;
	private bool bNeedToSendEndOfTurnMetric;
	private bool bNeedToDeductFranchisePlayerGamesRemainingOnStartInning;
	private bool bThisUserSuccessfullyUsedAnIceWrap;
	private int buySingleConsumableCost;
	private ECurrencyType buySingleConsumableCurrency;
	private BattingBoost _battingBoostUserAttemptedToPurchase;
	private int iTutorialAttemptsOnThisStep;
	private bool bTutorialPlayBallYelled;

	public int iEndOfInningSoftCurrencyEarned;
	public string strEndOfInningAwardAchieved;
	public int iAchievementCount;

	private RewardType reward;
	private int iRewardQuantity;
	private string iRewardID;
	private bool bRewardJustDetermined;
	private RewardType progressionReward1;
	private RewardType progressionReward2;
	private RewardType progressionReward3;
	private int iProgressionReward1Quantity;
	private int iProgressionReward2Quantity;
	private int iProgressionReward3Quantity;
	private string iProgressionReward1ID;
	private string iProgressionReward2ID;
	private string iProgressionReward3ID;
	private int iProgressionRewardToSaveNext;
	private bool bSaveProgInfoAfterBracketOrLeagueSave;
	private String _leagueID;
	private LeagueData _leagueDataToSave;

	/// <summary>
	/// The user's team stats already counted toward cumulative daily challenges. Start takes
	/// the stats the game comes with as counted by earlier visits.
	/// </summary>
	private Dictionary<EStats, int> dailyChallengeStatsCounted = new Dictionary<EStats, int>();
	#endregion

	public bool IsBunting
	{
		get { return isBunting; }
	}

	public bool IsStealing
	{
		get { return isStealing; }
	}

	/// <summary>
	/// True until Start has entered the first state, and again after Stop.
	/// </summary>
	public bool IsLoading()
	{
		return isLoading;
	}

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Enters the first state of this visit to the game. The scene's other objects start in the
	/// same frame, so the state is chosen one frame later: the tutorial step; "not your turn";
	/// the end of a finished game not yet counted for this user; the game length on the first
	/// turn of a new game; a play saved halfway, replayed; otherwise the pre-game choices of
	/// the turn, which go on to the start of the inning.
	/// </summary>
	IEnumerator Start()
	{
		soundManager = AppManager.Instance.GameSoundManager;
		baseballSim.Init(fieldingManager);

		yield return null;

		GameData game = AppManager.Instance.ActiveGame;
		dailyChallengeStatsCounted = new Dictionary<EStats, int>(UserTeamInActiveGame().TeamStats.Items);
		if (game.IsTutorial)
		{
			SetState(SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP);
		}
		else if (!game.IsYourTurn())
		{
			SetState(STATE_NOT_YOUR_TURN);
		}
		else if (game.Complete)
		{
			SetState(STATE_SHOW_END_OF_GAME);
		}
		else
		{
			GameAnalytics.ReportUserStartingATurn(game.ToMetaData(), game.QuickBonusGameLength, game.ShortGameLength);
			this.bNeedToSendEndOfTurnMetric = true;

			bool bNewGame = game.Scoreboard.InningHalf == EInningHalf.BeginningOfGame;
			// Between halves this moves the scoreboard on to the half this turn plays.
			AppManager.Instance.GameManager.UpdateScoreboardForNewInning(game, false);

			if (bNewGame && !game.QuickBonusGameLength)
			{
				SetState(STATE_SHOW_CHOOSE_GAME_LENGTH_POPUP);
			}
			else if (game.DataSavedWhenHitResultDetermined)
			{
				UpdateGameDataPerPreviouslySavedHitResult();
			}
			else
			{
				TransitionAfterGameLengthSelected();
			}
		}

		isLoading = false;
	}

	/// <summary>
	/// Readies the field for the next pitch or batter: players, runners and ball back in place,
	/// the camera behind the plate, the previous play's fielding flags cleared, and the lead
	/// runner set as the first to announce if he scores.
	/// </summary>
	private void Reset()
	{
		fieldingManager.Reset();
		cameraManager.SwitchToBattingMode();

		bBallFieldedOrCaught = false;
		bBallErrored = false;
		bFielderTouchingBaseWithBall = false;
		iFieldingPlayerWithBall = -1;
		iBaseTouchedByFielder = -1;
		didRunsScore = false;
		bCameraTrackingRunner = false;
		iIndexRunnerCameraTracking = 0;
		bNeedInPlayCameraCutToRunner = false;
		bConsiderEndOfPlayCameraCut = false;
		bDelayRunnerCompleteToEndOfPlayDueToClosePlay = false;

		if (AppManager.Instance.ActiveGame.ManOnBase(3))
		{
			iLeadRunnerToCheckIfScored = 3;
		}
		else if (AppManager.Instance.ActiveGame.ManOnBase(2))
		{
			iLeadRunnerToCheckIfScored = 2;
		}
		else if (AppManager.Instance.ActiveGame.ManOnBase(1))
		{
			iLeadRunnerToCheckIfScored = 1;
		}
		else
		{
			iLeadRunnerToCheckIfScored = 0;
		}
	}

	/// <summary>
	/// Ends gameplay before the scene is left: Update goes idle as before Start, and the crowd
	/// and queued sound effects stop.
	/// </summary>
	public void Stop()
	{
		isLoading = true;

		if (soundManager != null)
		{
			soundManager.CleanUpCrowdAndDelayedSoundEffectsWhenGoingFromGameToMenus();
		}
	}

	/// <summary>
	/// The pre-pitch wait is over: the pitcher winds up and, after his throw time, releases the
	/// pitch, or the pickoff throw to first decided with the pitch.
	/// </summary>
	private void StartThrowPitch()
	{
		SetState(STATE_PITCHER_WINDING_UP);

		if (isPickoff)
		{
			fieldingManager.Pitcher.onThrowBall = OnPitcherReleasesBall;
			if (baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff)
			{
				fieldingManager.Pitcher.DoBalkPickoffThrow(1);
			}
			else
			{
				fieldingManager.Pitcher.DoPickoffThrow(1);
			}
		}
		else
		{
			fieldingManager.Pitcher.StartThrowPitch(OnPitcherReleasesBall);
		}
	}

	/// <summary>
	/// At the release a pickoff goes on to its play; a pitch gets its path to the target and
	/// pitch type the pitcher chose, at his arm rating as lowered by fatigue, and is launched.
	/// </summary>
	private void OnPitcherReleasesBall()
	{
		if (isPickoff)
		{
			SetState(STATE_EVENT_RUN_PICKOFF);
			return;
		}

		Pitcher pitcher = fieldingManager.Pitcher;
		ThrowPitch((int)pitcher.currentHorizontalTarget, (int)pitcher.currentVerticalTarget, pitcher.currentPitch, pitcher.Handedness,
			baseballSim.GetModifiedArmRatingDueToCurrentPitcherFatigue(pitcher.Data.ArmRating));
		SetState(STATE_PITCH_BALL);
	}

	/// <summary>
	/// The retry button of the network popup: log in to the server again, as the menus do.
	/// </summary>
	void OnNetworkRetry()
	{
		AppManager.Instance.StorageManager.State = StorageManagerState.TelbetoLoginOnly;
		NetworkPopupsManager.Instance.ShowNetworkProgress();
	}

	private TeamData UserTeamInActiveGame()
	{
		if (AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam())
		{
			return AppManager.Instance.ActiveGame.VisitingTeam;
		}
		return AppManager.Instance.ActiveGame.HomeTeam;
	}

	private void UpdateCumulativeDailyChallenges()
	{
		UpdateInGameDailyChallenges(true);
	}

	private void UpdateSingleGameDailyChallenges()
	{
		UpdateInGameDailyChallenges(false);
	}

	/// <summary>
	/// Counts this game toward the user's open daily challenges that are met by playing (those
	/// not Meta). Such a challenge counts a stat of the user's team: its target has the name of
	/// an EStats value. A Cumulative one gets what the team added to the stat since the last
	/// call (it is called at every simulated play), a single-game one is met once the game's
	/// total reaches its amount. As in ShellManager, the challenges are saved when one moved.
	/// </summary>
	private void UpdateInGameDailyChallenges(bool bCumulative)
	{
		UserDailyChallengeData userChallenges = AppManager.Instance.StorageManager.UserData.UserDailyChallengeData;
		if (AppManager.Instance.ActiveGame.IsTutorial || userChallenges == null || userChallenges.Items == null || AppManager.Instance.StorageManager.DailyChallengeList == null)
		{
			return;
		}

		Stats teamStats = UserTeamInActiveGame().TeamStats;
		bool bTargetMet = false;
		foreach (UserDailyChallengeEventData challenge in userChallenges.Items)
		{
			DailyChallengeData data = AppManager.Instance.StorageManager.DailyChallengeList.GetByID(challenge.ID);
			EStats stat;
			if (challenge.Complete || data == null || data.GetObjectiveType() == Objective.ObjectiveType.Meta
				|| (data.GetObjectiveType() == Objective.ObjectiveType.Cumulative) != bCumulative
				|| !Enum.TryParse(data.GetTargetType().ToString(), out stat))
			{
				continue;
			}

			int iAmount = data.GetMaxAmount(data.GetTargetType());
			if (bCumulative)
			{
				int iCounted;
				dailyChallengeStatsCounted.TryGetValue(stat, out iCounted);
				if (teamStats.Get(stat) > iCounted)
				{
					challenge.UpdateChallenge(teamStats.Get(stat) - iCounted, iAmount);
					bTargetMet = true;
				}
			}
			else if (teamStats.Get(stat) >= iAmount)
			{
				challenge.UpdateChallenge(1, 1);
				bTargetMet = true;
			}
		}

		if (bTargetMet)
		{
			if (bCumulative)
			{
				dailyChallengeStatsCounted = new Dictionary<EStats, int>(teamStats.Items);
			}
			AppManager.Instance.StorageManager.SaveUserAttribute<UserDailyChallengeData>(userChallenges, null);
		}
	}
}
