/*
 * Builds the short text prompts a baseball game shows after a play, from the class's current
 * hitResult, the active game's scoreboard and team data, and the batter or pitcher ratings in
 * storage. The ShouldShow methods decide whether a ratings hint appears and hand back the rating
 * and player to show. GetPlayerRatingPromptStringForThisPlay turns that pair into text by
 * switching on the same hitResult values, so a caller is expected to run it only after one of them
 * returns true. The other methods nudge the at-bat style, record which runner attempted an extra
 * base or steal, and compose pitching-summary lines at the end of an inning or game.
 */
using UnityEngine;
using System.Text;

public partial class BaseballSim : MonoBehaviour
{
	/// <summary>
	/// Every prompt method below branches on the class's hitResult against these values; None is
	/// pinned to -1 so the real results number from 0.
	/// </summary>
	public enum EHitResult
	{
		None = -1,

		HomeRun,
		HomeRunWeak,
		
		Triple,

		DoubleRunnersScore,
		Double,
		DoubleRunnersTwoBases,

		SingleRunnersTwoBases,
		Single,
		SingleRunnersOneBase,

		Popout,
		Foulout,

		Lineout,
		LineoutPossibleExtraOuts,

		FlyOutAllRunnersTag,
		FlyOutRunnerOnThirdTags,
		FlyOut,
		FlyOutRunnersHold,

		GroundOutPossibleDP,
		GroundOutPossibleFieldersChoice,
		GroundOutRunnersAdvance,

		ErrorOneBaseOnPopUp,
		ErrorOneBaseOnFlyBall,
		ErrorTwoBasesOnFlyBall,

		ErrorOneBaseOnGrounderField,
		ErrorOneBaseOnGrounderThrow,

		Walk,
		Strikeout,
		Foul,

		SafeGoingForExtraBase,
		OutGoingForExtraBase,

		SafeOnSteal,
		OutOnSteal,

		BuntPopout,
		FoulBunt,
		SingleOnBunt,
		InfieldSingle,
		SacrificeBuntRunnersAdvance,
		PoorBuntLeadRunnerOut,
		InfieldInGrounderLeadRunnerOut,
		SafeOnPickoff,
		OutOnPickoff,

		WildPitch,
		PassedBall,
		HitByPitch,

		InfieldSingleInHole,

		SingleAndError,
		BalkOnPickoff
	}
	
	class LaunchBallParams
	{
		public float fHitAngle;
		public float fDistance;
		public float fTime;
		public float fHeight;
		public Vector3 v3BallStartPos;
		public EHitResult hitResultToUse;
	}
	
	public enum EPitcherFatigue
	{
		Strong,
		Tiring,
		Fading,
		Drained,
		Exhausted,
		Dying
	}
	
	public enum YesNoAlmostButNo
	{
		Yes,
		No,
		AlmostButNo
	}
	
	public enum EAtBatExpectedStyle
	{
		Walk,
		Strikeout,
		AlmostWalk,
		AlmostStrikeout,
		Normal
	}
	
	public enum ESpecialPostPlayInfoToShow
	{
		None,
		
		GrandSlam,
		ThreeRunsScore,
		TwoRunsScore,
		OneRunScores,
		
		OneRunScoresOnSacFly,
		
		RunnerToSecond,
		RunnerToThird,
		AllRunnersAdvance,
		
		BasesLoaded,
		
		RunnersHold,
		
		TriplePlay,
		
		DoublePlay,
		DoublePlayButRunComesHome,
		
		FieldersChoiceOutAtSecond,
		FieldersChoiceOutAtSecondButRunComesHome,
		FieldersChoiceOutAtThird,
		FieldersChoiceOutAtThirdButRunComesHome,
		FieldersChoiceOutAtHome,
		
		SafeOnSteal,
		OutOnSteal,
		
		SafeOnPickoff,
		OutOnPickoff,
		BalkOnPickoff
	}

	public enum EContactType
	{
		GoodContact,
		WeakContact,
		WeakPopFly,
		WeakGrounder,
		FoulTip,
		None
	}

	/// <summary>
	/// Returns true when a batting hint should follow this play, and gives back the rating and
	/// player for GetPlayerRatingPromptStringForThisPlay. Only SingleRunnersTwoBases, HomeRun and
	/// SafeOnSteal can qualify; every other result returns false with iRating left at 0.
	/// playerDataToShow starts as the current batter and becomes the runner only in the steal case.
	/// </summary>
	public bool ShouldShowOffensivePlayerRatingPromptForThisPlay(int iUserInningsPlayed, bool bDidRunsScore, out int iRating, out PlayerData playerDataToShow)
	{
		bool bReturnVal = false;
		
		iRating = 0;
		PlayerData playerDataBatter;
		string strBattingBoostID;
		
		// In the top half the visiting team bats, so its batting order and boost are read; the
		// home team's are read otherwise.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			playerDataBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
			strBattingBoostID = AppManager.Instance.ActiveGame.VisitingTeam.BattingBoostID;
		}
		else
		{
			playerDataBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
			strBattingBoostID = AppManager.Instance.ActiveGame.HomeTeam.BattingBoostID;
		}
		
		playerDataToShow = playerDataBatter;
		
		// An active batting boost suppresses the hint, since the rating would not be the only
		// cause of the result.
		if (!string.IsNullOrEmpty(strBattingBoostID))
			return false;
		
		// The comparison is strict, so hints begin only once the user has played more innings than
		// the minimum.
		if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_RATING_HINTS)
		{
			if (hitResult == EHitResult.SingleRunnersTwoBases)
			{
				// This case needs second and third empty and no runs on the play.
				if (!AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3) && !bDidRunsScore)
				{
					// The random limit is truncated to an int, so 4.1 to 6.7 yields 4, 5 or 6; a
					// hitting rating of 7 always passes, while 5 passes only when the roll
					// truncates to 4.
					float fRatingLimit = Random.Range(4.1f, 6.7f);
					if (playerDataBatter.HittingRating > (int)fRatingLimit)
					{
						iRating = playerDataBatter.HittingRating;
						return true;
					}
				}
			}
			else if (hitResult == EHitResult.HomeRun)
			{
				float fRatingLimit = Random.Range(4.2f, 8.2f);
				if (playerDataBatter.PowerRating > (int)fRatingLimit)
				{
					iRating = playerDataBatter.PowerRating;
					return true;
				}
			}
			else if (hitResult == EHitResult.SafeOnSteal)
			{
				PlayerData playerDataRunner;
				// Treats "-1" as no player on that base: the runner on third is used only when
				// third is taken and second is empty, otherwise the runner on second.
				if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1" && 
				    AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond == "-1")
				{
					playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
				}
				else
				{
					playerDataRunner = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
				}
				
				float fRatingLimit = Random.Range(4.9f, 6.5f);
				if (playerDataRunner.SpeedRating > (int)fRatingLimit)
				{
					iRating = playerDataRunner.SpeedRating;
					playerDataToShow = playerDataRunner;
					return true;
				}
			}
		}
		
		return bReturnVal;
	}
	
	/// <summary>
	/// Returns true when the batter and pitcher are far enough apart on spread-out ratings to note
	/// a strong or weak matchup, once the user has passed the innings minimum.
	/// </summary>
	public bool ShouldShowGoodOrBadBatterPitchupMatchupNoteForThisPlay(int iUserInningsPlayed, PlayerData playerDataBatter, PlayerData playerDataPitcher)
	{
		bool bReturnVal = false;

		if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_RATING_HINTS)
		{
			int iHittingRatingForCalcs = GetSpreadOutHittingRatingFromOriginalHittingRating(playerDataBatter.HittingRating);
			int iStuffRatingForCalcs = GetSpreadOutStuffRatingFromOriginalStuffRating(playerDataPitcher.StuffRating);

			// Positive values favour the batter; a same-handed matchup takes one point off and an
			// opposite-handed one adds one, e.g. spread hitting 2, stuff 10, same hand gives 2 -
			// 10 - 1 = -9.
			int iPitcherApparentRating = iHittingRatingForCalcs - iStuffRatingForCalcs;
			
			if (playerDataBatter.Handedness == playerDataPitcher.Handedness)
				iPitcherApparentRating--;
			else
				iPitcherApparentRating++;
			
			int iThreshold = 7;
			
			if (iPitcherApparentRating >= iThreshold)
			{
				bReturnVal = true;
			}
			else if (iPitcherApparentRating <= -iThreshold)
			{
				// A pitcher-favoured gap must still reach -7 after fatigue adjusts the stuff
				// rating, so a tired pitcher can lose the note; the batter-favoured side has no
				// such second check.
				iStuffRatingForCalcs = GetModifiedStuffRatingDueToCurrentPitcherFatigue(iStuffRatingForCalcs);
				iPitcherApparentRating = iHittingRatingForCalcs - iStuffRatingForCalcs;

				if (iPitcherApparentRating <= -iThreshold)
				{
					bReturnVal = true;
				}
			}
		}

		return bReturnVal;
	}
	
	/// <summary>
	/// Returns true when a hint about the fielding team's pitcher should follow a strikeout or a
	/// walk or hit-by-pitch, giving back the rating to show; every other result returns false.
	/// </summary>
	public bool ShouldShowOpposingPitcherPlayerRatingPromptForThisPlay(int iUserInningsPlayed, EPitchStyle pitchStyle, out int iRating, out PlayerData playerDataToShow)
	{
		bool bReturnVal = false;
		
		iRating = 0;
		PlayerData playerDataPitcher;
		
		// The fielding side pitches, so the home pitcher is used in the top half and the visiting
		// pitcher in the bottom half.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			playerDataPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
		}
		else
		{
			playerDataPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
		}
		
		playerDataToShow = playerDataPitcher;

		if (iUserInningsPlayed > MIN_INNINGS_PLAYED_BEFORE_RATING_HINTS)
		{
			if (hitResult == EHitResult.Strikeout)
			{
				// The arm hint needs empty bases and a Fastball pitch style before it can show.
				if (!AppManager.Instance.ActiveGame.ManOnBase(1) 
				    && !AppManager.Instance.ActiveGame.ManOnBase(2)
				    && !AppManager.Instance.ActiveGame.ManOnBase(3)
				    && pitchStyle == EPitchStyle.Fastball)
				{
					float fRatingLimit = Random.Range(4.9f, 6.5f);
					if (playerDataPitcher.ArmRating > (int)fRatingLimit)
					{
						iRating = playerDataPitcher.ArmRating;
						return true;
					}
				}
			}
			else if (hitResult == EHitResult.Walk || hitResult == EHitResult.HitByPitch)
			{
				if (!GameplayManager.Instance.isIntentionalWalk)
				{
					// Intentional walks are skipped. Truncation maps this roll to 0 through 4 (-1
					// only at exactly -1.0), so a control rating of 3 shows only when the roll
					// lands from 4 to 4.9.
					float fRatingLimit = Random.Range(-1f, 4.9f);
					if (playerDataPitcher.ControlRating < (int)fRatingLimit)
					{
						iRating = playerDataPitcher.ControlRating;
						return true;
					}
				}
			}
		}
		
		return bReturnVal;
	}

	/// <summary>
	/// Returns upgrade text for a few results, or an empty string when nothing matches. Level 0
	/// gives the user a suggestion; any other level announces the fielding team's upgrade to that
	/// level.
	/// </summary>
	public string GetUpgradePromptStringForThisPlay(int iUpgradeLevel)
	{
		string strReturnVal = string.Empty;
		
		if (iUpgradeLevel == 0)
		{
			if (hitResult == EHitResult.Popout)
			{
				strReturnVal = Zenmetor.Localization.Strings.GetString("Upgrade Hitting Coach to hit better!");
			}
			else if (hitResult == EHitResult.OutGoingForExtraBase)
			{
				strReturnVal = Zenmetor.Localization.Strings.GetString("Upgrade Base Coach to help runners!");
			}
			else if (hitResult == EHitResult.FlyOutRunnersHold)
			{
				strReturnVal = Zenmetor.Localization.Strings.GetString("Upgrade Trainer to hit it further!");
			}
		}
		else
		{
			string strTeamName;
			
			// The fielding team is named, the home team in the top half and the visiting team
			// otherwise.
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				strTeamName = AppManager.Instance.ActiveGame.HomeTeam.Name;
			}
			else
			{
				strTeamName = AppManager.Instance.ActiveGame.VisitingTeam.Name;
			}
			
			if (hitResult == EHitResult.GroundOutRunnersAdvance)
			{
				strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("{0} Upgraded his Pitching Coach to {1}"), strTeamName, iUpgradeLevel);
			}
			else if (hitResult == EHitResult.Strikeout)
			{
				strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("{0} Upgraded Pitch Calling to {1}"), strTeamName, iUpgradeLevel);
			}
			else if (hitResult == EHitResult.OutOnSteal)
			{
				strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("{0} Upgraded Catcher Arm to {1}"), strTeamName, iUpgradeLevel);
			}
			else if (hitResult == EHitResult.GroundOutPossibleDP)
			{
				strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("{0} Upgraded Infield Hands to {1}"), strTeamName, iUpgradeLevel);
			}
			else if (hitResult == EHitResult.FlyOutRunnerOnThirdTags)
			{
				strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("{0} Upgraded Outfield Hands to {1}"), strTeamName, iUpgradeLevel);
			}
			else if (hitResult == EHitResult.OutGoingForExtraBase)
			{
				strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("{0} Upgraded Outfield Arms to {1}"), strTeamName, iUpgradeLevel);
			}
		}
		
		return strReturnVal;
	}

	/// <summary>
	/// Formats the hint chosen by the ShouldShow methods; it reads only the last name and rating
	/// passed in, and returns an empty string for results those methods never accept.
	/// </summary>
	public string GetPlayerRatingPromptStringForThisPlay(int iRating, PlayerData playerDataToShow)
	{
		string strReturnVal = string.Empty;
		
		if (hitResult == EHitResult.SingleRunnersTwoBases)
		{
			strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("Great Hit! {0} Hitting: {1}"), playerDataToShow.Lastname, iRating);
		}
		else if (hitResult == EHitResult.HomeRun)
		{
			strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("Great HR! {0} Power: {1}"), playerDataToShow.Lastname, iRating);
		}
		else if (hitResult == EHitResult.SafeOnSteal)
		{
			strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("Great Steal! {0} Speed: {1}"), playerDataToShow.Lastname, iRating);
		}
		else if (hitResult == EHitResult.Strikeout)
		{
			strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("Great Pitch! {0} Arm: {1}"), playerDataToShow.Lastname, iRating);
		}
		else if (hitResult == EHitResult.Walk || hitResult == EHitResult.HitByPitch)
		{
			strReturnVal = string.Format(Zenmetor.Localization.Strings.GetString("Poor Pitching! {0} Control: {1}"), playerDataToShow.Lastname, iRating);
		}
		
		return strReturnVal;
	}
	
	/// <summary>
	/// At three balls and one or two strikes, a planned walk may become AlmostWalk with even odds,
	/// but only while the batting team's walk credit is zero. Each conversion adds a credit, so
	/// once it is nonzero this method no longer converts for that team; a 3-0 count is never
	/// changed.
	/// </summary>
	public void ConsiderChangingAtBatTypeWalkToAlmostWalkToKeepUserHonest()
	{
		if (atBatExpectedStyle == EAtBatExpectedStyle.Walk
		    && AppManager.Instance.ActiveGame.Scoreboard.Balls == 3)
		{
			if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1 || AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2)
			{
				bool bUsingVisitingTeam = false;
				
				if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
				{
					bUsingVisitingTeam = true;
				}
				
				if ((bUsingVisitingTeam && AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits == 0)
				    || (!bUsingVisitingTeam && AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits == 0))
				{
					float fCoinFlip = Random.Range(0f, 1f);
					if (fCoinFlip < 0.5f)
					{
						atBatExpectedStyle = EAtBatExpectedStyle.AlmostWalk;
						if (bUsingVisitingTeam)
						{
							AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits++;
						}
						else
						{
							AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits++;
						}
					}				
				}
			}
		}
	}

	/// <summary>
	/// Records which runner took part in an extra-base try or a steal or pickoff play, read from
	/// the scoreboard's current base IDs. Other results, including SafeOnPickoff, leave the fields
	/// as they are.
	/// </summary>
	public void RestoreRunnerAndBaseInfoForHitResult()
	{
		if (hitResult == EHitResult.SafeGoingForExtraBase
		    || hitResult == EHitResult.OutGoingForExtraBase)
		{
			// A runner on third means the attempt was for home (4); otherwise the runner on second
			// going for third (3) is recorded.
			if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1")
			{
				strIDMostRecentRunnerExtraBaseAttempt = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird;
				iBaseMostRecentRunnerExtraBaseTryingFor = 4;
			}
			else
			{
				strIDMostRecentRunnerExtraBaseAttempt = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
				iBaseMostRecentRunnerExtraBaseTryingFor = 3;
			}
		}
		else if (hitResult == EHitResult.SafeOnSteal
		         || hitResult == EHitResult.OutOnSteal
		         || hitResult == EHitResult.OutOnPickoff)
		{
			// A lone runner on first is taken as the stealer; in any other layout the runner on
			// second is recorded.
			if (AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2))
			{
				strIDMostRecentBaseStealer = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
			}
			else
			{
				strIDMostRecentBaseStealer = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;			
			}
		}
	}

	/// <summary>
	/// Returns one line about a pitcher's whole outing, or an empty string when neither the game
	/// nor the inning is over or no rule matches.
	/// </summary>
	public string GetEndOfInningTextAboutOverallPitchingPerformance(bool bGameIsOver, bool bInningIsComplete, int iDeltaScoreIncoming)
	{
		string strToReturn = string.Empty;
		
		TeamData teamDataForPitcher = null;

		if (bGameIsOver)
		{
			// At game end the team with more runs is used, so a tied score falls to the home team.
			if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore)
			{
				teamDataForPitcher = AppManager.Instance.ActiveGame.VisitingTeam;
			}
			else
			{
				teamDataForPitcher = AppManager.Instance.ActiveGame.HomeTeam;
			}
		}
		else if (bInningIsComplete)
		{
			// After an inning the half value picks the visiting team for Top or End and the home
			// team otherwise.
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top
			    || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End)
			{
				teamDataForPitcher = AppManager.Instance.ActiveGame.VisitingTeam;
			}
			else
			{
				teamDataForPitcher = AppManager.Instance.ActiveGame.HomeTeam;
			}
		}
		else
		{
			return strToReturn;
		}

		string strPitcherID = teamDataForPitcher.Pitcher;
		DictionaryOfStats dictStats = teamDataForPitcher.PlayerStats;

		int iOutsPitched = dictStats.Get(strPitcherID, EStats.OutsPitched);
		int iWalks = dictStats.Get(strPitcherID, EStats.PitchingWalks);
		int iHitsAllowed = dictStats.Get(strPitcherID, EStats.PitchingHitsAllowed);
		int iStrikeouts  = dictStats.Get(strPitcherID, EStats.PitchingStrikeouts);
		int iEarnedRuns = dictStats.Get(strPitcherID, EStats.EarnedRuns);
		string strPitcherLastName = string.Empty;
		string strTeamName = teamDataForPitcher.Name;
		PlayerData playerDataPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(strPitcherID);
		// A missing player record leaves the last name empty instead of stopping the text.
		if (playerDataPitcher != null)
		{
			strPitcherLastName = playerDataPitcher.Lastname;
		}

		if (bGameIsOver)
		{
			// Final lines only cover complete games and take the first match: no-hitter, then
			// shutout (naming the hit count only under six hits), then more than seven strikeouts,
			// then a plain complete game.
			int iCompleteGame = dictStats.Get(strPitcherID, EStats.CompleteGames);
			if (iCompleteGame > 0)
			{
				int iShutouts = dictStats.Get(strPitcherID, EStats.Shutouts);
				
				if (iHitsAllowed == 0)
				{
					strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} pitched a no-hitter for {1}!"), strPitcherLastName, strTeamName);
				}
				else if (iShutouts > 0)
				{
					if (iHitsAllowed < 6)
					{
						strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} pitched a {2}-hit shutout!"), strTeamName, strPitcherLastName, iHitsAllowed);
					}
					else
					{
						strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} pitched a shutout for {1}!"), strPitcherLastName, strTeamName);
					}
				}
				else if (iStrikeouts > 7)
				{
					strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} struck out {1} for {2}!"), strPitcherLastName, iStrikeouts, strTeamName);
				}
				else
				{
					strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} pitched a complete game!"), strTeamName, strPitcherLastName);
				}
			}
		}
		else
		{
			// Mid-game lines need at least nine outs; innings round down, so 14 outs count as 4.
			if (iOutsPitched > 8) //9 is exactly 3 innings
			{				
				int iInningsPitched = iOutsPitched / 3;

				// Checks run in order and the first match wins. Most later lines also need
				// iDeltaScoreIncoming under 4. For example, 18 outs (6 innings), 1 earned run, 5
				// hits and a delta of 2 skip the no-hit and no-earned-run checks and read "pitched
				// well".
				if (iHitsAllowed == 0)
				{
					strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} has allowed no hits through {2}"), strTeamName, strPitcherLastName, iInningsPitched);
				}
				else if (iEarnedRuns == 0 && (iHitsAllowed + iWalks) < iInningsPitched && iInningsPitched > 4)
				{
					strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} has pitched extremely well for {1}"), strPitcherLastName, strTeamName);
				}
				else if (iEarnedRuns < 2 && iInningsPitched > 5 && iHitsAllowed <= iInningsPitched && iDeltaScoreIncoming < 4)
				{
					strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} has pitched well for {1}"), strPitcherLastName, strTeamName);
				}
				else if (((iEarnedRuns > iInningsPitched && iEarnedRuns > 4 && iInningsPitched < 7) || (iEarnedRuns > 5))
				         && iDeltaScoreIncoming < 4)
				{
					strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0} has struggled for {1}"), strPitcherLastName, strTeamName);
				}
				else if (iStrikeouts > 5 && iStrikeouts > iInningsPitched
				         && (iStrikeouts > 9 || iDeltaScoreIncoming < 4))
				{
					strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} has struck out {2} so far!"), strTeamName, strPitcherLastName, iStrikeouts);				
				}
				else if (iWalks > 2 && iWalks > iInningsPitched / 2 && iDeltaScoreIncoming < 4)
				{
					// The half-innings test uses integer division, so 5 innings need more than 2
					// walks, which the first term already requires.
					strToReturn = string.Format(Zenmetor.Localization.Strings.GetString("{0}: {1} has been wild so far"), strTeamName, strPitcherLastName);						
				}
			}
		}
		
		return strToReturn;
	}

}
