/*
 * Pinch-hit and pinch-run decisions, lineup changes for substitutes, grounder landing-spot
 * overrides, infield-hit eligibility, and steal and bunt choices with their outcomes, all read
 * from the shared game in AppManager.Instance.ActiveGame and player ratings looked up by ID. The
 * advisory checks call HasSubBeenUsedYet, which reads the team's UsedSubs array; the two
 * ManualPutIn methods fill that array's three "-1" placeholder slots, so a sub put in once is then
 * skipped by the checks. DetermineIfRunnerStealsSafely must run before
 * GetDeltaTimeForStealingThrowToArriveVsRunner, because it writes the hitResult field that the
 * timing method reads to pick the close-play odds and the sign of the delay. Both of these, and
 * the extra-base timing method, overwrite strIDMostRecentBaseStealer with the runner they pick.
 */
using System;
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
	/// <summary>
	/// Decides whether strSub should bat for strBatter by comparing hitting and power ratings. A
	/// platoon disadvantage counts when the two players bat from different sides and the opposing
	/// pitcher throws from the batter's side; this check does not exclude switch hitters. Under
	/// that disadvantage a tie in hitting is enough to go on, and one point of power or hitting
	/// deficit is forgiven. When bConsiderHugePowerDiff is set and the normal test fails, a sub
	/// with more power can still qualify despite worse hitting.
	/// </summary>
	private bool WouldSubBeAGoodPinchHitterForThisBatterRightNow(string strSub, string strBatter, bool bConsiderHugePowerDiff)
	{
		bool bIsPinchHitterCurrentlyEligible = false;

		PlayerData batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strBatter);
		int iHittingRatingBatter = batterData.HittingRating;
		int iPowerRatingBatter = batterData.PowerRating;
		EHandedness handednessBatter = batterData.Handedness;

		PlayerData subData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strSub);
		int iHittingRatingSub = subData.HittingRating;
		int iPowerRatingSub = subData.PowerRating;
		EHandedness handednessSub = subData.Handedness;

		// Both differences are taken from the sub's side, so a positive value means the sub is
		// better.
		int iHittingDiffOfNewerPlayer = iHittingRatingSub - iHittingRatingBatter;
		int iPowerDiffOfNewerPlayer = iPowerRatingSub - iPowerRatingBatter;
		bool bIsThereABigPlatoonDisadvantage = false;

		if (handednessBatter != handednessSub)
		{
			EHandedness EHandPitcher;

			// In the top half the home team is in the field, so the pitcher comes from HomeTeam;
			// in the bottom half it comes from VisitingTeam.
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				EHandPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher).Handedness;
			}
			else
			{
				EHandPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher).Handedness;
			}

			if (EHandPitcher == handednessBatter)
			{
				bIsThereABigPlatoonDisadvantage = true;
			}
		}

		if (iHittingDiffOfNewerPlayer > 0 || (iHittingDiffOfNewerPlayer >= 0 && bIsThereABigPlatoonDisadvantage))
		{
			// A sub who hits at least as well and has at least as much power always qualifies; the
			// else branch handles a hitter who is better at contact but weaker in power.
			if (iPowerDiffOfNewerPlayer >= 0)
			{
				bIsPinchHitterCurrentlyEligible = true;
			}
			else
			{
				if (bIsThereABigPlatoonDisadvantage)
				{
					// Under a platoon disadvantage the power deficit shrinks by one before the
					// margin is taken, e.g. -4 becomes -3, so only 1 hitting point is needed
					// instead of 2.
					iPowerDiffOfNewerPlayer++;
				}

				// The unary minus applies before the division and C# integer division truncates
				// toward zero, so a deficit of -1 gives a margin of 0 and a deficit of -2 gives 1.
				int iMaxHittingAllowableMarginEasy = -iPowerDiffOfNewerPlayer / 2; // e.g. (-(-3)/2) == 1 (HR diff: -3, AVG diff needed: 1+)
				if (iHittingDiffOfNewerPlayer >= iMaxHittingAllowableMarginEasy)
				{
					bIsPinchHitterCurrentlyEligible = true;
				}
			}
		}

		// This second test only runs when the first one did not already accept the sub.
		// iPowerDiffOfNewerPlayer can only have been incremented when it was negative, so it
		// cannot pass the > 0 check here.
		if (bConsiderHugePowerDiff == true && !bIsPinchHitterCurrentlyEligible)
		{
			// check if Sub has big power advantage
			if (iPowerDiffOfNewerPlayer > 0)
			{
				if (bIsThereABigPlatoonDisadvantage)
				{
					iHittingDiffOfNewerPlayer++;
				}

				int iMaxHittingAllowableMarginDifficult = -iHittingDiffOfNewerPlayer / 2;
				if (iPowerDiffOfNewerPlayer >= iMaxHittingAllowableMarginDifficult)
				{
					bIsPinchHitterCurrentlyEligible = true;
				}
			}
		}

		return bIsPinchHitterCurrentlyEligible;
	}

	/// <summary>
	/// Linear scan of the team's used-sub IDs. A null array means no sub has been used, and "-1"
	/// placeholders never match a real ID.
	/// </summary>
	public bool HasSubBeenUsedYet(string strSubID, TeamData teamData)
	{
		bool bSubAlreadyUsed = false;

		if (teamData.UsedSubs != null)
		{
			for (int i = 0; i < teamData.UsedSubs.Length; i++)
			{
				if (teamData.UsedSubs[i] == strSubID)
				{
					bSubAlreadyUsed = true;
					break;
				}
			}
		}

		return bSubAlreadyUsed;
	}

	/// <summary>
	/// Advisory check for whether the unused sub strSubID may bat for the player in the team's
	/// NextBatterSlot. Unlike WouldSubBeAGoodPinchHitterForThisBatterRightNow, it adjusts the sub's
	/// ratings for platoon effects and then adds game situation: the score margin, runners on base
	/// and the inning. A sub who was already used always gets false.
	/// </summary>
	public bool IsSubPossiblyAPinchHitterForCurrentBatter(string strSubID, TeamData teamData)
	{
		bool bNewGuyPossibleReplacement = false;
		bool bSubHasPlatoonAdvantage = false;

		// The margin is taken from the batting team's side: positive means leading and negative
		// means trailing.
		int iCurrentBatterScoreDiff;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			iCurrentBatterScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
		}
		else
		{
			iCurrentBatterScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
		}

		if (!HasSubBeenUsedYet(strSubID, teamData))
		{
			// Lopsided late game, always recommend Pinch Hitter
			if (iCurrentBatterScoreDiff > 4 && AppManager.Instance.ActiveGame.Scoreboard.Inning == 9)
			{
				return true;
			}

			PlayerData currentBatterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.BattingOrder[teamData.NextBatterSlot]);
			int iHittingRatingBatter = currentBatterData.HittingRating;
			int iPowerRatingBatter = currentBatterData.PowerRating;
			EHandedness handednessBatter = currentBatterData.Handedness;

			PlayerData subData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strSubID);
			int iHittingRatingSub = subData.HittingRating;
			int iPowerRatingSub = subData.PowerRating;
			EHandedness handednessSub = subData.Handedness;

			if (handednessBatter != handednessSub)
			{
				EHandedness EHandPitcher;

				if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
				{
					EHandPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher).Handedness;
				}
				else
				{
					EHandPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher).Handedness;
				}

				if (EHandPitcher == handednessBatter)
				{
					// Platoon advantage: the pitcher throws from the batter's side and the sub
					// bats from the other. The sub gets +2 hitting and +1 power, and the flag lets
					// ties count below.
					if (handednessBatter != EHandedness.Both) // can't go worse off with Ambidextrous Batters
					{
						// Give the Pinch Hitter a slight upgraded move to account for platoon advantage
						iHittingRatingSub += 2;
						iPowerRatingSub++;

						bSubHasPlatoonAdvantage = true;
					}
				}
				else if (EHandPitcher == handednessSub)
				{
					// Slightly downgrade the Pinch Hitter's abilities to account for disadvantage
					iHittingRatingSub -= 2;
					iPowerRatingSub--;
				}
			}

			// The checks below run in order. Better adjusted hitting, or equal hitting with a
			// platoon advantage, qualifies at once; otherwise the sub needs more power, or equal
			// power with a platoon advantage, to reach the situational checks.
			if (iHittingRatingSub > iHittingRatingBatter)
			{
				bNewGuyPossibleReplacement = true;
			}
			else if (bSubHasPlatoonAdvantage == true && iHittingRatingSub == iHittingRatingBatter)
			{
				bNewGuyPossibleReplacement = true;
			}
			else if ((iPowerRatingSub > iPowerRatingBatter || (bSubHasPlatoonAdvantage == true && iPowerRatingSub == iPowerRatingBatter)))
			{
				int iPowerDiffOfNewerPlayer = iPowerRatingSub - iPowerRatingBatter;
				int iHittingDiffOfNewerPlayer = iHittingRatingSub - iHittingRatingBatter;

				// Counts occupied bases 1 to 3. The count is used to judge whether a home run
				// could close the current deficit.
				int iRunnersOnBase = 0;
				for (int i = 1; i <= 3; i++)
				{
					if (AppManager.Instance.ActiveGame.ManOnBase(i) == true)
					{
						iRunnersOnBase++;
					}
				}
				
				// A power edge of 5 or more qualifies no matter how much worse the hitting is.
				if (iPowerDiffOfNewerPlayer >= 5)
				{
					bNewGuyPossibleReplacement = true;
				}
				else if (iPowerDiffOfNewerPlayer + iHittingDiffOfNewerPlayer > 0) // HR Diff alone OR Combination of HR & AVG diff
				{
					bNewGuyPossibleReplacement = true;
				}
				else if (iHittingDiffOfNewerPlayer >= -1) // If AVGs the same OR up to 1 pt behind
				{
					// This is a separate if, not an else, so a true result set here is kept even
					// when the next block rejects the situation.
					if (bSubHasPlatoonAdvantage == true && iPowerDiffOfNewerPlayer > 1)
					{
						bNewGuyPossibleReplacement = true;
					}

					// The deficit is larger than the runners on base plus the batter, e.g.
					// trailing by 3 with one on gives -3 + 1 + 1 = -1. In that case a power sub is
					// not suggested on this branch.
					if (iCurrentBatterScoreDiff != -1 && iCurrentBatterScoreDiff + iRunnersOnBase + 1 < 0)
					{
						// We're losing, but behind by more than we have available to tie
					}
					else if (iPowerDiffOfNewerPlayer > 3)
					{
						bNewGuyPossibleReplacement = true;
					}
				}
				else if ((iCurrentBatterScoreDiff != -1 && iCurrentBatterScoreDiff + iRunnersOnBase + 1 < 0))
				{
					// We're losing, but behind by more than we have available to tie
				}
				else if (iPowerDiffOfNewerPlayer >= 3 && iPowerDiffOfNewerPlayer + iHittingDiffOfNewerPlayer > 0)
				{
					bNewGuyPossibleReplacement = true;
				}
				else if (AppManager.Instance.ActiveGame.Scoreboard.Inning == 9)
				{
					// Hopefully a HR (or BB/HBP/SHB)!!! :)
					bNewGuyPossibleReplacement = true;
				}
			}
		}

		return bNewGuyPossibleReplacement;
	}

	/// <summary>
	/// Suggests the unused sub as a pinch runner only when the current runner's speed is below 6
	/// and the sub is faster. The sub must also be elite (speed above 7) or more than 2 points
	/// faster.
	/// </summary>
	public bool IsSubPossiblyAPinchRunnerForCurrentRunner(string strSubID, TeamData teamData, int iSpeedRatingRunner)
	{
		bool bNewGuyPossibleReplacement = false;

		if (!HasSubBeenUsedYet(strSubID, teamData))
		{
			PlayerData subData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strSubID);

			int iSpeedRatingSub = subData.SpeedRating;

			// This buffer is added to the required speed gap, so raising it demands a bigger speed
			// edge before a swap is suggested.
			int iTagUpBufferPoints = 0;
			// Making it 0 means "Speed matters when tagging up a lot"
			// Making it 3 means "Speed matters when tagging up a little"

			if (iSpeedRatingSub > iSpeedRatingRunner && iSpeedRatingRunner < 6)
			{
				// Example: runner 4 and sub 7 give a gap of 3 > 2, which is a swap. Runner 5 and
				// sub 7 give a gap of 2, and 7 is not above 7, so there is no swap.
				if (iSpeedRatingSub > 7 || (iSpeedRatingSub - iSpeedRatingRunner) > (2 + iTagUpBufferPoints))
				{
					bNewGuyPossibleReplacement = true;
				}
			}
		}

		return bNewGuyPossibleReplacement;
	}

	/// <summary>
	/// Puts playerPinchHitter into the batting-order slot of the next batter. It logs the change,
	/// records the sub in UsedSubs and inserts him into the box-score order right after the man he
	/// replaces.
	/// </summary>
	public void ManualPutInPinchHitter(PlayerData playerPinchHitter, TeamData teamData)
	{
		string strPlayIndicator = "\nPinch Hitter Replaces {0}";
		PlayerData oldDude = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.BattingOrder[teamData.NextBatterSlot]);
		string strPlayerName = oldDude.Firstname + " " + oldDude.Lastname;

		// Adds an empty play when the inning has none yet, so AddEvent on the next line has a
		// current play to attach to.
		if (AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay == null)
		{
			AppManager.Instance.ActiveGame.CurrentInningLog.AddPlay(null, 0, null);
		}
		AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.AddEvent(strPlayIndicator, strPlayerName, true);

		teamData.BattingOrder[teamData.NextBatterSlot] = playerPinchHitter.ID;

		// UsedSubs is created lazily with three "-1" placeholders. Only the first free slot is
		// filled, so once all three hold IDs a further sub is not recorded.
		if (teamData.UsedSubs == null)
		{
			teamData.UsedSubs = new string[3];
			teamData.UsedSubs[0] = "-1";
			teamData.UsedSubs[1] = "-1";
			teamData.UsedSubs[2] = "-1";
		}

		string strSubbedInPlayerID = playerPinchHitter.ID;
		for (int i = 0; i < 3; i++)
		{
			if (teamData.UsedSubs[i] == "-1")
			{
				teamData.UsedSubs[i] = strSubbedInPlayerID;
				break;
			}
		}
		
		// Holds the box-score index just after the replaced player, or -1 when he is not in the
		// first 12 entries, in which case the box score is left unchanged.
		int iOldPlayerOrderWithLineupChange = -1;
		for (int i = 0; i < 12; i++)
		{
			if (teamData.BoxScoreOrderBatters[i] == oldDude.ID)
			{
				iOldPlayerOrderWithLineupChange = i + 1;
				break;
			}
		}
		
		if (iOldPlayerOrderWithLineupChange > -1)
		{
			// The array is assumed to hold at least 12 entries.
			for (int i = 11; i > iOldPlayerOrderWithLineupChange; i--)
			{
				teamData.BoxScoreOrderBatters[i] = teamData.BoxScoreOrderBatters[i-1];
			}
			
			teamData.BoxScoreOrderBatters[iOldPlayerOrderWithLineupChange] = strSubbedInPlayerID;
		}
	}

	/// <summary>
	/// Replaces the runner on first, or on second when first is empty, with playerPinchRunner. It
	/// updates the scoreboard base ID, the batting order, UsedSubs and the box score the same way
	/// the pinch-hitter path does. No play is created here, so the inning log must already have a
	/// current play.
	/// </summary>
	public void ManualPutInPinchRunner(PlayerData playerPinchRunner, TeamData teamData)
	{
		string strPlayIndicator = "\n{0} Comes in to Pinch Run";

		string strPlayerName = playerPinchRunner.Firstname + " " + playerPinchRunner.Lastname;
		AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.AddEvent(strPlayIndicator, strPlayerName, true);

		PlayerData playerData;
		// The replaced runner's data is taken before the scoreboard ID is overwritten, because his
		// ID is needed below to find his batting-order and box-score slots.
		if (AppManager.Instance.ActiveGame.ManOnBase(1))
		{
			playerData = AppManager.Instance.ActiveGame.PlayerOnFirstData;
			AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = playerPinchRunner.ID;
		}
		else
		{
			playerData = AppManager.Instance.ActiveGame.PlayerOnSecondData;
			AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = playerPinchRunner.ID;
		}

		// Put the pinch runner into the replaced runner's batting order slot
		for (int i = 0; i < 9; i++)
		{
			if (teamData.BattingOrder[i] == playerData.ID)
			{
				teamData.BattingOrder[i] = playerPinchRunner.ID;
				break;
			}
		}

		if (teamData.UsedSubs == null)
		{
			teamData.UsedSubs = new string[3];
			teamData.UsedSubs[0] = "-1";
			teamData.UsedSubs[1] = "-1";
			teamData.UsedSubs[2] = "-1";
		}

		string strSubbedInPlayerID = playerPinchRunner.ID;
		for (int i = 0; i < 3; i++)
		{
			if (teamData.UsedSubs[i] == "-1")
			{
				teamData.UsedSubs[i] = strSubbedInPlayerID;
				break;
			}
		}

		// Same box-score insertion as the pinch-hitter path: the runner is placed just after the
		// man he replaced, and the entry at index 11 is dropped.
		int iOldPlayerOrderWithLineupChange = -1;
		for (int i = 0; i < 12; i++)
		{
			if (teamData.BoxScoreOrderBatters[i] == playerData.ID)
			{
				iOldPlayerOrderWithLineupChange = i + 1;
				break;
			}
		}
		
		if (iOldPlayerOrderWithLineupChange > -1)
		{
			for (int i = 11; i > iOldPlayerOrderWithLineupChange; i--)
			{
				teamData.BoxScoreOrderBatters[i] = teamData.BoxScoreOrderBatters[i-1];
			}
			
			teamData.BoxScoreOrderBatters[iOldPlayerOrderWithLineupChange] = strSubbedInPlayerID;
		}
	}

	/// <summary>
	/// For a grounder whose landing point is very near home plate, projects the ball forward along
	/// its current velocity to check whether it will cross to the foul side. Returns true when a
	/// foul landing spot should be overridden.
	/// </summary>
	public bool ShouldWeOverrideAFoulLandingSpotOnAGrounder(Ball ball)
	{
		bool bShouldWeOverride = false;

		if (ball.IsLandingPositionVeryCloseToHomePlate() == true)
		{
			Vector3 vCurrBallPosition = ball.CurrentPosition();
			Vector3 vCurrBallVelocityFt = ball.CurrentVelocity();

			float fTimeUntilXZero;
			float fLandingZPosition;

			// fFinalHitAngleUsed below 45 is treated as the first-base side, where the ball is
			// projected until x reaches 90 and z is checked; the third-base side swaps x and z.
			if (fFinalHitAngleUsed < 45) // 1B Side
			{
				if (vCurrBallVelocityFt.x > 0)
				{
					fTimeUntilXZero = (90 - vCurrBallPosition.x) / vCurrBallVelocityFt.x;
				}
				else
				{
					// With no forward velocity along the projected axis, a fixed one-second step
					// is used, which also avoids dividing by zero.
					fTimeUntilXZero = 1;
				}

				// Example: x = 10 with vx = 40 gives t = 2; z = -5 with vz = 3 projects to 1,
				// which is ≥ 0, so the override applies.
				fLandingZPosition = vCurrBallPosition.z + (vCurrBallVelocityFt.z * fTimeUntilXZero);
				if (fLandingZPosition >= 0)
				{
					bShouldWeOverride = true;
				}
			}
			else // 3B Side
			{
				if (vCurrBallVelocityFt.z > 0)
				{
					fTimeUntilXZero = (90 - vCurrBallPosition.z) / vCurrBallVelocityFt.z;
				}
				else
				{
					fTimeUntilXZero = 1;
				}

				fLandingZPosition = vCurrBallPosition.x + (vCurrBallVelocityFt.x * fTimeUntilXZero);
				if (fLandingZPosition >= 0)
				{
					bShouldWeOverride = true;
				}
			}
		}

		return bShouldWeOverride;
	}

	/// <summary>
	/// Same projection as ShouldWeOverrideAFoulLandingSpotOnAGrounder, but it overrides when the
	/// projected coordinate is negative. For the same ball, at most one of the two methods returns
	/// true.
	/// </summary>
	public bool ShouldWeOverrideAFairLandingSpotOnAGrounder(Ball ball)
	{
		bool bShouldWeOverride = false;

		if (ball.IsLandingPositionVeryCloseToHomePlate() == true)
		{
			Vector3 vCurrBallPosition = ball.CurrentPosition();
			Vector3 vCurrBallVelocityFt = ball.CurrentVelocity();

			float fTimeUntilXZero;
			float fLandingZPosition;
			
			if (fFinalHitAngleUsed < 45) // 1B Side
			{
				if (vCurrBallVelocityFt.x > 0)
				{
					fTimeUntilXZero = (90 - vCurrBallPosition.x) / vCurrBallVelocityFt.x;
				}
				else
				{
					fTimeUntilXZero = 1;
				}

				fLandingZPosition = vCurrBallPosition.z + (vCurrBallVelocityFt.z * fTimeUntilXZero);
				if (fLandingZPosition < 0)
				{
					bShouldWeOverride = true;
				}
			}
			else // 3B Side
			{
				if (vCurrBallVelocityFt.z > 0)
				{
					fTimeUntilXZero = (90 - vCurrBallPosition.z) / vCurrBallVelocityFt.z;
				}
				else
				{
					fTimeUntilXZero = 1;
				}
				
				fLandingZPosition = vCurrBallPosition.x + (vCurrBallVelocityFt.x * fTimeUntilXZero);
				if (fLandingZPosition < 0)
				{
					bShouldWeOverride = true;
				}
			}
		}

		return bShouldWeOverride;
	}

	/// <summary>
	/// A grounder can become an infield hit only with the infield not drawn in and no runner on
	/// second or third. The batter must be fast (speed above 7), or above 5 when he bats left,
	/// which also covers a switch hitter facing a right-hander. The hit angle must be strictly
	/// between 60 and 89.
	/// </summary>
	public bool IsCurrentHitAngleAndBatterEligibleForAnInfieldHit(PlayerData pitcherData, PlayerData batterData, float fHitAngle)
	{
		bool bIsEligible = false;

		int iSpeedRating = batterData.SpeedRating;

		// This is the same for any situation
		if (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.InfieldIn)
		{
			return false;
		}
		else if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
		{
			return false;
		}
		else
		{
			bool bLeftyAgainstRighty = (batterData.Handedness == EHandedness.Left || (batterData.Handedness == EHandedness.Both && pitcherData.Handedness == EHandedness.Right));

			// Example: a speed-6 left-handed batter at angle 70 qualifies; the same batter batting
			// right at speed 6 does not.
			if (iSpeedRating > 7 || (iSpeedRating > 5 && bLeftyAgainstRighty == true))
			{
				if (fHitAngle > 60 && fHitAngle < 89)
				{
					bIsEligible = true;
				}
			}
		}

		return bIsEligible;
	}

	/// <summary>
	/// Infield hits into the hole need a normal infield alignment and empty bases, and the batter's
	/// speed must be above 3.
	/// </summary>
	public bool IsCurrentHitAngleAndBatterEligibleForAnInfieldHitInHole(PlayerData batterData, float fHitAngle)
	{
		bool bIsEligible = false;

		int iSpeedRating = batterData.SpeedRating;

		if (fieldingManager.defenseTypeInfield != FieldingManager.DefenseType.InfieldNormal)
		{
			return false;
		}
		else if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
		{
			return false;
		}
		else
		{
			if (iSpeedRating > 3)
			{
				// Batters with speed above 6 get the wider 57–87 window; others need 62–82. At
				// angle 60, a speed-7 batter qualifies and a speed-5 batter does not.
				if (iSpeedRating > 6 && fHitAngle > 57 && fHitAngle < 87)
				{
					bIsEligible = true;
				}
				else if (fHitAngle > 62 && fHitAngle < 82)
				{
					bIsEligible = true;
				}
			}
		}

		return bIsEligible;
	}

	/// <summary>
	/// Decides whether to offer a steal. This needs a count with fewer than two balls and fewer
	/// than two strikes, the margin within the team's allowed band, and a runner fast enough for
	/// the team's gameplan steal frequency.
	/// </summary>
	public bool ShouldUserGetChoiceForSteal()
	{
		bool bShouldUserGetChoice = false;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls < 2 && AppManager.Instance.ActiveGame.Scoreboard.Strikes < 2)
		{
			int iCurrentBatterScoreDiff;
			PlayerData playerData;
			int iSpeedRatingRunner;
			int currentBatterSlot;
			Gameplan.EFrequency iStealFrequencyToConsider;
			
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				iCurrentBatterScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
				currentBatterSlot = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
				iStealFrequencyToConsider = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.ConsiderStealing;
			}
			else
			{
				iCurrentBatterScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
				currentBatterSlot = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
				iStealFrequencyToConsider = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.ConsiderStealing;
			}
			
			// These defaults apply to any frequency other than Rare, Lots or Extreme. Rare raises
			// the speed bars and narrows the score band; Lots and Extreme do the opposite.
			int iLargeBaseballDiffToReduceChances = 4;
			int iMinSpeedRequirementFor1BTo2BCalled = 7;
			int iMinSpeedRequirementFor1BTo2BCalledIf2OutsAnd8thBetter = 4;
			int iMinSpeedRequirementFor2BTo3BCalledIfScoreCloseEnough = 8;
			
			if (iStealFrequencyToConsider == Gameplan.EFrequency.Rare)
			{
				iLargeBaseballDiffToReduceChances = 2;
				iMinSpeedRequirementFor1BTo2BCalled = 9;
				iMinSpeedRequirementFor1BTo2BCalledIf2OutsAnd8thBetter = 6;
				iMinSpeedRequirementFor2BTo3BCalledIfScoreCloseEnough = 11;
			}
			else if (iStealFrequencyToConsider == Gameplan.EFrequency.Lots)
			{
				iLargeBaseballDiffToReduceChances = 5;
				iMinSpeedRequirementFor1BTo2BCalled = 6;
				iMinSpeedRequirementFor1BTo2BCalledIf2OutsAnd8thBetter = 3;
				iMinSpeedRequirementFor2BTo3BCalledIfScoreCloseEnough = 7;
			}
			else if (iStealFrequencyToConsider == Gameplan.EFrequency.Extreme)
			{
				iLargeBaseballDiffToReduceChances = 6;
				iMinSpeedRequirementFor1BTo2BCalled = 4;
				iMinSpeedRequirementFor1BTo2BCalledIf2OutsAnd8thBetter = 2;
				iMinSpeedRequirementFor2BTo3BCalledIfScoreCloseEnough = 5;
			}

			// With the default band of 4, any margin from -4 to +4 is allowed.
			if (iCurrentBatterScoreDiff <= iLargeBaseballDiffToReduceChances && iCurrentBatterScoreDiff >= -iLargeBaseballDiffToReduceChances)
			{
				if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2) == false)
				{
					playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
					iSpeedRatingRunner = playerData.SpeedRating;

					if  (iSpeedRatingRunner >= iMinSpeedRequirementFor1BTo2BCalled)
					{
						bShouldUserGetChoice = true;
					}
					else if  (iSpeedRatingRunner >= iMinSpeedRequirementFor1BTo2BCalledIf2OutsAnd8thBetter 
					          && iCurrentBatterScoreDiff < iLargeBaseballDiffToReduceChances - 1 
					          && iCurrentBatterScoreDiff >= -(iLargeBaseballDiffToReduceChances - 1)
					          && AppManager.Instance.ActiveGame.ManOnBase(3) == false)
					{
						if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 7)
						{
							bShouldUserGetChoice = true;
						}
						else if (currentBatterSlot >= 6 || AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
						{
							bShouldUserGetChoice = true;
						}
					}
				}
				else if (AppManager.Instance.ActiveGame.ManOnBase(2) && AppManager.Instance.ActiveGame.ManOnBase(3) == false)
				{
					playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
					iSpeedRatingRunner = playerData.SpeedRating;
					
					if (iSpeedRatingRunner >= iMinSpeedRequirementFor2BTo3BCalledIfScoreCloseEnough 
					    && iCurrentBatterScoreDiff < iLargeBaseballDiffToReduceChances - 1 
					    && iCurrentBatterScoreDiff >= -(iLargeBaseballDiffToReduceChances - 1)
					    && AppManager.Instance.ActiveGame.ManOnBase(1) == false
					    && AppManager.Instance.ActiveGame.Scoreboard.Inning > 1 
					    && AppManager.Instance.ActiveGame.Scoreboard.Inning < 7
					    && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
					{
						bShouldUserGetChoice = true;
					}
				}
			}
		}
		
		return bShouldUserGetChoice;
	}

	/// <summary>
	/// Offers a pinch runner only on a 0-0 count after the seventh inning, with the batting team
	/// tied or down by one or two. There must be a lone runner on first or a lone runner on second.
	/// </summary>
	public bool ShouldUserGetChoiceForPinchRunner()
	{
		bool bShouldUserGetChoice = false;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0
		    && AppManager.Instance.ActiveGame.Scoreboard.Inning > 7)
		{
			int iCurrentBatterScoreDiff;
			PlayerData playerData;
			int iSpeedRatingRunner;
			TeamData teamData;
			
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				iCurrentBatterScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
				teamData = AppManager.Instance.ActiveGame.VisitingTeam;
			}
			else
			{
				iCurrentBatterScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
				teamData = AppManager.Instance.ActiveGame.HomeTeam;
			}
			
			if (iCurrentBatterScoreDiff <= 0 && iCurrentBatterScoreDiff >= -2)
			{
				// Only late close games
				
				if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2) == false && AppManager.Instance.ActiveGame.ManOnBase(3) == false)
				{
					playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
				}
				else if (AppManager.Instance.ActiveGame.ManOnBase(1) == false && AppManager.Instance.ActiveGame.ManOnBase(2) && AppManager.Instance.ActiveGame.ManOnBase(3) == false)
				{
					playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
				}
				else
				{
					// Not a valid situation for a pinch runner
					return false;
				}
				
				iSpeedRatingRunner = playerData.SpeedRating;
				
				// Sub1, Sub2 and Sub3 are tried in order and checking stops at the first one that
				// qualifies; used subs are rejected inside
				// IsSubPossiblyAPinchRunnerForCurrentRunner.
				string strSubID = teamData.RosterData.Sub1;
				if (IsSubPossiblyAPinchRunnerForCurrentRunner(strSubID, teamData, iSpeedRatingRunner))
				{
					bShouldUserGetChoice = true;
				}
				else
				{
					strSubID = teamData.RosterData.Sub2;
					if (IsSubPossiblyAPinchRunnerForCurrentRunner(strSubID, teamData, iSpeedRatingRunner))
					{
						bShouldUserGetChoice = true;
					}
					else
					{
						strSubID = teamData.RosterData.Sub3;
						if (IsSubPossiblyAPinchRunnerForCurrentRunner(strSubID, teamData, iSpeedRatingRunner))
						{
							bShouldUserGetChoice = true;
						}
					}
				}
			}
		}
		
		return bShouldUserGetChoice;
	}

	/// <summary>
	/// Simulated steal choice. It picks a probability from the speed of the runner on first and
	/// returns true when a uniform random draw falls below it.
	/// </summary>
	public bool SimulateDecisionForStealChoice(PlayerData playerDataBatter)
	{
		// Assumes that runner to steal is on First but not second
		
		bool bDidUserChooseToSteal = false;

		if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2) == false)
		{
			PlayerData playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
			int iSpeedRatingRunner = playerDataRunner.SpeedRating;

			// A probability of 0 never fires, because the draw cannot be below 0.
			float fProbabilitySteal = 0; 
			
			if (iSpeedRatingRunner > 7)
			{
				fProbabilitySteal = 0.85f;
			}
			else if (iSpeedRatingRunner == 7)
			{
				fProbabilitySteal = 0.65f;
			}
			else if (iSpeedRatingRunner > 3 && AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
			{
				int               iHittingRatingBatter = playerDataBatter.HittingRating;
				int                      iPowerRatingBatter = playerDataBatter.PowerRating;
				int                      iDiffBetweenRatings = iHittingRatingBatter - iPowerRatingBatter;
				
				if (iHittingRatingBatter > 3 && iPowerRatingBatter < 4 && iDiffBetweenRatings > 2)
				{
					fProbabilitySteal = 0.75f;
				}
			}
			
			if (UnityEngine.Random.Range(0f, 1f) < fProbabilitySteal)
			{
				bDidUserChooseToSteal = true;
			}
		}
		
		return bDidUserChooseToSteal;
	}
	/// <summary>
	/// Simulated bunt choice. It needs fewer than two outs, a normal-depth infield, inning 6 or
	/// later and a margin of -1 to +1. The batter's bunt rating must be above 2 and above his
	/// hitting rating, which must be below 6.
	/// </summary>
	public bool SimulateDecisionForBuntChoice(PlayerData playerDataBatter)
	{
		bool bDidUserChooseToBunt = false;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
		{
			if (fieldingManager.defenseTypeInfield != FieldingManager.DefenseType.InfieldIn)
			{
				if (AppManager.Instance.ActiveGame.Scoreboard.Inning > 5)
				{
					int iCurrentBatterScoreDiff;
					
					if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
					{
						iCurrentBatterScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
					}
					else
					{
						iCurrentBatterScoreDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
					}
					
					if (iCurrentBatterScoreDiff < 2 && iCurrentBatterScoreDiff > -2)
					{
						int iPowerRatingBatter = playerDataBatter.PowerRating;
						int iSpeedRatingBatter = playerDataBatter.SpeedRating;
						int iHittingRatingBatter = playerDataBatter.HittingRating;
						
						int iBuntRatingBatter = GetBuntRatingFromPowerAndSpeed(iPowerRatingBatter, iSpeedRatingBatter);

						if (iHittingRatingBatter < 6 && iBuntRatingBatter > 2 && iBuntRatingBatter > iHittingRatingBatter)
						{
							float fProbabilityBunt = 0;
							// The probability grows with how far the bunt rating exceeds the
							// hitting rating, times 0.3 with one out and 0.15 otherwise. A gap of
							// 3 with one out gives 0.9, and a gap of 4 gives 1.2, so the batter
							// always bunts.
							int iBuntRatingBufferSpace = (iBuntRatingBatter - iHittingRatingBatter);
							
							if ((iCurrentBatterScoreDiff == 0 || iCurrentBatterScoreDiff == -1) && AppManager.Instance.ActiveGame.ManOnBase(3))
							{
								// Tie game or 1 run within tying: try to squeeze the runner home
								if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
								{
									fProbabilityBunt = iBuntRatingBufferSpace * 0.3f;
								}
								else
								{
									fProbabilityBunt = iBuntRatingBufferSpace * 0.15f;
								}
							}
							else if (AppManager.Instance.ActiveGame.ManOnBase(3))
							{
								if (AppManager.Instance.ActiveGame.ManOnBase(2) == false)
								{
									if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
									{
										fProbabilityBunt = iBuntRatingBufferSpace * 0.3f;
									}
									else
									{
										fProbabilityBunt = iBuntRatingBufferSpace * 0.15f;
									}
								}
								else if (iHittingRatingBatter < 4 || iBuntRatingBufferSpace > 2)
								{
									if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
									{
										fProbabilityBunt = iBuntRatingBufferSpace * 0.3f;
									}
									else
									{
										fProbabilityBunt = iBuntRatingBufferSpace * 0.15f;
									}
								}
							}
							else if (AppManager.Instance.ActiveGame.ManOnBase(3) == false && AppManager.Instance.ActiveGame.ManOnBase(2) && AppManager.Instance.ActiveGame.Scoreboard.Outs == 0)
							{
								fProbabilityBunt = iBuntRatingBufferSpace * 0.15f;
							}
							else if (iCurrentBatterScoreDiff == 0 || iCurrentBatterScoreDiff == -1)
							{
								// Runner on 1st only with 0 outs (in a tie or down by one)
								if (AppManager.Instance.ActiveGame.ManOnBase(3) == false && AppManager.Instance.ActiveGame.ManOnBase(2) == false && AppManager.Instance.ActiveGame.ManOnBase(1)
								    && AppManager.Instance.ActiveGame.Scoreboard.Outs == 0
								    && iBuntRatingBufferSpace > 2)
								{
									fProbabilityBunt = iBuntRatingBufferSpace * 0.15f;
								}
							}

							
							// Apply Random System to Prob
							
							float fCurrRand = UnityEngine.Random.Range(0f, 1f);
							
							if (fCurrRand < fProbabilityBunt)
							{
								bDidUserChooseToBunt = true;
							}
						}
					}
				}
			}
		}
		
		return bDidUserChooseToBunt;
	}

	/// <summary>
	/// Resolves a steal: the runner on first steals second when second is empty, otherwise the
	/// runner on second steals third. It stores the runner's ID, builds a success probability from
	/// speed plus team boosts and upgrades, then sets hitResult to SafeOnSteal or OutOnSteal from
	/// one random draw.
	/// </summary>
	public void DetermineIfRunnerStealsSafely()
	{
		float fProbabilitySafeSteal;
		float fRand;
		PlayerData playerDataRunner;
		int iTypeBase, iSpeedRatingRunner;

		if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2) == false)
		{
			playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
			iTypeBase = 2;
		}
		else
		{
			playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
			iTypeBase = 3;
		}

		strIDMostRecentBaseStealer = playerDataRunner.ID;
		iSpeedRatingRunner = playerDataRunner.SpeedRating;

		TeamData teamData_Batting;
		TeamData teamData_Defense;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			teamData_Defense = AppManager.Instance.ActiveGame.HomeTeam;
			teamData_Batting = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		else
		{
			teamData_Defense = AppManager.Instance.ActiveGame.VisitingTeam;
			teamData_Batting = AppManager.Instance.ActiveGame.HomeTeam;
		}

		// Consider the batting team's boost
		if (String.IsNullOrEmpty(teamData_Batting.BattingBoostID) == false)
		{
			BattingBoost coachBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID(teamData_Batting.BattingBoostID);
			if (coachBoost != null)
			{
				iSpeedRatingRunner += coachBoost.SpeedImprovement;
			}
		}

		// Use Speed Rating to get a Base Expected Value for Chance of Stealing
		if (iTypeBase == 2)
		{
			// A speed of 9 gives 0.9, and each point below 9 costs 0.08, so speed 5 gives 0.58.
			// Stealing third starts lower: speed 9 gives 0.55 and speed 5 gives 0.25.
			fProbabilitySafeSteal = 0.9f - (0.080f * (9 - iSpeedRatingRunner));
		}
		else
		{
			fProbabilitySafeSteal = 0.55f - (0.075f * (9 - iSpeedRatingRunner));
		}
		
		// Consider the Catcher Upgrades now
		int iIDUpgrade = teamData_Defense.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.CatcherArm);

		// Each catcher-arm level removes the smaller of the constant and a tenth of the current
		// probability. At 0.58 that is at most 0.058 per level, so two levels can bring it to
		// about 0.464.
		float fCorrectedToHomeIncrease = fProbabilitySafeSteal / 10; 
		if (DECREASED_STEAL_CHANCE_PER_CATCHER_THROWING_UPGRADE_POINT < fCorrectedToHomeIncrease)
		{
			fCorrectedToHomeIncrease = DECREASED_STEAL_CHANCE_PER_CATCHER_THROWING_UPGRADE_POINT;
		}

		float fTotalReduction = fCorrectedToHomeIncrease * iIDUpgrade;
		
		fProbabilitySafeSteal -= fTotalReduction;
		
		// Consider the Base Coach Upgrades now
		int iRCUpgrade = teamData_Batting.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.BaseCoach);

		// Each base-coach level adds the smaller of the constant and a tenth of the remaining
		// failure chance, so the gain is smaller when success is already likely.
		float fCorrectedToSafeIncrease = (1 - fProbabilitySafeSteal) / 10; 
		if (INCREASED_STEAL_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT < fCorrectedToSafeIncrease)
		{
			fCorrectedToSafeIncrease = INCREASED_STEAL_CHANCE_PER_BASERUNNING_COACH_UPGRADE_POINT;
		}
		
		float fTotalIncrease = fCorrectedToSafeIncrease * iRCUpgrade;
		
		fProbabilitySafeSteal += fTotalIncrease;

		// Award the steal
		
		fRand = UnityEngine.Random.Range(0f, 1f);

		if (fRand < fProbabilitySafeSteal)
		{
			hitResult = BaseballSim.EHitResult.SafeOnSteal;
		}
		else
		{
			hitResult = BaseballSim.EHitResult.OutOnSteal;
		}
	}

	/// <summary>
	/// Random time gap between the throw's arrival and the runner's arrival on a steal. It is
	/// positive for a safe runner and made negative for a steal or pickoff out. hitResult must
	/// already be set by DetermineIfRunnerStealsSafely.
	/// </summary>
	public float GetDeltaTimeForStealingThrowToArriveVsRunner()
	{
		float fClosePlayChance;
		float fDeltaTimeMin;
		float fDeltaTimeMax;
		float fRand;
		PlayerData playerDataRunner;
		if  (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2) == false)
		{
			playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
		}
		else
		{
			playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
		}

		strIDMostRecentBaseStealer = playerDataRunner.ID;
		int iSpeedRatingRunner = playerDataRunner.SpeedRating;
		
		fRand = UnityEngine.Random.Range(0f, 1f);
		
		// Fast runners who are safe rarely make it close, while fast runners who are out usually
		// do. Example speed 8: safe gives 0.2 and out gives 0.8.
		if (hitResult == BaseballSim.EHitResult.SafeOnSteal)
		{
			fClosePlayChance = 1 - 0.1f * iSpeedRatingRunner;
		}
		else
		{
			fClosePlayChance = 0.1f * iSpeedRatingRunner;
		}
		
		if (fRand < fClosePlayChance)
		{
			fDeltaTimeMin = MIN_TIME_DELTA_CLOSE_PLAY_AT_BASE;
			fDeltaTimeMax = MAX_TIME_DELTA_CLOSE_PLAY_AT_BASE;
		}
		else
		{
			fDeltaTimeMin = MIN_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE;
			fDeltaTimeMax = MAX_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE;
		}
		
		float fPrecalculatedDeltaTimeUntilCatch = UnityEngine.Random.Range(fDeltaTimeMin, fDeltaTimeMax);
		
		if (hitResult == BaseballSim.EHitResult.OutOnSteal || hitResult == BaseballSim.EHitResult.OutOnPickoff)
		{
			fPrecalculatedDeltaTimeUntilCatch = -fPrecalculatedDeltaTimeUntilCatch;
		}

		return fPrecalculatedDeltaTimeUntilCatch;
	}

	/// <summary>
	/// Same timing as the steal version, for a runner trying for an extra base. It uses the runner
	/// on third if there is one, otherwise the runner on second, and is negative only for
	/// OutGoingForExtraBase.
	/// </summary>
	public float GetDeltaTimeForExtraBaseThrowToArriveVsRunner()
	{
		float fClosePlayChance;
		float fDeltaTimeMin;
		float fDeltaTimeMax;
		float fRand;
		PlayerData playerDataRunner;
		if (AppManager.Instance.ActiveGame.ManOnBase(3))
		{
			playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
		}
		else
		{
			playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
		}

		strIDMostRecentBaseStealer = playerDataRunner.ID;
		int iSpeedRatingRunner = playerDataRunner.SpeedRating;
		
		fRand = UnityEngine.Random.Range(0f, 1f);
		
		if (hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase)
		{
			fClosePlayChance = 1 - (0.1f * iSpeedRatingRunner);
		}
		else
		{
			fClosePlayChance = 0.1f * iSpeedRatingRunner;
		}
		
		if (fRand < fClosePlayChance)
		{
			fDeltaTimeMin = MIN_TIME_DELTA_CLOSE_PLAY_AT_BASE;
			fDeltaTimeMax = MAX_TIME_DELTA_CLOSE_PLAY_AT_BASE;
		}
		else
		{
			fDeltaTimeMin = MIN_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE;
			fDeltaTimeMax = MAX_TIME_DELTA_NOT_CLOSE_PLAY_AT_BASE;
		}
		
		float fPrecalculatedDeltaTimeUntilCatch = UnityEngine.Random.Range(fDeltaTimeMin, fDeltaTimeMax);
		
		if (hitResult == BaseballSim.EHitResult.OutGoingForExtraBase)
		{
			fPrecalculatedDeltaTimeUntilCatch = -fPrecalculatedDeltaTimeUntilCatch;
		}

		return fPrecalculatedDeltaTimeUntilCatch;
	}

	/// <summary>
	/// A delay drawn between the fielder's-choice safe-at-first bounds, with no dependence on the
	/// runner.
	/// </summary>
	public float GetDeltaTimeForFieldersChoiceThrowToFirstToArriveVsRunner()
	{
		return UnityEngine.Random.Range(MIN_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST, MAX_TIME_DELTA_FIELDERS_CHOICE_SAFE_AT_FIRST);
	}

	/// <summary>
	/// A balk is possible only where a steal would be offered. The count must also be 0-0, the
	/// bases must hold a lone runner on first with speed 7 or more, and the inning must be before
	/// the seventh.
	/// </summary>
	public bool IsThisAPossibleBalkSituation()
	{
		bool bIsPossibleBalk = false;
		
		if (ShouldUserGetChoiceForSteal() && AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0
		    && AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2) == false && AppManager.Instance.ActiveGame.ManOnBase(3) == false
		    && AppManager.Instance.ActiveGame.Scoreboard.Inning < 7 && AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst).SpeedRating >= 7)
		{
			bIsPossibleBalk = true;
		}
		
		return bIsPossibleBalk;
	}
}
