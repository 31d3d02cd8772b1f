/***************************************************
 * Functions to format stats by type, consistently
 ***************************************************/
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static helpers that turn raw counting stats into display text. Stats are read per player from a
/// DictionaryOfStats keyed by ID, or per team from a Stats object. Rate stats such as AVG, OBP, ERA
/// and WHIP are worked out from their component counts each time they are formatted. The in-game
/// box text, the player info screen lists and the batter dialog chooser all route through
/// GetFormattedPlayerStat, GetFormattedTeamStat and the Calculate helpers below.
/// </summary>
public class BaseballStatFormat
{
    /// <summary>
    /// Overlay styles returned by WhichStyleShouldBatterDialogUse, which can return each of these
    /// members depending on innings played, milestones and this game's line.
    /// </summary>
    public enum EBatterDialogStyle
    {
        PlayerRatings,              // The default... we'll default to this when a batter is up and we don't pick something else
        BattingAverageHRsAndRBIs,
        BattingAverageOBPAndSlg,
        BattingVsLHP,
        BattingVsRHP,
        DidSomethingLastTime,
        DidSomethingEarlier,
        GameStatLine,
        Milestone
    }

    /// <summary>
    /// WhichStyleShouldBatterDialogUse compares this against the user's innings played with a
    /// strict greater-than, so 12 innings still gives PlayerRatings and 13 unlocks the other
    /// styles. GetInGameBattingStatsTextForPlayersAndTeam also uses it as the number of box-score
    /// batting slots it reads.
    /// </summary>
    public const int MIN_INNINGS_PLAYED_TO_SEE_MORE_THAN_RATINGS = 12;
    
    /// <summary>
    /// Column order for a batter's player info screen. The header list and the data list are both
    /// built by walking this array, so index i in each refers to the same stat; reordering or
    /// inserting here moves both together.
    /// </summary>
    private static EStats[] aStatsPlayerInfoBatter = new EStats[]
    {
        EStats.GamesPlayed, 
        EStats.AtBats, 
        EStats.BattingAverage, 
        EStats.OnBasePercentage, 
        EStats.SluggingPercentage, 
        EStats.OnBasePlusSlugging, 
        EStats.Runs, 
        EStats.Hits,
        EStats.Doubles, 
        EStats.Triples, 
        EStats.HomeRuns, 
        EStats.AtBatsPerHR, 
        EStats.RBIs, 
        EStats.TotalBases, 
        EStats.Walks, 
        EStats.StolenBases, 
        EStats.CaughtStealing, 
        EStats.StolenBasePercentage, 
        EStats.SacrificeFlies, 
        EStats.SacrificeBunts, 
        EStats.HitByPitches, 
        EStats.AtBatsVsLHP,
        EStats.HitsVsLHP, 
        EStats.BattingAverageVsLHP, 
        EStats.AtBatsVsRHP, 
        EStats.HitsVsRHP, 
        EStats.BattingAverageVsRHP
    };

    /// <summary>
    /// Column order for a pitcher's player info screen, used the same way as the batter array:
    /// headers come from GetStatAbbreviation and values from GetFormattedPlayerStat, both in this
    /// order.
    /// </summary>
    private static EStats[] aStatsPlayerInfoPitcher = new EStats[]
    {
        EStats.GamesPlayed, 
        EStats.InningsPitched, 
        EStats.Wins, 
        EStats.Losses, 
        EStats.Saves, 
        EStats.EarnedRunAverage, 
        EStats.PitchingHitsAllowed, 
        EStats.EarnedRuns, 
        EStats.PitchingWalks, 
        EStats.PitchingStrikeouts, 
        EStats.PitchingStrikeoutToWalkRatio, 
        EStats.PitchingStrikeoutsPer9Innings, 
        EStats.PitchingHitByPitches,
        EStats.BattingAverageAgainst, 
        EStats.Whip, 
        EStats.GamesStarted, 
        EStats.QualityStarts, 
        EStats.CompleteGames, 
        EStats.Shutouts, 
        EStats.Holds, 
        EStats.BlownSaves, 
        EStats.SavePercentage
    };

    /// <summary>
    /// Derived stats are computed from their component counts through the matching Calculate
    /// helper. Any stat not listed in this chain is a plain counter and falls through to its stored
    /// integer.
    /// </summary>
    public static string GetFormattedPlayerStat(string ID, EStats stat, DictionaryOfStats playerStatData)
    {
        if (stat == EStats.BattingAverage)
        {
            // Batting average is hits over at-bats in the three-decimal format; for example, 27
            // hits in 90 at-bats gives 0.3, shown as ".300".
            return CalculateBattingAverage(playerStatData.Get(ID, EStats.Hits), playerStatData.Get(ID, EStats.AtBats));
        }
        else if (stat == EStats.BattingAverageVsLHP)
        {
            return CalculateBattingAverage(playerStatData.Get(ID, EStats.HitsVsLHP), playerStatData.Get(ID, EStats.AtBatsVsLHP));
        }
        else if (stat == EStats.BattingAverageVsRHP)
        {
            return CalculateBattingAverage(playerStatData.Get(ID, EStats.HitsVsRHP), playerStatData.Get(ID, EStats.AtBatsVsRHP));
        }
        else if (stat == EStats.OnBasePercentage)
        {
            return CalculateOnBasePercentageForPlayer(ID, playerStatData);
        }
        else if (stat == EStats.SluggingPercentage)
        {
            return CalculateSluggingPercentageForPlayer(ID, playerStatData);
        }
        else if (stat == EStats.TotalBases)
        {
            return CalculateTotalBasesForPlayer(ID, playerStatData);
        }
        else if (stat == EStats.OnBasePlusSlugging)
        {
            return CalculateOPSForPlayer(ID, playerStatData);
        }
        else if (stat == EStats.StolenBasePercentage)
        {
            return CalculateStolenBasePercentage(playerStatData.Get(ID, EStats.StolenBases), playerStatData.Get(ID, EStats.CaughtStealing));
        }
        else if (stat == EStats.InningsPitched)
        {
            // Innings are stored as outs, so every innings-based stat here takes OutsPitched
            // rather than a stored innings value.
            return CalculateInningsPitched(playerStatData.Get(ID, EStats.OutsPitched));
        }
        else if (stat == EStats.EarnedRunAverage)
        {
            return CalculateEarnedRunAverage(playerStatData.Get(ID, EStats.EarnedRuns), playerStatData.Get(ID, EStats.OutsPitched));
        }
        else if (stat == EStats.PitchingStrikeoutToWalkRatio)
        {
            return CalculateStrikeoutToWalkRatio(playerStatData.Get(ID, EStats.PitchingStrikeouts), playerStatData.Get(ID, EStats.PitchingWalks));
        }
        else if (stat == EStats.SavePercentage)
        {
            return CalculateSavePercentage(playerStatData.Get(ID, EStats.Saves), playerStatData.Get(ID, EStats.BlownSaves));
        }
        else if (stat == EStats.PitchingStrikeoutsPer9Innings)
        {
            return CalculateStrikeoutsPer9InningsPitched(playerStatData.Get(ID, EStats.PitchingStrikeouts), playerStatData.Get(ID, EStats.OutsPitched));
        }
        else if (stat == EStats.Whip)
        {
            return CalculateWhipForPlayer(ID, playerStatData);
        }
        else if (stat == EStats.BattingAverageAgainst)
        {
            // Batting average against reuses the batting-average formatter with the pitcher's hits
            // allowed over at-bats pitched, so it prints with the same leading-zero-free three
            // decimals.
            return CalculateBattingAverage(playerStatData.Get(ID, EStats.PitchingHitsAllowed), playerStatData.Get(ID, EStats.AtBatsPitched));
        }
        else if (stat == EStats.AtBatsPerHR)
        {
            return CalculateAtBatsPerHRForPlayer(ID, playerStatData);
        }
        
        // Fallback for counting stats such as Hits, HomeRuns or Wins: the raw integer is printed
        // without any formatting.
        return playerStatData.Get(ID, stat).ToString();
    }

    /// <summary>
    /// Formats a player's total including the current game for the few stats where that matters
    /// during play. Batting average, OBP and SLG add the game's components to the stored totals
    /// before dividing, so the rate is recomputed rather than averaged. Home runs and RBIs are
    /// summed directly. Every other stat shows only the stored all-time value and ignores this
    /// game.
    /// </summary>
    public static string GetFormattedAllTimePlusGameStatForPlayer(string ID, EStats stat, DictionaryOfStats playerStatDataAllTime, DictionaryOfStats playerStatDataThisGame)
    {
        if (stat == EStats.BattingAverage)
        {
            // Components are summed first and divided once. For example, 20 for 80 stored plus 2
            // for 4 today gives 22 for 84, shown as ".262".
            int iHits = playerStatDataAllTime.Get(ID, EStats.Hits) + playerStatDataThisGame.Get(ID, EStats.Hits);
            int iAtBats = playerStatDataAllTime.Get(ID, EStats.AtBats) + playerStatDataThisGame.Get(ID, EStats.AtBats);
            return CalculateBattingAverage(iHits, iAtBats);
        }
        else if (stat == EStats.OnBasePercentage)
        {
            // The optional second dictionary of the player helpers carries this game's counts,
            // which those helpers add to both numerator and denominator.
            return CalculateOnBasePercentageForPlayer(ID, playerStatDataAllTime, playerStatDataThisGame);
        }
        else if (stat == EStats.SluggingPercentage)
        {
            return CalculateSluggingPercentageForPlayer(ID, playerStatDataAllTime, playerStatDataThisGame);
        }
        else if (stat == EStats.HomeRuns || stat == EStats.RBIs)
        {
            return (playerStatDataAllTime.Get(ID, stat) + playerStatDataThisGame.Get(ID, stat)).ToString();
        }
        
        // Stats not handled above, including OPS and every pitching stat, are formatted from the
        // all-time data only.
        return GetFormattedPlayerStat(ID, stat, playerStatDataAllTime);
    }

    /// <summary>
    /// Team version of GetFormattedPlayerStat. It uses the same Calculate helpers and the same
    /// fall-through to the raw counter, but reads from a single Stats object with no player ID.
    /// </summary>
    public static string GetFormattedTeamStat(EStats stat, Stats teamStats)
    {
        if (stat == EStats.BattingAverage)
        {
            return CalculateBattingAverage(teamStats.Get(EStats.Hits), teamStats.Get(EStats.AtBats));
        }
        else if (stat == EStats.BattingAverageVsLHP)
        {
            return CalculateBattingAverage(teamStats.Get(EStats.HitsVsLHP), teamStats.Get(EStats.AtBatsVsLHP));
        }
        else if (stat == EStats.BattingAverageVsRHP)
        {
            return CalculateBattingAverage(teamStats.Get(EStats.HitsVsRHP), teamStats.Get(EStats.AtBatsVsRHP));
        }
        else if (stat == EStats.OnBasePercentage)
        {
            return CalculateOnBasePercentageForTeam(teamStats);
        }
        else if (stat == EStats.SluggingPercentage)
        {
            return CalculateSluggingPercentageForTeam(teamStats);
        }
        else if (stat == EStats.TotalBases)
        {
            return CalculateTotalBasesForTeam(teamStats);
        }
        else if (stat == EStats.OnBasePlusSlugging)
        {
            return CalculateOPSForTeam(teamStats);
        }
        else if (stat == EStats.StolenBasePercentage)
        {
            return CalculateStolenBasePercentage(teamStats.Get(EStats.StolenBases), teamStats.Get(EStats.CaughtStealing));
        }
        else if (stat == EStats.InningsPitched)
        {
            return CalculateInningsPitched(teamStats.Get(EStats.OutsPitched));
        }
        else if (stat == EStats.EarnedRunAverage)
        {
            return CalculateEarnedRunAverage(teamStats.Get(EStats.EarnedRuns), teamStats.Get(EStats.OutsPitched));
        }
        else if (stat == EStats.PitchingStrikeoutToWalkRatio)
        {
            return CalculateStrikeoutToWalkRatio(teamStats.Get(EStats.PitchingStrikeouts), teamStats.Get(EStats.PitchingWalks));
        }
        else if (stat == EStats.SavePercentage)
        {
            return CalculateSavePercentage(teamStats.Get(EStats.Saves), teamStats.Get(EStats.BlownSaves));
        }
        else if (stat == EStats.PitchingStrikeoutsPer9Innings)
        {
            return CalculateStrikeoutsPer9InningsPitched(teamStats.Get(EStats.PitchingStrikeouts), teamStats.Get(EStats.OutsPitched));
        }
        else if (stat == EStats.Whip)
        {
            return CalculateWhipForTeam(teamStats);
        }
        else if (stat == EStats.BattingAverageAgainst)
        {
            return CalculateBattingAverage(teamStats.Get(EStats.PitchingHitsAllowed), teamStats.Get(EStats.AtBatsPitched));
        }
        else if (stat == EStats.AtBatsPerHR)
        {
            return CalculateAtBatsPerHRForTeam(teamStats);
        }

        return teamStats.Get(stat).ToString();
    }

    /// <summary>
    /// Winning percentage reuses the batting-average formatter with games played as the
    /// denominator. A 6-4 record gives 6/10, shown as ".600"; with no games played GetAverage
    /// returns 0 and the text is ".000".
    /// </summary>
    public static string GetWinningPercentage(int iWins, int iLosses)
    {
        return CalculateBattingAverage(iWins, iWins + iLosses);
    }
    
    /// <summary>
    /// Shared three-decimal formatter for every "average" style stat.
    /// </summary>
    public static string CalculateBattingAverage(int iHits, int iAtBats)
    {
        float fBattingAverage = GetAverage(iHits, iAtBats);
        // The "#.000" pattern drops the leading zero below one: 0.3 becomes ".300" and 0 becomes
        // ".000", while 1.0 prints as "1.000".
        return string.Format("{0:#.000}", fBattingAverage);
    }

    /// <summary>
    /// On-base percentage is (H + BB + HBP) / (AB + BB + HBP + SF). When playerStatsExtra is given,
    /// its counts are added to both sums before the single division. For example, 10 H, 3 BB and 1
    /// HBP over 30 AB and 1 SF gives 14/35 = 0.4, shown as ".400".
    /// </summary>
    public static string CalculateOnBasePercentageForPlayer(string ID, DictionaryOfStats playerStatData, DictionaryOfStats playerStatsExtra = null)
    {
        int iOnBase = playerStatData.Get(ID, EStats.Hits) + playerStatData.Get(ID, EStats.Walks) + playerStatData.Get(ID, EStats.HitByPitches);
        int iDen = playerStatData.Get(ID, EStats.AtBats) + playerStatData.Get(ID, EStats.Walks) + playerStatData.Get(ID, EStats.HitByPitches) + playerStatData.Get(ID, EStats.SacrificeFlies);
        // The extra dictionary is optional. When it is null, only the first dictionary
        // contributes, which is how GetFormattedPlayerStat calls this.
        if(playerStatsExtra != null)
        {
            iOnBase += playerStatsExtra.Get(ID, EStats.Hits) + playerStatsExtra.Get(ID, EStats.Walks) + playerStatsExtra.Get(ID, EStats.HitByPitches);
            iDen += playerStatsExtra.Get(ID, EStats.AtBats) + playerStatsExtra.Get(ID, EStats.Walks) + playerStatsExtra.Get(ID, EStats.HitByPitches) + playerStatsExtra.Get(ID, EStats.SacrificeFlies);
        }

        return CalculateBattingAverage(iOnBase, iDen);
    }

    /// <summary>
    /// Team on-base percentage uses the same numerator and denominator as the player version, taken
    /// from team totals.
    /// </summary>
    public static string CalculateOnBasePercentageForTeam(Stats teamStatData)
    {
        int iOnBase = teamStatData.Get(EStats.Hits) + teamStatData.Get(EStats.Walks) + teamStatData.Get(EStats.HitByPitches);
        int iDen = teamStatData.Get(EStats.AtBats) + teamStatData.Get(EStats.Walks) + teamStatData.Get(EStats.HitByPitches) + teamStatData.Get(EStats.SacrificeFlies);

        return CalculateBattingAverage(iOnBase, iDen);
    }

    /// <summary>
    /// Total bases are built as hits plus one extra base per double, two per triple and three per
    /// home run, since each extra-base hit is already counted once in Hits. That sum is divided by
    /// at-bats. For example, 10 H including 2 2B, 1 3B and 1 HR gives 10+2+2+3 = 17 bases; over 40
    /// AB that is ".425".
    /// </summary>
    public static string CalculateSluggingPercentageForPlayer(string ID, DictionaryOfStats playerStatData, DictionaryOfStats playerStatsExtra = null)
    {
        int iBases = playerStatData.Get(ID, EStats.Hits) + playerStatData.Get(ID, EStats.Doubles) +
                     (playerStatData.Get(ID, EStats.Triples) * 2) + (playerStatData.Get(ID, EStats.HomeRuns) * 3);
        int iDen = playerStatData.Get(ID, EStats.AtBats);
        // This game's extra bases and at-bats are added before dividing, matching the on-base
        // helper.
        if(playerStatsExtra != null)
        {
            iBases += playerStatsExtra.Get(ID, EStats.Hits) + playerStatsExtra.Get(ID, EStats.Doubles) +
                (playerStatsExtra.Get(ID, EStats.Triples) * 2) + (playerStatsExtra.Get(ID, EStats.HomeRuns) * 3);
            iDen += playerStatsExtra.Get(ID, EStats.AtBats);
        }

        return CalculateBattingAverage(iBases, iDen);
    }

    /// <summary>
    /// Team slugging uses the same total-bases construction over team at-bats.
    /// </summary>
    public static string CalculateSluggingPercentageForTeam(Stats teamStatData)
    {
        int iBases = teamStatData.Get(EStats.Hits) + teamStatData.Get(EStats.Doubles) +
                     (teamStatData.Get(EStats.Triples) * 2) + (teamStatData.Get(EStats.HomeRuns) * 3);
        int iDen = teamStatData.Get(EStats.AtBats);
        
        return CalculateBattingAverage(iBases, iDen);
    }

    /// <summary>
    /// Total bases as a plain integer, using the same hits-plus-extra-bases sum as slugging without
    /// dividing. For example, 10 H with 2 2B, 1 3B and 1 HR prints "17".
    /// </summary>
    public static string CalculateTotalBasesForPlayer(string ID, DictionaryOfStats playerStatData)
    {
        int iTB = playerStatData.Get(ID, EStats.Hits) + playerStatData.Get(ID, EStats.Doubles) + playerStatData.Get(ID, EStats.Triples) * 2 + playerStatData.Get(ID, EStats.HomeRuns) * 3;
        
        return iTB.ToString();
    }

    public static string CalculateTotalBasesForTeam(Stats teamStatData)
    {
        int iTB = teamStatData.Get(EStats.Hits) + teamStatData.Get(EStats.Doubles) + teamStatData.Get(EStats.Triples) * 2 +
                  teamStatData.Get(EStats.HomeRuns) * 3;
        
        return iTB.ToString();
    }
    
    /// <summary>
    /// OPS adds the unrounded OBP and SLG floats, then formats once, so rounding happens only on
    /// the sum. For example, OBP 0.35 and SLG 0.45 give ".800"; a sum of 1.05 prints as "1.050". No
    /// this-game dictionary is taken, so only the given data is used.
    /// </summary>
    public static string CalculateOPSForPlayer(string ID, DictionaryOfStats playerStatData)
    {
        int iHits, iBases, iDen;

        // The first pair of assignments is the on-base numerator and denominator; the variables
        // are then reused for slugging's total bases and at-bats.
        iHits = playerStatData.Get(ID, EStats.Hits) + playerStatData.Get(ID, EStats.Walks) + playerStatData.Get(ID, EStats.HitByPitches);
        iBases = playerStatData.Get(ID, EStats.AtBats) + playerStatData.Get(ID, EStats.Walks) + playerStatData.Get(ID, EStats.HitByPitches) + playerStatData.Get(ID, EStats.SacrificeFlies);
        float fOBP = GetAverage(iHits, iBases);

        iHits = playerStatData.Get(ID, EStats.Hits) + playerStatData.Get(ID, EStats.Doubles) +
                (playerStatData.Get(ID, EStats.Triples) * 2) + (playerStatData.Get(ID, EStats.HomeRuns) * 3);
        iDen = playerStatData.Get(ID, EStats.AtBats);
        float fSLG = GetAverage(iHits, iDen);
        
        float fOPS = fOBP + fSLG;
        return string.Format("{0:#.000}", fOPS);
    }

    /// <summary>
    /// Team OPS repeats the player calculation on team totals, again summing unrounded floats
    /// before the single format.
    /// </summary>
    public static string CalculateOPSForTeam(Stats teamStatData)
    {
        int iHits, iBases, iDen;

        iHits = teamStatData.Get(EStats.Hits) + teamStatData.Get(EStats.Walks) + teamStatData.Get(EStats.HitByPitches);
        iBases = teamStatData.Get(EStats.AtBats) + teamStatData.Get(EStats.Walks) + teamStatData.Get(EStats.HitByPitches) +
                 teamStatData.Get(EStats.SacrificeFlies);
        float fOBP = GetAverage(iHits, iBases);

        iHits = teamStatData.Get(EStats.Hits) + teamStatData.Get(EStats.Doubles) +
                (teamStatData.Get(EStats.Triples) * 2) + (teamStatData.Get(EStats.HomeRuns) * 3);
        iDen = teamStatData.Get(EStats.AtBats);
        float fSLG = GetAverage(iHits, iDen);

        float fOPS = fOBP + fSLG;
        return string.Format("{0:#.000}", fOPS);
    }
 
    /// <summary>
    /// Returns a whole-number percentage with no percent sign. With no attempts the result is "0";
    /// with none caught it is "100" without dividing. Otherwise, for example, 3 steals and 1 caught
    /// stealing gives 100 * 3/4, shown as "75".
    /// </summary>
    public static string CalculateStolenBasePercentage(int iSteals, int iCaught)
    {
        if (iSteals + iCaught == 0)
            return "0";

        if (iCaught == 0)
            return "100";

        // The "F0" pattern rounds to the nearest whole number, so 2 of 3 prints as "67".
        return string.Format("{0:F0}", 100.0f * GetAverage(iSteals, iSteals + iCaught));
    }

    /// <summary>
    /// Same rules as the stolen-base percentage, using saves over save chances (saves plus blown
    /// saves). For example, 9 saves and 1 blown save gives "90", no chances gives "0", and no blown
    /// saves gives "100".
    /// </summary>
    public static string CalculateSavePercentage(int iSaves, int iBlown)
    {
        if (iSaves + iBlown == 0)
            return "0";

        if (iBlown == 0)
            return "100";

        return string.Format("{0:F0}", 100.0f * GetAverage(iSaves, iSaves + iBlown));
    }

    /// <summary>
    /// The digit after the point is leftover outs, not tenths of an inning, so 10 outs prints as
    /// "3.1" (three innings and one out) and 11 outs as "3.2".
    /// </summary>
    public static string CalculateInningsPitched(int iOutsPitched)
    {
        int iInningsFull = iOutsPitched / 3;
        int iInningsPartial = iOutsPitched % 3;

        return string.Format("{0}.{1}", iInningsFull, iInningsPartial);
    }

    /// <summary>
    /// ERA is earned runs times nine over innings, with innings taken as outs divided by three as a
    /// float. For example, 4 ER over 27 outs is 9 innings, giving "4.00"; 2 ER over 4 outs is 1.333
    /// innings, giving "13.50".
    /// </summary>
    public static string CalculateEarnedRunAverage(int iEarnedRuns, int iOuts)
    {
        float fIPonTensScale = (float)iOuts / 3.0f;
        float fEarnedRunAverage = 0;
        if(fIPonTensScale > 0)
        {
            fEarnedRunAverage = ((float)(iEarnedRuns * 9) / fIPonTensScale);
        }
        else
        {
            // With no outs recorded, any earned run shows as the capped value 99.99 instead of
            // dividing by zero; no runs and no outs shows 0.00.
            if(iEarnedRuns > 0)
            {
                fEarnedRunAverage = 99.99f;
            }
            else
            {
                fEarnedRunAverage = 0;
            }
            
        }

        return string.Format("{0:0.00}", fEarnedRunAverage);
    }

    /// <summary>
    /// Strikeouts per walk to two decimals. With zero walks, GetAverage returns 0, so the text is
    /// "0.00" rather than an infinite ratio. For example, 9 K and 4 BB gives "2.25".
    /// </summary>
    public static string CalculateStrikeoutToWalkRatio(int iStrikeouts, int iWalks)
    {
        return string.Format("{0:0.00}", GetAverage(iStrikeouts, iWalks));
    }

    /// <summary>
    /// Strikeouts per nine innings, computed as strikeouts times 27 over outs because nine innings
    /// are 27 outs. For example, 6 K over 18 outs (6 innings) gives 6*27/18 = 9.0.
    /// </summary>
    public static string CalculateStrikeoutsPer9InningsPitched(int iStrikeouts, int iOutsPitched)
    {
        float fK = 0;
        // With no outs recorded, any strikeouts show as the fixed value 27 and none show as 0, so
        // the division never runs with a zero denominator.
        if(iOutsPitched == 0)
        {
            if(iStrikeouts > 0)
            {
                fK = 27;
            }
            else
            {
                fK = 0;
            }
        }
        else
        {
            fK = GetAverage(iStrikeouts * 27, iOutsPitched);
        }

        return string.Format("{0:0.0}", fK);
    }

    /// <summary>
    /// WHIP is hits allowed plus walks per inning. The division goes through GetAverage, which
    /// returns 0 for a zero divisor.
    /// </summary>
    public static string CalculateWhipForPlayer(string ID, DictionaryOfStats playerStatData)
    {
        int iOuts = playerStatData.Get(ID, EStats.OutsPitched);
        int iBaserunners = playerStatData.Get(ID, EStats.PitchingHitsAllowed) + playerStatData.Get(ID, EStats.PitchingWalks);
        float fIPonTensScale = (float)iOuts / 3.0f;
        float fWhip = 0;
        if(fIPonTensScale > 0)
        {
            fWhip = GetAverage(iBaserunners, (int)fIPonTensScale);
        }
        else
        {
            // With no outs recorded, no baserunners gives 0.00 and any baserunner gives the capped
            // value 99.99, matching the ERA helper's cap.
            if(iBaserunners == 0)
            {
                fWhip = 0;
            }
            else
            {
                fWhip = 99.99f;
            }
        }

        return string.Format("{0:0.00}", fWhip);
    }

    /// <summary>
    /// Team WHIP uses the same computation and the same zero-out handling as the player version, on
    /// team totals.
    /// </summary>
    public static string CalculateWhipForTeam(Stats teamStatData)
    {
        int iOuts = teamStatData.Get(EStats.OutsPitched);
        int iBaserunners = teamStatData.Get(EStats.PitchingHitsAllowed) + teamStatData.Get(EStats.PitchingWalks);
        float fIPonTensScale = (float)iOuts / 3.0f;
        float fWhip = 0;
        if(fIPonTensScale > 0)
        {
            fWhip = GetAverage(iBaserunners, (int)fIPonTensScale);
        }
        else
        {
            if(iBaserunners == 0)
            {
                fWhip = 0;
            }
            else
            {
                fWhip = 99.99f;
            }
        }
        
        return string.Format("{0:0.00}", fWhip);
    }

    /// <summary>
    /// At-bats per home run to one decimal. When there are no at-bats or no home runs the result is
    /// "0.0" instead of a division by zero. For example, 100 AB and 8 HR gives "12.5".
    /// </summary>
    public static string CalculateAtBatsPerHRForPlayer(string ID, DictionaryOfStats playerStatData)
    {
        int iAtBats = playerStatData.Get(ID, EStats.AtBats);
        int iHRs = playerStatData.Get(ID, EStats.HomeRuns);
        float fAtBatsPerHomer = 0;
        if(iAtBats == 0 || iHRs == 0)
        {
            fAtBatsPerHomer = 0;
        }
        else
        {
            fAtBatsPerHomer = GetAverage(iAtBats, iHRs);
        }

        return string.Format("{0:0.0}", fAtBatsPerHomer);
    }
    
    /// <summary>
    /// Team at-bats per home run follows the same zero rule and one-decimal format as the player
    /// version.
    /// </summary>
    public static string CalculateAtBatsPerHRForTeam(Stats teamStatData)
    {
        int iAtBats = teamStatData.Get(EStats.AtBats);
        int iHRs = teamStatData.Get(EStats.HomeRuns);
        float fAtBatsPerHomer = 0;
        if(iAtBats == 0 || iHRs == 0)
        {
            fAtBatsPerHomer = 0;
        }
        else
        {
            fAtBatsPerHomer = GetAverage(iAtBats, iHRs);
        }
        
        return string.Format("{0:0.0}", fAtBatsPerHomer);
    } 

    /// <summary>
    /// Plain ratio used by nearly every helper above. A zero denominator yields 0 instead of a
    /// division by zero, which is why zero-sample stats print as ".000", "0.00" and so on. The
    /// parameter names are generic; callers pass any numerator and denominator.
    /// </summary>
    public static float GetAverage(int iHits, int iAtBats)
    {
        float fAverage;
        if (iAtBats == 0)
            fAverage = 0.0f;
        else
            fAverage = (float)iHits / (float)iAtBats;
        return fAverage;
    }

    // valid inputs for iDecimalPlaces are 0, 1, 2, 3
    // inputs above 3 will return 0
    public static int GetRoundedAverage(int iHits, int iAtBats, int iDecimalPlaces)
    {
        // Decimal counts above 3 return 0 at once. Negative counts are not caught here and fall
        // through to the final else, which rounds to a whole number.
        if (iDecimalPlaces > 3)
        {
            return 0;
        }

        float fBA;
        if (iAtBats == 0)
            fBA = 0.0f;
        else
            fBA = (float)iHits / (float)iAtBats;

        // The ratio is scaled and rounded to an integer, so 0.2857 gives 286 with 3 places, 29
        // with 2 and 3 with 1. Unity's Mathf.Round sends exact halves to the even neighbour.
        if (iDecimalPlaces == 3)
            fBA = Mathf.Round(fBA * 1000);
        else if(iDecimalPlaces == 2)
            fBA = Mathf.Round(fBA * 100);
        else if (iDecimalPlaces == 1)
            fBA = Mathf.Round(fBA * 10);
        else
            fBA = Mathf.Round(fBA);

        return (int)fBA;
    }

    /// <summary>
    /// Builds the batting section of the in-game box text: a team-name header, one line for each
    /// filled batting slot, then team totals. Slots holding "-1" are skipped, and players whose
    /// per-player text comes back empty add nothing.
    /// </summary>
    public static string GetInGameBattingStatsTextForPlayersAndTeam(TeamData teamData)
    {
        string sBattingStats = string.Empty;

        string sTeamName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Batting Stats\n"), teamData.Name);
        sBattingStats += sTeamName;

        // Reads the first MIN_INNINGS_PLAYED_TO_SEE_MORE_THAN_RATINGS (12) entries of
        // BoxScoreOrderBatters, so that array must hold at least that many entries.
        for (int i = 0; i < BaseballStatFormat.MIN_INNINGS_PLAYED_TO_SEE_MORE_THAN_RATINGS; i++)
        {
            if (teamData.BoxScoreOrderBatters[i] != "-1")
            {
                string playerID = teamData.BoxScoreOrderBatters[i];
                bool bSub = false;
                // A batter is marked as a substitute when his ID matches one of the first three
                // UsedSubs entries; with no UsedSubs list nobody is marked.
                if(teamData.UsedSubs != null)
                {
                    if (playerID == teamData.UsedSubs[0] || playerID == teamData.UsedSubs[1] || playerID == teamData.UsedSubs[2])
                    {
                        bSub = true;
                    }
                }
                
                sBattingStats += GetMostRelevantInGameBattingStatsTextForPlayers(playerID, teamData.PlayerStats, bSub, true);
            }
        }
        
        sBattingStats += GetMostRelevantInGameTeamBattingStatsText(teamData);

        return sBattingStats;
    }

    /// <summary>
    /// Builds a short line of up to three parts for a batter's game. Part one is "H-AB" when he has
    /// at-bats. Part two is the most notable of HR, 3B, 2B, BB/SB and SF. Part three is RBIs, or
    /// else the next notable event not already used. Empty parts are shifted forward so there are
    /// no gaps, and the result is empty when the batter did nothing shown.
    /// </summary>
    public static string GetMostRelevantInGameBattingStatsTextForPlayers(string playerID, DictionaryOfStats playerStats, bool bSub, bool bIncludeNameAndNewline)
    {
        string sPlayerBattingStats = string.Empty;
        // The player record is looked up here but is only read when the name prefix is requested.
        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);

        int iAB = playerStats.Get(playerID, EStats.AtBats);
        int iH = playerStats.Get(playerID, EStats.Hits);
        string sStatOne = string.Empty;
        string sStatTwo = string.Empty;
        string sStatThree = string.Empty;
        
        if (iAB > 0)
            sStatOne = string.Format(Zenmetor.Localization.Strings.GetString("{0}-{1}"), iH, iAB);

        int iHR = playerStats.Get(playerID, EStats.HomeRuns);
        int iTP = playerStats.Get(playerID, EStats.Triples);
        int iDB = playerStats.Get(playerID, EStats.Doubles);
        int iBB = playerStats.Get(playerID, EStats.Walks);
        int iSB = playerStats.Get(playerID, EStats.StolenBases);
        int iSF = playerStats.Get(playerID, EStats.SacrificeFlies);
        // Part two picks the first present event in priority order: home runs, then triples,
        // doubles, walks or steals, then sacrifice flies. The chosen counter is zeroed afterwards
        // so part three cannot repeat it.
        if(iHR + iTP + iDB + iBB + iSB + iSF > 0)
        {
            if(iHR > 0)
            {
                if(iHR > 1)
                {
                    sStatTwo = string.Format(Zenmetor.Localization.Strings.GetString("{0} HR"), iHR);
                }
                else
                {
                    sStatTwo = Zenmetor.Localization.Strings.GetString("HR");
                }

                iHR = 0;
            }
            else if(iTP > 0)
            {
                if(iTP > 1)
                {
                    sStatTwo = string.Format(Zenmetor.Localization.Strings.GetString("{0} 3B"), iTP);
                }
                else
                {
                    sStatTwo = Zenmetor.Localization.Strings.GetString("3B");
                }

                iTP = 0;
            }
            else if(iDB > 0)
            {
                if(iDB > 1)
                {
                    sStatTwo = string.Format(Zenmetor.Localization.Strings.GetString("{0} 2B"), iDB);
                }
                else
                {
                    sStatTwo = Zenmetor.Localization.Strings.GetString("2B");
                }

                iDB = 0;
            }
            else if(iBB > 0 || iSB > 0)
            {
                if(iBB > 1)
                {
                    sStatTwo = string.Format(Zenmetor.Localization.Strings.GetString("{0} BB"), iBB);
                    iBB = 0;
                }
                else if(iSB > 1)
                {
                    sStatTwo = string.Format(Zenmetor.Localization.Strings.GetString("{0} SB"), iSB);
                    iSB = 0;
                }
                else if(iBB > 0)
                {
                    sStatTwo = Zenmetor.Localization.Strings.GetString("BB");
                    iBB = 0;
                }
                else
                {
                    sStatTwo = Zenmetor.Localization.Strings.GetString("SB");
                    iSB = 0;
                }
            }
            else if(iSF > 0)
            {
                if(iSF > 1)
                {
                    sStatTwo = string.Format(Zenmetor.Localization.Strings.GetString("{0} SF"), iSF);
                }
                else
                {
                    sStatTwo = Zenmetor.Localization.Strings.GetString("SF");
                }

                iSF = 0;
            }
        }

        // Part three prefers RBIs, then falls back to the same event order as part two using the
        // counters left after part two, with caught stealing as the last option. For example, a
        // player with 1 BB, 1 SB and no RBIs gets "BB" in part two and "SB" in part three.
        int iRBI = playerStats.Get(playerID, EStats.RBIs);
        int iCS = playerStats.Get(playerID, EStats.CaughtStealing);
        if(iRBI + iTP + iDB + iBB + iSB + iCS + iSF > 0)
        {
            if(iRBI > 0)
            {
                if(iRBI > 1)
                {
                    sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("{0} RBI"), iRBI);
                }
                else
                {
                    sStatThree = Zenmetor.Localization.Strings.GetString("RBI");
                }
            }
            else if(iTP > 0)
            {
                if(iTP > 1)
                {
                    sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("{0} 3B"), iTP);
                }
                else
                {
                    sStatThree = Zenmetor.Localization.Strings.GetString("3B");
                }
            }
            else if(iDB > 0)
            {
                if(iDB > 1)
                {
                    sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("{0} 2B"), iDB);
                }
                else
                {
                    sStatThree = Zenmetor.Localization.Strings.GetString("2B");
                }
            }
            else if(iBB > 0 || iSB > 0)
            {
                if(iBB > 1)
                {
                    sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("{0} BB"), iBB);
                }
                else if(iSB > 1)
                {
                    sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("{0} SB"), iSB);
                }
                else if(iBB > 0)
                {
                    sStatThree = Zenmetor.Localization.Strings.GetString("BB");
                }
                else
                {
                    sStatThree = Zenmetor.Localization.Strings.GetString("SB");
                }
            }
            else if(iSF > 0)
            {
                if(iSF > 1)
                {
                    sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("{0} SF"), iSF);
                }
                else
                {
                    sStatThree = Zenmetor.Localization.Strings.GetString("SF");
                }
            }
            else if (iCS > 0)
            {
                if (iCS > 1)
                {
                    sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("{0} CS"), iCS);
                }
                else
                {
                    sStatThree = Zenmetor.Localization.Strings.GetString("CS");
                }
            }
        }

        // Collapses empty parts forward. For example, with no at-bats, part two "BB" and part
        // three "RBI" become "BB, RBI". A lone part three moves to part two first, and then to
        // part one if part one is empty.
        if(sStatOne != string.Empty || sStatTwo != string.Empty || sStatThree != string.Empty)
        {
            if(sStatThree != string.Empty && sStatTwo != string.Empty && sStatOne == string.Empty)
            {
                sStatOne = sStatTwo;
                sStatTwo = sStatThree;
                sStatThree = string.Empty;
            }
            else if(sStatThree != string.Empty && sStatTwo == string.Empty)
            {
                sStatTwo = sStatThree;
                sStatThree = string.Empty;
            }
            
            if(sStatTwo != string.Empty && sStatOne == string.Empty)
            {
                sStatOne = sStatTwo;
                sStatTwo = string.Empty;
            }
            
            string sAllStats = string.Empty;
            if(sStatThree == string.Empty)
            {
                if(sStatTwo == string.Empty)
                {
                    sAllStats = sStatOne;
                }
                else
                {
                    sAllStats = string.Format(Zenmetor.Localization.Strings.GetString("{0}, {1}"), sStatOne, sStatTwo);
                }
            }
            else
            {
                sAllStats = string.Format(Zenmetor.Localization.Strings.GetString("{0}, {1}, {2}"), sStatOne, sStatTwo, sStatThree);
            }

            if (bIncludeNameAndNewline)
            {
                string sFormat;
                if (bSub)
                {
                    sFormat = Zenmetor.Localization.Strings.GetString("  (Sub) {0}. {1}: {2}\n");
                }
                else
                {
                    sFormat = Zenmetor.Localization.Strings.GetString("{0}. {1}: {2}\n");
                }
                // Only the first character of the first name is used, giving lines such as "J.
                // Smith: 2-4, HR, 3 RBI".
                sPlayerBattingStats = string.Format(sFormat, playerData.Firstname[0], playerData.Lastname, sAllStats);
            }
            else
            {
                sPlayerBattingStats = sAllStats;
            }
        }

        return sPlayerBattingStats;
    }

    /// <summary>
    /// Team batting totals line with BA, OBP and SLG, shown only when the team has at-bats.
    /// Otherwise an empty string is returned and the totals block is left out of the box text.
    /// </summary>
    private static string GetMostRelevantInGameTeamBattingStatsText(TeamData teamData)
    {
        string sTeamBattingStats = string.Empty;

        Stats stats = teamData.TeamStats;
        int iAB = stats.Get(EStats.AtBats);
        string sStatOne = string.Empty;
        string sStatTwo = string.Empty;
        string sStatThree = string.Empty;
        
        if (iAB > 0)
        {
            // The first two localized pieces carry their own trailing comma, so the outer format
            // joins the three pieces with single spaces.
            sStatOne = string.Format(Zenmetor.Localization.Strings.GetString("BA: {0},"), GetFormattedTeamStat(EStats.BattingAverage, stats));            
            sStatTwo = string.Format(Zenmetor.Localization.Strings.GetString("OBP: {0},"), GetFormattedTeamStat(EStats.OnBasePercentage, stats));          
            sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("SLG: {0}"), GetFormattedTeamStat(EStats.SluggingPercentage, stats));
        }

        if (sStatOne != string.Empty)
        {
            string sFormat = Zenmetor.Localization.Strings.GetString("\n{0} Totals\n{1} {2} {3}\n");
            sTeamBattingStats = string.Format(sFormat, teamData.Name, sStatOne, sStatTwo, sStatThree);
        }
            
        return sTeamBattingStats;
    }

    /// <summary>
    /// Pitching counterpart of the batting section. It reads a fixed six slots of
    /// BoxScoreOrderPitchers, skips "-1" entries and appends team totals.
    /// </summary>
    public static string GetInGamePitchingStatsTextForPlayersAndTeam(TeamData teamData)
    {
        string sPitchingStats = string.Empty;

        string sTeamName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Pitching Stats\n"), teamData.Name);
        sPitchingStats += sTeamName;

        for (int i = 0; i < 6; i++)
        {
            if (teamData.BoxScoreOrderPitchers[i] != "-1")
            {
                string playerID = teamData.BoxScoreOrderPitchers[i];
                
                sPitchingStats += GetMostRelevantInGamePitchingStatsTextForPlayers(playerID, teamData);
            }
        }
        
        sPitchingStats += GetMostRelevantInGameTeamPitchingStatsText(teamData);

        return sPitchingStats;
    }

    /// <summary>
    /// One line per pitcher who faced at least one batter: IP, ER, H, K and BB, with an optional
    /// decision tag placed after the name. Pitchers with zero batters faced produce an empty
    /// string.
    /// </summary>
    public static string GetMostRelevantInGamePitchingStatsTextForPlayers(string playerID, TeamData teamData)
    {
        string sPlayerPitchingStats = string.Empty;
        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
        DictionaryOfStats playerStats = teamData.PlayerStats;

        int iTBF = playerStats.Get(playerID, EStats.TotalBattersFaced);
        if (iTBF > 0)
        {
            string sStatOne = string.Empty;
            string sStatTwo = string.Empty;
            string sStatThree = string.Empty;
            string sStatFour = string.Empty;
            string sStatFive = string.Empty;
            string sStatSix = string.Empty;

            sStatOne = string.Format(Zenmetor.Localization.Strings.GetString("{0} IP"), GetFormattedPlayerStat(playerID, EStats.InningsPitched, playerStats));
            sStatTwo = string.Format(Zenmetor.Localization.Strings.GetString("{0} ER"), playerStats.Get(playerID, EStats.EarnedRuns));
            sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("{0} H"), playerStats.Get(playerID, EStats.PitchingHitsAllowed));
            sStatFour = string.Format(Zenmetor.Localization.Strings.GetString("{0} K"), playerStats.Get(playerID, EStats.PitchingStrikeouts));
            sStatFive = string.Format(Zenmetor.Localization.Strings.GetString("{0} BB"), playerStats.Get(playerID, EStats.PitchingWalks));
            // Only one tag is shown, chosen in this order: win, then loss (with a blown save shown
            // as "BS, L"), then save, hold, and a blown save alone.
            if (playerStats.Get(playerID, EStats.Wins) > 0)
            {
                sStatSix = Zenmetor.Localization.Strings.GetString(" (W)");
            }
            else if (playerStats.Get(playerID, EStats.Losses) > 0)
            {
                sStatSix = Zenmetor.Localization.Strings.GetString(" (L)");
                if (playerStats.Get(playerID, EStats.BlownSaves) > 0)
                {
                    sStatSix = Zenmetor.Localization.Strings.GetString(" (BS, L)");
                }
                    
            }
            else if (playerStats.Get(playerID, EStats.Saves) > 0)
            {
                sStatSix = Zenmetor.Localization.Strings.GetString(" (Sv)");
            }
            else if (playerStats.Get(playerID, EStats.Holds) > 0)
            {
                sStatSix = Zenmetor.Localization.Strings.GetString(" (H)");
            }
            else if (playerStats.Get(playerID, EStats.BlownSaves) > 0)
            {
                sStatSix = Zenmetor.Localization.Strings.GetString(" (BS)");
            }

            string format;
            // Two format strings are needed because the tag sits between the name and the colon;
            // without a tag the stat indices shift down by one.
            if (sStatSix != string.Empty)
            {
                format = Zenmetor.Localization.Strings.GetString("{0}. {1} {2}: {3}, {4}, {5}, {6}, {7}\n");
                sPlayerPitchingStats = string.Format(format, playerData.Firstname[0], playerData.Lastname, sStatSix, sStatOne, sStatTwo, 
                    sStatThree, sStatFour, sStatFive);
            }
            else
            {
                format = Zenmetor.Localization.Strings.GetString("{0}. {1}: {2}, {3}, {4}, {5}, {6}\n");
                sPlayerPitchingStats = string.Format(format, playerData.Firstname[0], playerData.Lastname, sStatOne, sStatTwo, 
                    sStatThree, sStatFour, sStatFive);
            }
        }
        
        return sPlayerPitchingStats;
    }

    /// <summary>
    /// Team pitching totals line with BAA, ERA and WHIP, shown only when the team faced at least
    /// one batter.
    /// </summary>
    public static string GetMostRelevantInGameTeamPitchingStatsText(TeamData teamData)
    {
        string sTeamBattingStats = string.Empty;

        
        Stats stats = teamData.TeamStats;
        int iTBF = stats.Get(EStats.TotalBattersFaced);
        string sStatOne = string.Empty;
        string sStatTwo = string.Empty;
        string sStatThree = string.Empty;
        
        if (iTBF > 0)
        {
            sStatOne = string.Format(Zenmetor.Localization.Strings.GetString("BAA: {0},"), GetFormattedTeamStat(EStats.BattingAverageAgainst, stats));            
            sStatTwo = string.Format(Zenmetor.Localization.Strings.GetString("ERA: {0},"), GetFormattedTeamStat(EStats.EarnedRunAverage, stats));          
            sStatThree = string.Format(Zenmetor.Localization.Strings.GetString("WHIP: {0}"), GetFormattedTeamStat(EStats.Whip, stats));
        }

        if (sStatOne != string.Empty)
        {
            string sFormat = Zenmetor.Localization.Strings.GetString("\n{0} Totals\n{1} {2} {3}\n");
            sTeamBattingStats = string.Format(sFormat, teamData.Name, sStatOne, sStatTwo, sStatThree);
        }
            
        return sTeamBattingStats;
    }

    /// <summary>
    /// Positive values are win streaks and negative values are loss streaks shown by their size, so
    /// -3 gives "L-3"; zero gives "-".
    /// </summary>
    public static string GetStreak(int iStreak)
    {
        string sStreak;
        
        if (iStreak > 0)
        {
            sStreak = string.Format(Zenmetor.Localization.Strings.GetString("W-{0}"), iStreak);
        }
        else if (iStreak < 0)
        {
            sStreak = string.Format(Zenmetor.Localization.Strings.GetString("L-{0}"), -iStreak);
        }
        else
        {
            sStreak = Zenmetor.Localization.Strings.GetString("-");
        }

        return sStreak;
    }

    /// <summary>
    /// Short column label for a stat. Any stat without a case returns an empty string. Some batting
    /// and pitching stats share a label, such as AB, H, BB and HBP.
    /// </summary>
    public static string GetStatAbbreviation(EStats stat)
    {
        string sAbbrev = string.Empty;
        switch (stat)
        {
            case EStats.GamesPlayed:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("GP");
                break;
            }
            case EStats.PlateAppearances:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("PA");
                break;
            }
            case EStats.AtBats:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("AB");
                break;
            }
            case EStats.Hits:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("H");
                break;
            }
            case EStats.BattingAverage:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("AVG");
                break;
            }
            case EStats.HomeRuns:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("HR");
                break;
            }
            case EStats.RBIs:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("RBI");
                break;
            }
            case EStats.Doubles:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("2B");
                break;
            }
            case EStats.Triples:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("3B");
                break;
            }
            case EStats.Walks:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("BB");
                break;
            }
            case EStats.SacrificeFlies:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("SF");
                break;
            }
            case EStats.HitByPitches:
            case EStats.PitchingHitByPitches:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("HBP");
                break;
            }
            case EStats.OnBasePercentage:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("OBP");
                break;
            }
            case EStats.SluggingPercentage:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("SLG");
                break;
            }
            case EStats.OnBasePlusSlugging:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("OPS");
                break;
            }
            case EStats.StolenBases:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("SB");
                break;
            }
            case EStats.CaughtStealing:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("CS");
                break;
            }
            case EStats.StolenBasePercentage:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("SB%");
                break;
            }
            case EStats.AtBatsVsLHP:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("ABvL");
                break;
            }
            case EStats.HitsVsLHP:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("HvL");
                break;
            }
            case EStats.BattingAverageVsLHP:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("vLHP");
                break;
            }
            case EStats.AtBatsVsRHP:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("ABvR");
                break;
            }
            case EStats.HitsVsRHP:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("HvR");
                break;
            }
            case EStats.BattingAverageVsRHP:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("vRHP");
                break;
            }
            case EStats.AtBatsPerHR:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("AB/HR");
                break;
            }
            case EStats.TotalBases:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("TB");
                break;
            }
            case EStats.TotalBattersFaced:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("TBF");
                break;
            }
            case EStats.AtBatsPitched:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("AB");
                break;
            }
            case EStats.OutsPitched:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("Outs");
                break;
            }
            case EStats.InningsPitched:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("IP");
                break;
            }
            case EStats.EarnedRuns:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("ER");
                break;
            }
            case EStats.EarnedRunAverage:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("ERA");
                break;
            }
            case EStats.Wins:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("W");
                break;
            }
            case EStats.Losses:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("L");
                break;
            }
            case EStats.Saves:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("SV");
                break;
            }
            case EStats.PitchingWalks:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("BB");
                break;
            }
            case EStats.PitchingStrikeouts:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("K");
                break;
            }
            case EStats.PitchingStrikeoutToWalkRatio:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("K/BB");
                break;
            }
            case EStats.PitchingHitsAllowed:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("H");
                break;
            }
            case EStats.Whip:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("WHIP");
                break;
            }
            case EStats.GamesStarted:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("GS");
                break;
            }
            case EStats.BattingAverageAgainst:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("BAA");
                break;
            }
            case EStats.Holds:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("HLD");
                break;
            }
            case EStats.BlownSaves:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("BS");
                break;
            }
            case EStats.Errors:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("E");
                break;
            }
            case EStats.GreatPlays:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("Great");
                break;
            }
            case EStats.PoorPlays:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("Poor");
                break;
            }
            case EStats.Runs:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("R");
                break;
            }
            case EStats.HomeRunsPerGame:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("HR/G");
                break;
            }
            case EStats.RunsPerGame:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("R/G");
                break;
            }
            case EStats.HitsPerGame:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("H/G");
                break;
            }
            case EStats.WalksPerGame:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("BB/G");
                break;
            }
            case EStats.StrikeoutsPerGame:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("K/G");
                break;
            }
            case EStats.StealsPerGame:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("SB/G");
                break;
            }
            case EStats.ErrorsPerGame:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("E/G");
                break;
            }
            case EStats.GreatPlaysPerGame:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("Great/G");
                break;
            }
            case EStats.PoorPlaysPerGame:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("Poor/G");
                break;
            }
            case EStats.PitchingStrikeoutsPer9Innings:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("K/9");
                break;
            }
            case EStats.SavePercentage:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("SV%");
                break;
            }
            case EStats.QualityStarts:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("QS");
                break;
            }
            case EStats.CompleteGames:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("CG");
                break;
            }
            case EStats.Shutouts:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("SHO");
                break;
            }
            case EStats.SacrificeBunts:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("SH");
                break;
            }
            case EStats.OutfieldAssists:
            {
                sAbbrev = Zenmetor.Localization.Strings.GetString("OF A");
                break;
            }
        }

        return sAbbrev;
    }

    /// <summary>
    /// Long display name for a small set of counting stats; every other stat gets the generic
    /// "Stats" from the default case.
    /// </summary>
    public static string GetStatLongName(EStats stat)
    {
        string sLongName = string.Empty;
        switch (stat)
        {
            case EStats.Hits:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Hits");
                break;
            }
            case EStats.HomeRuns:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Home Runs");
                break;
            }
            case EStats.RBIs:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Runs Batted In");
                break;
            }
            case EStats.Doubles:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Doubles");
                break;
            }
            case EStats.Triples:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Triples");
                break;
            }
            case EStats.Walks:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Walks");
                break;
            }
            case EStats.GamesPlayed:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Games Played");
                break;
            }
            case EStats.StolenBases:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Stolen Bases");
                break;
            }
            case EStats.TotalBases:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Total Bases");
                break;
            }
            case EStats.Wins:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Wins");
                break;
            }
            case EStats.Losses:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Losses");
                break;
            }
            case EStats.Saves:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Saves");
                break;
            }
            case EStats.PitchingStrikeouts:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Strikeouts");
                break;
            }
            case EStats.Holds:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Holds");
                break;
            }
            case EStats.Runs:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Runs");
                break;
            }
            case EStats.QualityStarts:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Quality Starts");
                break;
            }
            default:
            {
                sLongName = Zenmetor.Localization.Strings.GetString("Stats");
                break;
            }
        }
        return sLongName;
    }

    /// <summary>
    /// Header labels for the player info screen, in the order of the batter or pitcher array
    /// depending on IsBatter. An unknown player ID yields an empty list.
    /// </summary>
    public static List<string> GetPlayerInfoScreenStatsHeadersForPlayer(string strPlayerID)
    {
        List<string> listStatHeaders = new List<string>();
        
        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strPlayerID);
        if (playerData != null)
        {
            if (playerData.IsBatter())
            {
                int iLength = aStatsPlayerInfoBatter.Length;
                for (int i=0; i<iLength; i++)
                    listStatHeaders.Add(GetStatAbbreviation(aStatsPlayerInfoBatter[i]));
            }
            else
            {
                int iLength = aStatsPlayerInfoPitcher.Length;
                for (int i=0; i<iLength; i++)
                    listStatHeaders.Add(GetStatAbbreviation(aStatsPlayerInfoPitcher[i]));
            }
        }

        return listStatHeaders;
    }

    /// <summary>
    /// Values for the player info screen in the same order as the headers above. Both lists use the
    /// same array and the same IsBatter test, so they stay aligned. An unknown player ID yields an
    /// empty list.
    /// </summary>
    public static List<string> GetPlayerInfoScreenStatsDataForPlayer(string strPlayerID)
    {
        List<string> listStatData = new List<string>();
        
        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strPlayerID);
        // Values come from the user's stored player stats, so this game's numbers are not
        // included.
        DictionaryOfStats playerStats = AppManager.Instance.StorageManager.UserData.PlayerStats;
        
        if (playerData != null)
        {
            if (playerData.IsBatter())
            {
                int iLength = aStatsPlayerInfoBatter.Length;
                for (int i=0; i<iLength; i++)
                    listStatData.Add(GetFormattedPlayerStat(strPlayerID, aStatsPlayerInfoBatter[i], playerStats));
            }
            else
            {
                int iLength = aStatsPlayerInfoPitcher.Length;
                for (int i=0; i<iLength; i++)
                    listStatData.Add(GetFormattedPlayerStat(strPlayerID, aStatsPlayerInfoPitcher[i], playerStats));
            }

        }

        return listStatData;
    }

    /// <summary>
    /// Chooses what the batter overlay shows. Below the innings threshold it is always
    /// PlayerRatings. Otherwise it picks, in order: a milestone reached this game, a full game stat
    /// line, a note on today's single hit, and season-rate styles. It falls back to PlayerRatings
    /// when the all-time sample is 15 at-bats or fewer.
    /// </summary>
    public static EBatterDialogStyle WhichStyleShouldBatterDialogUse(string ID, DictionaryOfStats playerStatDataThisGame, 
        DictionaryOfStats playerStatDataAllTime, bool bOpposingPitcherIsLefty)
    {
        EBatterDialogStyle eDecision = EBatterDialogStyle.PlayerRatings;
        if (AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed > BaseballStatFormat.MIN_INNINGS_PLAYED_TO_SEE_MORE_THAN_RATINGS)
        {
            // Milestones are tested in the order home runs, hits, RBIs, steals;
            // GetBatterDialogInfoOnMilestone uses the same order, so its message matches the stat
            // that triggered this choice.
            if (DidPlayerHaveAMilestoneInThisGame(ID, playerStatDataThisGame, playerStatDataAllTime, EStats.HomeRuns))
            {
                eDecision = EBatterDialogStyle.Milestone;
            }
            else if (DidPlayerHaveAMilestoneInThisGame(ID, playerStatDataThisGame, playerStatDataAllTime, EStats.Hits))
            {
                eDecision = EBatterDialogStyle.Milestone;
            }
            else if (DidPlayerHaveAMilestoneInThisGame(ID, playerStatDataThisGame, playerStatDataAllTime, EStats.RBIs))
            {
                eDecision = EBatterDialogStyle.Milestone;
            }
            else if (DidPlayerHaveAMilestoneInThisGame(ID, playerStatDataThisGame, playerStatDataAllTime, EStats.StolenBases))
            {
                eDecision = EBatterDialogStyle.Milestone;
            }
            else
            {
                int iABThisGame = playerStatDataThisGame.Get(ID, EStats.AtBats);
                int iHitsThisGame = playerStatDataThisGame.Get(ID, EStats.Hits);
                // A game line is shown after four or more at-bats, two or more hits, or a hit in
                // exactly three at-bats. For example, 1 for 2 does not qualify, while 2 for 2 and
                // 1 for 3 do.
                if (iABThisGame > 3 || iHitsThisGame > 1 || (iABThisGame == 3 && iHitsThisGame > 0))
                {
                    eDecision = EBatterDialogStyle.GameStatLine;
                }
                else
                {                    
                    // Plate appearances are read from this game's data: exactly one means the hit
                    // came in the only trip so far (DidSomethingLastTime), more means earlier in
                    // the game.
                    int iPASeason = playerStatDataThisGame.Get(ID, EStats.PlateAppearances);
                    if (iHitsThisGame == 1)
                    {
                        if (iPASeason == 1)
                        {
                            eDecision = EBatterDialogStyle.DidSomethingLastTime;
                        }
                        else
                        {
                            eDecision = EBatterDialogStyle.DidSomethingEarlier;
                        }
                    }
                    else
                    {
                        int iABSeason = playerStatDataAllTime.Get(ID, EStats.AtBats);
                        // Hitless batters with more than 15 all-time at-bats default to average,
                        // HRs and RBIs. After exactly one at-bat today they get OBP and SLG. After
                        // exactly three hitless at-bats they get a split against the pitcher's
                        // hand, but only if that split also has more than 15 at-bats.
                        if (iABSeason > 15)
                        {
                            eDecision = EBatterDialogStyle.BattingAverageHRsAndRBIs;
                            if (iABThisGame == 1)
                            {
                                eDecision = EBatterDialogStyle.BattingAverageOBPAndSlg;
                            }
                            else if (iABThisGame == 3)
                            {
                                int iABvHand;
                                if (bOpposingPitcherIsLefty)
                                {
                                    iABvHand = playerStatDataAllTime.Get(ID, EStats.AtBatsVsLHP);
                                    if (iABvHand > 15)
                                    {
                                        eDecision = EBatterDialogStyle.BattingVsLHP;
                                    }
                                }
                                else
                                {
                                    iABvHand = playerStatDataAllTime.Get(ID, EStats.AtBatsVsRHP);
                                    if (iABvHand > 15)
                                    {
                                        eDecision = EBatterDialogStyle.BattingVsRHP;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
        }
        
        return eDecision;
    }

    /// <summary>
    /// True when the stored total is below the next milestone and adding this game's count reaches
    /// it. For example, 8 season home runs and 2 today gives threshold 10, and 8 + 2 reaches it.
    /// The threshold always exceeds the stored total, so in practice only the second test decides.
    /// </summary>
    public static bool DidPlayerHaveAMilestoneInThisGame(string ID, DictionaryOfStats playerStatDataThisGame, DictionaryOfStats playerStatDataAllTime, EStats stat)
    {
        int iStatSeason = playerStatDataAllTime.Get(ID, stat);
        int iStatThisGame = playerStatDataThisGame.Get(ID, stat);
        int iMilestoneThreshold = GetAppropriateMilestoneLevelForSeasonTotalInStat(iStatSeason, stat);
        if (iStatSeason < iMilestoneThreshold && iStatSeason + iStatThisGame >= iMilestoneThreshold)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Next milestone strictly above the current total. Up to 50, non-hit stats under 5 aim at 5,
    /// and everything else aims at the next multiple of 10. Above 50, the step becomes 25. For
    /// example, 3 HR gives 5, 3 hits gives 10, 17 gives 20, 50 gives 60, 51 gives 75 and 75 gives
    /// 100.
    /// </summary>
    public static int GetAppropriateMilestoneLevelForSeasonTotalInStat(int iStatSeason, EStats stat)
    {
        int iMilestoneThreshold;
        if (iStatSeason <= 50)
        {
            if (iStatSeason < 5 && stat != EStats.Hits)
            {
                iMilestoneThreshold = 5;
            }
            else
            {
                iMilestoneThreshold = ((iStatSeason / 10) + 1) * 10;
            }
        }
        else
        {
            iMilestoneThreshold = ((iStatSeason / 25) + 1) * 25;
        }

        return iMilestoneThreshold;
    }

    /// <summary>
    /// Builds the overlay label for the hit the batter already has this game. The top word is the
    /// biggest hit type recorded. On the first plate appearance with RBIs, a run count such as
    /// "2-RUN DOUBLE" or "GRAND SLAM" is added. It is meant for the DidSomethingLastTime and
    /// DidSomethingEarlier styles, where there is exactly one hit.
    /// </summary>
    public static string GetBatterDialogInfoOnEarlierOrLastTimeHit(string ID, DictionaryOfStats playerStatDataThisGame)
    {
        string sBatterDialogDescriptor = string.Empty;
        int iHR = playerStatDataThisGame.Get(ID, EStats.HomeRuns);
        int i3B = playerStatDataThisGame.Get(ID, EStats.Triples);
        int i2B = playerStatDataThisGame.Get(ID, EStats.Doubles);
        int iHits = playerStatDataThisGame.Get(ID, EStats.Hits);
        int iRBIs = playerStatDataThisGame.Get(ID, EStats.RBIs);
        int iPA = playerStatDataThisGame.Get(ID, EStats.PlateAppearances);

        string sTopper;
        if (iHR > 0)
        {
            // One RBI with a home run reads "HOME RUN", which is then shown alone below; any other
            // RBI count uses "HOMER", so a two-run homer reads "2-RUN HOMER".
            if (iRBIs == 1)
                sTopper = Zenmetor.Localization.Strings.GetString("HOME RUN");
            else
                sTopper = Zenmetor.Localization.Strings.GetString("HOMER");
        }
        else if (i3B > 0)
        {
            sTopper = Zenmetor.Localization.Strings.GetString("TRIPLE");
        }
        else if (i2B > 0)
        {
            sTopper = Zenmetor.Localization.Strings.GetString("DOUBLE");
        }
        else if (iHits > 0)
        {
            sTopper = Zenmetor.Localization.Strings.GetString("SINGLE");
        }
        else
        {
            // we shouldn't end up here
            sTopper = string.Empty;
        }

        // Run counts are only added when this game has a single plate appearance, so the RBIs must
        // have come on that hit; later in the game only the hit type is shown.
        if (iPA == 1 && iRBIs > 0)
        {
            if (iRBIs == 4)
            {
                sBatterDialogDescriptor = Zenmetor.Localization.Strings.GetString("GRAND SLAM");
            }
            else if (iHR > 0 && iRBIs == 1)
            {
                sBatterDialogDescriptor = sTopper;    // RBI and RUN do not appear on the bottom if it's a solo dinger
            }
            else
            {
                // The run text comes first, for example 1 RBI on a single gives "RBI SINGLE" and 3
                // RBIs on a triple gives "3-RUN TRIPLE".
                string sFormat = Zenmetor.Localization.Strings.GetString("{0} {1}");
                string sBottom;
                if (iRBIs == 1)
                {
                    sBottom = Zenmetor.Localization.Strings.GetString("RBI");
                }
                else if(iRBIs == 2)
                {
                    sBottom = Zenmetor.Localization.Strings.GetString("2-RUN");
                }
                else
                {
                    sBottom = Zenmetor.Localization.Strings.GetString("3-RUN");
                }
                
                sBatterDialogDescriptor = string.Format(sFormat, sBottom, sTopper);
            }
        }
        else
        {
            sBatterDialogDescriptor = sTopper;
        }

        return sBatterDialogDescriptor;
    }

    /// <summary>
    /// Message text for the Milestone style, tested in the same stat order as the style chooser.
    /// The number shown is the threshold computed from the stored total, which is the milestone
    /// just reached. For example, 8 stored HRs and 2 today give "NOW HAS HIT 10 HOMERS!". If no
    /// milestone was reached, the result is an empty string.
    /// </summary>
    public static string GetBatterDialogInfoOnMilestone(string ID, DictionaryOfStats playerStatDataThisGame, DictionaryOfStats playerStatDataAllTime)
    {
        string strMilestoneMessage = string.Empty;
        if (DidPlayerHaveAMilestoneInThisGame(ID, playerStatDataThisGame, playerStatDataAllTime, EStats.HomeRuns))
        {
            int iHR = playerStatDataAllTime.Get(ID, EStats.HomeRuns);
            int iMilestone = GetAppropriateMilestoneLevelForSeasonTotalInStat(iHR, EStats.HomeRuns);
            string sFormat = Zenmetor.Localization.Strings.GetString("NOW HAS HIT {0} HOMERS!");
            strMilestoneMessage = string.Format(sFormat, iMilestone);
        }
        else if (DidPlayerHaveAMilestoneInThisGame(ID, playerStatDataThisGame, playerStatDataAllTime, EStats.Hits))
        {
            int iHits = playerStatDataAllTime.Get(ID, EStats.Hits);
            int iMilestone = GetAppropriateMilestoneLevelForSeasonTotalInStat(iHits, EStats.Hits);
            string sFormat = Zenmetor.Localization.Strings.GetString("NOW HAS {0} HITS!");
            strMilestoneMessage = string.Format(sFormat, iMilestone);
        }
        else if (DidPlayerHaveAMilestoneInThisGame(ID, playerStatDataThisGame, playerStatDataAllTime, EStats.RBIs))
        {
            int iRBIs = playerStatDataAllTime.Get(ID, EStats.RBIs);
            int iMilestone = GetAppropriateMilestoneLevelForSeasonTotalInStat(iRBIs, EStats.RBIs);
            string sFormat = Zenmetor.Localization.Strings.GetString("NOW HAS {0} RBIS!");
            strMilestoneMessage = string.Format(sFormat, iMilestone);
        }
        else if (DidPlayerHaveAMilestoneInThisGame(ID, playerStatDataThisGame, playerStatDataAllTime, EStats.StolenBases))
        {
            int iSBs = playerStatDataAllTime.Get(ID, EStats.StolenBases);
            int iMilestone = GetAppropriateMilestoneLevelForSeasonTotalInStat(iSBs, EStats.StolenBases);
            string sFormat = Zenmetor.Localization.Strings.GetString("NOW HAS {0} STEALS!");
            strMilestoneMessage = string.Format(sFormat, iMilestone);
        }

        return strMilestoneMessage;
    }

    /// <summary>
    /// Highest career value of a stat across all stored players, optionally counting a game in
    /// progress. Each player in the game has his game count added to his stored total before
    /// comparing. The maximum starts at 0, so an empty dictionary returns 0.
    /// </summary>
    public static int GetHighestCareerStatForAnyPlayer(EStats stat, DictionaryOfStats dictionaryOfStatsPlayersAllTime, TeamData teamDataThisGame = null)
    {
        int iMaxStat = 0;
        int iAllTime;
        foreach(string playerID in dictionaryOfStatsPlayersAllTime.Items.Keys)
        {
            iAllTime = dictionaryOfStatsPlayersAllTime.Get(playerID, stat);
            if (iAllTime > iMaxStat)
            {
                iMaxStat = iAllTime;
            }
        }

        // Players who appear only in the game still count, with their stored total taken as
        // whatever Get returns for an absent ID.
        if (teamDataThisGame != null)
        {
            int iThisGame;
            int iStatInRetiredPlayerStats;
            int iCareerTotal;
            foreach (string playerID in teamDataThisGame.PlayerStats.Items.Keys)
            {
                iThisGame = teamDataThisGame.PlayerStats.Get(playerID, stat);
                iStatInRetiredPlayerStats = dictionaryOfStatsPlayersAllTime.Get(playerID, stat);
                iCareerTotal = iThisGame + iStatInRetiredPlayerStats;
                if (iCareerTotal > iMaxStat)
                {
                    iMaxStat = iCareerTotal;
                }
            }
        }
        
        return iMaxStat;
    }

    /// <summary>
    /// Inputs are doubled games-back values, where each win or loss moves the difference by one and
    /// a full game back is two. The difference is halved, and an odd difference adds ".5". For
    /// example, 10 and 5 give 5, shown as "2.5". Equal values, including the leader itself, show
    /// "-".
    /// </summary>
    public static string GetGamesBack(int iGamesOver500, int iBestTeamGamesOver500)
    {
        string sGamesBack;
        if (iGamesOver500 == iBestTeamGamesOver500)
        {
            sGamesBack = "-";
        }
        else
        {
            int iGamesBackDoubledToAvoidHavingToStoreAFloat = iBestTeamGamesOver500 - iGamesOver500;
            sGamesBack = (iGamesBackDoubledToAvoidHavingToStoreAFloat / 2).ToString();
            if (iGamesBackDoubledToAvoidHavingToStoreAFloat % 2 == 1)
            {
                sGamesBack += ".5";
            }
        }

        return sGamesBack;
    }
}
