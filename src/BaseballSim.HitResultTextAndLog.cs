/*
 * Turns the outcome of the current play, held in the hitResult and specialPostPlayInfoToShow
 * fields, into two kinds of text: a short localized on-screen banner and entries in the running
 * inning log. DetermineHitResultStringToShow builds the banner from a headline chosen by hitResult
 * plus a suffix chosen by the post-play info. On a home run it also pushes the distance to the
 * HUD. UpdateInningLogLastFewPlaysEntry appends a main event and follow-up events to the current
 * play of the current inning log, then the score line and the inning-close bookkeeping. Both
 * methods read the same fields, so those fields must already hold the final result before either
 * is called; the Force/Reset/Is helpers set or test hitResult between plays.
 */
using UnityEngine;
using diag = System.Diagnostics;
using Zenmetor.Localization;

public partial class BaseballSim : MonoBehaviour
{
    /// <summary>
    /// Returns the banner text for the current play. A headline picked by hitResult is followed by
    /// an optional newline-prefixed suffix picked by specialPostPlayInfoToShow. For example, Double
    /// with TwoRunsScore gives "Double!" then "\n2 Runs Score!", i.e. two lines. Each fragment is
    /// its own localization key, so translations must keep the leading "\n" where present. Besides
    /// returning text, it has a HUD side effect for home runs.
    /// </summary>
    public string DetermineHitResultStringToShow()
    {
        // Stays empty for any hitResult without a case (including None), so the result can be just
        // a suffix or the empty string.
        string strToShow = string.Empty;
        // Set only by the two home-run cases; it decides whether the distance readout is shown
        // after the string is built.
        bool bHomeRun = false;
        switch(hitResult)
        {
            case EHitResult.HomeRun:
            case EHitResult.HomeRunWeak:
                    strToShow = Strings.GetString("Home Run!");
                    bHomeRun = true;
                    break;
            case EHitResult.Triple:
                    strToShow = Strings.GetString("Triple!");
                    break;
            case EHitResult.DoubleRunnersScore:
            case EHitResult.Double:
            case EHitResult.DoubleRunnersTwoBases:
                    strToShow = Strings.GetString("Double!");
                    break;
            case EHitResult.ErrorTwoBasesOnFlyBall:
                    strToShow = Strings.GetString("Two Base Error!");
                    break;
            case EHitResult.SingleRunnersTwoBases:
            case EHitResult.Single:
            case EHitResult.SingleRunnersOneBase:
                    strToShow = Strings.GetString("Single!");
                    break;
            case EHitResult.ErrorOneBaseOnPopUp:
            case EHitResult.ErrorOneBaseOnFlyBall:
            case EHitResult.ErrorOneBaseOnGrounderField:
            case EHitResult.ErrorOneBaseOnGrounderThrow:
                    strToShow = Strings.GetString("Error! Safe at First!");
                    break;
            case EHitResult.SafeGoingForExtraBase:
            case EHitResult.SafeOnPickoff:
                    strToShow = Strings.GetString("Runner is SAFE!");
                    break;
            case EHitResult.BalkOnPickoff:
                    strToShow = Strings.GetString("Balk!");
                    break;
            case EHitResult.SafeOnSteal:
                    // On steals, wild pitches and passed balls the first line reports the call on
                    // the pitch itself. Any strike on the scoreboard selects "Strike", otherwise
                    // "Ball". This reads the count as it stands when the banner is built.
                    if (AppManager.Instance.ActiveGame.Scoreboard.Strikes > 0)
                    {
                        strToShow = Strings.GetString("Strike\nRunner is SAFE!");
                    }
                    else
                    {
                        strToShow = Strings.GetString("Ball\nRunner is SAFE!");
                    }
                    break;
            case EHitResult.WildPitch:
                    if (AppManager.Instance.ActiveGame.Scoreboard.Strikes > 0)
                    {
                        strToShow = Strings.GetString("Strike\nWild Pitch!");
                    }
                    else
                    {
                        strToShow = Strings.GetString("Ball\nWild Pitch!");
                    }
                    break;
            case EHitResult.PassedBall:
                    if (AppManager.Instance.ActiveGame.Scoreboard.Strikes > 0)
                    {
                        strToShow = Strings.GetString("Strike\nPassed Ball!");
                    }
                    else
                    {
                        strToShow = Strings.GetString("Ball\nPassed Ball!");
                    }
                    break;
            case EHitResult.OutGoingForExtraBase:
                    strToShow = Strings.GetString("Runner is OUT!");
                    break;
            case EHitResult.OutOnSteal:
                    if (AppManager.Instance.ActiveGame.Scoreboard.Strikes > 0)
                    {
                        strToShow = Strings.GetString("Strike\nRunner is OUT!");
                    }
                    else
                    {
                        strToShow = Strings.GetString("Ball\nRunner is OUT!");
                    }
                    break;
            case EHitResult.OutOnPickoff:
                    strToShow = Strings.GetString("Runner is OUT!\nPicked Off!");
                    break;
            case EHitResult.Popout:
            case EHitResult.BuntPopout:
                    strToShow = Strings.GetString("Popout");
                    break;
            case EHitResult.SingleOnBunt:
                    strToShow = Strings.GetString("Single!\nGreat Bunt!");
                    break;
            case EHitResult.InfieldSingle:
            case EHitResult.InfieldSingleInHole:
                    strToShow = Strings.GetString("Infield Hit!");
                    break;
            case EHitResult.SingleAndError:
                    strToShow = Strings.GetString("Single and Error!");
                    break;
            case EHitResult.SacrificeBuntRunnersAdvance:
                    strToShow = Strings.GetString("Sacrifice Bunt");
                    break;
            case EHitResult.Foulout:
                    strToShow = Strings.GetString("Foulout");
                    break;
            case EHitResult.Lineout:
                    strToShow = Strings.GetString("Lineout");
                    break;
            case EHitResult.LineoutPossibleExtraOuts:
                    strToShow = Strings.GetString("Lineout!!");
                    break;
            case EHitResult.FlyOut:
                    strToShow = Strings.GetString("Fly Out");
                    break;
            case EHitResult.FlyOutRunnersHold:
                    // The tutorial shows the plain "Fly Out" wording; normal games get "Routine
                    // Fly Out".
                    if (AppManager.Instance.ActiveGame.IsTutorial)
                    {
                        strToShow = Strings.GetString("Fly Out");
                    }
                    else
                    {
                        strToShow = Strings.GetString("Routine Fly Out");
                    }
                    break;
            case EHitResult.Strikeout:
                    strToShow = Strings.GetString("Strike 3!\nYou're Out!");
                    break;
            case EHitResult.FlyOutAllRunnersTag:
                    strToShow = Strings.GetString("Deep Fly Out!");
                    break;
            case EHitResult.FlyOutRunnerOnThirdTags:
                // Only a run actually scoring on the tag-up earns the "Sacrifice Fly!" headline;
                // otherwise it reads as an ordinary fly out.
                if(specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly)
                {
                    strToShow = Strings.GetString("Sacrifice Fly!");
                }
                else
                {
                    strToShow = Strings.GetString("Fly Out");
                }
                    break;
            case EHitResult.GroundOutPossibleDP:
                // When a double play was turned, the headline is the neutral "Grounder..." because
                // the suffix switch below appends "Double Play!". Otherwise
                // bMostRecentContactHitPoorly picks soft versus hard wording.
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlay || specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlayButRunComesHome)
                {
                    strToShow = Strings.GetString("Grounder...");
                }
                else if (bMostRecentContactHitPoorly)
                {
                    strToShow = Strings.GetString("Soft Ground Out");
                }
                else
                {
                    strToShow = Strings.GetString("Hard Ground Out");
                }
                break;
            case EHitResult.GroundOutPossibleFieldersChoice:
                // Same pattern as the double-play case: an out at second on a fielder's choice
                // gets "Grounder..." and the suffix below spells out the fielder's choice.
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecond || specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecondButRunComesHome)
                {
                    strToShow = Strings.GetString("Grounder...");
                }
                else if (bMostRecentContactHitPoorly)
                {
                    strToShow = Strings.GetString("Soft Ground Out");
                }
                else
                {
                    strToShow = Strings.GetString("Hard Ground Out");
                }
                break;
            case EHitResult.PoorBuntLeadRunnerOut:
                strToShow = Strings.GetString("Poor Bunt...\nLead Runner Out!");
                    break;
            case EHitResult.InfieldInGrounderLeadRunnerOut:
                strToShow = Strings.GetString("Infield In...\nLead Runner Out!");
                    break;
            case EHitResult.GroundOutRunnersAdvance:
                strToShow = Strings.GetString("Ground Out");
                    break;
            case EHitResult.Walk:
                    strToShow = Strings.GetString("Ball 4!\nIt's a Walk!");
                    break;
            case EHitResult.HitByPitch:
                    strToShow = Strings.GetString("Hit By Pitch!");
                    break;
            case EHitResult.Foul:
            case EHitResult.FoulBunt:
                    strToShow = Strings.GetString("Foul Ball!");
                    break;
            default:
                    break;
        }

        // Appends the secondary line(s). Post-play values without a case add nothing. Several
        // cases append two or three separately localized lines, e.g.
        // FieldersChoiceOutAtSecondButRunComesHome adds three.
        switch (specialPostPlayInfoToShow)
        {
            case ESpecialPostPlayInfoToShow.GrandSlam:
                    strToShow += Strings.GetString("\nGrand Slam!");
                    break;
            case ESpecialPostPlayInfoToShow.ThreeRunsScore:
                    strToShow += Strings.GetString("\n3 Runs Score!");
                    break;
            case ESpecialPostPlayInfoToShow.TwoRunsScore:
                    strToShow += Strings.GetString("\n2 Runs Score!");
                    break;
            case ESpecialPostPlayInfoToShow.OneRunScores:
            // A sacrifice fly reports its run with the same suffix as any other single run.
            case ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly:
                    strToShow += Strings.GetString("\n1 Run Scores!");
                    break;
            case ESpecialPostPlayInfoToShow.RunnerToThird:
                    strToShow += Strings.GetString("\nRunner to Third");
                    break;
            case ESpecialPostPlayInfoToShow.RunnerToSecond:
                    strToShow += Strings.GetString("\nRunner to Second");
                    break;
            case ESpecialPostPlayInfoToShow.BasesLoaded:
                    strToShow += Strings.GetString("\nBases Loaded");
                    break;
            case ESpecialPostPlayInfoToShow.AllRunnersAdvance:
                    strToShow += Strings.GetString("\nRunners Advance");
                    break;
            case ESpecialPostPlayInfoToShow.RunnersHold:
                    strToShow += Strings.GetString("\nRunners Hold");
                    break;
            case ESpecialPostPlayInfoToShow.TriplePlay:
                    strToShow += Strings.GetString("\nTRIPLE PLAY!!");
                    break;
            case ESpecialPostPlayInfoToShow.DoublePlay:
                    strToShow += Strings.GetString("\nDouble Play!");
                    break;
            case ESpecialPostPlayInfoToShow.DoublePlayButRunComesHome:
                    strToShow += Strings.GetString("\nDouble Play!");
                    strToShow += Strings.GetString("\n1 Run Scores");
                    break;
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecond:
                    strToShow += Strings.GetString("\nOut at 2nd on");
                    strToShow += Strings.GetString("\nFielder's Choice");
                    break;
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecondButRunComesHome:
                    strToShow += Strings.GetString("\nOut at 2nd on");
                    strToShow += Strings.GetString("\nFielder's Choice");
                    strToShow += Strings.GetString("\nAnd 1 Run Scores");
                    break;
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtThird:
                    strToShow += Strings.GetString("\nOut at 3rd on");
                    strToShow += Strings.GetString("\nFielder's Choice");
                    break;
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtThirdButRunComesHome:
                    strToShow += Strings.GetString("\nOut at 3rd on");
                    strToShow += Strings.GetString("\nFielder's Choice");
                    strToShow += Strings.GetString("\nAnd 1 Run Scores");
                    break;
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtHome:
                    strToShow += Strings.GetString("\nOut at Home on");
                    strToShow += Strings.GetString("\nFielder's Choice!");
                    break;
            case ESpecialPostPlayInfoToShow.SafeOnSteal:
                    strToShow += Strings.GetString("\nStolen Base!");
                    break;
            case ESpecialPostPlayInfoToShow.OutOnSteal:
            case ESpecialPostPlayInfoToShow.OutOnPickoff:
                    strToShow += Strings.GetString("\nCaught Stealing!");
                    break;
        }

        // The home-run distance is not part of the returned string; it is sent to the HUD
        // separately. It is sent on each call, so calling this method twice for the same play
        // shows it twice.
        if(bHomeRun == true)
        {
            // The localized template must keep the {0} placeholder for string.Format to insert the
            // distance.
            string hrString = Strings.GetString("HR Distance: {0} feet");
            // The cast truncates the distance toward zero, e.g. 412.9 becomes 412 feet.
            string localizedString = string.Format(hrString, (int)fHRDist);
            HUDController.Instance.playerInfo.ShowHRDistance(localizedString);
        }

        return strToShow;
    }

    /// <summary>
    /// Writes the current play into the inning log in a fixed order. First comes a main event
    /// (flagged true) describing what the batter or runner did. Next is at most one follow-up event
    /// from the post-play info, then an optional extra run line, then the score line for scoring
    /// plays. Last, if the inning or game has ended, the inning's closing score is stored and the
    /// inning is marked complete. Event texts are {0} templates passed raw to AddEvent with a name
    /// argument.
    /// </summary>
    public void UpdateInningLogLastFewPlaysEntry(PlayerData batterData)
    {
        // Null means "no event to add"; cases that leave it null produce no main event.
        string strToAdd = null;
        // Collects whether the play scored, from any of the switches below; when set, a "That made
        // the score" event is added at the end.
        bool bMarkScoringPlay = false;
        // Defaults to the batter. Runner-based cases overwrite it with the runner's or pitcher's
        // last name.
        string PlayerNameToAdd = batterData.Lastname;

        switch (hitResult)
        {
            case EHitResult.HomeRun:
            case EHitResult.HomeRunWeak:
                // The home-run wording folds the runs in ("3-Run Homer"). That is why the later
                // runs-scored switch skips home runs, to avoid logging the runs twice. A solo
                // homer falls through to "Homered".
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.GrandSlam)
                {
                    strToAdd = "{0} hit a Grand Slam";
                }
                else if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.ThreeRunsScore)
                {
                    strToAdd = "{0} hit a 3-Run Homer";
                }
                else if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.TwoRunsScore)
                {
                    strToAdd = "{0} hit a 2-Run Homer";
                }
                else
                {
                    strToAdd = "{0} Homered";
                }
                // Every home run is a scoring play, even a solo one with no post-play info.
                bMarkScoringPlay = true;
                break;
            case EHitResult.Triple:
                    strToAdd = "{0} Tripled";
                    break;
            case EHitResult.DoubleRunnersScore:
            case EHitResult.Double:
            case EHitResult.DoubleRunnersTwoBases:
                    strToAdd = "{0} Doubled";
                    break;
            case EHitResult.ErrorTwoBasesOnFlyBall:
                    strToAdd = "{0} reached second on an error";
                    break;
            case EHitResult.SingleRunnersTwoBases:
            case EHitResult.Single:
            case EHitResult.SingleRunnersOneBase:
            case EHitResult.SingleOnBunt:
            case EHitResult.InfieldSingle:
            case EHitResult.InfieldSingleInHole:
                    strToAdd = "{0} singled";
                    break;
            case EHitResult.SingleAndError:
                    strToAdd = "{0} singled and advanced on an error";
                    break;
            case EHitResult.ErrorOneBaseOnPopUp:
            case EHitResult.ErrorOneBaseOnFlyBall:
            case EHitResult.ErrorOneBaseOnGrounderField:
            case EHitResult.ErrorOneBaseOnGrounderThrow:
                    strToAdd = "{0} reached first on an error";
                    break;
            case EHitResult.SafeGoingForExtraBase:
                // Before the current play's non-core events are removed, it asks whether they
                // already recorded runs, so that fact survives into the score-line decision. This
                // call must stay ahead of RemoveNonCoreEvents.
                bMarkScoringPlay = AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.DidRunsLikelyAlreadyScore();
                AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.RemoveNonCoreEvents();
                // Base 4 means home. Being safe there always marks a scoring play, whatever the
                // earlier check found.
                if(iBaseMostRecentRunnerExtraBaseTryingFor == 4)
                {
                    strToAdd = "{0} Ran and was Safe at Home";
                    bMarkScoringPlay = true;
                }
                else
                {
                    strToAdd = "{0} Ran was Safe at Third";
                }
                // The id "-1" is a sentinel for an unknown runner, replaced by the localized "The
                // Runner"; any other id is looked up to get a last name.
                if(strIDMostRecentRunnerExtraBaseAttempt == "-1")
                {
                    PlayerNameToAdd = Strings.GetString("The Runner");
                }
                else
                {
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(strIDMostRecentRunnerExtraBaseAttempt).Lastname;
                }
                    break;
            case EHitResult.SafeOnPickoff:
                    // A safe return on a pickoff adds no main event.
                    break;
            case EHitResult.SafeOnSteal:
                // The occupied base is read after the steal. A man on second means the steal was
                // of second, and the name is taken from the scoreboard's runner on that base.
                // Otherwise the steal is taken to be of third.
                if (AppManager.Instance.ActiveGame.ManOnBase(2))
                {
                    strToAdd = "\n{0} Stole Second Base";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond).Lastname;
                }
                else
                {
                    strToAdd = "\n{0} Stole Third Base";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird).Lastname;
                }
                    break;
            case EHitResult.BalkOnPickoff:
                // A balk is logged only with a runner on second; otherwise strToAdd stays null and
                // nothing is added.
                if (AppManager.Instance.ActiveGame.ManOnBase(2))
                {
                    strToAdd = "\n{0} called for a Balk";

                    // The pitcher belongs to the fielding team: the home team in the top half, the
                    // visitors in the bottom half.
                    if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
                    {
                        PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher).Lastname;
                    }
                    else
                    {
                        PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher).Lastname;
                    }
                }
                break;
            case EHitResult.WildPitch:
                // With runners on both second and third after the pitch, one combined line with no
                // name is written. Otherwise the runner on third is named, and failing that the
                // runner on second. The last branch does not check that second is occupied.
                if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(2))
                {
                    strToAdd = "\nBoth Runners Advanced on a Wild Pitch";
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(3))
                {
                    strToAdd = "\n{0} Moved to Third on a Wild Pitch";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird).Lastname;
                }
                else
                {
                    strToAdd = "\n{0} Moved to Second on a Wild Pitch";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond).Lastname;
                }
                break;
            case EHitResult.PassedBall:
                if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(2))
                {
                    strToAdd = "\nBoth Runners Advanced on a Passed Ball";
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(3))
                {
                    strToAdd = "\n{0} Moved to Third on a Passed Ball";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird).Lastname;
                }
                else
                {
                    strToAdd = "\n{0} Moved to Second on a Passed Ball";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond).Lastname;
                }
                    break;
            case EHitResult.OutGoingForExtraBase:
                // Same ordering as the safe case: check for already-scored runs, then strip the
                // non-core events. Being thrown out at home does not by itself make it a scoring
                // play.
                bMarkScoringPlay = AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.DidRunsLikelyAlreadyScore();
                AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.RemoveNonCoreEvents();
                if(iBaseMostRecentRunnerExtraBaseTryingFor == 4)
                {
                    strToAdd = "{0} Ran and was Thrown Out at Home";
                }
                else
                {
                    strToAdd = "{0} Ran and was Thrown Out at Third";
                }
                if(strIDMostRecentRunnerExtraBaseAttempt == "-1")
                {
                    PlayerNameToAdd = Strings.GetString("The Runner");
                }
                else
                {
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(strIDMostRecentRunnerExtraBaseAttempt).Lastname;
                }
                    break;
            case EHitResult.OutOnSteal:
                    strToAdd = "\n{0} Was Caught Stealing";
                    // Caught-stealing and picked-off events name the player in
                    // strIDMostRecentBaseStealer, not the batter.
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(strIDMostRecentBaseStealer).Lastname;
                    break;
            case EHitResult.OutOnPickoff:
                    strToAdd = "\n{0} Was Picked Off";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(strIDMostRecentBaseStealer).Lastname;
                    break;
            case EHitResult.Popout:
            case EHitResult.BuntPopout:
                    strToAdd = "{0} Popped Out";
                    break;
            case EHitResult.SacrificeBuntRunnersAdvance:
                    strToAdd = "{0} was Out on a Sacrifice Bunt";
                    break;
            case EHitResult.Foulout:
                    strToAdd = "{0} Fouled Out";
                    break;
            case EHitResult.Lineout:
                strToAdd = "{0} Lined Out";
                break;
            case EHitResult.LineoutPossibleExtraOuts:
                    // The lineout wording grows with the extra outs recorded in the post-play
                    // info; anything other than a triple or double play logs a plain lineout.
                    if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.TriplePlay)
                    {
                        strToAdd = "{0} Lined into a Triple Play";
                    }
                    else if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlay)
                    {
                        strToAdd = "{0} Lined into a Double Play";
                    }
                    else
                    {
                        strToAdd = "{0} Lined Out";
                    }
                break;
            case EHitResult.FlyOut:
            case EHitResult.FlyOutRunnersHold:
                    strToAdd = "{0} Flied Out";
                    break;
            case EHitResult.FlyOutAllRunnersTag:
            case EHitResult.FlyOutRunnerOnThirdTags:
                // Only an actual run on the tag-up is logged as a sacrifice fly. The
                // all-runners-tag case shares this check, so it can also be logged as one.
                if(specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly)
                {
                    strToAdd = "{0} Hit a Sacrifice Fly";
                }
                else
                {
                    strToAdd = "{0} Flied Out";
                }
                 
                    break;
            case EHitResult.Strikeout:
                    strToAdd = "{0} Struck Out";
                    break;
            case EHitResult.GroundOutPossibleDP:
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlay || specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlayButRunComesHome)
                {
                    strToAdd = "{0} Grounded into a Double Play";
                }
                else
                {
                    strToAdd = "{0} Grounded Out";
                }
                break;
            case EHitResult.GroundOutPossibleFieldersChoice:
                if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecond || specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecondButRunComesHome)
                {
                    strToAdd = "{0} Grounded into a Fielder's Choice";
                }
                else
                {
                    strToAdd = "{0} Grounded Out";
                }
                break;
            case EHitResult.GroundOutRunnersAdvance:
                strToAdd = "{0} Grounded Out";
                    break;
            case EHitResult.PoorBuntLeadRunnerOut:
                strToAdd = "{0} Bunted into a Fielder's Choice";
                    break;
            case EHitResult.InfieldInGrounderLeadRunnerOut:
                strToAdd = "{0} Grounded into a Fielder's Choice";
                    break;
            case EHitResult.Walk:
                    strToAdd = "{0} Walked";
                    break;
            case EHitResult.HitByPitch:
                    strToAdd = "{0} was Hit by a Pitch";
                    break;
            default:
                    break;
        }

        // The main event is the only one flagged true. It is skipped entirely when no case set a
        // template, e.g. for None, Foul or SafeOnPickoff.
        if(strToAdd != null)
        {
            AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.AddEvent(strToAdd, PlayerNameToAdd, true);
        }

        // Both values are reset so the follow-up switch starts clean. Without this, the main
        // event's text and name would be added a second time whenever that switch matched nothing.
        strToAdd = null;
        PlayerNameToAdd = null;

        // Adds at most one follow-up event from the post-play info. Values without a case, such as
        // GrandSlam, DoublePlay or TriplePlay, add nothing here because the main event already
        // covers them.
        switch (specialPostPlayInfoToShow)
        {
            case ESpecialPostPlayInfoToShow.ThreeRunsScore:
                // Runs on a home run were already named in the main event, so only non-home-run
                // plays log them here and mark the play as scoring.
                if(hitResult != EHitResult.HomeRun && hitResult != EHitResult.HomeRunWeak)
	            {
                    strToAdd = "3 Runs Scored";
                    bMarkScoringPlay = true;
	            }
                break;
            case ESpecialPostPlayInfoToShow.TwoRunsScore:
                if(hitResult != EHitResult.HomeRun && hitResult != EHitResult.HomeRunWeak)
	            {
                    strToAdd = "2 Runs Scored";
                    bMarkScoringPlay = true;
	            }
                break;
            case ESpecialPostPlayInfoToShow.OneRunScores:
            case ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly:
            // A double play with a run coming home logs its run through this single-run line.
            case ESpecialPostPlayInfoToShow.DoublePlayButRunComesHome:
                if (hitResult != EHitResult.HomeRun && hitResult != EHitResult.HomeRunWeak)
                {
                    strToAdd = "1 Run Scored";
                    bMarkScoringPlay = true;
                }
                break;
            case ESpecialPostPlayInfoToShow.RunnerToThird:
                strToAdd = "{0} to Third";
                // The name is that of whoever now stands on third, taken from the scoreboard.
                PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird).Lastname;
                break;
            case ESpecialPostPlayInfoToShow.RunnerToSecond:
                strToAdd = "{0} to Second";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond).Lastname;
                break;
            case ESpecialPostPlayInfoToShow.BasesLoaded:
                strToAdd = "To Load the Bases";
                break;
            case ESpecialPostPlayInfoToShow.AllRunnersAdvance:
                // Wild pitches and passed balls already logged the advance in their main event, so
                // they are excluded here. If neither second nor third is occupied, no event is
                // added.
                if (hitResult != EHitResult.WildPitch && hitResult != EHitResult.PassedBall)
                {
                if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(2))
                {
                    strToAdd = "Both Runners Advanced";
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(3))
                {
                    strToAdd = "{0} to Third";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird).Lastname;
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(2))
                {
                    strToAdd = "{0} to Second";
                    PlayerNameToAdd = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond).Lastname;
                }
                }
                break;
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecond:
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecondButRunComesHome:
                // Both the plain and the run-comes-home fielder's choice variants log the out
                // here; the run for the latter is logged just below.
                strToAdd = "Runner Out at Second";
                break;
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtThird:
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtThirdButRunComesHome:
                strToAdd = "Runner Out at Third";
                break;
            case ESpecialPostPlayInfoToShow.FieldersChoiceOutAtHome:
                strToAdd = "Runner Out at Home";
                break;
        }
        if (strToAdd != null)
        {
            AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.AddEvent(strToAdd, PlayerNameToAdd, false);
        }

        // The run on these two fielder's choices is a separate third event, because the follow-up
        // switch above already used its one slot for the out. No name is passed.
        if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecondButRunComesHome ||
            specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.FieldersChoiceOutAtThirdButRunComesHome)
        {
            strToAdd = "1 Run Scored";
            bMarkScoringPlay = true;
            AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.AddEvent(strToAdd, null, false);
        }

        // The score is written leader first, e.g. visitors 5 and home 3 gives "5 - 3". A tie falls
        // to the else branch with the home score first, e.g. "2 - 2".
        if (bMarkScoringPlay)
        {
            strToAdd = "That made the score {0}";
            string strTemp = "{0} - {1}";
            if(AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore)
            {
                PlayerNameToAdd = string.Format(strTemp, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore);
            }
            else
            {
                PlayerNameToAdd = string.Format(strTemp, AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore);
            }
            AppManager.Instance.ActiveGame.CurrentInningLog.CurrentPlay.AddEvent(strToAdd, PlayerNameToAdd, false);
        }

        // Closes the inning when the third out is recorded or the game has ended (e.g.
        // mid-inning). It copies the scoreboard's current scores into the inning log as its
        // outgoing scores and marks the inning complete, after all of this play's events have been
        // added.
        if (AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3 || AppManager.Instance.ActiveGame.IsGameNowOver())
        {
            AppManager.Instance.ActiveGame.CurrentInningLog.VisitingTeamOutgoingScore = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
            AppManager.Instance.ActiveGame.CurrentInningLog.HomeTeamOutgoingScore = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
            AppManager.Instance.ActiveGame.CurrentInningLog.InningIsComplete = true;
        }
    }

    /// <summary>
    /// Overrides whatever result the simulation produced. Because the text and log methods read
    /// hitResult, calling this before them makes the play display and log as a strikeout.
    /// </summary>
    public void ForceHitResultToStrikeout()
    {
        hitResult = EHitResult.Strikeout;
    }

    /// <summary>
    /// Same override for a walk: the banner becomes "Ball 4!" and the log says the batter walked.
    /// </summary>
    public void ForceHitResultToWalk()
    {
        hitResult = EHitResult.Walk;
    }

    /// <summary>
    /// Same override for a hit-by-pitch result.
    /// </summary>
    public void ForceHitResultToHitByPitch()
    {
        hitResult = EHitResult.HitByPitch;
    }

    /// <summary>
    /// Same override for a foul. A foul has a banner but no case in the main log switch, so it adds
    /// no main log event.
    /// </summary>
    public void ForceHitResultToFoul()
    {
        hitResult = EHitResult.Foul;
    }

    /// <summary>
    /// True only for Strikeout or Walk. Hit-by-pitch and other outcomes that end an at-bat return
    /// false.
    /// </summary>
    public bool IsHitResultAStrikeoutOrWalk()
    {
        if(hitResult == BaseballSim.EHitResult.Strikeout || hitResult == BaseballSim.EHitResult.Walk)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only for Foul; FoulBunt returns false.
    /// </summary>
    public bool IsHitResultAFoul()
    {
        if (hitResult == BaseballSim.EHitResult.Foul)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Groups the runner-movement results that count here: both steal outcomes, wild pitch, passed
    /// ball and being picked off. SafeOnPickoff and BalkOnPickoff return false.
    /// </summary>
    public bool IsHitResultAStealAttempt()
    {
        if (hitResult == EHitResult.SafeOnSteal ||
            hitResult == EHitResult.OutOnSteal ||
            hitResult == EHitResult.WildPitch ||
            hitResult == EHitResult.PassedBall ||
            hitResult == EHitResult.OutOnPickoff)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears the result to None. Until it is set again, the banner has no headline and the log
    /// gets no main event.
    /// </summary>
    public void ResetHitResult()
    {
        hitResult = EHitResult.None;
    }
}
