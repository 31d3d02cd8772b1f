/*
 * Simulates batter-versus-pitcher outcomes for a baseball game. ComputeAndSetAtBatExpectedStyle
 * runs a walk roll first and then, when that misses, a strikeout roll; the strikeout roll calls
 * ComputeHitChanceGivenPitcherBatter and stores the contact split in fCurrentOutChanceIfContact
 * and fCurrentHitChanceIfContact. The chances are built from player ratings, handedness, score
 * margin, team upgrades and the user's innings played. Game state is read and written through
 * AppManager.Instance.ActiveGame, including scoreboard counters and each team's walk and strikeout
 * credits. DetrmineContactType must run before WasSwingAFoulTip, because it sets contactType,
 * bBallPulled and bBallHitToRightSide for the later checks.
 */
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
	/// <summary>
	/// League-median batting average, the base both sides of ComputeHitChanceGivenPitcherBatter
	/// start from.
	/// </summary>
	public const float BATTING_AVERAGE_MEDIAN = .255f;
	/// <summary>
	/// Average change per rating point away from 5. For example, a spread batter rating of 8 adds 3
	/// × .016 = .048 to the batter side.
	/// </summary>
	public const float BATTING_AVERAGE_HITTING_RATING_POINT_OFFSET = .016f;
	public const float BATTING_AVERAGE_HITTING_COACH_UPGRADE_INCREASE = .003f;

	public const float BATTING_AVERAGE_PITCHING_COACH_UPGRADE_DECREASE = -.003f;

	/// <summary>
	/// Base walk chance, moved by .01 per point that the combined walk modifier sits below 5.
	/// </summary>
	public const float WALK_PERCENTAGE_MEDIAN = .078f;
	public const float WALK_PERCENTAGE_CONTROL_RATING_POINT_OFFSET = .01f;
    public const float WALK_CHANCE_DECREASE_PER_CATCHER_PITCH_CALLING = -.002f;

	public const float HOME_RUN_PER_HIT_PCT_MEDIAN = .11f;
	public const float HOME_RUN_PER_HIT_PCT_POWER_RATING_POINT_OFFSET = .02f;
	public const float TRIPLE_PER_HIT_PCT_MEDIAN = .015f;
	public const float TRIPLE_PER_HIT_PCT_POWER_RATING_POINT_OFFSET = .00125f;
	public const float DOUBLE_PER_HIT_PCT_MEDIAN = .18f;
	public const float DOUBLE_PER_HIT_PCT_POWER_RATING_POINT_OFFSET = .01f;

	public const float POWER_HOME_RUN_HIT_TRAINER_UPGRADE_INCREASE = .003f;
	public const float POWER_DOUBLE_HIT_TRAINER_UPGRADE_INCREASE = .0015f;

	public const float STRIKEOUT_PERCENTAGE_PER_OUT_MEDIAN = .27f;
	/// <summary>
	/// Added per arm point above 5, after fatigue, so arm 7 gives .27 + .08 = .35 of outs as
	/// strikeouts.
	/// </summary>
	public const float STRIKEOUT_PERCENTAGE_PER_OUR_SPEED_RATING_POINT_OFFSET = .04f;
    public const float STRIKEOUT_CHANCE_INCREASE_PER_CATCHER_PITCH_CALLING = .008f;

    public const float DECREASED_STEAL_CHANCE_PER_CATCHER_THROWING_UPGRADE_POINT = .04f;

	public const float INCREASED_STEAL_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT = .03f;

	public const float DECREASED_EXTRA_BASE_CHANCE_PER_OUTFIELD_THROWING_UPGRADE_POINT = .05f;

	public const float INCREASED_EXTRA_BASE_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT = .035f;

	/// <summary>
	/// Batter-side handedness terms. A switch hitter (Both) matches neither branch, so it gets no
	/// batter-side term.
	/// </summary>
	public const float BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_LEFT_HANDED_HITTER = .01f;
	public const float BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_RIGHT_HANDED_HITTER = .02f;
	public const float BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_LEFT_HANDED_HITTER = -.02f;
	public const float BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_RIGHT_HANDED_HITTER = -.01f;

	/// <summary>
	/// Pitcher-side terms. Negative values lower the final average when the pitcher shares the
	/// batter's hand; a batter who is neither Left nor Right always gets the disadvantage value.
	/// </summary>
	public const float BATTING_AVERAGE_AGAINST_HANDEDNESS_ADVANTAGE_LEFT_HANDED_PITCHER = -.021f;
	public const float BATTING_AVERAGE_AGAINST_HANDEDNESS_ADVANTAGE_RIGHT_HANDED_PITCHER = -.015f;
	public const float BATTING_AVERAGE_AGAINST_HANDEDNESS_DISADVANTAGE_LEFT_HANDED_PITCHER = .009f;
	public const float BATTING_AVERAGE_AGAINST_HANDEDNESS_DISADVANTAGE_RIGHT_HANDED_PITCHER = .015f;

	public const float BUNT_GOES_FOUL_MEDIAN_CHANCE = .30f;
	public const float BUNT_GOES_FOUL_OFFSET_PER_GOOD_RATING_POINT = -.07f;
	public const float BUNT_GOES_FOUL_OFFSET_PER_BAD_RATING_POINT = .10f;

	public const float BUNT_WORKS_MEDIAN_CHANCE = .70f;
	public const float BUNT_WORKS_CHANCE_OFFSET_PER_GOOD_RATING_POINT = .06f;
	public const float BUNT_WORKS_CHANCE_OFFSET_PER_BAD_RATING_POINT = -.15f;

	public const float BATTER_BEATS_OUT_BUNT_MEDIAN_CHANCE = 0.0f;
	public const float BATTER_BEATS_OUT_BUNT_OFFSET_PER_GOOD_SPEED_RATING_POINT = .05f;

	public const float GROUND_BALL_CHANCE = .571f;

	public const float ERROR_FREQUENCY_ON_BALL_IN_PLAY = .0224f;
	public const float DECREASED_ERROR_CHANCE_PER_UPGRADE_POINT = .00175f;

	public const float WEAK_CONTACT_HIT_CHANCE_MODIFIER = .5f;
	public const float EXPECTED_PERCENTAGE_WEAK_CONTACT_HITS = .135f;
	public const float EXPECTED_PERCENTAGE_GOOD_CONTACT_HITS = .865f;
	/// <summary>
	/// Equals (1 − .135 × .5) / .865. Weak-contact hits at half chance and good-contact hits at
	/// this multiplier therefore average out to the unmodified hit chance.
	/// </summary>
	public const float GOOD_CONTACT_HIT_CHANCE_MODIFIER = 1.0780346f;

	public const float PULL_BALL_PCT_OF_GOOD_CONTACT_HITS = .40f;
	/// <summary>
	/// Each complement constant makes its pair sum to 1.
	/// </summary>
	public const float PUSHED_BALL_PCT_OF_GOOD_CONTACT_HITS = 1f - PULL_BALL_PCT_OF_GOOD_CONTACT_HITS;

	public const float PCT_EXPECTED_PULLED_BALLS_ON_GOOD_CONTACT = .50f;
	public const float PCT_EXPECTED_PUSHED_BALLS_ON_GOOD_CONTACT = .50f;
	public const float PCT_EXPECTED_DOUBLES_ON_PULLED_BALLS = .80f;
	public const float PCT_EXPECTED_DOUBLES_ON_PUSHED_BALLS = 1f - PCT_EXPECTED_DOUBLES_ON_PULLED_BALLS;
	public const float PCT_EXPECTED_HRS_ON_PULLED_BALLS = .90f;
	public const float PCT_EXPECTED_HRS_ON_PUSHED_BALLS = 1f - PCT_EXPECTED_HRS_ON_PULLED_BALLS;

	public const float STANDARD_Y_CATCH_HEIGHT = 8.5f;

	/// <summary>
	/// Below 4 user innings, walks and strikeouts are never rolled. Below 12, they are scaled down
	/// (walks by .33, strikeouts by .25).
	/// </summary>
	public const int BEGINNING_USER_INNINGS_THRESHOLD = 4;
	public const int INTERMEDIATE_USER_INNNINGS_THRESHOLD = 9;
	public const int ADVANCED_BEGINNING_USER_INNINGS_THRESHOLD = 12;
	public const int MIN_INNINGS_PLAYED_BEFORE_UPGRADE_HINTS = 20;
	public const int MIN_INNINGS_PLAYED_BEFORE_RATING_HINTS = 10;

	public const int INNINGS_PLAYED_CONST_FOR_SIMULATION = 200;

	public const float BEGINNING_USER_CHANCE_OF_HIT_MULTIPLIER_BASES_EMPTY = 2.5f;
	public const float INTERMEDIATE_USER_CHANCE_OF_HIT_MULTIPLIER_BASES_EMPTY = 1.95f;
	public const float BEGINNING_USER_CHANCE_OF_HIT_MULTIPLIER_ONLY_MAN_ON_FIRST = 1.75f;
	public const float INTERMEDIATE_USER_CHANCE_OF_HIT_MULTIPLIER_ONLY_MAN_ON_FIRST = 1.5f;

	/// <summary>
	/// These timing bounds are static rather than const, so other code can change them at runtime.
	/// </summary>
	public static float MIN_TIME_DELTA_CLOSE_PLAY_AT_BASE = .15f;
	public static float MAX_TIME_DELTA_CLOSE_PLAY_AT_BASE = .30f;
	public static float MIN_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE = .35f;
	public static float MAX_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE = .60f;
	public static float MIN_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST = .20f;
	public static float MAX_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST = .45f;

	#region Member variables
	private FieldingManager fieldingMan;
	public TargetBox targetBox;

	public EAtBatExpectedStyle atBatExpectedStyle;
	public string strIDMostRecentBaseStealer;
	public string strIDMostRecentRunnerExtraBaseAttempt;

	/// <summary>
	/// Per-fielder arrays with 9 entries each.
	/// </summary>
	private float[] afAngleFromHomeToFielders = new float[9];
	private float[] afDistanceFromHomeToFielders = new float[9];
	private Vector3[] av3InitialLocationOfFielders = new Vector3[9];

	public int iBaseMostRecentRunnerExtraBaseTryingFor;

	public float fHRDist = 400f;
	public bool bAllowCameraToRotate = true;
	public bool bAllowCameraToPullBackFartherThanNormalOnWideRotate = true;
	#endregion

	#region MonoBehaviors
	void Update()
	{

	}
	#endregion

	#region Public methods
	/// <summary>
	/// Reset runs before the fielding manager is stored.
	/// </summary>
	public void Init(FieldingManager field)
	{
		Reset();

		fieldingManager = field;
	}

	public void Reset()
	{

	}

	/// <summary>
	/// The walk roll has priority. A non-walk always runs the strikeout roll, which also refreshes
	/// the contact hit and out chances used later for balls in play.
	/// </summary>
	public void ComputeAndSetAtBatExpectedStyle(PlayerData pitcher, PlayerData batter,
		int iUserInningsPlayed)
	{
		YesNoAlmostButNo isItWalk = ComputeIfAtBatShouldBeAWalk(pitcher, batter, iUserInningsPlayed);
		if (isItWalk == YesNoAlmostButNo.Yes)
		{
			atBatExpectedStyle = EAtBatExpectedStyle.Walk;
			// Only rolled walks are counted here; walks granted from credits further down are not.
			AppManager.Instance.ActiveGame.Scoreboard.ExpectedWalks++;
		}
		else
		{
			// Called even when the walk result is AlmostButNo, so a rolled strikeout outranks a
			// near-walk.
			YesNoAlmostButNo iStrikeout = ComputeIfANonWalkAtBatShouldBeAStrikeout(pitcher,
				batter, iUserInningsPlayed);
			if (iStrikeout == YesNoAlmostButNo.Yes)
			{
				atBatExpectedStyle = EAtBatExpectedStyle.Strikeout;

				// The batting team spends one strikeout credit to turn a rolled strikeout into a
				// normal at-bat. The visiting team bats in the top half.
				if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf ==
					EInningHalf.Top)
				{
					if (AppManager.Instance.ActiveGame.VisitingTeam.BattingStrikeoutCredits > 0)
					{
						atBatExpectedStyle = EAtBatExpectedStyle.Normal;
						AppManager.Instance.ActiveGame.VisitingTeam.BattingStrikeoutCredits--;
					}
				}
				else if (AppManager.Instance.ActiveGame.HomeTeam.BattingStrikeoutCredits > 0)
				{
					atBatExpectedStyle = EAtBatExpectedStyle.Normal;
					AppManager.Instance.ActiveGame.HomeTeam.BattingStrikeoutCredits--;
				}
			}
			else if (isItWalk == YesNoAlmostButNo.AlmostButNo)
			{
				// Near-walk is checked before near-strikeout, so a near-walk wins when both come
				// back AlmostButNo.
				atBatExpectedStyle = EAtBatExpectedStyle.AlmostWalk;
			}
			else if (iStrikeout == YesNoAlmostButNo.AlmostButNo)
			{
				atBatExpectedStyle = EAtBatExpectedStyle.AlmostStrikeout;
			}
			else
			{
				atBatExpectedStyle = EAtBatExpectedStyle.Normal;

				// A normal at-bat has a 20% chance to spend one of the batting team's walk credits
				// and become a walk.
				float randomNumber = Random.Range(0.0f, 1.0f);
				if (randomNumber < .20f)
				{
					if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
					{
						if (AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits > 0)
						{
							atBatExpectedStyle = EAtBatExpectedStyle.Walk;
							AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits--;
						}
					}
					else if (AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits > 0)
					{
						atBatExpectedStyle = EAtBatExpectedStyle.Walk;
						AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits--;
					}
				}
			}
		}

		// The hit result is cleared after every style choice, whichever branch was taken.
		ResetHitResult();
	}

	public YesNoAlmostButNo ComputeIfAtBatShouldBeAWalk(PlayerData pitcher, PlayerData batter,
		int iUserInningsPlayed)
	{
		// The modifier below works like a control rating: higher values mean fewer walks.
		float walkPct = WALK_PERCENTAGE_MEDIAN;

		// -1% walk chance per control rating point above 5
		// +1% walk chance per control rating point below 5
		int iPitcherWalkMod = pitcher.ControlRating;

		// Fatigue is applied before the stretching and batter adjustments below.
		iPitcherWalkMod = GetModifiedControlRatingDueToCurrentPitcherFatigue(iPitcherWalkMod);

		// The excess over 9 counts double, so each such point cuts the walk chance by a further
		// .01.
		if (iPitcherWalkMod > 9)
		{
			iPitcherWalkMod += (iPitcherWalkMod - 9); // 11, 13, 15...	(ultra fatigue hint 2)
		}
		// Only modifiers 1 and 2 drop by one. A modifier of 0 is left alone.
		if (iPitcherWalkMod < 3 && iPitcherWalkMod > 0)
		{
			iPitcherWalkMod -= 1; // Subtract and additional point for the lowest ratings
		}

		// +2% walk for 6+ hitting
		// -3% walk for 1 hitting
		// -2% walk for 2 hitting
		// -1% walk for 3 hitting

		int iHittingMod = batter.HittingRating;
		// Good hitters lower the modifier (more walks), and poor hitters raise it (fewer walks).
		// Ratings 4 and 5 change nothing.
		if (iHittingMod >= 6)
		{
			iPitcherWalkMod -= 2;
		}
		else if (iHittingMod < 4)
		{
			if (iHittingMod == 3)
			{
				iPitcherWalkMod += 1;
			}
			else if (iHittingMod == 2)
			{
				iPitcherWalkMod += 2;
			}
			else
			{
				iPitcherWalkMod += 3;
			}
		}
		// Example: control 2 and hitting 1 give 2 → 1 → 4, so the walk chance is .078 + .01 =
		// .088.
		float fWalkPctMod = ((5 - iPitcherWalkMod) * WALK_PERCENTAGE_CONTROL_RATING_POINT_OFFSET);

		walkPct += fWalkPctMod;

		// -0.2% walk chance for each pitch calling level in fielding
		TeamData defenseTeam;
		// In the top half the home team is fielding, so its pitch-calling upgrade applies.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			defenseTeam = AppManager.Instance.ActiveGame.HomeTeam;
		}
		else
		{
			defenseTeam = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		int iPitchCallingLevel = defenseTeam.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchCalling);
		if (iPitchCallingLevel > 0)
		{
			// Each pitch-calling level takes .002 off the walk chance.
			walkPct += (((float)iPitchCallingLevel) * WALK_CHANCE_DECREASE_PER_CATCHER_PITCH_CALLING);
		}

		float randomNumber = Random.Range(0.0f, 1.0f);

		// almostChance is an absolute threshold on the same random number, not a band added on top
		// of walkPct. AlmostButNo can only come back when it exceeds walkPct.
		float almostChance = (walkPct * 1.0f);

		// Worked example: a modifier of 4 doubles almostChance, so .088 becomes .176 and rolls
		// from .088 up to .176 give AlmostButNo. Modifiers above 5 shrink it below walkPct.
		if (iPitcherWalkMod > 5)
		{
			almostChance *= .5f; // Chance of almost decreased for greater than 5

			if (iPitcherWalkMod > 7)
			{
				almostChance *= .5f; // Again for 8 and upwards
			}
		}
		else if (iPitcherWalkMod < 5)
		{
			// Chance of almost increased for less than 5
			almostChance *= 2f;

			if (iPitcherWalkMod < 3 && iPitcherWalkMod > 0)
			{
				almostChance *= 1.5f;
			}
		}

		// The scaling uses the user's innings, so new users see no walks at first and reduced
		// walks until 12 innings.
		if (iUserInningsPlayed < BaseballSim.BEGINNING_USER_INNINGS_THRESHOLD)
		{
			walkPct = 0.0f;
			almostChance = 0.0f;
		}
		else if (iUserInningsPlayed < BaseballSim.ADVANCED_BEGINNING_USER_INNINGS_THRESHOLD)
		{
			walkPct *= .33f;

			almostChance *= .33f;
		}

		// One roll decides both the walk and the near-walk.
		if (randomNumber < walkPct)
		{
			return YesNoAlmostButNo.Yes;
		}
		else if (randomNumber < almostChance)
		{
			return YesNoAlmostButNo.AlmostButNo;
		}

		return YesNoAlmostButNo.No;
	}

	public YesNoAlmostButNo ComputeIfANonWalkAtBatShouldBeAStrikeout(PlayerData pitcher, PlayerData batter,
		int iUserInningsPlayed)
	{
        // This is the non-hit share of at-bats; the strikeout chance below is taken as a fraction
        // of it.
        float outChance = (1 - ComputeHitChanceGivenPitcherBatter(pitcher, batter));
        float strikeoutChance = STRIKEOUT_PERCENTAGE_PER_OUT_MEDIAN;

		// +4% strikeout chance per speed rating point above 5
		// -4% strikeout chance per speed rating point below 5
		int iPitcherStrikeoutMod = pitcher.ArmRating;

		// Fatigue adjusts arm before the doubling of points above 9.
		iPitcherStrikeoutMod = GetModifiedArmRatingDueToCurrentPitcherFatigue(iPitcherStrikeoutMod);


		if (iPitcherStrikeoutMod > 9)
		{
			iPitcherStrikeoutMod += (iPitcherStrikeoutMod - 9); // 11, 13, 15...	(ultra fatigue hint 2)
		}

		// Example: arm 3 gives (3 − 5) × .04 = −.08, so .27 drops to .19 before pitch calling.
		float fStrikeoutPctMod = ((iPitcherStrikeoutMod - 5) * STRIKEOUT_PERCENTAGE_PER_OUR_SPEED_RATING_POINT_OFFSET);

        // +0.8% strikeout chance for each pitch calling level in fielding
        TeamData defenseTeam;
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            defenseTeam = AppManager.Instance.ActiveGame.HomeTeam;
        }
        else
        {
            defenseTeam = AppManager.Instance.ActiveGame.VisitingTeam;
        }
        int iPitchCallingLevel = defenseTeam.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchCalling);
        if (iPitchCallingLevel > 0)
        {
            fStrikeoutPctMod += (((float)iPitchCallingLevel) * STRIKEOUT_CHANCE_INCREASE_PER_CATCHER_PITCH_CALLING);
        }

        strikeoutChance += fStrikeoutPctMod;

        // Out chance determines part of strikeout chance.
        float strikeoutDueToOutChance = outChance * strikeoutChance;

        // The contact fields are set before the innings scaling below, so beginners still get the
        // unscaled contact split. Example: hit .255, strikeout share .27 → strikeouts .20115, outs
        // on contact .54385.
        fCurrentOutChanceIfContact = outChance - strikeoutDueToOutChance;
        float hitChance = 1 - outChance;
        // Hit share once strikeouts are removed. Continuing the example, .255 / (.255 + .54385) ≈
        // .319.
        fCurrentHitChanceIfContact = hitChance / (hitChance + fCurrentOutChanceIfContact);

        // From here on, strikeoutChance is an absolute probability per at-bat, not a fraction of
        // outs.
        strikeoutChance = strikeoutDueToOutChance;

		float randomNumber = Random.Range(0.0f, 1.0f);

		// The near-strikeout margin is at most .83 of a non-negative strikeoutChance. The almost
		// band starts at strikeoutChance and spans that margin.
		float fAlmostBatterWalksPctAdjust = (strikeoutChance * .33f);

		// The band is .33 of the strikeout chance, plus .25 above arm 6 and another .25 above 8.
		// Arm 1 gives .33 × .5 × .75 ≈ .124.
		if (iPitcherStrikeoutMod > 6)
		{
			fAlmostBatterWalksPctAdjust += (strikeoutChance * .25f);

			if (iPitcherStrikeoutMod > 8)
			{
				fAlmostBatterWalksPctAdjust += (strikeoutChance * .25f);
			}
		}
		else if (iPitcherStrikeoutMod < 4)
		{
			// Arms below 4 halve the band.
			fAlmostBatterWalksPctAdjust *= .5f;

			if (iPitcherStrikeoutMod == 1)
			{
				fAlmostBatterWalksPctAdjust *= .75f;
			}
		}

		// The beginner tiers remove the near-strikeout band entirely, even in the middle tier.
		if (iUserInningsPlayed < BaseballSim.BEGINNING_USER_INNINGS_THRESHOLD)
		{
			strikeoutChance = 0.0f;

			fAlmostBatterWalksPctAdjust = 0.0f;
		}
		else if (iUserInningsPlayed < BaseballSim.ADVANCED_BEGINNING_USER_INNINGS_THRESHOLD)
		{
			// The middle tier keeps a quarter of the strikeout chance.
			strikeoutChance *= .25f;

			fAlmostBatterWalksPctAdjust = 0.0f;
		}

		// The near-strikeout band sits directly above strikeoutChance on the same roll.
		if (randomNumber < strikeoutChance)
		{
			return YesNoAlmostButNo.Yes;
		}
		else if (randomNumber < strikeoutChance + fAlmostBatterWalksPctAdjust)
		{
			return YesNoAlmostButNo.AlmostButNo;
		}

		return YesNoAlmostButNo.No;
	}

    public float ComputeHitChanceGivenPitcherBatter(PlayerData pitcher, PlayerData batter)
    {
        // The result is an unclamped probability that a batter gets a hit, combining batter and
        // pitcher terms around the .255 median.
        int batterHittingRating = batter.HittingRating;
        // Handle BattingBoost
        TeamData offenseTeam, defenseTeam;
        // The batting team's batting boost and hitting coach apply to the batter; the fielding
        // team's pitching coach applies to the pitcher.
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            offenseTeam = AppManager.Instance.ActiveGame.VisitingTeam;
            defenseTeam = AppManager.Instance.ActiveGame.HomeTeam;
        }
        else
        {
            offenseTeam = AppManager.Instance.ActiveGame.HomeTeam;
            defenseTeam = AppManager.Instance.ActiveGame.VisitingTeam;
        }

        // The boost raises the raw rating before spreading, so it can push a batter into a higher
        // spread bracket.
        if (string.IsNullOrEmpty(offenseTeam.BattingBoostID) == false)
        {
            BattingBoost battingBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID(offenseTeam.BattingBoostID);
            if (battingBoost != null)
            {
                // Adjust hitting rating before spreading out hitting rating
                batterHittingRating += battingBoost.HittingImprovement;
            }
        }
        // Spread out hitting rating
        batterHittingRating = GetSpreadOutHittingRatingFromOriginalHittingRating(batterHittingRating);
        // end of spreading hitting rating

        int pitcherHittingMod = pitcher.StuffRating;

        // The handicap changes the raw stuff rating before spreading; fatigue then changes the
        // spread value.
        if (AppManager.Instance.ActiveGame.UseHandicaps)
        {
            pitcherHittingMod = GetModifiedInitialStuffRatingDueToHandicap(pitcherHittingMod);
        }

        pitcherHittingMod = GetSpreadOutStuffRatingFromOriginalStuffRating(pitcherHittingMod);

        pitcherHittingMod = GetModifiedStuffRatingDueToCurrentPitcherFatigue(pitcherHittingMod);

        
        // Score difference is taken from the batting team's side: positive means the batting team
        // leads.
        int iHittingDiff = batterHittingRating - pitcherHittingMod;
        int iScoreDiff;
        if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
        {
            iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore -
                AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
        }
        else
        {
            iScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore -
                AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
        }

        // A better hitter whose team trails by up to 3 or leads by at most 1 gains a quarter of
        // the gap, by integer division. Gaps of 1–3 are unchanged, and 8 becomes 10.
        if (iHittingDiff > 0 && iScoreDiff < 2 && iScoreDiff > -4)
        {
            // Close game and hitter is better, increase amount he is better by 25% of difference
            iHittingDiff += (iHittingDiff / 4);
        }
        else if (iScoreDiff < 4 && iScoreDiff > -4)
        {
            // Narrow hitting diff to a 7 point range
            if (iHittingDiff > 3)
            {
                // Because positive gaps in a close game are caught above, this is reached only
                // when the batting team leads by 2 or 3.
                iHittingDiff = 1;
            }
            else if (iHittingDiff < -3 || (iHittingDiff < 0 && batterHittingRating > 3))
            {
                // Hitter well behind pitcher, narrow it to -1
                iHittingDiff = -1;
                // A hitter above 3 facing a pitcher no more than 3 points better is brought level
                // instead.
                if (batterHittingRating > 3 && pitcherHittingMod <= batterHittingRating + 3)
                {
                    // Unless the hitter isn't too bad, then make it even
                    iHittingDiff = 0;
                }
            }
            // Cap the adjusted difference at +3 and -3
            else if ((batterHittingRating + iHittingDiff) - pitcherHittingMod > 3)
            {
                // batterHittingRating − pitcherHittingMod equals iHittingDiff here, so the test is
                // 2 × iHittingDiff > 3 and the new value is 3 − iHittingDiff. A gap of 2 becomes
                // 1, and a gap of 3 becomes 0.
                iHittingDiff = 3 + (pitcherHittingMod - batterHittingRating);
            }
            else if ((batterHittingRating + iHittingDiff) - pitcherHittingMod < -3)
            {
                // This mirrors the branch above for batters rated 3 or lower: a gap of −2 becomes
                // −1, and −3 becomes 0.
                iHittingDiff = -3 + (pitcherHittingMod - batterHittingRating);
            }
        }
        else
        {
            // Blow out - no hitting edge either way
            iHittingDiff = 0;
        }

        // The adjusted gap is added to the batter side only. When the game is decided by 4 or more
        // runs the gap is 0, so the rating stays as spread.
        batterHittingRating += iHittingDiff;

        // Example: equal spread ratings of 5 and a right-handed batter facing a right-handed
        // pitcher give .245 + .240 − .255 = .230.
        float fBaseBattingAverage = BaseballSim.BATTING_AVERAGE_MEDIAN +
            ((batterHittingRating - 5) * BaseballSim.BATTING_AVERAGE_HITTING_RATING_POINT_OFFSET);

        if (batter.Handedness == EHandedness.Left)
        {
            if (pitcher.Handedness == EHandedness.Right)
            {
                fBaseBattingAverage += BaseballSim.BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_LEFT_HANDED_HITTER;
            }
            else
            {
                fBaseBattingAverage += BaseballSim.BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_LEFT_HANDED_HITTER;
            }
        }
        else if (batter.Handedness == EHandedness.Right)
        {
            if (pitcher.Handedness == EHandedness.Left)
            {
                fBaseBattingAverage += BaseballSim.BATTING_AVERAGE_HANDEDNESS_ADVANTAGE_RIGHT_HANDED_HITTER;
            }
            else
            {
                fBaseBattingAverage += BaseballSim.BATTING_AVERAGE_HANDEDNESS_DISADVANTAGE_RIGHT_HANDED_HITTER;
            }
        }
        // Each hitting-coach level adds .003.
        int iHittingCoachupgradeLevel = offenseTeam.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.HittingCoach);

        if (iHittingCoachupgradeLevel > 0)
        {
            fBaseBattingAverage += (BaseballSim.BATTING_AVERAGE_HITTING_COACH_UPGRADE_INCREASE * iHittingCoachupgradeLevel);
        }

        // Lower pitcher values raise this term. Stuff 8 gives .255 − .048 = .207.
        float fPitchingDefenseAverageMod = BaseballSim.BATTING_AVERAGE_MEDIAN +
            ((5 - pitcherHittingMod) * BaseballSim.BATTING_AVERAGE_HITTING_RATING_POINT_OFFSET);

        if (pitcher.Handedness == EHandedness.Left)
        {
            if (batter.Handedness == EHandedness.Left)
            {
                fPitchingDefenseAverageMod +=
                    BaseballSim.BATTING_AVERAGE_AGAINST_HANDEDNESS_ADVANTAGE_LEFT_HANDED_PITCHER;
            }
            else
            {
                fPitchingDefenseAverageMod +=
                    BaseballSim.BATTING_AVERAGE_AGAINST_HANDEDNESS_DISADVANTAGE_LEFT_HANDED_PITCHER;
            }
        }
        else if (pitcher.Handedness == EHandedness.Right)
        {
            if (batter.Handedness == EHandedness.Right)
            {
                fPitchingDefenseAverageMod +=
                    BaseballSim.BATTING_AVERAGE_AGAINST_HANDEDNESS_ADVANTAGE_RIGHT_HANDED_PITCHER;
            }
            else
            {
                fPitchingDefenseAverageMod +=
                    BaseballSim.BATTING_AVERAGE_AGAINST_HANDEDNESS_DISADVANTAGE_RIGHT_HANDED_PITCHER;
            }
        }

        int iPitchingCoachupgradeLevel = defenseTeam.UpgradesOwned.GetUpgradeLevel(
            EUpgradeCategory.PitchingCoach);

        if (iPitchingCoachupgradeLevel > 0)
        {
            fPitchingDefenseAverageMod +=
                (BaseballSim.BATTING_AVERAGE_PITCHING_COACH_UPGRADE_DECREASE * iPitchingCoachupgradeLevel);
        }

        // Both terms contain the median, so one median is taken away to leave a single average.
        float fFinalBattingAverage = fBaseBattingAverage + fPitchingDefenseAverageMod -
            BaseballSim.BATTING_AVERAGE_MEDIAN;

        return fFinalBattingAverage;
    }

    /// <summary>
    /// Widens batter ratings: 7→8, 8→10, 9→12, 10 and up→14 plus the excess, 4–6 unchanged, 3→2,
    /// 2→−1, and 1 or lower→−4.
    /// </summary>
    private int GetSpreadOutHittingRatingFromOriginalHittingRating(int iHitting)
    {
        int iHittingPitcherDiff = iHitting;
        if (iHitting >= 10)
        {
            // 10 starts at 14, 11 at 15, etc.
            iHittingPitcherDiff = 14 + (iHitting - 10);
        }
        else if (iHitting == 9)
        {
            iHittingPitcherDiff = 12;
        }
        else if (iHitting == 8)
        {
            iHittingPitcherDiff = 10;
        }
        else if (iHitting == 7)
        {
            iHittingPitcherDiff = 8;
        }
        else if (iHitting < 4)
        {
            if (iHitting == 3)
            {
                iHittingPitcherDiff -= 1;
            }
            else if (iHitting == 2)
            {
                iHittingPitcherDiff = -1;
            }
            else
            {
                iHittingPitcherDiff = -4;
            }
        }
        return iHittingPitcherDiff;
    }

    /// <summary>
    /// Widens stuff ratings less than hitting: 10 and up→11 plus the excess, 4–9 unchanged, 3→2,
    /// 2→0, 1→−2, 0→−3.
    /// </summary>
    private int GetSpreadOutStuffRatingFromOriginalStuffRating(int iStuff)
    {
        int iStuffPitchingDiff = iStuff;
        if (iStuff >= 10)
        {
            iStuffPitchingDiff = 11 + (iStuff - 10);
        }
        else if (iStuff < 4)
        {
            if (iStuff == 3)
            {
                iStuffPitchingDiff -= 1;
            }
            else if (iStuff == 2)
            {
                iStuffPitchingDiff -= 2;
            }
            else
            {
                iStuffPitchingDiff -= 3;
            }
        }

        return iStuffPitchingDiff;
    }

    /// <summary>
    /// Returns the pitch type's base speed shifted per arm point from 5.
    /// </summary>
    public float CalculatePitchSpeedForPitchTypeAndArmRating(EPitchType pitchType, int iArmRating)
	{
		// Only the top is capped; low arms keep slowing the pitch. For example, arm 1 on a
		// SlowMovement pitch loses 4 × 1.0 = 4.
		if (iArmRating > 9)
		{
			iArmRating = 9;
		}

		int iSpeedAdjust = iArmRating - 5;

		// Pitch data is indexed by the pitch type's enum value.
		TrajectoryManager.PitchData pitchData = TrajectoryManager.pitchData[(int)pitchType];

		float fPitchSpeedPerWhatMPH = pitchData.speed;

		float fVariationPerSpeedPoint;
		if (pitchData.pitchStyle == EPitchStyle.Fastball)
		{
			fVariationPerSpeedPoint = 1.75f;
		}
		else if (pitchData.pitchStyle == EPitchStyle.FastMovement)
		{
			fVariationPerSpeedPoint = 1.5f;
		}
		else if (pitchData.pitchStyle == EPitchStyle.SlowMovement)
		{
			fVariationPerSpeedPoint = 1.0f;
		}
		else
		{
			fVariationPerSpeedPoint = .50f;
		}

		// The change per arm point is 1.75 for Fastball, 1.5 for FastMovement, 1 for SlowMovement
		// and .5 otherwise. For example, a Fastball pitch at arm 9 gains 4 × 1.75 = 7.
		fPitchSpeedPerWhatMPH += (((float)iSpeedAdjust) * fVariationPerSpeedPoint);

		return fPitchSpeedPerWhatMPH;
	}

	/// <summary>
	/// Decides the kind of contact from the target zone and hit angle. It returns true only for
	/// fair contact, and sets the shared contact fields that later plays read.
	/// </summary>
	public bool DetrmineContactType(EHorizontalTarget horizontalTarget,
		EVerticalTarget verticalTarget, float fHitAngle, PlayerData pitcherData,
		PlayerData batterData)
	{
		contactType = EContactType.None;

		// A switch hitter counts as right-handed against a left-handed pitcher and left-handed
		// otherwise.
		bool bBatterBatsRightHanded =
			(batterData.Handedness == EHandedness.Right || (batterData.Handedness == EHandedness.Both &&
			pitcherData.Handedness == EHandedness.Left));

		// An angle of exactly 45 is never pulled, whichever side the batter hits from.
		if (fHitAngle > 45f && bBatterBatsRightHanded)
		{
			// Ball pulled by a right-handed hitter
			bBallPulled = true;
		}
		else if (fHitAngle < 45f && !bBatterBatsRightHanded)
		{
			// Ball pulled by a left-handed hitter
			bBallPulled = true;
		}
		else
		{
			// Note:  Straight lefty v lefty and righty v righty are not considered pulled.

			// Ball pushed or straight
			bBallPulled = false;
		}

		// bBallHitToRightSide is used for directional fielding.
		if (fHitAngle < 40f)
		{
			bBallHitToRightSide = true;
		}
		else
		{
			bBallHitToRightSide = false;
		}

		// A Center target leaves both flags false, so only Center or a side flag decides contact
		// below.
		bool bHitToLeftOfBatter = false;
		bool bHitToRightOfBatter = false; // Since 'default' case is center one can hit center and neither

		if (horizontalTarget == EHorizontalTarget.NearLeft)
		{
			if (bBatterBatsRightHanded)
			{
				bHitToLeftOfBatter = true;
			}
			else
			{
				bHitToRightOfBatter = true;
			}
		}
		else if (horizontalTarget == EHorizontalTarget.NearRight)
		{
			if (bBatterBatsRightHanded)
			{
				bHitToRightOfBatter = true;
			}
			else
			{
				bHitToLeftOfBatter = true;
			}
		}

		// At Medium height, contact is good when the side and the pull agree: left of the batter
		// and pulled, or right of the batter and not pulled. Otherwise it is weak.
		if (verticalTarget == EVerticalTarget.Medium)
		{
			if (horizontalTarget == EHorizontalTarget.Center)
			{
				contactType = EContactType.GoodContact;
			}
			else if (bHitToLeftOfBatter)
			{
				if (bBallPulled)
				{
					contactType = EContactType.GoodContact;
				}
				else
				{
					contactType = EContactType.WeakContact;
				}
			}
			else if (bHitToRightOfBatter)
			{
				if (bBallPulled)
				{
					contactType = EContactType.WeakContact;
				}
				else
				{
					contactType = EContactType.GoodContact;
				}
			}
		}
		else if (verticalTarget == EVerticalTarget.High)
		{
			// High or Low off-center targets are foul tips; centered ones become a weak pop fly or
			// a weak grounder.
			if (horizontalTarget == EHorizontalTarget.Center)
			{
				// Auto weak pop fly
				contactType = EContactType.WeakPopFly;
			}
			else if (bHitToLeftOfBatter || bHitToRightOfBatter)
			{
				contactType = EContactType.FoulTip;
			}
		}
		else if (verticalTarget == EVerticalTarget.Low)
		{
			if (horizontalTarget == EHorizontalTarget.Center)
			{
				contactType = EContactType.WeakGrounder;
			}
			else if (bHitToLeftOfBatter || bHitToRightOfBatter)
			{
				contactType = EContactType.FoulTip;
			}
		}

		// Foul tips and unmatched targets return before the fair-ball counters, so only fair
		// contact is counted.
		if (contactType == EContactType.None || contactType == EContactType.FoulTip)
		{
			return false;
		}

		// For all fair balls, track whether they were pushed or pulled
		if (fHitAngle > 0 && fHitAngle < 90)
		{
			// Counted only for angles strictly between 0 and 90.
			if (bBallPulled)
			{
				AppManager.Instance.ActiveGame.Scoreboard.BallPulledFair++;
			}
			else
			{
				AppManager.Instance.ActiveGame.Scoreboard.BallPushedFair++;
			}
		}

		return true;
	}

	/// <summary>
	/// Reads contactType from the most recent DetrmineContactType call. An early or late swing is
	/// never a foul tip.
	/// </summary>
	public bool WasSwingAFoulTip(bool bSwungTooEarly, bool bSwungTooLate)
	{
		if (bSwungTooEarly || bSwungTooLate)
		{
			return false;
		}

		return (contactType == EContactType.FoulTip);
	}
	#endregion

	#region Hit Chance Offenses
	/// <summary>
	/// Init stores its argument in this field.
	/// </summary>
	private FieldingManager fieldingManager;

	#region Contact and hit result
	/// <summary>
	/// Set by DetrmineContactType and read by WasSwingAFoulTip.
	/// </summary>
	public EContactType contactType;
	public bool bBallPulled;
	public bool bBallHitToRightSide;
	public EHitResult hitResult;
	public EHitResult hitResultBeforeRunnerMostRecentlyTriedForExtraBase;
	#endregion

	/// <summary>
	/// Both contact chances are refreshed by every strikeout roll. The hit chance is the hit share
	/// among non-strikeout outcomes.
	/// </summary>
	public float fCurrentHitChanceIfContact;
	public float fCurrentOutChanceIfContact;
	public float fFinalHitAngleUsed;
	public float fCameraRelativeHitAngle;

	public ESpecialPostPlayInfoToShow specialPostPlayInfoToShow;

	private bool bMostRecentContactHitWell;
	private bool bMostRecentContactHitPoorly;

	public bool bGroundOutHitVeryHard;
	#endregion
}
