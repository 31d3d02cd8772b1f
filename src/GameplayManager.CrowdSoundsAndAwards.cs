using UnityEngine;
using System;
using System.IO;

using Facebook.MiniJSON;

public partial class GameplayManager : MonoBehaviour 
{
  private void PlayPostPlayAnnouncerSound(BaseballSim.EHitResult hitResult, int iRunsThatScored, bool bDoublePlaySoundNeeded, int iOutsOnPlay)
  {
    Vector3 vPlayAssignedPoint = Vector3.zero;

    // Runs-scored calls take priority over double-play and hit-type calls. HomeRunWeak is excluded
    // here so it reaches the home run branch below. Four runs never match a count here, so a grand
    // slam must fall through to the switch.
    // A regular HomeRun with 4 runs is also excluded so the grand slam call below plays.
    if (iRunsThatScored > 0 && hitResult != BaseballSim.EHitResult.None && hitResult != BaseballSim.EHitResult.HomeRunWeak && !(hitResult == BaseballSim.EHitResult.HomeRun && iRunsThatScored == 4))
    {
      // Only counts of 1 to 3 have a clip; any other positive count plays no announcer line from
      // this branch.
      if (iRunsThatScored == 1)
      {
        soundManager.PlayAnnouncerOneRunScores(vPlayAssignedPoint);
      }
      else if (iRunsThatScored == 2)
      {
        soundManager.PlayAnnouncerTwoRunsScore(vPlayAssignedPoint);
      }
      else if (iRunsThatScored == 3)
      {
        soundManager.PlayAnnouncerThreeRunsScore(vPlayAssignedPoint);
      }
    }
    else if (bDoublePlaySoundNeeded)
    {
      soundManager.PlayAnnouncerDoublePlay(vPlayAssignedPoint);
    }
    else
    {
      switch(hitResult)
      {
      case BaseballSim.EHitResult.HomeRun:
      case BaseballSim.EHitResult.HomeRunWeak:
        // Reached only for HomeRunWeak, or HomeRun with zero or four runs, because any other
        // scoring play was handled above.
        if (iRunsThatScored == 4)
        {
          soundManager.PlayAnnouncerGrandSlam(vPlayAssignedPoint);
        }
        else
        {
          soundManager.PlayAnnouncerHomeRun(vPlayAssignedPoint);
        }
        break;
      case BaseballSim.EHitResult.Triple:
        soundManager.PlayAnnouncerTriple(vPlayAssignedPoint);
        break;
      case BaseballSim.EHitResult.DoubleRunnersScore:
      case BaseballSim.EHitResult.Double:
      case BaseballSim.EHitResult.DoubleRunnersTwoBases:
        soundManager.PlayAnnouncerDouble(vPlayAssignedPoint);
        break;
      case BaseballSim.EHitResult.SingleRunnersTwoBases:
      case BaseballSim.EHitResult.Single:
      case BaseballSim.EHitResult.SingleRunnersOneBase:
      case BaseballSim.EHitResult.SingleOnBunt:
      case BaseballSim.EHitResult.InfieldSingle:
      case BaseballSim.EHitResult.InfieldSingleInHole:
        soundManager.PlayAnnouncerSingle(vPlayAssignedPoint);
        break;
      case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
      case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
      case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
      case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
      case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
      case BaseballSim.EHitResult.SingleAndError:
        soundManager.PlayAnnouncerError(vPlayAssignedPoint);
        break;
      case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
        // A lineout announces a great play only when it produced at least two outs; a single out
        // stays silent.
        if (iOutsOnPlay > 1)
        {
          soundManager.PlayAnnouncerWhatAPlay(vPlayAssignedPoint);
        }
        break;
      case BaseballSim.EHitResult.BuntPopout:
      case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
      case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
        soundManager.PlayAnnouncerOhMy(vPlayAssignedPoint, false);
        break;
      default:
        break;
      }
    }
  }

  /// <summary>
  /// Picks a one-shot crowd clip for the play and then sets the background crowd target. The
  /// fallback target is half the pre-play level, e.g. a pre-play 0.6 gives 0.3 when nothing
  /// noteworthy happens.
  /// </summary>
  private void PlayPostPlayCrowdSoundsAndAdjustVolume(BaseballSim.EHitResult hitResult, int iRunsThatScored, int iOutsOnPlay)
  {
    // set a baseline with a little ambient crowd noise if nothing noteworthy happens
    // also of note: the intensity level of the crowd for the pre-play phase gets handled separately (the result here is used for levels post-contact, which get ramped up or down)
    float fVolumeLevel = ComputePrePlayCrowdVolume() * 0.5f;
    float fBackgroundVolumeLevel = soundManager.CrowdCurrentVolume();

    bool bSlowRampToNewVolumeLevel = false;

    // Scoring plays that also made two or more outs skip the cheer and fall to the boo branch
    // below. HomeRunWeak, and a HomeRun with 4 runs, skip this so they get the big-cheer case in the switch.
    if (iRunsThatScored > 0 && iOutsOnPlay < 2 && hitResult != BaseballSim.EHitResult.None && hitResult != BaseballSim.EHitResult.HomeRunWeak && !(hitResult == BaseballSim.EHitResult.HomeRun && iRunsThatScored == 4))
    {
      if (iRunsThatScored == 1)
      {
        float fAdjustedVolume;
        // Floor the cheer at 0.6 but never lower an already louder crowd; e.g. 0.4 becomes 0.6 and
        // 0.7 stays 0.7.
        if (fBackgroundVolumeLevel < 0.6f)
        {
          fAdjustedVolume = 0.6f;
        }
        else
        {
          fAdjustedVolume = fBackgroundVolumeLevel;
        }
        fVolumeLevel = fAdjustedVolume;
        soundManager.PlayAudioSource(AudioCrowdSmallCheer, 0.1f, fAdjustedVolume);
      }
      else if (iRunsThatScored == 2)
      {
        float fAdjustedVolume;
        if (fBackgroundVolumeLevel < 0.6f)
        {
          fAdjustedVolume = 0.6f;
        }
        else
        {
          fAdjustedVolume = fBackgroundVolumeLevel;
        }
        fVolumeLevel = fAdjustedVolume;
        soundManager.PlayAudioSource(AudioCrowdMediumCheer, 0.1f, fAdjustedVolume);
      }
      else if (iRunsThatScored == 3)
      {
        float fAdjustedVolume;
        // at this point, let's play it with max volume regardless of starting point
        fAdjustedVolume = 1.0f;
        fVolumeLevel = fAdjustedVolume;
        soundManager.PlayAudioSource(AudioCrowdBigCheer, 0.1f, fAdjustedVolume);
      }
    }
    else if (iOutsOnPlay > 1)
    {
      float fAdjustedVolume;
      if (fBackgroundVolumeLevel < 0.6f)
      {
        fAdjustedVolume = 0.6f;
      }
      else
      {
        fAdjustedVolume = fBackgroundVolumeLevel;
      }
      fVolumeLevel = fAdjustedVolume;
      soundManager.PlayAudioSource(AudioCrowdBoo, 0.1f, fAdjustedVolume);
    }
    else
    {
      switch(hitResult)
      {
      case BaseballSim.EHitResult.HomeRun:
      case BaseballSim.EHitResult.HomeRunWeak:
      case BaseballSim.EHitResult.Triple:
        {
          float fAdjustedVolume;
          // Long hits floor at 0.85, the highest floor in this method.
          if (fBackgroundVolumeLevel < 0.85f)
          {
            fAdjustedVolume = 0.85f;
          }
          else
          {
            fAdjustedVolume = fBackgroundVolumeLevel;
          }
          fVolumeLevel = fAdjustedVolume;
          // in this case we want to avoid an awkward break back from "big cheer" down to some lower volume within the same audio clip
          bSlowRampToNewVolumeLevel = true;
          soundManager.PlayAudioSource(AudioCrowdBigCheer, 0.1f, fAdjustedVolume);
        }
        break;
      case BaseballSim.EHitResult.DoubleRunnersScore:
      case BaseballSim.EHitResult.Double:
      case BaseballSim.EHitResult.DoubleRunnersTwoBases:
      case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
      case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
      case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
      case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
      case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
      case BaseballSim.EHitResult.SafeGoingForExtraBase:
      case BaseballSim.EHitResult.SafeOnSteal:       
      case BaseballSim.EHitResult.SingleOnBunt:
      case BaseballSim.EHitResult.InfieldSingle:
      case BaseballSim.EHitResult.InfieldSingleInHole:
      case BaseballSim.EHitResult.SingleAndError:
        {
          float fAdjustedVolume;
          // Here a loud crowd is pulled down rather than floored: below 0.75 the level is fixed at
          // 0.5, otherwise 60% of it, e.g. 0.9 gives 0.54.
          if (fBackgroundVolumeLevel < 0.75f)
          {
            fAdjustedVolume = 0.5f;
          }
          else
          {
            fAdjustedVolume = fBackgroundVolumeLevel * 0.6f;
          }
          fVolumeLevel = fAdjustedVolume;
          float fStandardFadeInDuration = 0.1f;
          if (hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase || hitResult == BaseballSim.EHitResult.SafeOnSteal)
          {
            // a bit of a slower fade-in for these events, since the main (biggest) reaction is saved for when runners arrive at base
            fStandardFadeInDuration += 0.4f;
          }  
          soundManager.PlayAudioSource(AudioCrowdMediumCheer, fStandardFadeInDuration, fAdjustedVolume);
        }
        break;
      case BaseballSim.EHitResult.SingleRunnersTwoBases:
        // Reads the base state at the time of the call, so this check depends on when the runners
        // are updated relative to this method.
        if (AppManager.Instance.ActiveGame.ManOnBase(3))
        {
          float fAdjustedVolume;
          if (fBackgroundVolumeLevel < 0.5f)
          {
            fAdjustedVolume = 0.5f;
          }
          else
          {
            fAdjustedVolume = fBackgroundVolumeLevel;
          }
          fVolumeLevel = fAdjustedVolume;
          soundManager.PlayAudioSource(AudioCrowdSmallCheer, 0.0f, fAdjustedVolume);
        }
        break;
      case BaseballSim.EHitResult.GroundOutRunnersAdvance:
        // Only cheers for a runner on third with exactly one out, using the play-end pre-cut time
        // as a slow fade-in.
        if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.Scoreboard.Outs == 1)
        {
          // a bit of a slower fade-in since this is close to choice time
          float fAdjustedVolume;
          if (fBackgroundVolumeLevel < 0.35f)
          {
            fAdjustedVolume = 0.35f;
          }
          else
          {
            fAdjustedVolume = fBackgroundVolumeLevel;
          }
          fVolumeLevel = fAdjustedVolume;
          soundManager.PlayAudioSource(AudioCrowdSmallCheer, END_OF_PLAY_PRE_CAMERA_CUT_TIME, fAdjustedVolume);
        }
        break;
      case BaseballSim.EHitResult.FlyOutAllRunnersTag:
        if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3)))
        {
          float fAdjustedVolume;
          if (fBackgroundVolumeLevel < 0.35f)
          {
            fAdjustedVolume = 0.35f;
          }
          else
          {
            fAdjustedVolume = fBackgroundVolumeLevel;
          }
          fVolumeLevel = fAdjustedVolume;
          soundManager.PlayAudioSource(AudioCrowdSmallCheer, 0.0f, fAdjustedVolume);
        }
        break;
      case BaseballSim.EHitResult.WildPitch:
      case BaseballSim.EHitResult.PassedBall:
        {
          float fAdjustedVolume;
          if (fBackgroundVolumeLevel < 0.5f)
          {
            fAdjustedVolume = 0.2f;
          }
          else
          {
            // Wild pitches and passed balls lower the background: below 0.5 it becomes 0.2,
            // otherwise a quarter, e.g. 0.8 gives 0.2.
            fAdjustedVolume = fBackgroundVolumeLevel * 0.25f;
          }
          fVolumeLevel = fAdjustedVolume;
          soundManager.PlayAudioSource(AudioCrowdSmallCheer, 0.1f, fAdjustedVolume);
        }
        break;
      case BaseballSim.EHitResult.BuntPopout:
      case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
      case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
      case BaseballSim.EHitResult.OutOnPickoff:
        {
          float fAdjustedVolume;
          if (fBackgroundVolumeLevel < 0.75f)
          {
            fAdjustedVolume = 0.75f;
          }
          else
          {
            fAdjustedVolume = fBackgroundVolumeLevel;
          }
          // These boo and groan cases do not change fVolumeLevel, so the background still drops to
          // the half-baseline set at the top.
          soundManager.PlayAudioSource(AudioCrowdBoo, 0.1f, fAdjustedVolume);
        }
        break;
      case BaseballSim.EHitResult.OutGoingForExtraBase:
      case BaseballSim.EHitResult.OutOnSteal:
        {
          float fAdjustedVolume;
          if (fBackgroundVolumeLevel < 0.5f)
          {
            fAdjustedVolume = 0.5f;
          }
          else
          {
            fAdjustedVolume = fBackgroundVolumeLevel;
          }
          soundManager.PlayAudioSource(AudioCrowdGroan, 0.1f, fAdjustedVolume);
        }
        break;
      default:
        break;
      }
    }

    // Every path ends here, so the background target is always updated, even when no clip played.
    soundManager.SetBackgroundCrowdVolumeGradual(fVolumeLevel, bSlowRampToNewVolumeLevel);
  }

  /// <summary>
  /// Only foul balls within a band of the foul lines get a reaction; angles are in degrees with
  /// fair territory roughly between 0 and 90.
  /// </summary>
  private void HaveCrowdReactToInitialHitResultGoingFoul(BaseballSim.EHitResult hitResult, float fHitAngle)
  {
    // Start by retrieving current crowd volume and adjusting based on spray angle.
    // Something close to but over the foul line here tends to trigger what sounds like a "groan" sound within the crowd and a greater shift in volume level.
    // Something barely over that tends to only trigger a slight stronger/deeper breathing noise until the ball winds up in the stands.
    // Something off-site (but not too far off-site) tends to trigger a bit of high-pitched noise as well. In that case play the outright
    // crowd noise at a reduced level but do trigger it.
    float fVolumeLevel = soundManager.CrowdCurrentVolume();

    // Bunts always react regardless of angle, so this early return applies only to swings.
    if ((fHitAngle < -12.0f || fHitAngle > 102.0f) && !isBunting)
    {
      // nothing is happening in terms of the crowd in these cases
      return;
    }
    else if ((fHitAngle > -2.0f && fHitAngle < 92.0f) || isBunting)
    {
      // Nearest the line (or any bunt) doubles the current level, e.g. 0.4 becomes 0.8; the result
      // is not clamped here.
      fVolumeLevel *= 2.0f;
    }
    else if (fHitAngle > -5.0f && fHitAngle < 95.0f)
    {
      fVolumeLevel *= 1.3f;
    }
    else
    {
      fVolumeLevel *= 0.5f;
    }

    if (isBunting)
    {
      soundManager.PlayAudioSource(AudioCrowdGroan, 0.05f, fVolumeLevel);
    }
    else
    {
      // Only hit types that would have been damaging fair balls groan; grounders and other results
      // stay silent.
      switch(hitResult)
      {
      case BaseballSim.EHitResult.HomeRun:
      case BaseballSim.EHitResult.HomeRunWeak:
      case BaseballSim.EHitResult.Triple:
      case BaseballSim.EHitResult.DoubleRunnersScore:
      case BaseballSim.EHitResult.Double:
      case BaseballSim.EHitResult.DoubleRunnersTwoBases:
      case BaseballSim.EHitResult.SingleRunnersTwoBases:
      case BaseballSim.EHitResult.Single:
      case BaseballSim.EHitResult.SingleRunnersOneBase:
      case BaseballSim.EHitResult.Popout:
      case BaseballSim.EHitResult.Lineout:
      case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
      case BaseballSim.EHitResult.FlyOutAllRunnersTag:
      case BaseballSim.EHitResult.FlyOutRunnerOnThirdTags:
      case BaseballSim.EHitResult.FlyOut:
      case BaseballSim.EHitResult.FlyOutRunnersHold:
      case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
      case BaseballSim.EHitResult.SingleAndError:
        soundManager.PlayAudioSource(AudioCrowdGroan, 0.05f, fVolumeLevel);
        break;
      default:
        break;
      }
    }
  }

  private void PlayUmpSafeOrOutCallAsNeededWhenBallAtBase(int iBase)
  {
    Vector3 vPlayAssignedPoint = Vector3.zero;
    bool bOutCallNeeded = false;
    bool bSafeCallNeeded = false;

    switch(baseballSim.hitResult)
    {
    case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
      bOutCallNeeded = true;
      break;
    case BaseballSim.EHitResult.GroundOutPossibleDP:
    case BaseballSim.EHitResult.GroundOutRunnersAdvance:
    case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
      bOutCallNeeded = true;
      break;
    case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
      // With fewer than two outs and a runner on first, a fielder's choice gets the out at second
      // and the safe call at first; otherwise it is treated as a plain out.
      if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && AppManager.Instance.ActiveGame.ManOnBase(1))
      {
        // pull out depending on which base the ball is at
        if (iBase == 2)
        {
          bOutCallNeeded = true;
        } 
        else if (iBase == 1)
        {
          bSafeCallNeeded = true;
        }
      }
      else
      {
        bOutCallNeeded = true;
      }
      break;
    default:
      break;
    }

    // separate calls for important and non-important calls, so that the important calls are on top of the stack, deeper in the queue
    // (the ump calls are generally the same clip length so they won't slow each other down)
    if (bSafeCallNeeded)
    {
      soundManager.PlayUmpSafeAfterBriefDelay(vPlayAssignedPoint);
    }
    else if (bOutCallNeeded)
    {
      soundManager.PlayUmpOutAfterBriefDelay(vPlayAssignedPoint);
    }
  }

  private void PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase(int iBase)
  {
    float fVolumeLevel = 0.0f;
    bool bGroanNeeded = false;
    bool bBooNeeded = false;
    bool bSmallCheerNeeded = false;
    bool bSurpriseNeeded = false;
    float standardFadeInDuration = 0.05f;

    switch(baseballSim.hitResult)
    {
    case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
      bBooNeeded = true;
      fVolumeLevel = 1.0f;
      break;
    case BaseballSim.EHitResult.GroundOutPossibleDP:
    case BaseballSim.EHitResult.GroundOutRunnersAdvance:
      bGroanNeeded = true;
      // in these cases we want to keep the overall ambient sound and postplay effects accessible
      fVolumeLevel = soundManager.CrowdCurrentVolume() * 0.5f;
      break;
    case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
      bSmallCheerNeeded = true;
      fVolumeLevel = soundManager.CrowdCurrentVolume();
      break;
    case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
      if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && AppManager.Instance.ActiveGame.ManOnBase(1))
      {
        // pull out depending on which base the ball is at
        if (iBase == 2)
        {
          bGroanNeeded = true;
          fVolumeLevel = soundManager.CrowdCurrentVolume();
        }
        else if (iBase == 1)
        {
          // mostly a small cheer, occasionally a surprised reaction
          float continuumTest = UnityEngine.Random.Range(0.0f, 1.0f);
          fVolumeLevel = soundManager.CrowdCurrentVolume() * 0.5f;
          if (continuumTest < 0.75f)
          {
            bSmallCheerNeeded = true;
          }
          else
          {
            bSurpriseNeeded = true;
          }
          standardFadeInDuration = 0.4f;
        }
      }
      else
      {
        bGroanNeeded = true;
        fVolumeLevel = soundManager.CrowdCurrentVolume();
      }
      break;
    default:
      break;
    }

    if (bGroanNeeded)
    {
      soundManager.PlayAudioSource(AudioCrowdGroan, standardFadeInDuration, fVolumeLevel);
    }
    else if (bBooNeeded)
    {
      soundManager.PlayAudioSource(AudioCrowdBoo, standardFadeInDuration, fVolumeLevel);
    }
    else if (bSmallCheerNeeded)
    {
      soundManager.PlayAudioSource(AudioCrowdSmallCheer, standardFadeInDuration, fVolumeLevel);
    }
    else if (bSurpriseNeeded)
    {
      soundManager.PlayAudioSource(AudioCrowdSurprise, standardFadeInDuration, fVolumeLevel);
    }
  }

  private void HaveCrowdReactToError(bool bSpecialCaseForWildPitchOrPassedBall = false)
  {
    // nudge it up slightly for wild pitches and passed balls
    float fVolumeLevel = soundManager.CrowdCurrentVolume();
    // The +0.25 nudge can push the level above 1.0; nothing here clamps it.
    if (bSpecialCaseForWildPitchOrPassedBall)
    {
      fVolumeLevel += 0.25f;
    }
    soundManager.PlayAudioSource(AudioCrowdSurprise, 0.25f, fVolumeLevel);
    // Only true errors raise the background, to twice the clip level, with the slow ramp.
    if (!bSpecialCaseForWildPitchOrPassedBall)
    {
      soundManager.SetBackgroundCrowdVolumeGradual(fVolumeLevel * 2.0f, true);
    }
  }

  private void PlayUmpRunnerSafeOrOutAsNeededFollowingKeyRunnerGettingToBase()
  {
    Vector3 vPlayAssignedPoint = Vector3.zero;
    bool bOutCallNeeded = false;
    bool bSafeCallNeeded = false;

    switch(baseballSim.hitResult)
    {
    case BaseballSim.EHitResult.SafeGoingForExtraBase:
    case BaseballSim.EHitResult.SafeOnSteal:
    case BaseballSim.EHitResult.SafeOnPickoff:
      bSafeCallNeeded = true;
      break;
    case BaseballSim.EHitResult.OutGoingForExtraBase:
    case BaseballSim.EHitResult.OutOnSteal:
    case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
    case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
    case BaseballSim.EHitResult.OutOnPickoff:
      bOutCallNeeded = true;
      break;
    default:
      break;
    }

    // separate calls for important and non-important calls, so that the important calls are on top of the stack, deeper in the queue
    // (the ump calls are generally the same clip length so they won't slow each other down)
    if (bSafeCallNeeded)
    {
      soundManager.PlayUmpSafeAfterBriefDelay(vPlayAssignedPoint);
    }
    else if (bOutCallNeeded)
    {
      soundManager.PlayUmpHesOutAfterBriefDelay(vPlayAssignedPoint);
    }
  }

  /// <summary>
  /// Builds a 0.1 to 0.75 level from inning, score margin and runners in scoring position. The
  /// margin is visitors minus home, so negative means the home team leads.
  /// </summary>
  private float ComputePrePlayCrowdVolume()
  {
    // baseline, plus a few corrections
    float fVolume = 0.1f;

    bool bLeaveMeIn = false;

    //hack, better ambient sound for these match types, though the announcer commentary will still leave something to be desired
    if (AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation || AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation)
    {
      bLeaveMeIn = true;
      fVolume = 0.6f;
    }

    int iRunDifferential = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
    int iInning = AppManager.Instance.ActiveGame.Scoreboard.Inning;

    int iManOnBaseMask;
    // Counts runners on second and third (0 to 2); a runner on third then adds one more to the
    // potential runs, so both bases give 3.
    if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.ManOnBase(2))
    {
      iManOnBaseMask = 2;
    }
    else if (AppManager.Instance.ActiveGame.ManOnBase(3) || AppManager.Instance.ActiveGame.ManOnBase(2))
    {
      iManOnBaseMask = 1;
    }
    else
    {
      iManOnBaseMask = 0;
    }
    int iPotentialRunsScoring;
    if (AppManager.Instance.ActiveGame.ManOnBase(3))
    {
      iPotentialRunsScoring = iManOnBaseMask + 1;
    }
    else
    {
      iPotentialRunsScoring = iManOnBaseMask;
    }

    int iOutsBeforePlay = AppManager.Instance.ActiveGame.Scoreboard.Outs;

    // Late innings are 7 and later. A margin of +2 or +3 gets no change here, while -2 does.
    if (iInning > 6)
    {
      // late inning
      if (iRunDifferential == 0) // tie game
      {
        fVolume += 0.5f;
      }
      else if (iRunDifferential == 1 || iRunDifferential == -1)
      {
        fVolume += 0.35f;
      }
      else if (iRunDifferential == -2)
      {
        fVolume += 0.2f;
      }
      else if (iRunDifferential > 3 || iRunDifferential < -3)
      {
        fVolume -= 0.5f;
      }
      // combination tweak
      if (iInning > 8 && iInning < 11)
      {
        fVolume += 0.2f;
      }
      else if (iInning > 10)
      {
        if (iInning > 12)
        {
          fVolume -= 0.5f;
        }
        else
        {
          fVolume -= 0.15f;
        }
      }
    }
    else if (iRunDifferential > 2 || iRunDifferential < -2)
    {
      // if early inning and a run margin at least, tone it down quite a bit
      // (this check is basically a negation of the next one, in order to still allow upward adjustments where warranted)
      if (iRunDifferential < -3)
      {
        fVolume *= 0.2f;
      }
      else
      {
        fVolume *= 0.5f;
      }
    }
    // first inning get a little boost, and close games in general
    if (iInning == 1 || (iRunDifferential < 2 && iRunDifferential > -2 && iInning < 7))
    {
      fVolume += 0.2f;
    }
    // runners on base
    if (iPotentialRunsScoring > 0)
    {
      // E.g. visitors trailing by 1 with runners on second and third: -1 + 2 >= 0 gives +0.6.
      if (iRunDifferential <= 0 && iManOnBaseMask > 0 && iRunDifferential + iManOnBaseMask >= 0)
      {
        // very high value situations
        fVolume += 0.6f;
      }
      else if (iRunDifferential <= 0 && iRunDifferential + iPotentialRunsScoring >= 0)
      {
        // high value situations
        fVolume += 0.5f;
      }
      else if (iManOnBaseMask > 0 && iOutsBeforePlay == 2)
      {
        fVolume += 0.4f;
      }
      else if (iManOnBaseMask > 0)
      {
        fVolume += 0.3f;
      }
      else if (iOutsBeforePlay == 2)
      {
        fVolume += 0.2f;
      }
      else
      {
        fVolume += 0.1f;
      }
    }

    // general adjustments w/r/t. the maximum possible values
    if (fVolume > 0.75f)
    {
      fVolume = 0.75f;
    }
    else if (fVolume < 0.1f)
    {
      fVolume = 0.1f;
    }
    // special case again due to that "soccer stadium" vibe
    if (bLeaveMeIn && fVolume < 0.4f)
    {
      fVolume = 0.4f;
    }

    return fVolume;
  }

  // return the step size and related info on how to get there
  private float ComputeHitBallBackgroundCrowdVolumeChange(out bool bRampUpQuickly)
  {
    float fStepSize = 0.0f;
    bRampUpQuickly = false;
    switch(baseballSim.hitResult)
    {
    case BaseballSim.EHitResult.HomeRun:
    case BaseballSim.EHitResult.Triple:
    case BaseballSim.EHitResult.DoubleRunnersScore:
    case BaseballSim.EHitResult.Double:
    case BaseballSim.EHitResult.DoubleRunnersTwoBases:
    case BaseballSim.EHitResult.FlyOutAllRunnersTag:
      fStepSize = 1.0f;
      bRampUpQuickly = true;
      break;
    case BaseballSim.EHitResult.SingleRunnersTwoBases:
    case BaseballSim.EHitResult.Lineout:
    case BaseballSim.EHitResult.LineoutPossibleExtraOuts:
      fStepSize = 0.75f;
      bRampUpQuickly = true;
      break;
    case BaseballSim.EHitResult.Single:
      fStepSize = 0.5f;
      bRampUpQuickly = false;
      break;
    case BaseballSim.EHitResult.FlyOutRunnerOnThirdTags:
    case BaseballSim.EHitResult.FlyOut:
      // Fly outs depend on contact quality, so a well-hit fly out gets the same full step as a
      // home run.
      if (baseballSim.WasMostRecentContactHitWell())
      {
        fStepSize = 1.0f;
        bRampUpQuickly = true;
      }
      else
      {
        fStepSize = 0.5f;
        bRampUpQuickly = false;
      }
      break;
    case BaseballSim.EHitResult.HomeRunWeak:
    case BaseballSim.EHitResult.GroundOutPossibleDP:
    case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
    case BaseballSim.EHitResult.GroundOutRunnersAdvance:
    case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
    case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
    case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
    case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
    case BaseballSim.EHitResult.SingleOnBunt:
    case BaseballSim.EHitResult.InfieldSingle:
    case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
    case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
    case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
    case BaseballSim.EHitResult.InfieldSingleInHole:
    case BaseballSim.EHitResult.SingleAndError:
      fStepSize = 0.5f;
      bRampUpQuickly = false;
      break;
   case BaseballSim.EHitResult.SingleRunnersOneBase:
   case BaseballSim.EHitResult.Popout:
   case BaseballSim.EHitResult.Foulout:
   case BaseballSim.EHitResult.FlyOutRunnersHold:
   case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
   case BaseballSim.EHitResult.BuntPopout:
      fStepSize = 0.35f;
      bRampUpQuickly = false;
      break;
    default:
      break;
    }
    return fStepSize;
  }

  /// <summary>
  /// Treats quitting as a pause so the pause dialog path still runs.
  /// </summary>
  void OnApplicationQuit()
  {
    OnApplicationPause (true);
  }

  public void OnApplicationPause(bool isPaused)
  {
    if (isPaused)
    {
      // Shows the dialog only in pausable states and when not already paused, so repeated pause
      // events do not stack dialogs.
      if (AllowPause() && !BackKeyManager.Instance.IsPaused)
      {
        HUDController.Instance.ShowPauseDialog(OnPauseDialogDismissed);
      }
    }
  }

  private void OnPauseDialogDismissed()
  {
  }

  public bool AllowPause()
  {
    bool allow = false;
    // The numbers are state IDs; only these five allow pausing.
    switch(state)
    {
    // allow to pause during these states
    case 0:
    case 2:
    case 9:
    case 46:
    case 62:
      allow = true;
      break;
    default:
      allow = false;
      break;
    }
    return allow;
  }

  public void UpdateGameDataPerPreviouslySavedHitResult()
  {
    // None and Foul mean there is no play to replay, so the inning restarts instead.
    if (AppManager.Instance.ActiveGame.SavedHitResult != BaseballSim.EHitResult.None && AppManager.Instance.ActiveGame.SavedHitResult != BaseballSim.EHitResult.Foul)
    {
      // load up the hit result data
      baseballSim.hitResult = AppManager.Instance.ActiveGame.SavedHitResult;
      PlayerData currentBatter;
      // The batter comes from the side at bat: visitors in the top half, home in the bottom half.
      if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) 
      {
        currentBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.BattingOrder[AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot]);
      }
      else
      {
        currentBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.BattingOrder[AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot]);
      }
      switch(baseballSim.hitResult)
      {
      case BaseballSim.EHitResult.SafeGoingForExtraBase:
      case BaseballSim.EHitResult.OutGoingForExtraBase:
      case BaseballSim.EHitResult.SafeOnSteal:
      case BaseballSim.EHitResult.OutOnSteal:
      case BaseballSim.EHitResult.OutOnPickoff:
        // Runner-only results need the runner and base info restored before the end-of-play update
        // can apply them.
        baseballSim.RestoreRunnerAndBaseInfoForHitResult();
        break;
      default:
        break;
      }
      // didRunsScore is set by the update and then cleared right after the log entry, so it does
      // not carry into the next play.
      didRunsScore = baseballSim.UpdateGameStatusAtEndOfPlay(currentBatter);
      baseballSim.UpdateInningLogLastFewPlaysEntry(currentBatter);
      didRunsScore = false;
      // have to assign last inning log at the end of play
      AppManager.Instance.ActiveGame.LastInningLog = AppManager.Instance.ActiveGame.CurrentInningLog;
      // The last inning log must be assigned before the play-end handling.
      HandleHitBallPlayEnd(true);
      // Report the play result to GameAnalytics
      GameAnalytics.ReportPlayResult(baseballSim.hitResult);
    }
    else
    {
      // just set this directly for simplicity
      SetState(STATE_SHOW_START_OF_INNING);
    }
  }

  public void AwardUserEndOfInningCurrencyIfAppropriate()
  {
    GameData activeGameData = AppManager.Instance.ActiveGame;
    // No currency for any simulation match type; only played games pay.
    if (activeGameData.Matchup != MatchType.PlayoffSimulation && activeGameData.Matchup != MatchType.Simulation && activeGameData.Matchup != MatchType.TournamentSimulation && activeGameData.Matchup != MatchType.LeagueSimulation && activeGameData.Matchup != MatchType.PrimeEventSimulation)
    {
      UserProgressionData userProgressionData = AppManager.Instance.StorageManager.UserData.UserProgressionData;
      ProgressionDivision progressionDivision = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(userProgressionData.DivisionRank);
      int iSoftCurrencyToAward = progressionDivision.SoftCurrencyInningPayout;
      // The payout depends on the user's division rank at the time of the call.
      AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, iSoftCurrencyToAward, null, false);
      // record to GameAnalytics
      GameAnalytics.ReportEndOfInningSoftCurrencyEarned(iSoftCurrencyToAward);
      // track for end of inning HUD report
      iEndOfInningSoftCurrencyEarned = iSoftCurrencyToAward;
    }
    return;
  }

  public void PlayOrganRallyIfAppropriate()
  {
    // avoid playing two times in a row when appropriate
    if (bRestrictOrganCheerForNextBatter)
    {
      bRestrictOrganCheerForNextBatter = false;
      return;
    }

    // main drivers are runs, outs, and men on
    bool bNoOutsYet = false;
    bool bCloseGameOverall = false;
    bool bMenOnFirstOnly = false;
    bool bMenInPositionToScore = false;
    bool bUserTeamJustTrailedByOne = false;

    if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 0)
    {
      bNoOutsYet = true;
    }
    // Despite the name, this is true whenever first is occupied, even with other runners on.
    if (AppManager.Instance.ActiveGame.ManOnBase(1))
    {
      bMenOnFirstOnly = true;
    }
    if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
    {
      bMenInPositionToScore = true;
    }
    // The margin is from the batting team's side; positive means the batting side leads.
    int iOurRunDiff;
    if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) 
    {
      iOurRunDiff = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
    }
    else
    {
      iOurRunDiff = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
    }
    // Thresholds widen as innings go on, e.g. in the 9th and later a margin from -4 to +2 counts
    // as close.
    if ((AppManager.Instance.ActiveGame.Scoreboard.Inning > 3 && iOurRunDiff == 0) || (AppManager.Instance.ActiveGame.Scoreboard.Inning > 5 && iOurRunDiff > -2 && iOurRunDiff < 2)
      || (AppManager.Instance.ActiveGame.Scoreboard.Inning > 6 && iOurRunDiff > -3 && iOurRunDiff < 3) || (AppManager.Instance.ActiveGame.Scoreboard.Inning > 8 && iOurRunDiff > -5 && iOurRunDiff < 3))
    {
      bCloseGameOverall = true;
    }
    // Requires a close game, the batting side behind, inning 9 or later, and two outs; the
    // trailing margin can be more than one run.
    if (bCloseGameOverall && iOurRunDiff < 0 && AppManager.Instance.ActiveGame.Scoreboard.Inning > 8 && AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
    {
      bUserTeamJustTrailedByOne = true;
    }

    // simulated match types and lopsided early games get fewer triggers
    if (AppManager.Instance.ActiveGame.Matchup == MatchType.Simulation || AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation || AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation || AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation || AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation || ((iOurRunDiff > 2 || iOurRunDiff < -3) && AppManager.Instance.ActiveGame.Scoreboard.Inning < 6))
    {
      if (!bCloseGameOverall)
      {
        // couple off the regular conditions for differenced requirements
        if ((iOurRunDiff >= 0 && UnityEngine.Random.Range(0.0f, 1.0f) < 0.65f) || (iOurRunDiff < 0 && UnityEngine.Random.Range(0.0f, 1.0f) < 0.40f))
        {
          // Inning 1 keeps its no-outs trigger.
          if (AppManager.Instance.ActiveGame.Scoreboard.Inning > 1)
          {
            bNoOutsYet = false;
          }
        }
        // only kick out this one in cases where it would be the primary trigger
        if ((iOurRunDiff >= 0 && UnityEngine.Random.Range(0.0f, 1.0f) < 0.50f) || (iOurRunDiff < 0 && UnityEngine.Random.Range(0.0f, 1.0f) < 0.30f))
        {
          bMenOnFirstOnly = false;
        }
        // and any cases that rely on a slightly more substantial lead
        if (iOurRunDiff > 0 && UnityEngine.Random.Range(0.0f, 1.0f) < 0.35f)
        {
          bMenInPositionToScore = false;
        }
      }
    }
    // A close game or runners in scoring position favor the rally-going clip; otherwise only a
    // runner on first or no outs can start a rally.
    if ((bCloseGameOverall || bMenInPositionToScore))
    {
      if (bMenOnFirstOnly || bMenInPositionToScore || bNoOutsYet || bUserTeamJustTrailedByOne)
      {
        if (bMenInPositionToScore || ((bCloseGameOverall && bNoOutsYet) || UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f || bUserTeamJustTrailedByOne))
        {
          soundManager.PlayRallyGoing(Vector3.zero);
        }
        else
        {
          soundManager.PlayRallyStart(Vector3.zero, true);
        }
      }
      else if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.20f || AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
      {
        soundManager.PlayRallyStart(Vector3.zero, true);
      }
    }
    else if ((bMenOnFirstOnly && UnityEngine.Random.Range(0.0f, 1.0f) < 0.6f) || bNoOutsYet)
    {
      // The second argument is true only in innings 1 and 2.
      soundManager.PlayRallyStart(Vector3.zero, (AppManager.Instance.ActiveGame.Scoreboard.Inning < 3));
    }
  }

  public void UpdateUserAchievementsAsAppropriate(bool bEndOfGame)
  {
    // only dealing with user-controlled teams
    bool bIsHomeTeam;
    // The user is assumed to be the visiting team whenever the home team's user ID does not match.
    if (AppManager.Instance.ActiveGame.HomeTeam.UserID == AppManager.Instance.StorageManager.UserData.ID)
    {
      bIsHomeTeam = true;
    }
    else
    {
      bIsHomeTeam = false;
    }

    // main call knows what to be updating depending on game state; it reports whether anything changed that should be saved to the server
    bool bUpdatesDone = false;
    if (bEndOfGame)
    {
      bUpdatesDone = Achievements.UpdateUserAchievementDataAtEndOfGame(AppManager.Instance.ActiveGame, bIsHomeTeam, out strEndOfInningAwardAchieved, out iAchievementCount);
    }
    else
    {
      bUpdatesDone = Achievements.UpdateAllUserAchievementLevelsAtEndOfInning(AppManager.Instance.ActiveGame, bIsHomeTeam, out strEndOfInningAwardAchieved, out iAchievementCount);
    }

    // Saves to the server only when the achievement call reports a change.
    if (bUpdatesDone)
    {
      SaveUserAchievementDataToServerSilent();
    }
    return;
  }
}
