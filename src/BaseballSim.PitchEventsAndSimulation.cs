/*
 * Partial class members that decide individual pitch and play events (wild pitches, hit batters,
 * passed balls, pitchouts, intentional walks), whether run-scored or tag-out messages apply, how a
 * simulated at-bat, bunt, steal or extra-base attempt runs, and when upgrade prompts appear.
 * Nearly every method reads the live game through AppManager.Instance.ActiveGame (scoreboard, base
 * occupancy, batting orders) and the shared hitResult field. The Simulate methods write hitResult
 * and the contact fields, then call UpdateGameStatusAtEndOfPlay before
 * UpdateInningLogLastFewPlaysEntry. GetTeamStrengthForGivenTeam is static and sums weighted roster
 * ratings and upgrade levels.
 */
using UnityEngine;
using System;
using System.Text;

// BaseballSim class is shared between 1) the live game visuals and 2) the simulation of games
// via the "Sim Game" button and the "Sim Week" button.
public partial class BaseballSim : MonoBehaviour
{
    /// <summary>
    /// iRunner is 1, 2 or 3 and selects which base's runner to check; any other value returns
    /// false. A runner counts as scoring only when its lastBaseTouched has reached 4. The result
    /// can then be suppressed by the out count and the current hitResult.
    /// </summary>
    public bool ShouldWeShowARunScoresMessageForBaserunner(int iRunner)
    {	
        bool bShowRunScored = false;

            // Third Base Runner
		if (iRunner == 3)
		{
			 // A runner from third who touched base 4 is still excluded when hitResult is one of
			 // the plays where the lead runner was put out.
			 if (fieldingManager.ThirdBaseRunner.lastBaseTouched == 4
							 &&
                         hitResult != EHitResult.OutGoingForExtraBase &&
                        hitResult != EHitResult.InfieldInGrounderLeadRunnerOut &&
                        hitResult != EHitResult.PoorBuntLeadRunnerOut
            )
            {
						bShowRunScored = true;
            }

		}
        // Second Base Runner
        else if (iRunner == 2)
		{
			if (fieldingManager.SecondBaseRunner.lastBaseTouched == 4)
			{
				bShowRunScored = true;
			}
		}
        	// First Base Runner
        else if (iRunner == 1)
		{
			if (fieldingManager.FirstBaseRunner.lastBaseTouched == 4)
			{
				bShowRunScored = true;
			}
		}

        if (bShowRunScored)
        {
            // With two outs, only the hits, errors, walks and hit-by-pitches listed below keep the
            // message; every other play falls to default and stays false.
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
            {
                // with two outs we only mention runs scored in these cases
                bShowRunScored = false;

                switch (hitResult)
                {
                    case EHitResult.Triple:
                    case EHitResult.DoubleRunnersScore:
                    case EHitResult.Double:
                    case EHitResult.DoubleRunnersTwoBases:
                    case EHitResult.SingleRunnersTwoBases:
                    case EHitResult.Single:
                    case EHitResult.SingleRunnersOneBase:
                    case EHitResult.ErrorOneBaseOnPopUp:
                    case EHitResult.ErrorOneBaseOnFlyBall:
                    case EHitResult.ErrorTwoBasesOnFlyBall:
                    case EHitResult.ErrorOneBaseOnGrounderField:
                    case EHitResult.ErrorOneBaseOnGrounderThrow:
                        case EHitResult.Walk:
                        case EHitResult.HitByPitch:
                        case EHitResult.InfieldSingleInHole:
                        case EHitResult.SingleAndError:
                    case EHitResult.SingleOnBunt:
                    case EHitResult.InfieldSingle:
                        bShowRunScored = true;
                        break;

                    default:
						break;
                }
            }
            else if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1 && hitResult == EHitResult.GroundOutPossibleDP)
            {
                // man on 1st means this was an inning-ending double play, so no run scored message
                if (AppManager.Instance.ActiveGame.ManOnBase(1))
                {

                    bShowRunScored = false;
                }
            }
            else if (hitResult == EHitResult.LineoutPossibleExtraOuts)
            {
                // On a lineout with possible extra outs, the scoring message is always dropped,
                // whatever the out count.
                bShowRunScored = false;                
            }
            else if(hitResult == EHitResult.SafeGoingForExtraBase || hitResult == EHitResult.OutGoingForExtraBase )
            {
                bShowRunScored = false;
            }
        }
        return bShowRunScored;
    }

    /// <summary>
    /// Returns true for plays where the out was a tag rather than a force, decided from hitResult
    /// and the base occupancy read at call time.
    /// </summary>
    public bool WasPlayJustATagOut()
    {
        bool bWasTagOut = false;

        switch (hitResult)
        {
            case EHitResult.OutOnPickoff:
            case EHitResult.OutGoingForExtraBase:
            case EHitResult.OutOnSteal:
				bWasTagOut = true;
				break;
			// For lead-runner-out plays, a tag applies when the lead runner is not forced. Runners
			// on first and third: second is empty, so true. Bases loaded or runners on first and
			// second: false.
			case EHitResult.PoorBuntLeadRunnerOut:
			case EHitResult.InfieldInGrounderLeadRunnerOut:

				if (AppManager.Instance.ActiveGame.ManOnBase(3))
				{
					if (!AppManager.Instance.ActiveGame.ManOnBase(1) || !AppManager.Instance.ActiveGame.ManOnBase(2))
					{
						bWasTagOut = true;
					}
				}

				// A man on second with first open is not forced to third, so this also marks a
				// tag, even when third is occupied.
				if (AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(1))
				{
					bWasTagOut = true;
				}
				break;

				default:
				break;
        }

        return bWasTagOut;
    }

	/// <summary>
	/// The current batter is read from NextBatterSlot of the team batting in this half inning. A
	/// SpeedRating of 5 or lower returns true, and 6 or higher returns false.
	/// </summary>
	public bool DoesCurrentBatterHaveAverageOrWorseSpeed()
	{
			int iSlot;
			PlayerData pdActiveBatter;

			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
					iSlot = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
					pdActiveBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[iSlot]);
			}
			else
			{
					iSlot = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
					pdActiveBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[iSlot]);
			}

			int iBatterSpeed = pdActiveBatter.SpeedRating;
			if (iBatterSpeed < 6)
				return true;
			else
				return false;
	}


    public bool ShouldFielderThrowThroughFromSecondToFirstOnPossibleFieldersChoice()
    {
        // True only with fewer than two outs, and only when the batter is slow or the inning
        // number is even. With a fast batter in an odd inning, this returns false.
        if (DoesCurrentBatterHaveAverageOrWorseSpeed() || AppManager.Instance.ActiveGame.Scoreboard.Inning % 2 == 0)
        {
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
            {
                return true;
            }
        }

        return false;
    }
            
    /// <summary>
    /// Considered only when first base is open and second or third is occupied. The call then
    /// compares the current batter against the on-deck hitter and checks the fielding team's
    /// IntentionalWalks gameplan, the inning, the score gap and the outs.
    /// </summary>
    public bool ShouldThePitcherTryToIntentionallyWalkThisHitter(PlayerData playerDataPitcher, PlayerData playerDataBatter)
	{
		bool bIntentionalWalk = false;
		if (
			!AppManager.Instance.ActiveGame.ManOnBase(1)
				&&
				(AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3)))
		{
			// compute the run difference from the perspective of the defense
			int iDefenseRunDifferential;
			PlayerData pdOnDeck;
			int iNextSlot;
			Gameplan.EFrequency intentionalWalkGameplan;
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				// The on-deck slot wraps after the ninth slot, so slot 8 + 1 becomes 0. This
				// assumes a nine-entry batting order.
				iNextSlot = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot + 1;
				if (iNextSlot >= 9)
				{
					iNextSlot = 0;
				}

				pdOnDeck = AppManager.Instance.StorageManager.PlayerDataList.getByID
									(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[iNextSlot]);


				// The differential is taken from the fielding team's view: positive means the
				// defense is ahead. The gameplan read here belongs to the home team, which fields
				// in the top half.
				iDefenseRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;

				intentionalWalkGameplan = AppManager.Instance.ActiveGame.HomeTeam.Gameplan.IntentionalWalks;
			}
			else
			{
				iNextSlot = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot + 1;
				if (iNextSlot >= 9)
				{
					iNextSlot = 0;
				}

				pdOnDeck = AppManager.Instance.StorageManager.PlayerDataList.getByID
									(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[iNextSlot]);


				iDefenseRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;

				intentionalWalkGameplan = AppManager.Instance.ActiveGame.VisitingTeam.Gameplan.IntentionalWalks;
			}


			// These defaults apply to any gameplan frequency other than Rare, Lots or Extreme.
			// Rare narrows the window to the ninth inning onward with a lead of under 1 run either
			// way, and Extreme opens it from the first inning.
			int startingInning = 7;
			int maxDifferential = 3;
			bool bWalkWhenTiedOrComingUp = false;

			if (intentionalWalkGameplan == Gameplan.EFrequency.Rare)
			{
				startingInning = 9;
				maxDifferential = 1;
				bWalkWhenTiedOrComingUp = false;
			}

			else if (intentionalWalkGameplan == Gameplan.EFrequency.Lots)
			{
				startingInning = 5;
				maxDifferential = 4;
				bWalkWhenTiedOrComingUp = true;
			}

			else if (intentionalWalkGameplan == Gameplan.EFrequency.Extreme)
			{
				startingInning = 1;
				maxDifferential = 6;
				bWalkWhenTiedOrComingUp = true;
			}

			int iScoreBonus = 0;

			// The score gap must lie strictly inside plus or minus maxDifferential. With the
			// default of 3, gaps of -2 to 2 qualify and a 3-run lead does not.
			if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= startingInning
				&&
				(iDefenseRunDifferential < maxDifferential && iDefenseRunDifferential > (-1 * maxDifferential))
				)
			{
				int iDefenseWalkThreshold = 0;

				int iTotalOffensiveSkill = playerDataBatter.HittingRating;
				int iTotalOffensiveSkill_2 = playerDataBatter.PowerRating;

				int iTotalOffensiveSkill_Alt = pdOnDeck.HittingRating;
				int iTotalOffensiveSkill_2_Alt = pdOnDeck.PowerRating;

				// A platoon edge (pitcher and batter of different handedness) adds 2 to hitting
				// and 1 to power for that hitter. Example: batter hitting 8, power 7, with the
				// edge becomes 10 and 8. An on-deck hitter at 5 and 5 without the edge gives
				// deltas 5 and 3, so iScoreBonus = 5*2 + 3 = 13.
				if (playerDataPitcher.Handedness != playerDataBatter.Handedness)
				{
					iTotalOffensiveSkill += 2;
					iTotalOffensiveSkill_2 += 1;
				}

				if (playerDataPitcher.Handedness != pdOnDeck.Handedness)
				{
					iTotalOffensiveSkill_Alt += 2;
					iTotalOffensiveSkill_2_Alt += 1;
				}

				int iDelta1 = iTotalOffensiveSkill - iTotalOffensiveSkill_Alt;
				int iDelta2 = iTotalOffensiveSkill_2 - iTotalOffensiveSkill_2_Alt;

				iScoreBonus = (iDelta1 * 2) + iDelta2;

				// count of runners on second and third
				int iManOnThirdSubtract = 0;
				if (AppManager.Instance.ActiveGame.ManOnBase(3))
				{
					iManOnThirdSubtract = 1;
				}
				if (AppManager.Instance.ActiveGame.ManOnBase(2))
				{
					iManOnThirdSubtract = iManOnThirdSubtract + 1;
				}


				// With no outs, a walk is considered only when the gameplan allows walks when tied
				// or trailing. Otherwise the threshold of 200 is set. From a base of 13, the
				// threshold drops to 9 with a runner in scoring position in a tied ninth or later,
				// and drops another 4 for a close game from the ninth on.
				if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 0)
				{
					if (bWalkWhenTiedOrComingUp)
					{
						int iBaseScore = 13;

						if (iManOnThirdSubtract > 0 && AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDefenseRunDifferential == 0)
						{
							iBaseScore = 9;
						}

						if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDefenseRunDifferential <= 2
							&&
							iDefenseRunDifferential >= -2)
						{
							iBaseScore = iBaseScore - 4;
						}

						iDefenseWalkThreshold = iBaseScore;
					}
					else
					{
						iDefenseWalkThreshold = 200;
					}// all values are realistically unattainable
				}
				else if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
				{
					// By C# precedence, && binds tighter than ||. So this reads as: both bases
					// occupied with the defense ahead by at most 2, or one runner in a tied game
					// from the ninth on.
					if (iManOnThirdSubtract == 2 && iDefenseRunDifferential <= 2
                     ||
					iManOnThirdSubtract == 1 && AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDefenseRunDifferential == 0)
					{
						iDefenseWalkThreshold = 9;
					}
					else
					{
						iDefenseWalkThreshold = 13;
					}

					if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDefenseRunDifferential <= 2 && iDefenseRunDifferential >= -2)
					{
						iDefenseWalkThreshold = iDefenseWalkThreshold - 4;
					}
				}
				else
				{
                    // With two outs, the threshold is 7 for a game within one run and 11
                    // otherwise, minus 2 from the ninth on within two runs. Example: tied in the
                    // ninth gives 7 - 2 = 5, so the bonus of 13 above walks the batter.
                    if (iDefenseRunDifferential < 2 && iDefenseRunDifferential > -2)
					{
						iDefenseWalkThreshold = 7;
					}
					else
					{
						iDefenseWalkThreshold = 11;
					}

					if (AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9 && iDefenseRunDifferential <= 2 && iDefenseRunDifferential >= -2)
					{
						iDefenseWalkThreshold = iDefenseWalkThreshold - 2;
					}
				}

				// Strictly greater: a bonus equal to the threshold does not walk.
				if (iScoreBonus > iDefenseWalkThreshold)
				{
					bIntentionalWalk = true;
				}
			}
		}

		return bIntentionalWalk;
	}

	/// <summary>
	/// A wild pitch is possible only on a 0-0 count, with a runner on first or second and third
	/// base empty. The chance is set by fatigue-adjusted control.
	/// </summary>
	public bool ShouldThePitcherThrowAWildPitch(PlayerData pitcher)
	{
		bool bWildPitch = false;
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0)
		{
			if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0)
			{
				if (AppManager.Instance.ActiveGame.ManOnBase(1) ||
								AppManager.Instance.ActiveGame.ManOnBase(2))
				{
					if (!AppManager.Instance.ActiveGame.ManOnBase(3))
					{
						int iPitcherControlRating = pitcher.ControlRating;

						// Fatigue is applied before the floor of 1, so a heavily fatigued rating
						// never goes below 1 here.
						iPitcherControlRating = GetModifiedControlRatingDueToCurrentPitcherFatigue(iPitcherControlRating);

						if (iPitcherControlRating < 1)
							iPitcherControlRating = 1;

						// worse control means a higher chance of a wild pitch
						float fPitcherLuckyOrUnluckyOffsetValue = .025f;

						// Each control point below 5 adds 0.5% and each point above 5 subtracts
						// 0.5%. Control 2 gives 0.025 + 3*0.005 = 0.04. Control 9 gives 0.005. At
						// control 10 or higher, the offset reaches zero or below, so a wild pitch
						// practically cannot occur.
						if (iPitcherControlRating < 5)
						{
							fPitcherLuckyOrUnluckyOffsetValue = fPitcherLuckyOrUnluckyOffsetValue + ((5 - iPitcherControlRating) * 0.005f);
						}
						else if (iPitcherControlRating > 5)
						{
							fPitcherLuckyOrUnluckyOffsetValue = fPitcherLuckyOrUnluckyOffsetValue - ((iPitcherControlRating - 5) * 0.005f);
						}

						float fRand = UnityEngine.Random.Range(0f, 1f);

						if (fRand < fPitcherLuckyOrUnluckyOffsetValue)
							bWildPitch = true;
					}
				}
			}
		}

		return bWildPitch;
	}

	/// <summary>
	/// Possible only on a 0-0 count with third base empty. The live game also requires the at-bat
	/// to be expected to end in a walk; passing bSim true skips that requirement for simulation.
	/// </summary>
	public bool ShouldBatterBeHitByAPitch(PlayerData pitcher, bool bSim = false)
	{
		bool bBatterHit = false;
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0)
		{
			if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0)
			{
				if (!AppManager.Instance.ActiveGame.ManOnBase(3))
				{
					if (atBatExpectedStyle == EAtBatExpectedStyle.Walk || bSim)
					{
                        int iPitcherControlRating = pitcher.ControlRating;
                        iPitcherControlRating = GetModifiedControlRatingDueToCurrentPitcherFatigue(iPitcherControlRating);

                        if (iPitcherControlRating < 1)
                            iPitcherControlRating = 1;

                        float fPitcherLuckyOrUnluckyOffsetValue = 0.055f;

                        // The base is 5.5%. Each control point below 5 adds 0.8%, so control 1
                        // gives 0.087. Each point above 5 removes 2%, so control 7 gives 0.015 and
                        // control 8 or higher yields a non-positive value that never triggers.
                        if (iPitcherControlRating < 5)
                        {
                            fPitcherLuckyOrUnluckyOffsetValue = fPitcherLuckyOrUnluckyOffsetValue
                                + ((5 - iPitcherControlRating) * 0.008f);
                        }
                        else if (iPitcherControlRating > 5)
                        {
                            fPitcherLuckyOrUnluckyOffsetValue = fPitcherLuckyOrUnluckyOffsetValue
                                - ((iPitcherControlRating - 5) * 0.02f);
                        }

                        float fRand = UnityEngine.Random.Range(0f, 1f);

                        if (fRand < fPitcherLuckyOrUnluckyOffsetValue)
                            bBatterHit = true;
					}
				}

			}
		}

		return bBatterHit;
	}

	/// <summary>
	/// A passed ball uses the same count and base gate as the wild pitch, then a flat 0.5% roll
	/// with no catcher rating involved.
	/// </summary>
	public bool ShouldTheCatcherAllowAPassedBall()
	{
		bool bPassedBall = false;
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0)
		{
			if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0)
			{
				if (AppManager.Instance.ActiveGame.ManOnBase(1) ||
								AppManager.Instance.ActiveGame.ManOnBase(2))
				{
					if (!AppManager.Instance.ActiveGame.ManOnBase(3))
					{
						float fRand = UnityEngine.Random.Range(0f, 1f);

						if (fRand < .005)
						{
							bPassedBall = true;
						}
					}
				}
			}
		}

		return bPassedBall;
	}


    /// <summary>
    /// A pitchout is possible only on a 0-0 count when no steal is already on, a runner is on
    /// first, ShouldUserGetChoiceForSteal allows a steal choice, and that runner's SpeedRating is
    /// at least 7. Then a 10% roll decides it.
    /// </summary>
    public bool ShouldTheDefenseThrowAWastedPitchout(bool bIsStealing)
	{
		bool stealingProtection = false;
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0)
		{
			if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0)
			{
				if (!bIsStealing)
				{
					if (AppManager.Instance.ActiveGame.ManOnBase(1))
					{
						if (ShouldUserGetChoiceForSteal())
						{
							if (AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst).SpeedRating  >= 7)
							{
								if (UnityEngine.Random.Range(0f, 1f) < .1f)
								{
									stealingProtection = true;
								}
							}
						}
					}
				}
			}
		}

		return stealingProtection;
	}

    /// <summary>
    /// Each player adds 2 * OverallRating * the weight for their role. Each upgrade category adds
    /// level * 10. Example: a starter with overall 5 at a base position adds 2*5*18 = 180, and a
    /// level-3 upgrade adds 30.
    /// </summary>
    public static float GetTeamStrengthForGivenTeam(RosterData rosterData, 
        UpgradesOwned upgradesOwned)
    {
        float fBaseWeight = 18;
        float fReplacementWeight = 5;
        float fStartingPitchingWeight = 15;
        float fCloserAndSetupManWeight = 15;
        float fMiddleReliefWeight = 5;
        float fCoachWeight = 10;

        // base players
        float fBaseTotal = 0;
        // The loops step through enum ranges by ++. They rely on each group's positions being
        // declared consecutively between the named first and last values.
        for (ERosterPositionType iPos = ERosterPositionType.Catcher; iPos <= ERosterPositionType.DesignatedHitter; iPos++)
        {
            var playerID = rosterData.GetID(iPos);
            var player = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
            var factor = 2;
            float fTemp = (factor * player.OverallRating) * fBaseWeight;

            fBaseTotal += fTemp;
        }

        // substitutes
        float fReplacementTotal = 0;
        for (ERosterPositionType iPos = ERosterPositionType.Sub1; iPos <= ERosterPositionType.Sub3; iPos++)
        {
            var playerID = rosterData.GetID(iPos);
            var player = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
            var factor = 2;
            float fTemp = (factor * player.OverallRating) * fReplacementWeight;
            fReplacementTotal += fTemp;
        }

        // starting pitchers
        float fClosingPitchingTotal = 0;
        for (ERosterPositionType iPos = ERosterPositionType.SP1; iPos <= ERosterPositionType.SP5; iPos++)
        {
            var playerID = rosterData.GetID(iPos);
            var player = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
            var factor = 2;
            float fTemp = (factor * player.OverallRating) * fStartingPitchingWeight;
            fClosingPitchingTotal += fTemp;
        }


        float fReliefPitchingTotal = 0;

        for (ERosterPositionType iPos = ERosterPositionType.LongRelief; iPos <= ERosterPositionType.Closer; iPos++)
        {
            var playerID = rosterData.GetID(iPos);
            var player = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
            var factor = 2;
            float fTemp;

            // Within the relief range, only SetupMan and Closer get weight 15; every other
            // reliever gets 5.
            if (iPos == ERosterPositionType.SetupMan || iPos == ERosterPositionType.Closer)
            {
                fTemp = (factor * player.OverallRating) * fCloserAndSetupManWeight;
            }
            else
            {
                fTemp = (factor * player.OverallRating) * fMiddleReliefWeight;
            }
            
            fReliefPitchingTotal += fTemp;
        }

        // upgrades
        float fUpgradesTotal = 0;
        for (EUpgradeCategory category = EUpgradeCategory.PitchingCoach; category <= EUpgradeCategory.Trainer; category++)
        {
            int iLevel = upgradesOwned.GetUpgradeLevel(category);
            float fTemp = iLevel * fCoachWeight;

            fUpgradesTotal += fTemp;
        }

        // combine it
        float fTotalStrengthYo = fBaseTotal + fReplacementTotal + fClosingPitchingTotal + fReliefPitchingTotal + fUpgradesTotal;

        return fTotalStrengthYo;
    }

    /// <summary>
    /// True only from the ninth inning on in the bottom half, when the number of runners on base
    /// exceeds the visitors' lead. Visitors up 2 with the bases loaded: 3 &gt; 2, true. If the home
    /// team is ahead, the differential is negative, so even zero runners exceeds it.
    /// </summary>
    private bool IsPotentialWinningRunOnBase()
    {
        bool bIsPotentialWinningRunScore = false;

        if (AppManager.Instance.ActiveGame.Scoreboard.Inning > 8 &&
            AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom)
        {
            int iTotalRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore 
                - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;

            int iRunnersScored = 0;
            if (AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                iRunnersScored++;
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(2))
            {
                iRunnersScored++;
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(1))
            {
                iRunnersScored++;
            }
            if (iRunnersScored > iTotalRunDifferential)
            {
                // tied game - anyone scoring wins the game; or
                // down but big hit would win the game
                bIsPotentialWinningRunScore = true;
            }
        }

        return bIsPotentialWinningRunScore;
    }

    // In a potential walk-off situation, reduce the hit result so that the game ends
    // once the winning run scores.
    private BaseballSim.EHitResult GetBestHitResultThatWillScoreWinningRunAppropriatelyAsNeeded(BaseballSim.EHitResult initialHitResult)
    {
        BaseballSim.EHitResult modifiedHitResult = initialHitResult;

        if (IsPotentialWinningRunOnBase())
        {
            // The runners are counted from third backwards, and the first base where the running
            // count first exceeds the visitors' lead marks the winning runner. Example: down 1
            // with runners on second and third. Third gives 1, which is not > 1. Second gives 2 >
            // 1, so the winning run is on second.
            int iTotalRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore
                - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;


            // do we force a run to score?
            int iForceWinningRunScore = -1;
            int iRunnersScored = 0;
            if (AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                iRunnersScored++;
                if (iRunnersScored > iTotalRunDifferential)
                {
                    iForceWinningRunScore = 3;
                }
            }
            if (iForceWinningRunScore == -1)
            {
                if (AppManager.Instance.ActiveGame.ManOnBase(2))
                {
                    iRunnersScored++;
                    if (iRunnersScored > iTotalRunDifferential)
                    {
                        iForceWinningRunScore = 2;
                    }
                }
                if (iForceWinningRunScore == -1 && AppManager.Instance.ActiveGame.ManOnBase(1))
                {
                    iRunnersScored++;
                    if (iRunnersScored > iTotalRunDifferential)
                    {
                        iForceWinningRunScore = 1;
                    }
                }
            }

            if (iForceWinningRunScore != -1)
            {
                // yes.  do we need to modify the hit result?

                switch (iForceWinningRunScore)
                {
                    // With the winning run on first, the hit result is left unchanged.
                    case 1:
                        break;
                    case 2:
                        // winning run is on second
                        if (initialHitResult == EHitResult.Triple
                            ||
                            initialHitResult == EHitResult.DoubleRunnersScore
                            ||
                            initialHitResult == EHitResult.Double)
                        {
                            // A double or triple is cut to a double where runners move two bases,
                            // which is enough to bring the runner home from second.
                            modifiedHitResult = EHitResult.DoubleRunnersTwoBases;
                        }
                        break;
                    case 3:
                        // winning run is on third
                        if (initialHitResult == EHitResult.Double
                            ||
                            initialHitResult == EHitResult.DoubleRunnersScore
                            ||
                            initialHitResult == EHitResult.DoubleRunnersTwoBases
                            ||
                            initialHitResult == EHitResult.Triple
                            ||
                            initialHitResult == EHitResult.SingleRunnersTwoBases)
                        {
                            // With the winning run on third, any extra-base hit or two-base single
                            // is reduced to a one-base single. A two-base error becomes a one-base
                            // error.
                            modifiedHitResult = EHitResult.SingleRunnersOneBase;
                        }
                        else if (initialHitResult == EHitResult.ErrorTwoBasesOnFlyBall)
                        {
                            modifiedHitResult = EHitResult.ErrorOneBaseOnFlyBall;
                        }
                        else if (initialHitResult == EHitResult.Single)
                        {
                            // A plain single is changed only when first or second is also
                            // occupied; with third alone, it stays as Single.
                            if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2))
                            {
                                modifiedHitResult = EHitResult.SingleRunnersOneBase;
                            }
                        }
						break;
                    default:
                        break;
                }

            }
        }

        return modifiedHitResult;
    }

    // some plays lead to other plays that shouldn't have a new inning log play generated
    // for them. If one happens, we call this function to ensure that the 2nd and further plays
    // in such a subseries get merged with the initial play
    private bool ShouldTheCurrentHitResultGetANewInningLogPlay()
    {
        // Only the follow-on events listed return false, so their play is merged into the previous
        // inning log entry; every other result starts a new one.
        bool bShouldGetANewInningLogPlay = true;

        switch (hitResult)
        {
            case EHitResult.Foul:
            case EHitResult.SafeGoingForExtraBase:
            case EHitResult.OutGoingForExtraBase:
            case EHitResult.SafeOnSteal:
            case EHitResult.OutOnSteal:
            case EHitResult.FoulBunt:
            case EHitResult.SafeOnPickoff:
            case EHitResult.OutOnPickoff:
            case EHitResult.WildPitch:
            case EHitResult.PassedBall:
            case EHitResult.BalkOnPickoff:
                bShouldGetANewInningLogPlay = false;
                break;

            default:
                break;
        }

        return bShouldGetANewInningLogPlay;
    }

    /// <summary>
    /// Strikeout and walk at-bats skip the contact path entirely. A walk can still become a
    /// hit-by-pitch through the bSim path of ShouldBatterBeHitByAPitch.
    /// </summary>
    public bool SimulateAtBatForBatterAndPitcher(PlayerData playerDataBatter, PlayerData playerDataPitcher)
    {
        ComputeAndSetAtBatExpectedStyle(playerDataPitcher, playerDataBatter, INNINGS_PLAYED_CONST_FOR_SIMULATION);

        if (atBatExpectedStyle == EAtBatExpectedStyle.Walk)
        {
            hitResult = EHitResult.Walk;
            if (ShouldBatterBeHitByAPitch(playerDataPitcher, true))
            {
                hitResult = EHitResult.HitByPitch;
            }
        }
        else if (atBatExpectedStyle == EAtBatExpectedStyle.Strikeout)
        {
            hitResult = EHitResult.Strikeout;
        }
        else
        {
            // Contact quality comes from one roll against EXPECTED_PERCENTAGE_GOOD_CONTACT_HITS,
            // independent of the player ratings used later in DetermineHitResult.
            if (UnityEngine.Random.Range(0f, 1f) < EXPECTED_PERCENTAGE_GOOD_CONTACT_HITS)
            {
                contactType = EContactType.GoodContact;
            }
            else
            {
                contactType = EContactType.WeakContact;
            }

            // < 45 makes right side, > 45 makes left side
            float fRand = UnityEngine.Random.Range(5f, 85f);
            // A switch hitter bats right-handed only against a left-handed pitcher. A right-handed
            // batter pulls to the left side (above 45), and a left-handed batter pulls to the
            // right side (below 45).
            bool bBatterBatsRightHanded = playerDataBatter.Handedness == EHandedness.Right
                || (playerDataBatter.Handedness == EHandedness.Both && playerDataPitcher.Handedness == EHandedness.Left);
            if (fRand > 45f && bBatterBatsRightHanded)
            {
                bBallPulled = true;
            }
            else if (fRand < 45f && !bBatterBatsRightHanded)
            {
                bBallPulled = true;
            }
            else
            {
                bBallPulled = false;
            }

            if (fRand < 45f)
            {
                bBallHitToRightSide = true;
            }
            else
            {
                bBallHitToRightSide = false;
            }

            bool bGiveGoodContactBonus = true;

            // The good-contact bonus is withheld when the batting team belongs to the local user.
            if ((AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top && AppManager.Instance.ActiveGame.VisitingTeam.UserID == AppManager.Instance.StorageManager.UserData.ID)
                    || (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom && AppManager.Instance.ActiveGame.HomeTeam.UserID == AppManager.Instance.StorageManager.UserData.ID))
            {
                bGiveGoodContactBonus = false;
            }


				DetermineHitResult(playerDataPitcher, playerDataBatter, fRand, INNINGS_PLAYED_CONST_FOR_SIMULATION, bGiveGoodContactBonus);      
        }

        // Game status must be updated before the inning log entry is written, and the same order
        // holds in every Simulate method here.
        bool bRunsScored = UpdateGameStatusAtEndOfPlay(playerDataBatter);
        UpdateInningLogLastFewPlaysEntry(playerDataBatter);

        return bRunsScored;
    }

    public bool SimulateBuntForBatterAndPitcher(PlayerData playerDataBatter, PlayerData playerDataPitcher)
    {
        // Bunts are always treated as good contact before DetermineBuntResult decides the outcome.
        contactType = EContactType.GoodContact;

        DetermineBuntResult(playerDataPitcher, playerDataBatter, false);

        bool bRunsScored = UpdateGameStatusAtEndOfPlay(playerDataBatter);
        UpdateInningLogLastFewPlaysEntry(playerDataBatter);

        return bRunsScored;
    }

    public bool SimulateSteal(PlayerData playerDataBatter)
    {
        DetermineIfRunnerStealsSafely();
        bool bRunsScored = UpdateGameStatusAtEndOfPlay(playerDataBatter);
        UpdateInningLogLastFewPlaysEntry(playerDataBatter);

        // Always returns false, so a simulated steal never reports runs scored, even though the
        // computed bRunsScored is available.
        return false;
    }

    public bool SimulateRunnerExtraBase(PlayerData playerDataBatter)
    {
        PlayerData playerDataRunner;
        // The string "-1" marks an empty base. The runner on third is used when present, otherwise
        // the runner on second, whose lookup assumes second is occupied.
        if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1")
        {
            playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
        }
        else
        {
            playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
        }

        DetermineIfRunnerMakesExtraBaseSafely(playerDataRunner.SpeedRating, playerDataRunner.ID, null);

        bool bRunsScored = UpdateGameStatusAtEndOfPlay(playerDataBatter);
        UpdateInningLogLastFewPlaysEntry(playerDataBatter);

        return bRunsScored;
    }

    public bool WasMostRecentContactHitWell()
    {
        return bMostRecentContactHitWell;
    }

    public bool WasMostRecentContactHitPoorly()
    {
        return bMostRecentContactHitPoorly;
    }

		/// <summary>
		/// The windup is used when first and second are both empty, whatever is on third, or when
		/// the bases are loaded. Any other arrangement uses the stretch.
		/// </summary>
		public bool ShouldPitcherThrowFromWindup()
		{
				bool bThrowFromWindup = false;
				if (!AppManager.Instance.ActiveGame.ManOnBase(1) &&
								!AppManager.Instance.ActiveGame.ManOnBase(2))
				{

						// Nobody's running
						bThrowFromWindup = true;
				}
				else if (AppManager.Instance.ActiveGame.ManOnBase(1) &&
								AppManager.Instance.ActiveGame.ManOnBase(2) &&
								AppManager.Instance.ActiveGame.ManOnBase(3))
				{
						// bases are loaded
						bThrowFromWindup = true;
				}
				// otherwise, throw from stretch

				return bThrowFromWindup;
		}

		/// <summary>
		/// All three prompts need more than MIN_INNINGS_PLAYED_BEFORE_UPGRADE_HINTS user innings.
		/// Each targets the batting team's upgrades and shows only when the matching upgrade level
		/// is 0 and the player rating is below its cutoff.
		/// </summary>
		public bool ShouldShowOffenseUpgradePromptForThisPlay(int iUserInningsPlayed, bool bDidRunsScore, PlayerData playerRunner)
	{
		bool bShowUpgradePrompt = false;

		TeamData teamData;
			PlayerData pdOffenseBatter;

			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
					pdOffenseBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
			}
			else
			{
					pdOffenseBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
			}




			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			teamData = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		else
		{
			teamData = AppManager.Instance.ActiveGame.HomeTeam;
		}

		if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_UPGRADE_HINTS)
		{
			// The base checks read the state when this is called, so empty bases here mean the
			// bases are empty after the play has been applied.
			if (hitResult == EHitResult.Popout &&
							!AppManager.Instance.ActiveGame.ManOnBase(1) &&
							!AppManager.Instance.ActiveGame.ManOnBase(2) &&
							!AppManager.Instance.ActiveGame.ManOnBase(3) &&
							!bDidRunsScore)
			{
				int iUpgradeLevel = teamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.HittingCoach);

								if (pdOffenseBatter.HittingRating < 6 && iUpgradeLevel == 0)
								{
										bShowUpgradePrompt = true;
								}
			}
			else if (hitResult == EHitResult.OutGoingForExtraBase)
			{
				int iUpgradeLevel = teamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.BaseCoach);

				// playerRunner can be null; in that case no base-coach prompt is shown.
				if (playerRunner != null && playerRunner.SpeedRating < 7 && iUpgradeLevel == 0)
				{
					bShowUpgradePrompt = true;
				}
			}
			else if (hitResult == EHitResult.FlyOutRunnersHold &&
							!AppManager.Instance.ActiveGame.ManOnBase(1) &&
							!AppManager.Instance.ActiveGame.ManOnBase(2) &&
							!AppManager.Instance.ActiveGame.ManOnBase(3) &&
							(bBallPulled || AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) &&
							!bDidRunsScore)
			{
				int iUpgradeLevel = teamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.Trainer);

				if (pdOffenseBatter.PowerRating < 6 && iUpgradeLevel == 0)
				{
					bShowUpgradePrompt = true;
				}
			}
		}

		return bShowUpgradePrompt;
	}

    public static string GetGoodOrBadBatterPitcherMatchupText(PlayerData playerDataBatter, PlayerData playerDataPitcher)
	{
		string strRetVal;

		// Strictly greater hitting than stuff counts as a great matchup, so an equal rating is
		// reported as a bad matchup.
		if (playerDataBatter.HittingRating > playerDataPitcher.StuffRating)
		{
			strRetVal = string.Format(Zenmetor.Localization.Strings.GetString("Great Matchup! Hitting {0} vs. Pitcher Stuff {1}"), playerDataBatter.HittingRating, playerDataPitcher.StuffRating);
		}
		else
		{
			strRetVal = string.Format(Zenmetor.Localization.Strings.GetString("Bad Matchup! Hitting {0} vs. Pitcher Stuff {1}"), playerDataBatter.HittingRating, playerDataPitcher.StuffRating);
		}

		return strRetVal;
	}

	/// <summary>
	/// iUpgradeLevel returns the fielding team's level in the category checked, and stays 0 when no
	/// category matched. The prompt needs that level above 0.
	/// </summary>
	public bool ShouldShowDefenseUpgradePromptForThisPlay(int iUserInningsPlayed, bool bDidRunsScore, out int iUpgradeLevel)
	{
		bool bShowUpgradePrompt = false;
		iUpgradeLevel = 0;

		TeamData defenseTeamData, offenseTeamData;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			defenseTeamData = AppManager.Instance.ActiveGame.HomeTeam;
			offenseTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		else
		{
			defenseTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
			offenseTeamData = AppManager.Instance.ActiveGame.HomeTeam;
		}

		if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_UPGRADE_HINTS)
		{
			if (hitResult == EHitResult.GroundOutRunnersAdvance && 
				!AppManager.Instance.ActiveGame.ManOnBase(1) &&
				!AppManager.Instance.ActiveGame.ManOnBase(2) &&
				!AppManager.Instance.ActiveGame.ManOnBase(3) &&
				!bDidRunsScore)
			{
				iUpgradeLevel = defenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchingCoach);
                if (iUpgradeLevel > 0)
				{
					int iUpgradeLevelOtherTeam = offenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchingCoach);
					int iLevelDifferential = iUpgradeLevel - iUpgradeLevelOtherTeam;
					float fOffsetToUpgradeLevelForProbability;

					// When the fielding team's level exceeds the batting team's, the offset is the
					// difference / 10. It is raised to 0.33 if the batting team has none, and
					// otherwise set to 0.1. The prompt shows when the roll exceeds the offset.
					// Example: levels 3 vs 0 give 0.3, raised to 0.33, so the prompt shows about
					// 67% of the time; equal levels show it about 90% of the time.
					if (iLevelDifferential > 0)
					{
						fOffsetToUpgradeLevelForProbability = (iLevelDifferential / 10f);
						if (iUpgradeLevelOtherTeam == 0 && fOffsetToUpgradeLevelForProbability < .33f)
						{
							fOffsetToUpgradeLevelForProbability = .33f;
						}
					}
					else
					{
						fOffsetToUpgradeLevelForProbability = .1f;
					}
					float fRand = UnityEngine.Random.Range(0f, 1f);
					if (fOffsetToUpgradeLevelForProbability < fRand)
					{
						bShowUpgradePrompt = true;

					}
				}
			}
			else if (hitResult == EHitResult.Strikeout && !GameplayManager.Instance.DidBatterSwingAndMiss())
			{
				iUpgradeLevel = defenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchCalling);
				if (iUpgradeLevel > 0)
				{
					int iUpgradeLevelOtherTeam = offenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchCalling);
					int iLevelDifferential = iUpgradeLevel - iUpgradeLevelOtherTeam;
					float fOffsetToUpgradeLevelForProbability;

					if (iLevelDifferential > 0)
					{
									// Pitch calling divides by 4, with a 0.6 floor when the
									// batting team has no level. Example: levels 1 vs 0 give 0.25,
									// raised to 0.6, so the prompt shows about 40% of the time.
									fOffsetToUpgradeLevelForProbability = (iLevelDifferential / 4f);
									if (iUpgradeLevelOtherTeam == 0 && fOffsetToUpgradeLevelForProbability < .6f)
						{
							fOffsetToUpgradeLevelForProbability = .6f;
						}
					}
					else
					{
						fOffsetToUpgradeLevelForProbability = .1f;
					}
					float fRand = UnityEngine.Random.Range(0f, 1f);
					if (fOffsetToUpgradeLevelForProbability < fRand)
					{
						bShowUpgradePrompt = true;

					}
				}
			}
			else if (hitResult == EHitResult.OutOnSteal)
			{
				// For a runner caught stealing, the prompt always shows once the catcher-arm level
				// is above 0, with no probability roll.
				iUpgradeLevel = defenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.CatcherArm);
				if (iUpgradeLevel > 0)
				{
					bShowUpgradePrompt = true;
				}
			}
			else if (hitResult == EHitResult.GroundOutPossibleDP &&
							!AppManager.Instance.ActiveGame.ManOnBase(1) &&
							!AppManager.Instance.ActiveGame.ManOnBase(2) &&
							!AppManager.Instance.ActiveGame.ManOnBase(3) &&
							!bDidRunsScore &&
							AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
			{

				iUpgradeLevel = defenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.InfieldHands);
				if (iUpgradeLevel > 0)
				{
					int iUpgradeLevelOtherTeam = offenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.InfieldHands);
					int iLevelDifferential = iUpgradeLevel - iUpgradeLevelOtherTeam;
					float fOffsetToUpgradeLevelForProbability;

					if (iLevelDifferential > 0)
					{
						fOffsetToUpgradeLevelForProbability = (iLevelDifferential / 10f);
						if (iUpgradeLevelOtherTeam == 0 && fOffsetToUpgradeLevelForProbability < .33f)
						{
							fOffsetToUpgradeLevelForProbability = .33f;
						}
					}
					else
					{
						fOffsetToUpgradeLevelForProbability = .1f;
					}
					float fRand = UnityEngine.Random.Range(0f, 1f);
					if (fOffsetToUpgradeLevelForProbability < fRand)
					{
						bShowUpgradePrompt = true;

					}
				}
			}
			else if (hitResult == EHitResult.FlyOutRunnerOnThirdTags &&
							!AppManager.Instance.ActiveGame.ManOnBase(1) &&
							!AppManager.Instance.ActiveGame.ManOnBase(2) &&
							!AppManager.Instance.ActiveGame.ManOnBase(3) &&
							!bDidRunsScore)
			{

				iUpgradeLevel = defenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OutfieldHands);
				if (iUpgradeLevel > 0)
				{
					int iUpgradeLevelOtherTeam = offenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OutfieldHands);
					int iLevelDifferential = iUpgradeLevel - iUpgradeLevelOtherTeam;
					float fOffsetToUpgradeLevelForProbability;

					if (iLevelDifferential > 0)
					{
						fOffsetToUpgradeLevelForProbability = (iLevelDifferential / 10f);
						if (iUpgradeLevelOtherTeam == 0 && fOffsetToUpgradeLevelForProbability < .33f)
						{
							fOffsetToUpgradeLevelForProbability = .33f;
						}
					}
					else
					{
						fOffsetToUpgradeLevelForProbability = .1f;
					}
					float fRand = UnityEngine.Random.Range(0f, 1f);
					if (fOffsetToUpgradeLevelForProbability < fRand)
					{
						bShowUpgradePrompt = true;

					}
				}
			}
			else if (hitResult == EHitResult.OutGoingForExtraBase)
			{
				// Out-on-extra-base prompts for the defense also skip the roll and depend only on
				// an outfield-arms level above 0.
				iUpgradeLevel = defenseTeamData.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OutfieldArms);
				if (iUpgradeLevel > 0)
				{
					bShowUpgradePrompt = true;
				}
			}
		}

		return bShowUpgradePrompt;
	}
}
