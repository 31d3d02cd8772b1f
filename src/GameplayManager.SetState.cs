/*
 * Runs the entry actions of the gameplay state machine. SetState stores the new state and enables
 * the exit button only for the choice screens. It then does the work tied to that state and
 * finally raises OnStateChange with the new and previous states. That work covers pitch
 * preparation (special pitches, steals, pickoffs, pre-pitch delay), ball and strike calls with
 * crowd audio, hit-ball flight and fielder restarts, end-of-play results, and a chain of HUD
 * popups that each receive callbacks. Fields such as isPitchout, isIntentionalWalk, prePitchTime,
 * playerRunnerForDecision, reward and baseballSim.hitResult carry values written by one case to a
 * later one. Two cases call SetState again from inside the switch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zenmetor.Localization;

public partial class GameplayManager : MonoBehaviour {
	
    /// <summary>
    /// The field state is written before the switch, so any helper called from a case that reads
    /// state already sees newState; oldState exists only to be handed to OnStateChange at the end.
    /// When a case calls SetState again (start of inning going to simulation, two strikes while
    /// bunting), the nested call runs its whole switch and raises its own OnStateChange first. The
    /// outer call then resumes, finishes its case and raises OnStateChange(newState, oldState),
    /// even though state by then holds the nested value.
    /// </summary>
    private void SetState(int newState) {
		int oldState = state;
		state = newState;

        // Five states enable the exit button: choosing the pitcher or batter athlete, the strategy
        // dialog, and the pinch hitter and pinch runner selections. Every other state disables it,
        // including one entered through a nested SetState call, so a newly added state has no exit
        // button unless it is listed here.
        if (state == STATE_CHOOSE_ATHLETE_AS_PITCHER || state == STATE_CHOOSE_ATHLETE_AS_BATTER || state == STATE_SHOW_CHOOSE_STRATEGY_DIALOG || state == STATE_SHOW_PINCH_HITTER_SELECTION || state == STATE_SHOW_PINCH_RUNNER_SELECTION) {
            HUDController.Instance.EnableOrDisableExitButton(true);
        }
        else {
            HUDController.Instance.EnableOrDisableExitButton(false);
        }

        // Switch sections in C# share one declaration space, so inningString and team are declared
        // here for several cases. Locals declared inside one case (tutorialStep, headerText,
        // bodyText, fieldingTeamBoostID, franchisePlayersInGame, bHitterIsFranchisePlayer,
        // substitutionOne and its siblings, pinchHitterBoostID, newPitcherName, rewardPrePrompt,
        // formatString) are likewise visible in later cases. They count as unassigned there,
        // though, which is why those later cases give them values again before reading them.
        string inningString;
        TeamData team;
        switch (state) {
		case STATE_PREPARING_GAME:
			// Reset runs first, then every per-pitch swing and contact flag is cleared so the
			// previous pitch cannot affect this pitch's messages or crowd reactions. isStealing
			// and isBunting are not cleared here, so a steal or bunt chosen earlier still applies
			// to this pitch.
			this.Reset();
            didSwing = false;
            didHit = false;
            didBackAway = false;
            didHitByPitch = false;
            alreadyStartedBuntAnimation = false;
            bSwungAtBadPitch = false;
            bSwungTooEarly = false;
            bSwungTooLate = false;

            // Practice swings before the pitch are allowed only outside the tutorial; the pending
            // flags and the delay are cleared on every pitch either way.
            if (AppManager.Instance.ActiveGame.IsTutorial == false) {
                practiceSwingEnabled = true;
            }
            else {
                practiceSwingEnabled = false;
            }
            practiceSwingPending = false;
            tapHomePlatePending = false;
            practiceSwingDelay = 0f;
            
            // The pitcher's normal pitch type and target are chosen first, from the user's innings
            // played. The wild pitch, passed ball and hit-by-pitch paths below replace them, and a
            // pitchout or intentional walk overwrites them again further down, so this call has to
            // stay before those overrides.
            this.fieldingManager.Pitcher.determinePitchTypeAndTarget(AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed);

            // The wild pitch and passed ball choices live only in these locals until they are
            // copied into hitResult below. The other special-pitch flags are fields and are
            // cleared on every pitch, so a pitchout or hit-by-pitch from the last pitch never
            // carries over.
            bool bWildPitch = false;
            bool bPassedBall = false;
            isPitchout = false;
            isIntentionalWalk = false;
            isHitAndRun = false;
            isHitByPitch = false;

            if (AppManager.Instance.ActiveGame.IsTutorial == false) {
                 // Outside the tutorial the simulation decides on every pitch, from the pitcher's
                 // and batter's data, whether this batter is walked intentionally.
                 isIntentionalWalk = baseballSim.ShouldThePitcherTryToIntentionallyWalkThisHitter(fieldingManager.Pitcher.Data, fieldingManager.Batter.Data);
                
                // Wild pitch, passed ball and pitchout are only considered on a 0-0 count with no
                // intentional walk and no steal under way. The else-if chain tries them in that
                // order, so at most one of the three is chosen for a pitch.
                if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 && isIntentionalWalk == false && isStealing == false) {
                    // if not having an intentional walk, see if a wild pitch or a passed ball should be used instead
                    if (baseballSim.ShouldThePitcherThrowAWildPitch(fieldingManager.Pitcher.Data)) {
                        bWildPitch = true;
                        fieldingManager.Pitcher.OverridePitchTypeAndTargetForWildPitch(fieldingManager.Batter);
                    }
                    else if (baseballSim.ShouldTheCatcherAllowAPassedBall()) {
                        bPassedBall = true;
                        fieldingManager.Pitcher.OverridePitchTypeAndTargetForPassedBall(fieldingManager.Batter);
                    }
                    else if (baseballSim.ShouldTheDefenseThrowAWastedPitchout(false)) {    // false prevents it from being done during steals
                        isPitchout = true;
                    }
                }

                // A hit-by-pitch is rolled only when none of the other special pitches was chosen,
                // no steal is under way and the batter is not bunting or on a hit-and-run. When it
                // triggers, the pitch type and target are moved onto the batter.
                if (isIntentionalWalk == false && isPitchout == false && bWildPitch == false && bPassedBall == false && isHitAndRun == false && isStealing == false && isBunting == false) {
                    if (baseballSim.ShouldBatterBeHitByAPitch(fieldingManager.Pitcher.Data, false)) {
                        isHitByPitch = true;
                        fieldingManager.Pitcher.OverridePitchTypeAndTargetForHitByPitch(fieldingManager.Batter);
                    }
                }
            }
            else {
                // In the tutorial none of the special pitches are rolled. On the first lesson at a
                // 0-0 count the tap-to-hit flag is raised, and further down in this case it shows
                // the prompt and sets the tutorial pre-pitch time.
                if (AppManager.Instance.ActiveGame.TutorialStep == 0 && AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0) {
                    bTellingBatterToTapToHit = true;
                }
            }
            
            // The pre-pitch delay is built in steps, and each later rule overrides the earlier
            // ones: standard, extended on a 0-0 count, extended once on request, extended after a
            // foul, super-extended for a steal, one second shorter after a random home-plate tap,
            // and finally the tutorial value. For example, a steal after a random tap ends at
            // SUPER_EXTENDED_PRE_PITCH_TIME minus 1.
            this.prePitchTime = STANDARD_PRE_PITCH_TIME;
            
            if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0) {
                // first pitch, give the user extra time to get ready!
                this.prePitchTime = EXTENDED_PRE_PITCH_TIME;
            }
            // bExtendPrePitchTime is a one-shot request: it is consumed and cleared here, so only
            // the next pitch gets the longer wait.
            if (bExtendPrePitchTime == true) {
                this.prePitchTime = EXTENDED_PRE_PITCH_TIME;
                bExtendPrePitchTime = false;
            }
            // The foul check reads the hitResult left by the previous play. Resetting it also
            // means the steal-attempt check and the wild pitch and passed ball comparisons further
            // down see the reset value, not the foul.
            if (this.baseballSim.IsHitResultAFoul() == true) {
                // foul - give user extra time to get ready!
                this.prePitchTime = EXTENDED_PRE_PITCH_TIME;
                this.baseballSim.ResetHitResult();      // this will make sure the extra time only comes into play once
            }

            // A steal attempt left as the previous result gets the super-extended delay once and
            // is cleared the same way as a foul.
            if (baseballSim.IsHitResultAStealAttempt()) {
                prePitchTime = SUPER_EXTENDED_PRE_PITCH_TIME;
                baseballSim.ResetHitResult();
            }
            // With a steal on, its outcome is settled now, before the pitch is thrown, by
            // DetermineIfRunnerStealsSafely writing hitResult. The pickoff and pitchout rolls are
            // independent. With a runner on first and second base empty, a thrown-out steal
            // therefore becomes a pickoff 20% of the time and a pitchout 0.8 × 0.2 = 16% of the
            // time. In other base situations it becomes a pitchout 20% of the time.
            if (IsStealing) {
                prePitchTime = SUPER_EXTENDED_PRE_PITCH_TIME;
                baseballSim.DetermineIfRunnerStealsSafely();
                if (baseballSim.hitResult == BaseballSim.EHitResult.OutOnSteal && (UnityEngine.Random.Range(0.0f, 1.0f) < 0.2f) && AppManager.Instance.ActiveGame.ManOnBase(1) && (AppManager.Instance.ActiveGame.ManOnBase(2) == false)) {
                    // if it is a steal and player is thrown out, 20% of the time switch this to a pickoff!
                    isPickoff = true;
                    baseballSim.hitResult = BaseballSim.EHitResult.OutOnPickoff;
                }
                else if (baseballSim.hitResult == BaseballSim.EHitResult.OutOnSteal && (UnityEngine.Random.Range(0.0f, 1.0f) < 0.2f)) {
                    // otherwise the pitcher sometimes throws a wasted pitch first
                    isPitchout = true;
                }
            }
            else if (bWildPitch){
                // A wild pitch or passed ball becomes the play's result only here, in the branch
                // with no steal; a steal already ruled both out through the 0-0 check above.
                baseballSim.hitResult = BaseballSim.EHitResult.WildPitch;
            }
            else if (bPassedBall){
                baseballSim.hitResult = BaseballSim.EHitResult.PassedBall;
            }
            else if (baseballSim.hitResult != BaseballSim.EHitResult.WildPitch && baseballSim.hitResult != BaseballSim.EHitResult.PassedBall && baseballSim.ShouldUserGetChoiceForSteal() && (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0) && (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0) && (AppManager.Instance.ActiveGame.ManOnBase(1)) && (AppManager.Instance.ActiveGame.ManOnBase(2) == false)) {
                // the chance of a pickoff throw depends on the speed rating of the runner on first
                float fPickoffChance = 0.20f;
                // A pickoff throw is considered only when nothing else special happened: no steal,
                // no wild pitch or passed ball result, a steal choice is on offer, the count is
                // 0-0, a runner is on first and second is empty. The speed read here, through the
                // local named batterSpeed, is the runner on first's. Below 4 gives 5%, 4 to 6
                // gives 12.5%, and 7 or more gives 22.5%.
                int batterSpeed = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst).SpeedRating;
                if (batterSpeed < 4) {       
                    fPickoffChance = 0.05f;
                }
                else if (batterSpeed < 7) {
                    fPickoffChance = 0.125f;
                }
                else {
                    fPickoffChance = 0.225f;
                }
                // A thrown pickoff marks the result SafeOnPickoff, which the pickoff state uses to
                // send the runner back. If no pickoff is thrown, a balk is rolled at 2% when the
                // simulation reports a possible balk situation. For a runner rated 8 that gives (1
                // − 0.225) × 0.02 ≈ 1.55%.
                if ((UnityEngine.Random.Range(0.0f, 1.0f) < fPickoffChance)) {
                    isPickoff = true;
                    baseballSim.hitResult = BaseballSim.EHitResult.SafeOnPickoff;
                }
                else if (baseballSim.IsThisAPossibleBalkSituation() && UnityEngine.Random.Range(0.0f, 1.0f) < 0.02f) {
                    isPickoff = true;
                    baseballSim.hitResult = BaseballSim.EHitResult.BalkOnPickoff;
                }
            }
            
            
            // Pitchouts and intentional walks, including a pitchout picked during a steal just
            // above, replace the chosen pitch with a medium-height fastball thrown wide. This runs
            // after all the overrides above, so it is the final pitch choice for those cases.
            if (isPitchout || isIntentionalWalk) {
                PlayerData batterData = fieldingManager.Batter.Data;
                PlayerData pitcherData = fieldingManager.Pitcher.Data;
                // move the wasted 'ball off the plate' pitch location to suit the handedness of the batter
                EHorizontalTarget horizontalTarget;
                if (batterData.Handedness == EHandedness.Right || (batterData.Handedness == EHandedness.Both && pitcherData.Handedness == EHandedness.Left)) {
                    // batter is right [batting right or batting both against a southpaw]
                    horizontalTarget = EHorizontalTarget.PitchoutRight;
                }
                else {
                    // Reached for a left-handed batter, or for a switch hitter facing a pitcher
                    // who is not left-handed.
                    horizontalTarget = EHorizontalTarget.PitchoutLeft;
                }
                fieldingManager.Pitcher.currentHorizontalTarget = horizontalTarget;
                fieldingManager.Pitcher.currentVerticalTarget = EVerticalTarget.Medium;
                fieldingManager.Pitcher.currentPitch = EPitchType.Fastball;
            }


            // A random tap of home plate before the at-bat takes one second off this pitch's delay
            // and is consumed here, so it affects only the next pitch. For example, the extended
            // first-pitch delay becomes EXTENDED_PRE_PITCH_TIME − 1.
            if (didRandomTapHomePlate) {
                prePitchTime += -1.0f;
                didRandomTapHomePlate = false;
            }

            // The tutorial prompt is applied last, so its pre-pitch time replaces every adjustment
            // above, including the one-second tap reduction.
            if (bTellingBatterToTapToHit) {
                HUDController.Instance.ShowPlayResult(Zenmetor.Localization.Strings.GetString("Tap Anywhere to Hit!"));
                prePitchTime = TUTORIAL_FIRST_PITCH_EXTENDED_PRE_PITCH_TIME;
            }

            // Before every pitch the background crowd is restarted at a level computed for the
            // current game situation.
            float dPreplayVolume = ComputePrePlayCrowdVolume();
			soundManager.StartBackgroundCrowd(dPreplayVolume);
			
			break;
        // Entering the windup starts the countdown to the release, and practice swings are
        // switched off and any pending one is dropped for the delivery.
        case STATE_PITCHER_WINDING_UP:
            timeRemainingTilPitcherReleasesPitch = PITCHER_WINDUP_TIL_RELEASE_TIME;
            practiceSwingEnabled = false;
            practiceSwingPending = false;
			break;
        // Here only SafeOnPickoff and BalkOnPickoff move the runner back; an OutOnPickoff result
        // from the steal check gets no runner call in this case. preCutToBaseTime is set to a
        // quarter second.
        case STATE_EVENT_RUN_PICKOFF:
            HUDController.Instance.DimScoreboard(true);
            if (baseballSim.hitResult == BaseballSim.EHitResult.SafeOnPickoff) {
                fieldingManager.SendRunnerBackSafelyOnPickoffThrow();
            }
            else if (baseballSim.hitResult == BaseballSim.EHitResult.BalkOnPickoff) {
                fieldingManager.SendRunnerBackSafelyOnBalkPickoffThrow();
            }
            preCutToBaseTime = .25f;
            break;
		// The pitch uses targetTrajectory, targetTime and the rotation values prepared before this
		// state; the ball is launched first and given its spin afterwards. A pitchout and an
		// intentional walk each show a small label, both through the local named strPitchout.
		case STATE_PITCH_BALL:
            fieldingManager.Ball.EnableTrail(true);
            fieldingManager.Pitcher.ReleaseBall();
			fieldingManager.LaunchBall(targetTrajectory, targetTime);
            fieldingManager.Ball.SetRotation(targetRotationAxis, targetRotationSpeed);
            if (isPitchout)
            {
                string strPitchout = Strings.GetString("Pitchout!");
                HUDController.Instance.ShowSmallText(strPitchout, false);
            }
            else if (isIntentionalWalk)
            {
                string strPitchout = Strings.GetString("Intentional Walk");
                HUDController.Instance.ShowSmallText(strPitchout, false);
            }
			break;
        case STATE_CHOOSE_ATHLETE_AS_PITCHER:
            // In the top half the home team is fielding, so its pitcher is the one shown.
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                team = AppManager.Instance.ActiveGame.HomeTeam;
            }
            else
            {
                team = AppManager.Instance.ActiveGame.VisitingTeam;
            }
            // The fielding team's current pitcher is looked up by ID and shown in a centered info
            // popup, with DismissPitcherPopup as its callback.
            PlayerData pitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(team.Pitcher);
            HUDController.Instance.ShowPitcherInfoDialogCentered(pitcher, team, DismissPitcherPopup);
			break;
		// The extra-base decision depends on hitResult: Single, Double, or anything else handled
		// as a fly out. Each branch picks the runner the user decides for and stores it in the
		// field playerRunnerForDecision, which the end-of-play upsell check also receives. It then
		// sets the two choice labels and records how far runners already moved in
		// iBasesGainedByRunnersBeforeExtraBaseChoice: 1 for a single, 2 for a double, 0 for a fly
		// out.
		case STATE_DECIDE_RUNNER_EXTRA_BASE:
            string text_TagDown = string.Empty;
            string text_TagDownFullInfo = string.Empty;
            string text_TagUp_Choice1 = string.Empty;
            string text_TagUp_Choice2 = string.Empty;
            string text_Hit = string.Empty;
            int batterRunnerSpeed = 0;
            if (baseballSim.hitResult == BaseballSim.EHitResult.Single) {
                text_Hit = Strings.GetString("Single");
                iBasesGainedByRunnersBeforeExtraBaseChoice = 1;
                // The string "-1" marks an empty base on the scoreboard. On a single, the runner
                // on third is asked about going home; if third is empty, the runner on second is
                // asked about going to third.
                if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1")
                {
                    text_TagDown = Strings.GetString("{0} is rounding 3rd...");
                    text_TagDownFullInfo = Strings.GetString("{0} Speed: {1}");
                    playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
                    text_TagUp_Choice1 = Strings.GetString("Go Home!");
                    text_TagUp_Choice2 = Strings.GetString("Stay at 3rd!");
                }
                else {
                    text_TagDown = Strings.GetString("{0} is rounding 2nd...");
                    text_TagDownFullInfo = Strings.GetString("{0} Speed: {1}");
                    playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
                    text_TagUp_Choice1 = Strings.GetString("Go to 3rd!");
                    text_TagUp_Choice2 = Strings.GetString("Stay at 2nd!");
                }
                text_TagDown = string.Format(text_TagDown, playerRunnerForDecision.Lastname);

                // Both texts come from the chosen runner: the header gets the last name, and the
                // detail line gets the name and SpeedRating, so a runner rated 7 yields the name
                // followed by "Speed: 7".
                batterRunnerSpeed = playerRunnerForDecision.SpeedRating;
                text_TagDownFullInfo = string.Format(text_TagDownFullInfo, playerRunnerForDecision.Lastname, batterRunnerSpeed);
            }
            else if (baseballSim.hitResult == BaseballSim.EHitResult.Double) {
                // On a double the runner on third is always the one asked, so this branch relies
                // on third base being occupied when a double reaches this state.
                text_TagDown = Strings.GetString("{0} is rounding 3rd...");
                text_TagDownFullInfo = Strings.GetString("{0} Speed: {1}");
                text_Hit = Strings.GetString("Double");
                iBasesGainedByRunnersBeforeExtraBaseChoice = 2;
                playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
                text_TagUp_Choice1 = Strings.GetString("Go Home!");
                text_TagUp_Choice2 = Strings.GetString("Stay at 3rd!");
                text_TagDown = string.Format(text_TagDown, playerRunnerForDecision.Lastname);

                batterRunnerSpeed = playerRunnerForDecision.SpeedRating;
                text_TagDownFullInfo = string.Format(text_TagDownFullInfo, playerRunnerForDecision.Lastname, batterRunnerSpeed);
            }
            else { // flyout
                text_Hit = Strings.GetString("Fly Out");
                iBasesGainedByRunnersBeforeExtraBaseChoice = 0;
                // On a fly out the runner on third tags up for home when third is occupied,
                // otherwise the runner on second tags up for third; the header text is the same
                // either way.
                if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1") {
                    playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird);
                    text_TagUp_Choice1 = Strings.GetString("Go Home!");
                    text_TagUp_Choice2 = Strings.GetString("Stay at 3rd!");
                }
                else {
                    playerRunnerForDecision = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
                    text_TagUp_Choice1 = Strings.GetString("Go to 3rd!");
                    text_TagUp_Choice2 = Strings.GetString("Stay at 2nd!");
                }
                text_TagDown = Strings.GetString("{0} is ready to tag up...");
                text_TagDownFullInfo = Strings.GetString("{0} Speed: {1}");
                text_TagDown = string.Format(text_TagDown, playerRunnerForDecision.Lastname);
                
                batterRunnerSpeed = playerRunnerForDecision.SpeedRating;
                text_TagDownFullInfo = string.Format(text_TagDownFullInfo, playerRunnerForDecision.Lastname, batterRunnerSpeed);
            }

			// The popup also shows the current outs; the first label goes with
			// DecideRunnerGoChoiceAndUpdateStates and the second with DecideRunnerStayChoice.
			HUDController.Instance.ShowRunnerExtraBaseChoicesPopup(text_Hit, text_TagDown, text_TagDownFullInfo, AppManager.Instance.ActiveGame.Scoreboard.Outs, text_TagUp_Choice1, text_TagUp_Choice2, DecideRunnerGoChoiceAndUpdateStates, DecideRunnerStayChoice);
			break;
		// A new batter clears the per-pitch state through Reset, cancels any bunt and turns
		// practice swings back on.
		case STATE_CHOOSE_ATHLETE_AS_BATTER:
			Reset();
			isBunting = false;

            practiceSwingEnabled = true;
            practiceSwingPending = false;

            didRandomTapHomePlate = false;
			// Random.Range with integer arguments excludes the upper bound, so it returns 0 to 19.
			// The values 0 to 3 give a 4 in 20 = 20% chance of the tap animation, and
			// didRandomTapHomePlate then takes a second off the next pre-pitch delay.
			if (UnityEngine.Random.Range(0, 20) <= 3) {
				fieldingManager.MakeBatterTapHome();
				didRandomTapHomePlate = true;
			}
            // The batting side is chosen by inning half: in the top half the visitors bat. This
            // side's lineup slot, player stats, franchise players and boost ID are collected here.
            // The local named fieldingTeamBoostID receives the batting team's BattingBoostID and
            // stays null when that ID is empty.
            TeamData batterTeam;
            string fieldingTeamBoostID = null;
            int nextNormalBatterIndex = -1;
            DictionaryOfStats userDataForStat;
            List<string> franchisePlayersInGame = null;
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                nextNormalBatterIndex = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
                batterTeam = AppManager.Instance.ActiveGame.VisitingTeam;
                userDataForStat = AppManager.Instance.ActiveGame.VisitingTeam.PlayerStats;
                if (AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame != null) {
                    franchisePlayersInGame = AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame;
                }
                if (!string.IsNullOrEmpty(AppManager.Instance.ActiveGame.VisitingTeam.BattingBoostID)) {
                    fieldingTeamBoostID = AppManager.Instance.ActiveGame.VisitingTeam.BattingBoostID;
                }
            }
            else
            {
                nextNormalBatterIndex = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
                batterTeam = AppManager.Instance.ActiveGame.HomeTeam;
                userDataForStat = AppManager.Instance.ActiveGame.HomeTeam.PlayerStats;
                if (AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame != null) {
                    franchisePlayersInGame = AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame;
                }
                if (!string.IsNullOrEmpty(AppManager.Instance.ActiveGame.HomeTeam.BattingBoostID)) {
                    fieldingTeamBoostID = AppManager.Instance.ActiveGame.HomeTeam.BattingBoostID;
                }
            }

			PlayerData batter = fieldingManager.Batter.Data;
            // The loop visits every roster position value from Catcher up to LeftField in numeric
            // order and stops at the one whose ID matches the batter. With no match it exits with
            // batterPosition one step past LeftField, and that value is what the dialog receives.
            ERosterPositionType batterPosition = ERosterPositionType.Catcher;
            for (; batterPosition <= ERosterPositionType.LeftField; batterPosition++)
            {
                if (batterTeam.RosterData.GetID(batterPosition) == batter.ID)
                {
                    break;
                }
            }
            // The batter dialog gets two stat dictionaries: the batting team's PlayerStats, and
            // the local user's PlayerStats passed as the opponent data.
            DictionaryOfStats opponentDataForStat = AppManager.Instance.StorageManager.UserData.PlayerStats;
               
            // bPitcherHanded is true only for a left-handed pitcher.
            bool bPitcherHanded = fieldingManager.Pitcher.Data.Handedness == EHandedness.Left;
            bool bHitterIsFranchisePlayer = false;
            // Franchise status is checked only when the team has a franchise player list;
            // otherwise the batter is not marked as one.
            if (franchisePlayersInGame != null) {
                bHitterIsFranchisePlayer = franchisePlayersInGame.Contains(batter.ID);
            }
            // Whether a good or bad matchup note appears depends on the user's innings played as
            // well as on the batter and pitcher.
            bool bShowMatchupNote = baseballSim.ShouldShowGoodOrBadBatterPitchupMatchupNoteForThisPlay(AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed, batter, fieldingManager.Pitcher.Data);

            // NextBatterSlot is zero-based, so adding one gives the lineup number shown; slot 0 is
            // shown as batter 1.
            HUDController.Instance.ShowBatterInfoDialogCentered(batter, nextNormalBatterIndex + 1, batterPosition, userDataForStat, opponentDataForStat, bPitcherHanded, bShowMatchupNote, fieldingManager.Pitcher.Data, bHitterIsFranchisePlayer, fieldingTeamBoostID, DismissBatterPopup);

			// Every new batter also triggers the infield positioning message and organ rally
			// checks after the dialog is requested.
			this.DisplayInfieldPositioningMessageIfAppropriate ();

            this.PlayOrganRallyIfAppropriate();

			break;
		// The tutorial popup text follows TutorialStep: 0 is hitting, 1 is balls and strikes, 2 is
		// the final lesson, and any other value is the finish. In the first three steps the header
		// changes when Outs is above zero, so Outs must be read here, before it is cleared further
		// down.
		case STATE_SHOW_TUTORIAL_POPUP:
            Reset();
            
            isBunting = false;
            int tutorialStep = AppManager.Instance.ActiveGame.TutorialStep;
            string headerText, bodyText;
            if (tutorialStep == 0) {
                if (AppManager.Instance.ActiveGame.Scoreboard.Outs > 0) {
                    headerText = Strings.GetString("Learn to Hit:");
                }
                else {
                    headerText = Strings.GetString("Welcome!  Learn to Play:");
                }
                bodyText = Strings.GetString("Tap Anywhere to Hit");
            }
            else if (tutorialStep == 1) {
                if (AppManager.Instance.ActiveGame.Scoreboard.Outs > 0) {
                    headerText = Strings.GetString("Learn Balls and Strikes:");
                }
                else {
                    headerText = Strings.GetString("Nice Hit!  Now:");
                }
                bodyText = Strings.GetString("Be Patient: Only Swing at Strikes!");
            }
            else if (tutorialStep == 2) {
                // At step 2 a Lineout result also picks the praise header, even when outs are
                // recorded.
                if (AppManager.Instance.ActiveGame.Scoreboard.Outs > 0 && baseballSim.hitResult != BaseballSim.EHitResult.Lineout) {
                    headerText = Strings.GetString("Final Lesson:");
                }
                else {
                    headerText = Strings.GetString("Good Swing!  Finally:");
                }
                bodyText = Strings.GetString("Lay Off Curves then Crush a Fastball!");
                
                // Reaching step 2 marks the tutorial as tried and saves the user stats. It then
                // starts the login bonus count from the current time at zero days and saves the
                // misc user data.
                AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedTutorial = true;
                SaveUserStatsToServerSilent();

                AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusStartTime = AppManager.Instance.StorageManager.CurrentDateTime();
                AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar = 0;
                AppManager.Instance.StorageManager.SaveMiscUserData(null);
            }
            else { // finish
                // Any step above 2 ends the tutorial: completion is reported, the background crowd
                // fades to zero and a big cheer plays.
                GameAnalytics.ReportTutorialCompleted();
                headerText = Strings.GetString("Great Job, You're Ready!");
                bodyText = Strings.GetString("Play Games against Friends!\nBuild a Championship Team!");
                
                soundManager.SetBackgroundCrowdVolumeGradual(0.0f, false);
                soundManager.PlayAudioSource(AudioCrowdBigCheer, .5f, .6f);
            }
            // Outs are cleared only after the headers above have read them, so each tutorial popup
            // leaves the next lesson starting with no outs.
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs > 0) {
                AppManager.Instance.ActiveGame.Scoreboard.Outs = 0;
            }
            HUDController.Instance.ShowTutorialPopup(headerText, bodyText, DismissTutorialPopup);
			break;
        // The try-again popup reuses tutorialStep, headerText and bodyText declared in the
        // tutorial case and assigns each of them again. Steps 0 and 1 get their own hints, and
        // every later step gets the same one.
        case STATE_SHOW_TUTORIAL_TRY_AGAIN_POPUP:
            tutorialStep = AppManager.Instance.ActiveGame.TutorialStep;
            headerText = Strings.GetString("Try Again:");
            if (tutorialStep == 0) {
                bodyText = Strings.GetString("Time Your Swing");
            }
            else if (tutorialStep == 1) {
                bodyText = Strings.GetString("Don't Swing at Everything");
            }
            else {
                bodyText = Strings.GetString("Wait for Your Pitch");
            }
            HUDController.Instance.ShowTutorialPopup(headerText, bodyText, DismissTutorialTryAgainPopup);
            break;
        // The strategy dialog starts with Reset and the same 20% random home-plate tap as a new
        // batter.
        case STATE_SHOW_CHOOSE_STRATEGY_DIALOG:
            Reset();

            didRandomTapHomePlate = false;
            if (UnityEngine.Random.Range(0, 20) <= 3) {
                fieldingManager.MakeBatterTapHome();
                didRandomTapHomePlate = true;
            }
            
            // A bunt is cancelled only on a fresh 0-0 count, so one chosen earlier in the at-bat
            // stays in force for the following pitches.
            if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 && AppManager.Instance.ActiveGame.Scoreboard.Balls == 0) {
                isBunting = false;
            }
            PlayerData bestTeamAHitter = fieldingManager.Batter.Data;
            PlayerData spdTeamManOnBase;
            int bestTeamABattingRating;
            int bestTeamAPowerRating;
            int bestTeamASpeedForHitter;
            int runnerSpeedRating;
            int spdTeamBuntRating;
            bool spdTeamBuntFree;
            string strSpdTeamManOnBaseDesc;
            string strInningAbPlayerNameAndUniform;
            string strRunnerNameForChoice;
            bool bRunnerChoiceAvailable;
            // Runner details are shown when a steal or pinch-runner choice exists. The runner on
            // second is described when second is occupied, otherwise the runner on first.
            if (baseballSim.ShouldUserGetChoiceForSteal() || baseballSim.ShouldUserGetChoiceForPinchRunner()) {
                // if a steal or pinch runner is possible, tell the user who the runner is
                bRunnerChoiceAvailable = true;
                if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
                    spdTeamManOnBase = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond);
                    strSpdTeamManOnBaseDesc = Strings.GetString("Man on 2nd:");
                }
                else {
                    spdTeamManOnBase = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst);
                    strSpdTeamManOnBaseDesc = Strings.GetString("Man on 1st:");
                }
                // The label is the first character of Firstname followed by a period and Lastname,
                // so Firstname must be non-empty for the indexing to succeed.
                strRunnerNameForChoice = string.Format(Strings.GetString("{0}. {1}"), spdTeamManOnBase.Firstname[0], spdTeamManOnBase.Lastname);
                runnerSpeedRating = spdTeamManOnBase.SpeedRating;
            }
            else {
                // Without a runner choice the description falls back to the game's men-on-base
                // string, and the speed shown is 0.
                bRunnerChoiceAvailable = false;
                strRunnerNameForChoice = string.Empty;
                runnerSpeedRating = 0;
                strSpdTeamManOnBaseDesc = AppManager.Instance.ActiveGame.MenOnBaseStringID();
            }
            // The bunt rating is derived from the hitter's power and speed; it is 0 when no bunt
            // choice is offered.
            if (baseballSim.ShouldUserGetChoiceForBunt()) {
                spdTeamBuntFree = true;
                spdTeamBuntRating = baseballSim.GetBuntRatingFromPowerAndSpeed(bestTeamAHitter.PowerRating, bestTeamAHitter.SpeedRating);
            }
            else {
                spdTeamBuntFree = false;
                spdTeamBuntRating = 0;
            }
            strInningAbPlayerNameAndUniform = string.Format(Strings.GetString("{0} {1}"), bestTeamAHitter.Firstname, bestTeamAHitter.Lastname);
            bestTeamABattingRating = bestTeamAHitter.HittingRating;
            bestTeamAPowerRating = bestTeamAHitter.PowerRating;
            bestTeamASpeedForHitter = bestTeamAHitter.SpeedRating;
            // The batting team is picked again here because C# treats the locals declared in the
            // new-batter case as unassigned in this section. fieldingTeamBoostID,
            // franchisePlayersInGame and bHitterIsFranchisePlayer therefore get values on every
            // path below.
            int nextNormalBatterSlot = -1;
            fieldingTeamBoostID = null;
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                nextNormalBatterSlot = AppManager.Instance.ActiveGame.VisitingTeam.NextBatterSlot;
                if (AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame != null) {
                    franchisePlayersInGame = AppManager.Instance.ActiveGame.VisitingTeam.FranchisePlayersInGame;
                }
                else {
                    franchisePlayersInGame = null;
                }
                if (!string.IsNullOrEmpty(AppManager.Instance.ActiveGame.VisitingTeam.BattingBoostID)) {
                    fieldingTeamBoostID = AppManager.Instance.ActiveGame.VisitingTeam.BattingBoostID;
                }
            }
            else
            {
                nextNormalBatterSlot = AppManager.Instance.ActiveGame.HomeTeam.NextBatterSlot;
                if (AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame != null) {
                    franchisePlayersInGame = AppManager.Instance.ActiveGame.HomeTeam.FranchisePlayersInGame;
                }
                else {
                    franchisePlayersInGame = null;
                }
                if (!string.IsNullOrEmpty(AppManager.Instance.ActiveGame.HomeTeam.BattingBoostID)) {
                    fieldingTeamBoostID = AppManager.Instance.ActiveGame.HomeTeam.BattingBoostID;
                }
            }
            if (franchisePlayersInGame != null) {
                bHitterIsFranchisePlayer = franchisePlayersInGame.Contains(bestTeamAHitter.ID);
            }
            else {
                bHitterIsFranchisePlayer = false;
            }
            // The dialog receives callbacks for hit away, steal, bunt, pinch hit and pinch run,
            // plus four flags from fresh calls to the ShouldUserGetChoice methods that tell it
            // which choices are offered. The pinch run callback has no label string of its own.
            HUDController.Instance.ShowChooseStrategyDialog(bestTeamAHitter, strInningAbPlayerNameAndUniform, nextNormalBatterSlot + 1, bestTeamABattingRating, bestTeamAPowerRating, bestTeamASpeedForHitter, spdTeamBuntFree, spdTeamBuntRating, strSpdTeamManOnBaseDesc, bRunnerChoiceAvailable, strRunnerNameForChoice, runnerSpeedRating, bHitterIsFranchisePlayer, fieldingTeamBoostID,
                                                          Strings.GetString("HitAway"),
                                                          HitAwayAction,
                                                          Strings.GetString("Steal"),
                                                          StealAction,
                                                          Strings.GetString("Bunt"),
                                                          BuntAction,
                                                          Strings.GetString("Pinch Hit"),
                                                          PinchHitAction,
                                                          PinchRunAction,
                                                          baseballSim.ShouldUserGetChoiceForSteal(),
                                                          baseballSim.ShouldUserGetChoiceForBunt(),
                                                          baseballSim.ShouldUserGetChoiceForPinchHitter(),
                                                          baseballSim.ShouldUserGetChoiceForPinchRunner()
                                                          );
            this.DisplayInfieldPositioningMessageIfAppropriate();
            PlayOrganRallyIfAppropriate();
			break;
		// Ending a half inning runs in this order: daily challenges, a silent game save, crediting
		// the pitcher with an inning for fatigue, announcer and crowd audio, leaderboard update,
		// camera freeze, benches, advancing InningHalf, then the popup.
		case STATE_SHOW_END_OF_INNING:
            UpdateCumulativeDailyChallenges();

            StoreGameSilent(false);
            baseballSim.CreditTeamPitcherWithInningPitchedForFatigueComputation();

            // An inning counts as uneventful when it had no hits, no runs and fewer than 4 plays;
            // the announcer line receives this flag.
            bool littleEventInningHappened = false;
            if (AppManager.Instance.ActiveGame.CurrentInningLog.HitsCount == 0 && AppManager.Instance.ActiveGame.CurrentInningLog.RunsCount == 0 && AppManager.Instance.ActiveGame.CurrentInningLog.Plays.Count < 4) {
                littleEventInningHappened = true;
            }
            soundManager.PlayAnnouncerThatsTheInning(littleEventInningHappened, Vector3.zero);

            // Crowd cheers follow only an inning with runs. The margin is the batting side's score
            // minus the other side's, taken from the scoreboard as it stands now. Example: top
            // half, visitors 5 and home 3 after a 2-run inning gives margin 2, and since 2 ≥ 2 the
            // big cheer plays. It plays at 1.0 after inning 6, at 0.75 in innings 4 to 6, and at
            // 0.40 before that.
            int runsThisInn = AppManager.Instance.ActiveGame.CurrentInningLog.RunsCount;
            if (runsThisInn > 0) {
                int marginOfVictoryBeforeInn;
                if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
                    marginOfVictoryBeforeInn = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
                }
                else {
                    marginOfVictoryBeforeInn = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
                }
                if (marginOfVictoryBeforeInn >= 0 && runsThisInn >= marginOfVictoryBeforeInn) {
                    // lead was built or extended this inning
                    if (runsThisInn > 2 || AppManager.Instance.ActiveGame.Scoreboard.Inning > 6) {
                        soundManager.PlayAudioSource(AudioCrowdBigCheer, .5f, 1.0f);
                    }
                    else if (AppManager.Instance.ActiveGame.Scoreboard.Inning > 3) {
                        soundManager.PlayAudioSource(AudioCrowdBigCheer, .5f, 0.75f);
                    }
                    else {
                        soundManager.PlayAudioSource(AudioCrowdBigCheer, .5f, 0.40f);
                    }
                }
                else if (runsThisInn > 2) {
                    // When the margin test fails, for example a side trailing 2-6 that scored 2,
                    // the cheer plays at 0.50 for more than two runs and at 0.25 otherwise.
                    soundManager.PlayAudioSource(AudioCrowdBigCheer, .5f, 0.50f);
                }
                else {
                    soundManager.PlayAudioSource(AudioCrowdBigCheer, .5f, 0.25f);
                }
            }
            
            UpdateLeaderboardEntriesForUserRunsAndHits(AppManager.Instance.ActiveGame.CurrentInningLog);
                
            // The background crowd fades to zero for the break between halves.
            soundManager.SetBackgroundCrowdVolumeGradual(0.0f, false);

            // The camera is frozen unless it already is, and runner tracking is cleared at the
            // same moment, so the next play starts with no tracked runner.
            if (cameraManager.state != CameraManager.State.Freeze) {
                cameraManager.SwitchToFreezeMode();
                bCameraTrackingRunner = false;
                iIndexRunnerCameraTracking = 0;
            }

            fieldingManager.SendAllPlayersToBenchesForEndOfInning();

            ScoreboardData scoreboard = AppManager.Instance.ActiveGame.Scoreboard;
            // InningHalf is advanced by adding one to the enum before the title is built, so the
            // popup shows the new half. string.Format writes the enum through its own name, while
            // the inning number goes through StringUtils.Ordinalize.
            scoreboard.InningHalf = scoreboard.InningHalf + 1;

            inningString = StringUtils.Ordinalize(AppManager.Instance.ActiveGame.Scoreboard.Inning);
            string titleStr = Strings.GetString("{0} of {1}");
            string completeString = string.Format(titleStr, AppManager.Instance.ActiveGame.Scoreboard.InningHalf, inningString);

            HUDController.Instance.ShowEndOfInningPopup(AppManager.Instance.ActiveGame.VisitingTeam.Name,
                                                        AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
                                                        AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits,
                                                        AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamErrors,
                                                        AppManager.Instance.ActiveGame.HomeTeam.Name,
                                                        AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
                                                        AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits,
                                                        AppManager.Instance.ActiveGame.Scoreboard.HomeTeamErrors,
                                                        completeString,
                                                        DismissEndOfInningPopup);

            break;
        // The start of an inning first refreshes game data from any changed user data.
        case STATE_SHOW_START_OF_INNING:
            UpdateGameDataAsNeededIfUserDataHasChanged();

            // InningsPlayed grows only when the half starts clean: no outs, a 0-0 count and empty
            // bases. Entering this state again in the middle of an inning therefore does not count
            // it twice.
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 0 && AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 && AppManager.Instance.ActiveGame.ManOnBase(1) == false && AppManager.Instance.ActiveGame.ManOnBase(2) == false && AppManager.Instance.ActiveGame.ManOnBase(3) == false) {
                AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed++;
                SaveUserStatsToServerSilent();
            }
            // The one-turn auto-sim request is cleared at the start of every inning.
            bUserWantsToAutoSimOneTurn = false;

            // A half inning that should be simulated goes straight into the simulation state
            // through a nested SetState call, whose OnStateChange fires before this call's own.
            // Otherwise the start-of-inning popup is shown.
            if (ShouldHalfInningBeSimulated(AppManager.Instance.ActiveGame.Scoreboard.Inning, AppManager.Instance.ActiveGame.Scoreboard.InningHalf)) {
                SetState(STATE_DO_SIMULATION_FOR_HALF_INNING);
            }
            else {
                HUDController.Instance.ShowStartOfInningPopup(DismissStartOfInningPopup);
            }
            break;
        // With at least one ice wrap owned, the first-turn popup offers to use one; with none, the
        // same slot leads to the purchase prompt.
        case STATE_SHOW_START_OF_GAME:
            if (AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned(CONSUMABLE_CATEGORY_ICE_WRAP) > 0) {
                HUDController.Instance.ShowFirstTurnPopup(true, UseIceWrap, DismissStartOfGamePopup);
            }
            else {
                HUDController.Instance.ShowFirstTurnPopup(false, TransitionToDoYouWantToBuyAnIceWrap, DismissStartOfGamePopup);
            }
            break;
        case STATE_SHOW_HANDICAP_POPUP:
            // The handicap popup gets the absolute gap between the two division ranks; visiting
            // rank 2 against home rank 5 gives −3, which becomes 3.
            int divisionDiff = AppManager.Instance.ActiveGame.VisitingTeamDivisionRank - AppManager.Instance.ActiveGame.HomeTeamDivisionRank;
            if (divisionDiff < 0) {
                divisionDiff = -divisionDiff;
            }
            HUDController.Instance.ShowHandicapChoicePopup(divisionDiff, EnableHandicap, DismissHandicapPopup);
            break;
        case STATE_SHOW_CHOOSE_GAME_LENGTH_POPUP:
            // Both lengths start out offered, and a user at division rank 0 loses the full game.
            // The simulation types checked next turn it back on and remove the short game, so for
            // them only the full game is offered whatever the rank.
            bool showShortGame = true;
            bool showFullGame = true;
            if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 0) {
                showFullGame = false;
            }
            else {
                showFullGame = true;
            }
            // no short games for playoff, tournament, league and prime event simulations
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation || AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation || AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation || AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation) {
                showShortGame = false;
                showFullGame = true;
            }
            HUDController.Instance.ShowChooseGameLengthPopup(showShortGame, showFullGame, OnShortGameSelected, OnFullGameSelected);
            break;
        case STATE_SHOW_AUTO_TURN_BUTTON_POPUP:
            HUDController.Instance.ShowMatchupPopup(OnAutoMatchupComplete, true);
            break;
        case STATE_SHOW_BATTING_BOOST_POPUP:
            HUDController.Instance.ShowBuyPrimeEventBattingBoostPopup(OnBattingBoost1Selected, OnBattingBoost2Selected, OnBattingBoost3Selected, OnPrimeBoost1SelectedCVA, OnPrimeBoost2SelectedCVA, OnPrimeBoost3SelectedCVA, OnBattingBoostChoiceComplete);
            break;
		case STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ICE_WRAP:
            string whyString = Strings.GetString("You currently don't have any Ice Wraps!");
            bool itsHard;
            // Only ECurrencyType.SOFT counts as soft; any other currency is shown as a
            // hard-currency price. The price comes from buySingleConsumableCost, and the two
            // callbacks are the buy-and-use action and the return to the start-of-game ice wrap
            // choice.
            if (buySingleConsumableCurrency == ECurrencyType.SOFT) {
                itsHard = false;
            }
            else {
                itsHard = true;
            }
            HUDController.Instance.ShowDoYouWantToBuyInGameFlowPopup(whyString, buySingleConsumableCost, itsHard, false, true, PurchaseAndUseIceWrap, TransitionToShowStartOfGameIceWrapChoice);
            break;
        case STATE_SHOW_DO_YOU_WANT_TO_RESTART_TOURNAMENT_GAME:
            bool bRequiruingHardCurrencyDueToRoundProgression;
            int howMuchInHardCurrencyDueToRoundProgression;
            // The replay offer is priced from the user's current bracket tournament. The helper
            // returns whether hard currency is needed and writes the amount into
            // howMuchInHardCurrencyDueToRoundProgression.
            BracketTournament bracketTournament2 = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(AppManager.Instance.StorageManager.UserData.BracketTournamentData.BracketTournamentId);
            bRequiruingHardCurrencyDueToRoundProgression = GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(bracketTournament2, out howMuchInHardCurrencyDueToRoundProgression);
            HUDController.Instance.ShowDoYouWantToRestartATournamentGame(Strings.GetString("Try Again?"), Strings.GetString("Stay in the Tournament and restart this game!"), Strings.GetString("No Thanks!"), howMuchInHardCurrencyDueToRoundProgression,
                                bRequiruingHardCurrencyDueToRoundProgression, TryToRestartTournamentGame, DontRestartTournamentGame, ResetTournamentGameAndRestartIt);
			break;
		case STATE_SHOW_DO_YOU_WANT_TO_CREATE_REMATCH_POPUP:
            string rematchPrompt = Strings.GetString("Start a Rematch ?");
            string rematchYes = Strings.GetString("Yes!");
            string rematchNo = Strings.GetString("Not Now");
            // Yes creates a rematch and Not Now goes to the not-your-turn transition; the last
            // argument is 0.
            HUDController.Instance.Show2ChoicesPopup(rematchPrompt, rematchYes, rematchNo, CreateARematch, TransitionToNotYourTurn, 0f);
			break;
		case STATE_SHOW_NOT_YOUR_TURN:
            // bOverrideInningLogText is passed through to the not-your-turn popup.
            HUDController.Instance.ShowNotYourTurnPopup(DismissNotYourTurnPopup, bOverrideInningLogText);
			break;
		case STATE_SHOW_NEW_PITCHING_ATHLETE_INFO:
            PlayerData newPitcher;
            // With InningHalf at Middle the visiting team's pitcher is announced; any other half
            // value announces the home team's pitcher.
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
            {
                newPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
            }
            else
            {
                newPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
            }
            string newPitcherName = Strings.GetString("{0} is now pitching");
		    HUDController.Instance.ShowNewPitcherPopup(string.Format(newPitcherName, newPitcher.Lastname), newPitcher.ID, DismissPitchingChangeConfirmationPopup);
			break;
		case STATE_SHOW_NEW_RUNNER_INFO:
            PlayerData newRunner;
            // The announcement names the runner on first when first is occupied, otherwise the
            // runner on second. It reuses the newPitcherName local from the previous case and the
            // same new-pitcher popup, with the pinch runner dismiss callback.
            if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
                newRunner = AppManager.Instance.ActiveGame.PlayerOnFirstData;
                newPitcherName = Strings.GetString("{0} is now on First Base");
            }
            else {
                newRunner = AppManager.Instance.ActiveGame.PlayerOnSecondData;
                newPitcherName = Strings.GetString("{0} is now on Second Base");
            }
            HUDController.Instance.ShowNewPitcherPopup(string.Format(newPitcherName, newRunner.Lastname), newRunner.ID, DismissPinchRunnerChangeConfirmationPopup);
			break;
        case STATE_SHOW_NEW_STATS:
			// Entering this state only stores the game to the server.
			StoreGameToServer();
			break;
        case STATE_SHOW_TAKING_OFF_BUNT_CONFIRMATION:
			// Reached from the two-strike path below while bunting; the popup says the bunt is
			// off.
			HUDController.Instance.ShowTextPopup(Strings.GetString("\n2 Strikes\n\nBatter is no longer bunting"), this.DismissTakingOffBuntConfirmationPopup);
			break;
		case STATE_SHOW_CHANGE_PITCHER_CHOICE:
            // The current pitcher and team follow the same Middle-half rule as the new pitcher
            // announcement.
            PlayerData currentPitcher;
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
            {
                currentPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
                team = AppManager.Instance.ActiveGame.VisitingTeam;
            }
            else
            {
                currentPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
                team = AppManager.Instance.ActiveGame.HomeTeam;
            }
            string fatigueMsg;
            string fatigueString;
            // The status line checks fatigue first, then struggling, and otherwise says the
            // pitcher is still strong; when both apply, fatigue wins. For example, a fatiguing
            // pitcher gets the last name and the fatigue level joined by the localized "{0}: {1}"
            // format.
            if (baseballSim.IsPitcherOnTeamFatiguing(team)) {
                fatigueString = Strings.GetString("{0}: {1}");
                fatigueMsg = string.Format(fatigueString, currentPitcher.Lastname, baseballSim.GetPitcherFatigueLevelString(team));
            }
            else if (baseballSim.IsPitcherOnTeamStruggling(team)) {
                fatigueString = Strings.GetString("{0} is struggling");
                fatigueMsg = string.Format(fatigueString, currentPitcher.Lastname);
            }
            else {
                fatigueString = Strings.GetString("{0} is still strong");
                fatigueMsg = string.Format(fatigueString, currentPitcher.Lastname);
            }
            // GetIDForChangePitcher is asked for two candidates. When both come back null, null is
            // passed as the change action, so the popup gets no change callback. Whether an energy
            // bar is owned decides if the second callback uses one or opens the purchase prompt.
            string substitutionAutoOne = baseballSim.GetIDForChangePitcher(true);
            string substitutionAutoTwo = baseballSim.GetIDForChangePitcher(false);
            if (substitutionAutoOne != null || substitutionAutoTwo != null) {
                if (AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned(CONSUMABLE_CATEGORY_ENERGY_BAR) > 0) {
                    HUDController.Instance.ShowChangePitcherPopup(currentPitcher, team, fatigueMsg, true, ChangePitcherAction, ChangePitcherUseEnergyBar, ChangePitcherKeepGoing);
                }
                else {
                    HUDController.Instance.ShowChangePitcherPopup(currentPitcher, team, fatigueMsg, false, ChangePitcherAction, TransitionToDoYouWantToBuyAnEnergyBar, ChangePitcherKeepGoing);
                }
            }
            else {
                if (AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned(CONSUMABLE_CATEGORY_ENERGY_BAR) > 0) {
                    HUDController.Instance.ShowChangePitcherPopup(currentPitcher, team, fatigueMsg, true, null, ChangePitcherUseEnergyBar, ChangePitcherKeepGoing);
                }
                else {
                    HUDController.Instance.ShowChangePitcherPopup(currentPitcher, team, fatigueMsg, false, null, TransitionToDoYouWantToBuyAnEnergyBar, ChangePitcherKeepGoing);
                }
            }
            break;
		case STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ENERGY_BAR:
            string pitcherChangeBarReason = Strings.GetString("You currently don't have any Energy Bars!");
            bool pitcherChangeBarItsHard;
            // The same currency rule as for ice wraps applies: only SOFT is soft. The callbacks
            // are the buy-and-use action and TransitionToShowPitcherStatus.
            if (buySingleConsumableCurrency == ECurrencyType.SOFT) {
                pitcherChangeBarItsHard = false;
            }
            else {
                pitcherChangeBarItsHard = true;
            }
		    HUDController.Instance.ShowDoYouWantToBuyInGameFlowPopup(pitcherChangeBarReason, buySingleConsumableCost, pitcherChangeBarItsHard, true, false, ChangePitcherPurchaseAndUseEnergyBar, TransitionToShowPitcherStatus);
			break;
		case STATE_SHOW_CHANGE_PITCHER_CHOICE_SELECTION:
            PlayerData layerCurrentPitcher;
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
            {
                layerCurrentPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.VisitingTeam.Pitcher);
                team = AppManager.Instance.ActiveGame.VisitingTeam;
            }
            else
            {
                layerCurrentPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.ActiveGame.HomeTeam.Pitcher);
                team = AppManager.Instance.ActiveGame.HomeTeam;
            }
            // Each replacement candidate is looked up only when its ID is not null, so either slot
            // can reach the popup as null.
            PlayerData layerPlayerOne = null;
            string layerSubstitutionAutoOne = baseballSim.GetIDForChangePitcher(true);
            if (layerSubstitutionAutoOne != null) {
                layerPlayerOne = AppManager.Instance.StorageManager.PlayerDataList.getByID(layerSubstitutionAutoOne);
            }
            PlayerData layerPlayerTwo = null;
            string layerSubstitutionAutoTwo = baseballSim.GetIDForChangePitcher(false);
            if (layerSubstitutionAutoTwo != null) {
                layerPlayerTwo = AppManager.Instance.StorageManager.PlayerDataList.getByID(layerSubstitutionAutoTwo);
            }
            string fatigueMsg2;
            string fatugueString;
            // Unlike the choice popup, a pitcher who is neither fatiguing nor struggling still
            // gets the fatigue level text, not a still-strong message.
            if (baseballSim.IsPitcherOnTeamFatiguing(team)) {
                fatugueString = Strings.GetString("is {0}");
                fatigueMsg2 = string.Format(fatugueString, baseballSim.GetPitcherFatigueLevelString(team));
            }
            else if (baseballSim.IsPitcherOnTeamStruggling(team)) {
                fatigueMsg2 = Strings.GetString("is struggling");
            }
            else {
                fatugueString = Strings.GetString("is {0}");
                fatigueMsg2 = string.Format(fatugueString, baseballSim.GetPitcherFatigueLevelString(team));
            }
		    HUDController.Instance.ShowChangePitcherSelectionPopup(layerCurrentPitcher, team, fatigueMsg2, layerPlayerOne, layerPlayerTwo, ChangePitcherSelectionChoice1, ChangePitcherSelectionChoice2, ChangePitcherSelectionKeepGoing);
			break;
		case STATE_SHOW_PINCH_HITTER_SELECTION:
            // pinchHitter1 and pinchHitter2 are fields and are cleared first, so candidates from
            // an earlier popup never remain.
            pinchHitter1 = null;
            pinchHitter2 = null;
            string pinchHitterBoostID = null;
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                team = AppManager.Instance.ActiveGame.VisitingTeam;
            }
            else
            {
                team = AppManager.Instance.ActiveGame.HomeTeam;
            }
            // The batter being replaced is the one at NextBatterSlot in the batting order.
            PlayerData activeBatter = AppManager.Instance.StorageManager.PlayerDataList.getByID(team.BattingOrder[team.NextBatterSlot]);
            if (!string.IsNullOrEmpty(team.BattingBoostID)) {
                pinchHitterBoostID = team.BattingBoostID;
            }
		    // Each of the three bench subs is kept only if the simulation says it could pinch hit
		    // for the current batter; rejected ones become null.
		    string substitutionOne = team.RosterData.Sub1;
            if (baseballSim.IsSubPossiblyAPinchHitterForCurrentBatter(substitutionOne, team) == false) {
                substitutionOne = null;
            }
            string substitutionTwo = team.RosterData.Sub2;
            if (baseballSim.IsSubPossiblyAPinchHitterForCurrentBatter(substitutionTwo, team) == false) {
                substitutionTwo = null;
            }
            string substitutionThree = team.RosterData.Sub3;
            if (baseballSim.IsSubPossiblyAPinchHitterForCurrentBatter(substitutionThree, team) == false) {
                substitutionThree = null;
            }
            // The first kept sub, in the order Sub1, Sub2, Sub3, becomes pinchHitter1, and its
            // local is cleared so the next check picks the following one. Example: Sub1 rejected
            // and Sub2 and Sub3 kept gives pinchHitter1 = Sub2 and pinchHitter2 = Sub3. With only
            // Sub1 kept, pinchHitter2 stays null.
            if (substitutionOne != null) {
                pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionOne);
                substitutionOne = null;
            }
            else if (substitutionTwo != null){
                pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionTwo);
                substitutionTwo = null;
            }
            else if (substitutionThree != null) {
                pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionThree);
                substitutionThree = null;
            }
            if (pinchHitter1 != null) {
                if (substitutionTwo != null) {
                    pinchHitter2 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionTwo);
                }
                else if (substitutionThree != null) {
                    pinchHitter2 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionThree);
                }
            }
		    // The last argument is true here and false in the pinch runner case, which otherwise
		    // calls the same popup.
		    HUDController.Instance.ShowChangePinchHitterSelectionPopup(activeBatter, pinchHitter1, pinchHitter2, pinchHitterBoostID, ChangePinchHitterSelectionChoice1, ChangePinchHitterSelectionChoice2, ChangePinchHitterSelectionKeepGoing, true);
			break;
		case STATE_SHOW_PINCH_RUNNER_SELECTION:
            pinchHitter1 = null;
            pinchHitter2 = null;
            pinchHitterBoostID = null;
            if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
            {
                team = AppManager.Instance.ActiveGame.VisitingTeam;
            }
            else
            {
                team = AppManager.Instance.ActiveGame.HomeTeam;
            }
            if (!string.IsNullOrEmpty(team.BattingBoostID)) {
                pinchHitterBoostID = team.BattingBoostID;
            }
            PlayerData runnerPlayerData;
            // The pinch runner selection reuses the pinch hitter fields and the substitution
            // locals from the previous case, assigning each again. The runner replaced is on first
            // when first is occupied, otherwise on second, and that runner's SpeedRating goes into
            // each sub's eligibility check.
            if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
                runnerPlayerData = AppManager.Instance.ActiveGame.PlayerOnFirstData;
            }
            else {
                runnerPlayerData = AppManager.Instance.ActiveGame.PlayerOnSecondData;
            }
            int runnerSpeed = runnerPlayerData.SpeedRating;
            substitutionOne = team.RosterData.Sub1;
            if (baseballSim.IsSubPossiblyAPinchRunnerForCurrentRunner(substitutionOne, team, runnerSpeed) == false) {
                substitutionOne = null;
            }
            substitutionTwo = team.RosterData.Sub2;
            if (baseballSim.IsSubPossiblyAPinchRunnerForCurrentRunner(substitutionTwo, team, runnerSpeed) == false) {
                substitutionTwo = null;
            }
            substitutionThree = team.RosterData.Sub3;
            if (baseballSim.IsSubPossiblyAPinchRunnerForCurrentRunner(substitutionThree, team, runnerSpeed) == false) {
                substitutionThree = null;
            }
            // The same first-two-kept selection as for pinch hitters fills the two candidate
            // fields.
            if (substitutionOne != null) {
                pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionOne);
                substitutionOne = null;
            }
            else if (substitutionTwo != null){
                pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionTwo);
                substitutionTwo = null;
            }
            else if (substitutionThree != null) {
                pinchHitter1 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionThree);
                substitutionThree = null;
            }
            if (pinchHitter1 != null) {
                if (substitutionTwo != null) {
                    pinchHitter2 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionTwo);
                }
                else if (substitutionThree != null) {
                    pinchHitter2 = AppManager.Instance.StorageManager.PlayerDataList.getByID(substitutionThree);
                }
            }
		    // The keep-going callback is the pinch hitter one, shared by both selections.
		    HUDController.Instance.ShowChangePinchHitterSelectionPopup(runnerPlayerData, pinchHitter1, pinchHitter2, pinchHitterBoostID, ChangePinchRunnerSelectionChoice1, ChangePinchRunnerSelectionChoice2, ChangePinchHitterSelectionKeepGoing, false);
			break;
		case STATE_SHOW_NEW_SUBSTITUTION_INFO:
            // The format string has placeholders 0 to 16, filled in order by the 17 arguments that
            // follow; the combined hit total fills two of them. The expected-hits value is
            // computed in floating-point arithmetic, so a zero TotalOutsAverageUsed gives an
            // infinite or NaN value rather than an exception.
            string debugMessage = "Debug: K/BB Cred V: {0}/{1} H: {2}/{3}\nPulls: {4}/{5}  Push: {6}/{7}  Weak {8}/{9}\nHits Expected: {10}  Actual {11}\nBB Exp {12} Actl {13} / H {14}  2B {15}  HR {16}";
            string finalMessage = string.Format( debugMessage, AppManager.Instance.ActiveGame.VisitingTeam.BattingStrikeoutCredits, AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits, AppManager.Instance.ActiveGame.HomeTeam.BattingStrikeoutCredits, AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits, AppManager.Instance.ActiveGame.Scoreboard.HitsOnPulledBalls, AppManager.Instance.ActiveGame.Scoreboard.BallPulledFair, AppManager.Instance.ActiveGame.Scoreboard.HitsOnPushedBalls, AppManager.Instance.ActiveGame.Scoreboard.BallPushedFair, AppManager.Instance.ActiveGame.Scoreboard.WeakContactHits, AppManager.Instance.ActiveGame.Scoreboard.WeakContacts, AppManager.Instance.ActiveGame.Scoreboard.TotalBattingAverageUsed * 52f / AppManager.Instance.ActiveGame.Scoreboard.TotalOutsAverageUsed, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits + AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits, AppManager.Instance.ActiveGame.Scoreboard.ExpectedWalks, AppManager.Instance.ActiveGame.Scoreboard.Walks, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits + AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits, AppManager.Instance.ActiveGame.Scoreboard.Doubles, AppManager.Instance.ActiveGame.Scoreboard.HRs);
            HUDController.Instance.ShowTextPopup(finalMessage, DismissDebugInfoPopup);
			break;
        case STATE_SHOW_GAME_PRIZE_AND_PROGRESSION_INFORMATION:
            bRewardJustDetermined = false;
            bool wasPlayerWinner = AppManager.Instance.ActiveGame.DidCurrentUserWon();
            UpdateCumulativeDailyChallenges();
            string rewardPrePrompt;
            string rewardPrompt;
            string rewardPostPrompt;
            RewardData earnedReward;
            if (wasPlayerWinner) {
                rewardPrePrompt = Strings.GetString("You Won!");
            }
            else {
                rewardPrePrompt = Strings.GetString("You Lost");
            }
            // RewardType.Nothing means no prize. A RewardData is only built when there is a reward.
            if (reward != RewardType.Nothing) {
                rewardPrompt = Strings.GetString("You Earned a Prize:");
                rewardPostPrompt = string.Empty;
                // The prize comes from the reward, iRewardQuantity and iRewardID fields, which the
                // reward lookup in the update-new-stats state fills in.
                earnedReward = new RewardData(reward, iRewardQuantity, iRewardID);
            }
            else {
                rewardPrompt = Strings.GetString("Sorry! You Did Not Earn a Prize.");
                rewardPostPrompt = string.Empty;
                earnedReward = null;
            }
            UserProgressionData progressionData = AppManager.Instance.StorageManager.UserData.UserProgressionData;
            ProgressionDivision currentDivision = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(progressionData.DivisionRank);
            string gameTypeText;
            string progressionText;
            string progressionDetailText;
            string formatString;
            bool isUserVisitingTeam = AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam();
            // The game-type line names the simulation type first. For other games, a win is a
            // division win when the user's division rank is less than or equal to the opponent's;
            // for example, a visiting user at rank 3 beating a home team at rank 5. A user already
            // in the playoffs who did not just make them gets that message instead. A loss leaves
            // the line empty.
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation) {
                gameTypeText = Strings.GetString("This Was a Playoff Game!");
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation) {
                gameTypeText = Strings.GetString("This was a Tournament Game!");
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation) {
                gameTypeText = Strings.GetString("This was a League Game!");
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation) {
                gameTypeText = Strings.GetString("This was a Prime Event Game!");
            }
            else if (wasPlayerWinner) {
                if (progressionData.CurrentlyInPlayoffs && !progressionData.JustMadePlayoffs) {
                    gameTypeText = Strings.GetString("You are already in the Playoffs");
                }
                else if ((isUserVisitingTeam && progressionData.DivisionRank <= AppManager.Instance.ActiveGame.HomeTeamDivisionRank) || (!isUserVisitingTeam && progressionData.DivisionRank <= AppManager.Instance.ActiveGame.VisitingTeamDivisionRank)) {
                    gameTypeText = Strings.GetString("You Got a Division Win!");
                }
                else {
                    gameTypeText = Strings.GetString("This Was Not a Division Game");
                }
            }
            else {
                gameTypeText = string.Empty;
            }
            // Tournament wins report the next stage from RoundIndex: 4 is the championship, 3 the
            // finals, 2 the semi-finals, and any other value round 2.
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation) {
                if (wasPlayerWinner) {
                    int roundIndex = AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex;
                    if (roundIndex == 4) {
                        progressionText = Strings.GetString("You have won the Tournament Championship!");
                    }
                    else if (roundIndex == 3) {
                        progressionText = Strings.GetString("You are going to the Finals!");
                    }
                    else if (roundIndex == 2) {
                        progressionText = Strings.GetString("You will now advance to the Semi-Finals!");
                    }
                    else {
                        progressionText = Strings.GetString("You will now move on to Round 2!");
                    }
                }
                else {
                    progressionText = Strings.GetString("You have been eliminated from the Tournament");
                }
                // bSaveProgInfoAfterBracketOrLeagueSave is a one-shot flag set through
                // SetSaveProgressionFlagAfterTourneyOrLeagueSave in the server-check state. It
                // adds a division-wins line once and is cleared here. More than one win uses the
                // counted plural text, otherwise the fixed singular text.
                if (bSaveProgInfoAfterBracketOrLeagueSave) {
                    if (progressionData.DivisionWins > 1) {
                        formatString = Strings.GetString("(You also now have {0} {1} Wins!)");
                        progressionDetailText = string.Format(formatString, progressionData.DivisionWins, Strings.GetString(currentDivision.Name));
                    }
                    else {
                        formatString = Strings.GetString("(You also now have 1 {0} Win!)");
                        progressionDetailText = string.Format(formatString, Strings.GetString(currentDivision.Name));
                    }
                    bSaveProgInfoAfterBracketOrLeagueSave = false;
                }
                else {
                    progressionDetailText = string.Empty;
                }
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation) {
                // League games have no progression headline; the detail line follows the same
                // one-shot flag rule as tournaments.
                progressionText = string.Empty;
                if (bSaveProgInfoAfterBracketOrLeagueSave) {
                    if (progressionData.DivisionWins > 1) {
                        formatString = Strings.GetString("(You also now have {0} {1} Wins!)");
                        progressionDetailText = string.Format(formatString, progressionData.DivisionWins, Strings.GetString(currentDivision.Name));
                    }
                    else {
                        formatString = Strings.GetString("(You also now have 1 {0} Win!)");
                        progressionDetailText = string.Format(formatString, Strings.GetString(currentDivision.Name));
                    }
                    bSaveProgInfoAfterBracketOrLeagueSave = false;
                }
                else {
                    progressionDetailText = string.Empty;
                }
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation) {
                // The event counts as still active only if the next active prime event has this
                // game's CompetitionID. A win shows the new score and, while the event is active,
                // the points for extending the streak, looked up with OverallWinStreakIndex + 1.
                bool isEventStillActive = false;
                PrimeEventConfig nextActiveEvent = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetNextActive();
                if (nextActiveEvent != null && nextActiveEvent.ID == AppManager.Instance.ActiveGame.CompetitionID) {
                    isEventStillActive = true;
                }
                if (wasPlayerWinner) {
                    progressionText = string.Format(Strings.GetString("You now have {0} points!"), AppManager.Instance.StorageManager.UserData.PrimeEventData.Score);
                    if (isEventStillActive) {
                        progressionDetailText = string.Format(Strings.GetString("Win again to earn {0} more!"), AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetScoreForWinningStreakLen(AppManager.Instance.StorageManager.UserData.PrimeEventData.OverallWinStreakIndex + 1));
                    }
                    else {
                        progressionDetailText = Strings.GetString("This Prime Event is now complete!");
                    }
                }
                else if (AppManager.Instance.StorageManager.UserData.PrimeEventData.Score > 0) {
                    // A loss with points already earned shows the remaining score. A loss with
                    // zero points shows an encouragement or a completion message and no detail
                    // line.
                    progressionText = string.Format(Strings.GetString("You still have {0} points!"), AppManager.Instance.StorageManager.UserData.PrimeEventData.Score);
                    if (isEventStillActive) {
                        progressionDetailText = Strings.GetString("Start a Winning Streak and quickly up your score!");
                    }
                    else {
                        progressionDetailText = Strings.GetString("This Prime Event is now complete!");
                    }
                }
                else {
                    if (isEventStillActive) {
                        progressionText = Strings.GetString("Get some wins to move up the ranks!");
                    }
                    else {
                        progressionText = Strings.GetString("This Prime Event is now complete!");
                    }
                    progressionDetailText = string.Empty;
                }
            }
            else if (progressionData.JustLostPlayoffs) {
                progressionText = Strings.GetString("You Lost the Playoffs");
                // After losing the playoffs, the wins still needed are WinsToReachPlayoffs minus
                // DivisionWins. For example, 5 − 3 gives 2 and the counted text, while any smaller
                // value gets the singular text.
                int winsNeeded = currentDivision.WinsToReachPlayoffs - progressionData.DivisionWins;
                if (winsNeeded > 1) {
                    formatString = Strings.GetString("Win {0} Division Games to qualify again!");
                    progressionDetailText = string.Format(formatString, winsNeeded);
                }
                else {
                    progressionDetailText = Strings.GetString("Win 1 Division Game to qualify again!");
                }
            }
            else if (progressionData.JustMadePlayoffs) {
                formatString = Strings.GetString("You Made the {0} Playoffs!");
                progressionText = string.Format(formatString, Strings.GetString(currentDivision.Name));
                if (currentDivision.WinsToCompletePlayoffs == 1) {
                    progressionDetailText = Strings.GetString("It will be a One Game Playoff");
                }
                else {
                    formatString = Strings.GetString("It will be Best-{0}-of-{1} Games");
                    // A series that needs N wins is best-N-of-(2N − 1), so WinsToCompletePlayoffs
                    // 3 gives "Best-3-of-5"; a single required win gets the one-game text instead.
                    progressionDetailText = string.Format(formatString, currentDivision.WinsToCompletePlayoffs, currentDivision.WinsToCompletePlayoffs + currentDivision.WinsToCompletePlayoffs - 1);
                }
            }
            else if (progressionData.CurrentlyInPlayoffs) {
                if (currentDivision.WinsToCompletePlayoffs == 1) {
                    progressionText = Strings.GetString("It is a One Game Playoff");
                    progressionDetailText = string.Empty;
                }
                else {
                    formatString = Strings.GetString("The Playoffs are Best-{0}-of-{1} Games");
                    progressionText = string.Format(formatString, currentDivision.WinsToCompletePlayoffs, currentDivision.WinsToCompletePlayoffs + currentDivision.WinsToCompletePlayoffs - 1);
                    // During the playoffs the detail line reports the series. The leader's count
                    // comes first, a trailing zero is shown as the localized "None", and a
                    // one-game lead uses fixed text. Example: 2 wins and 1 loss gives "You Lead, 2
                    // Games to 1", 1-1 gives the fixed tied text, and 0-0 leaves the line empty.
                    if (progressionData.PlayoffWins > progressionData.PlayoffLosses) {
                        if (progressionData.PlayoffWins > 1) {
                            formatString = Strings.GetString("You Lead, {0} Games to {1}");
                            if (progressionData.PlayoffLosses == 0) {
                                progressionDetailText = string.Format(formatString, progressionData.PlayoffWins, Strings.GetString("None"));
                            }
                            else {
                                progressionDetailText = string.Format(formatString, progressionData.PlayoffWins, progressionData.PlayoffLosses);
                            }
                        }
                        else {
                            progressionDetailText = Strings.GetString("You Lead, 1 Game to None");
                        }
                    }
                    else if (progressionData.PlayoffLosses > progressionData.PlayoffWins) {
                        if (progressionData.PlayoffLosses > 1) {
                            formatString = Strings.GetString("You're Down, {0} Games to {1}");
                            if (progressionData.PlayoffWins == 0) {
                                progressionDetailText = string.Format(formatString, progressionData.PlayoffLosses, Strings.GetString("None"));
                            }
                            else {
                                progressionDetailText = string.Format(formatString, progressionData.PlayoffLosses, progressionData.PlayoffWins);
                            }
                        }
                        else {
                            progressionDetailText = Strings.GetString("You're Down, 1 Game to None");
                        }
                    }
                    else if (progressionData.PlayoffLosses > 1) {
                        // Ties beyond one game each show the loss count, which equals the win
                        // count here.
                        formatString = Strings.GetString("It's Tied, {0} Games Each");
                        progressionDetailText = string.Format(formatString, progressionData.PlayoffLosses);
                    }
                    else if (progressionData.PlayoffLosses == 1) {
                        progressionDetailText = Strings.GetString("It's Tied, 1 Game Each");
                    }
                    else {
                        progressionDetailText = string.Empty;
                    }
                }
            }
            else {
                // In regular division play the headline shows the wins needed to reach the
                // playoffs. The detail line shows the current win count and is empty at zero wins.
                formatString = Strings.GetString("Win {0} Games to Reach the {1} Playoffs!");
                progressionText = string.Format(formatString, currentDivision.WinsToReachPlayoffs, Strings.GetString(currentDivision.Name));
                if (progressionData.DivisionWins > 1) {
                    formatString = Strings.GetString("You have {0} {1} Wins!");
                    progressionDetailText = string.Format(formatString, progressionData.DivisionWins, Strings.GetString(currentDivision.Name));
                }
                else if (progressionData.DivisionWins == 1) {
                    formatString = Strings.GetString("You have 1 {0} Win!");
                    progressionDetailText = string.Format(formatString, Strings.GetString(currentDivision.Name));
                }
                else {
                    progressionDetailText = string.Empty;
                }
            }
            // Prime event data goes to the popup only for prime event simulations and is null for
            // every other game.
            UserPrimeEventData primeEventData = null;
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation) {
                primeEventData = AppManager.Instance.StorageManager.UserData.PrimeEventData;
            }
            HUDController.Instance.ShowPostGamePrizePopup(AppManager.Instance.ActiveGame, primeEventData, rewardPrePrompt, rewardPrompt, rewardPostPrompt, earnedReward, gameTypeText, progressionText, progressionDetailText, DismissGamePrizeAndProgressionInfoPopup);
            break;
        case STATE_CHECK_SERVER_FOR_BRACKET_TOURNEY_RESULT:
            // After a game the local user's event and progression info is updated according to the
            // match type. Tournaments and leagues keep the progression result separately in
            // bProgressionUpdated. Prime events get no progression update, and for other games the
            // progression update itself is the result checked below.
            bool bEventInfoUpdated;
            bool bProgressionUpdated = false;
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation) {
                bEventInfoUpdated = AppManager.Instance.GameManager.UpdateBracketTournamentInfoForLocalUser(AppManager.Instance.ActiveGame);
                bProgressionUpdated = AppManager.Instance.GameManager.UpdateProgressionInfoForLocalUser(AppManager.Instance.ActiveGame);
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation) {
                bEventInfoUpdated = AppManager.Instance.GameManager.UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(AppManager.Instance.ActiveGame, false);
                bProgressionUpdated = AppManager.Instance.GameManager.UpdateProgressionInfoForLocalUser(AppManager.Instance.ActiveGame);
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation) {
                bEventInfoUpdated = AppManager.Instance.GameManager.UpdatePrimeEventInfoAfterGameCompleted(AppManager.Instance.ActiveGame, false);
            }
            else {
                bEventInfoUpdated = AppManager.Instance.GameManager.UpdateProgressionInfoForLocalUser(AppManager.Instance.ActiveGame);
            }
            // Data is saved only when the update reports a change. Tournament and league saves
            // first set the progression flag read by the prize popup. Prime events update
            // leaderboard data on a win and the rank on a loss. Other games save progression and
            // report a promotion.
            if (bEventInfoUpdated) {
                if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation) {
                    SetSaveProgressionFlagAfterTourneyOrLeagueSave(bProgressionUpdated);
                    SaveUserBracketPlayoffToServer();
                }
                else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation) {
                    SetSaveProgressionFlagAfterTourneyOrLeagueSave(bProgressionUpdated);
                    SaveLeagueInfoForLeagueAndLocalUserToServer(AppManager.Instance.ActiveGame.CompetitionID);
                }
                else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation) {
                    if (AppManager.Instance.ActiveGame.DidCurrentUserWon()) {
                        UpdateUserPrimeEventLeaderboardData();
                    }
                    else {
                        UpdateUserLeaderboardRank();
                    }
                }
                else {
                    SaveUserProgressionToServer();
                    if (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted) {
                        GameAnalytics.ReportProgressionLevelUp();
                    }
                }
            }
            else {
                // With nothing updated, the network progress indicator is shown and
                // UserProgressionSaveComplete is called directly with true, so the flow continues
                // without any server save.
                HUDController.Instance.ShowNetworkProgress();
                UserProgressionSaveComplete(true);
            }
			break;
        case STATE_UPDATE_PROGRESSION:
            // Three championship rewards are drawn for places 1 to 3, each writing its quantity
            // and ID into the matching fields. They are reported to analytics and then applied and
            // saved; the progression prize popup later reads these fields.
            progressionReward1 = AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin(1, out iProgressionReward1Quantity, out iProgressionReward1ID);
            progressionReward2 = AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin(2, out iProgressionReward2Quantity, out iProgressionReward2ID);
            progressionReward3 = AppManager.Instance.RewardsManager.GetRewardForProgressionChampionshipWin(3, out iProgressionReward3Quantity, out iProgressionReward3ID);
            GameAnalytics.ReportRewardEarned(progressionReward1, iProgressionReward1Quantity);
            GameAnalytics.ReportRewardEarned(progressionReward2, iProgressionReward2Quantity);
            GameAnalytics.ReportRewardEarned(progressionReward3, iProgressionReward3Quantity);
            UpdateAndSaveUserDataProgressionLevelUpRewardsToServer(true);
            break;
		case STATE_SHOW_PROGRESSION_PRIZE_INFORMATION:
            // The header is the championship message for the highest division; otherwise it is a
            // promotion message naming the division at the user's current DivisionRank.
            if (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship) {
                rewardPrePrompt = Strings.GetString("You Won the Championship!");
                rewardPostPrompt = Strings.GetString("Now try to do it again!");
            }
            else {
                rewardPrePrompt = Strings.GetString("You Won the Playoffs!");
                formatString = Strings.GetString("You have been Promoted to: {0}");
                ProgressionDivision newDiv = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);
                rewardPostPrompt = string.Format(formatString, Strings.GetString(newDiv.Name));
            }
            rewardPrompt = Strings.GetString("You Earned These Prizes:");
            // The popup gets four rewards. Loop indexes 1 to 3 take the three progression rewards
            // and index 4 takes the regular end-of-game reward fields, each stored at array index
            // i − 1.
            RewardData[] rewards = new RewardData[4];
            for (int i = 1; i <= 4; i++) {
                RewardType rType;
                int rQuantity;
                string rID;
                if (i == 1) {
                    rType = progressionReward1;
                    rQuantity = iProgressionReward1Quantity;
                    rID = iProgressionReward1ID;
                }
                else if (i == 2) {
                    rType = progressionReward2;
                    rQuantity = iProgressionReward2Quantity;
                    rID = iProgressionReward2ID;
                }
                else if (i == 3) {
                    rType = progressionReward3;
                    rQuantity = iProgressionReward3Quantity;
                    rID = iProgressionReward3ID;
                }
                else {
                    rType = reward;
                    rQuantity = iRewardQuantity;
                    rID = iRewardID;
                }
                rewards[i - 1] = new RewardData(rType, rQuantity, rID);
            }
            HUDController.Instance.ShowPostLevelUpPrizePopup(rewardPrePrompt, rewardPostPrompt, rewardPrompt, rewards, DismissPostLevelUpProgressionRewardsInfoPopup);
            break;
		case STATE_END_GAME:
            UpdateSingleGameDailyChallenges();
			// End-of-game player stats are updated only when neither team's post-game user data
			// update flag is set.
			if (!AppManager.Instance.ActiveGame.VisitingTeamUserDataPostGameUpdate && !AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate) {
				baseballSim.UpdateEndOfGamePlayerStats();
			}
            // In this state soundManager is null-checked before every use.
            if (soundManager != null) {
                soundManager.PlayAnnouncerThatsTheGame(Vector3.zero);
            }

            // wasVisitingPlayerTheWinner is set when the local user's side won. If the user is the
            // visiting team, the visiting score must be higher; otherwise the home score must be
            // higher. A tie leaves it false.
            bool wasVisitingPlayerTheWinner = false;
            if (AppManager.Instance.ActiveGame.VisitingTeam.UserID == AppManager.Instance.StorageManager.UserData.ID) {
                if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore) {
                    wasVisitingPlayerTheWinner = true;
                }
            }
            else {
                if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore) {
                    wasVisitingPlayerTheWinner = true;
                }
            }
            // A win plays the long stinger and a small cheer, a loss plays a boo, and then the
            // crowd fades out.
            if (soundManager != null) {
                if (wasVisitingPlayerTheWinner) {
                    soundManager.PlayLongPostPlayStinger(Vector3.zero);
                    soundManager.PlayAudioSource(AudioCrowdSmallCheer, 1.0f, 1.0f);
                }
                else {
                    soundManager.PlayAudioSource(AudioCrowdBoo, 1.0f, 1.0f);
                }
	            soundManager.SetBackgroundCrowdVolumeGradual(0.0f, false);
            }

			HUDController.Instance.ShowEndOfGamePopup(wasVisitingPlayerTheWinner, AppManager.Instance.ActiveGame.VisitingTeam.Name,
                                                       AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore,
                                                       AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits,
                                                       AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamErrors,
                                                       AppManager.Instance.ActiveGame.HomeTeam.Name,
                                                       AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore,
                                                       AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits,
                                                       AppManager.Instance.ActiveGame.Scoreboard.HomeTeamErrors,
                                                       DismissEndOfGamePopup);
			break;
        case STATE_CREATE_BRACKET_MATCH_FOR_OPPONENT:
            // Creating the opponent's bracket match updates all team and player stats for the
            // local user, then achievements, and then saves the stats.
            AppManager.Instance.GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(AppManager.Instance.ActiveGame);
            UpdateUserAchievementsAsAppropriate(true);
            SaveUserStatsToServer();
            break;
        case STATE_UPDATE_NEW_STATS:
            // The raw win compares only the final scores of the user's side and the opponent; a
            // tie counts as not won.
            bool didUserWinRawWithOrWithoutDifficultyModifier;
            if (AppManager.Instance.StorageManager.UserData.ID == AppManager.Instance.ActiveGame.VisitingTeam.UserID) {
                if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore) {
                    didUserWinRawWithOrWithoutDifficultyModifier = true;
                }
                else {
                    didUserWinRawWithOrWithoutDifficultyModifier = false;
                }
            }
            else {
                if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore) {
                    didUserWinRawWithOrWithoutDifficultyModifier = true;
                }
                else {
                    didUserWinRawWithOrWithoutDifficultyModifier = false;
                }
            }
            // League games first look up the league's own win and loss reward mappings. Whenever
            // reward is RewardType.Nothing after that, the generic end-of-game reward is used;
            // prime event and tournament games follow the same pattern with their own mappings.
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation) {
                LeagueData league = AppManager.Instance.StorageManager.UserData.LeagueList.Get(AppManager.Instance.ActiveGame.CompetitionID);
                if (league != null) {
                    LeagueConfig leagueConfig2 = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(league.LeagueTypeId);
                    if (leagueConfig2 != null) {
                        reward = AppManager.Instance.RewardsManager.GetRewardForEndOfLeagueTourneyOrPrimeEventGame(didUserWinRawWithOrWithoutDifficultyModifier, leagueConfig2.EndOfGameRewardPayoffMappingWin, leagueConfig2.EndOfGameRewardPayoffMappingLoss, out iRewardQuantity, out iRewardID);
                    }
                }
                if (reward == RewardType.Nothing) {
                    reward = AppManager.Instance.RewardsManager.GetRewardForEndOfGame(didUserWinRawWithOrWithoutDifficultyModifier, AppManager.Instance.ActiveGame.Matchup, AppManager.Instance.ActiveGame.VisitingTeamDivisionRank, AppManager.Instance.ActiveGame.HomeTeamDivisionRank, out iRewardQuantity, out iRewardID);
                }
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation) {
                PrimeEventConfig primeEvent = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(AppManager.Instance.ActiveGame.CompetitionID);
                if (primeEvent != null) {
                    reward = AppManager.Instance.RewardsManager.GetRewardForEndOfLeagueTourneyOrPrimeEventGame(didUserWinRawWithOrWithoutDifficultyModifier, primeEvent.EndOfGameRewardPayoffMappingWin, primeEvent.EndOfGameRewardPayoffMappingLoss, out iRewardQuantity, out iRewardID);
                }
                if (reward == RewardType.Nothing) {
                    reward = AppManager.Instance.RewardsManager.GetRewardForEndOfGame(didUserWinRawWithOrWithoutDifficultyModifier, AppManager.Instance.ActiveGame.Matchup, AppManager.Instance.ActiveGame.VisitingTeamDivisionRank, AppManager.Instance.ActiveGame.HomeTeamDivisionRank, out iRewardQuantity, out iRewardID);
                }
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation) {
                BracketTournamentData bracketTournamentData = AppManager.Instance.StorageManager.UserData.BracketTournamentData;
                if (bracketTournamentData != null) {
                    BracketTournament tournament = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(bracketTournamentData.BracketTournamentId);
                    if (tournament != null) {
                        int winMapping;
                        int lossMapping;
                        // Tournament mappings are chosen by RoundIndex. 0 and any unlisted value
                        // use the first-round win and loss; 1 uses the first-round win with the
                        // second-round loss; 2 the second-round win with the semi-final loss; 3
                        // the semi-final win with the finals loss; and 4 the finals win and loss.
                        switch (bracketTournamentData.RoundIndex) {
                        default:
                        case 0:
                            winMapping = tournament.EndOfGameRewardPayoffMappingFirstRoundWin;
                            lossMapping = tournament.EndOfGameRewardPayoffMappingFirstRoundLoss;
                            break;
                        case 1:
                            winMapping = tournament.EndOfGameRewardPayoffMappingFirstRoundWin;
                            lossMapping = tournament.EndOfGameRewardPayoffMappingSecondRoundLoss;
                            break;
                        case 2:
                            winMapping = tournament.EndOfGameRewardPayoffMappingSecondRoundWin;
                            lossMapping = tournament.EndOfGameRewardPayoffMappingSemiFinalLoss;
                            break;
                        case 3:
                            winMapping = tournament.EndOfGameRewardPayoffMappingSemiFinalWin;
                            lossMapping = tournament.EndOfGameRewardPayoffMappingFinalsLoss;
                            break;
                        case 4:
                            winMapping = tournament.EndOfGameRewardPayoffMappingFinalsWin;
                            lossMapping = tournament.EndOfGameRewardPayoffMappingFinalsLoss;
                            break;
                        }
                        reward = AppManager.Instance.RewardsManager.GetRewardForEndOfLeagueTourneyOrPrimeEventGame(didUserWinRawWithOrWithoutDifficultyModifier, winMapping, lossMapping, out iRewardQuantity, out iRewardID);
                    }
                }
                if (reward == RewardType.Nothing) {
                    reward = AppManager.Instance.RewardsManager.GetRewardForEndOfGame(didUserWinRawWithOrWithoutDifficultyModifier, AppManager.Instance.ActiveGame.Matchup, AppManager.Instance.ActiveGame.VisitingTeamDivisionRank, AppManager.Instance.ActiveGame.HomeTeamDivisionRank, out iRewardQuantity, out iRewardID);
                }
            }
            else {
                reward = AppManager.Instance.RewardsManager.GetRewardForEndOfGame(didUserWinRawWithOrWithoutDifficultyModifier, AppManager.Instance.ActiveGame.Matchup, AppManager.Instance.ActiveGame.VisitingTeamDivisionRank, AppManager.Instance.ActiveGame.HomeTeamDivisionRank, out iRewardQuantity, out iRewardID);
            }
            // The chosen reward, quantity and ID stay in fields for the prize popups, and are
            // reported and saved here.
            GameAnalytics.ReportRewardEarned(reward, iRewardQuantity);
            UpdateAndSaveUserDataForRewardTypeToServer();
            break;
		case STATE_SHOW_POINTS_POPUP:
            // The score popup names the leader and puts its runs first; home 4 and visitors 2
            // gives the home team's name with "4 - 2". On a tie both numbers come from the
            // visiting score, which then equals the home score.
            inningString = StringUtils.Ordinalize(AppManager.Instance.ActiveGame.Scoreboard.Inning);
            string completeString2;
            string titleStr2;
            if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore != AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore) {
                titleStr2 = Strings.GetString("{0} now leads:");
                string leadingTeam;
                int leadingTeamRuns;
                int behindTeamRuns;
                if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore) {
                    leadingTeam = AppManager.Instance.ActiveGame.VisitingTeam.Name;
                    leadingTeamRuns = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
                    behindTeamRuns = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;

                }
                else {
                    leadingTeam = AppManager.Instance.ActiveGame.HomeTeam.Name;
                    leadingTeamRuns = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
                    behindTeamRuns = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;

                }
                titleStr2 = string.Format(titleStr2, leadingTeam);
                completeString2 = Strings.GetString("{0} - {1}");
                completeString2 = string.Format(completeString2, leadingTeamRuns, behindTeamRuns);
            }
            else {
                titleStr2 = Strings.GetString("It's all tied up!");
                completeString2 = Strings.GetString("{0} - {1}");
                completeString2 = string.Format(completeString2, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore, AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore);
            }
            // As in the end-of-inning popup, the half is formatted by its enum name next to the
            // ordinal inning.
            string titleStr3 = Strings.GetString("{0} of {1}");
            string completeString3 = string.Format(titleStr3, AppManager.Instance.ActiveGame.Scoreboard.InningHalf, inningString);
            HUDController.Instance.ShowUpdatedScorePopup(titleStr2, completeString2, completeString3, DismissUpdatedScorePopup);
            break;
        case STATE_COMPUTE_EXPECTED_AT_SWING_TYPE:
            // The expected at-bat style is computed from the pitcher, the batter and the innings
            // played; the strike handling below reads it through atBatExpectedStyle.
            baseballSim.ComputeAndSetAtBatExpectedStyle(fieldingManager.Pitcher.Data, fieldingManager.Batter.Data, AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed);
            break;
        case STATE_RESOLVE_BALL_OR_STRIKE:
            // Resolving the pitch shows its speed and has the catcher take it, except on a wild
            // pitch or passed ball.
            HUDController.Instance.playerInfo.ShowSpeedInfo(fSpeedCurrentPitch);
            
            if (baseballSim.hitResult != BaseballSim.EHitResult.WildPitch && baseballSim.hitResult != BaseballSim.EHitResult.PassedBall) {
                fieldingManager.HaveCatcherCatchPitch();
            }
            
            float crowdCurrentVolume = soundManager.CrowdCurrentVolume();
            EHorizontalTarget batterySwingLocationHorizontal = fieldingManager.Pitcher.currentHorizontalTarget;
            EVerticalTarget batterySwingLocationVertical = fieldingManager.Pitcher.currentVerticalTarget;
			// Runners on base are counted; two or more make runnersTestingPitcher true, which
			// widens the crowd reactions below.
			int numberManOnBase = 0;
            if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
                ++numberManOnBase;
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
                ++numberManOnBase;
            }
            if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
                ++numberManOnBase;
            }

            bool runnersTestingPitcher = numberManOnBase > 1;
            // A strike is counted and announced first. Texts and crowd reactions follow only when
            // no steal is on and the pitch was neither a wild pitch nor a passed ball.
            if (this.WasPitchAStrike())
			{
                AppManager.Instance.ActiveGame.Scoreboard.Strikes++;
                soundManager.PlayUmpStrikeAfterBriefDelay(AppManager.Instance.ActiveGame.Scoreboard.Strikes, Vector3.zero);
                if (IsStealing == false && baseballSim.hitResult != BaseballSim.EHitResult.WildPitch && baseballSim.hitResult != BaseballSim.EHitResult.PassedBall)
                {
                    if(AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1)
                    {
                        // Coaching hints are added to strike texts only for users with fewer than
                        // 7 innings played or in the tutorial. They are checked in the order
                        // early, late, bad pitch, so only one appears.
                        if(WasItAFoulTip())
                        {
                            HUDController.Instance.ShowText(Strings.GetString("Foul Tip!\nStrike 1!"), OnPostPitchTextDone);
                        }
                        else
                        {
                            string strikeStatusString = Strings.GetString("Strike!");
                            if (AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < 7 || AppManager.Instance.ActiveGame.IsTutorial) {
                                if (bSwungTooEarly) {
                                    strikeStatusString += "\n" + Strings.GetString("Swung Too Early");
                                }
                                else if (bSwungTooLate) {
                                    strikeStatusString += "\n" + Strings.GetString("Swung Too Late");
                                }
                                else if (bSwungAtBadPitch) {
                                    strikeStatusString += "\n" + Strings.GetString("Wait For a Good Pitch");
                                }
                            }
                            HUDController.Instance.ShowText(Strings.GetString(strikeStatusString), OnPostPitchTextDone);
                        }
                    }
                    else if(AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2)
                    {
                        // With two strikes while bunting, the state moves to the bunt confirmation
                        // through a nested SetState call instead of a strike text. This call then
                        // carries on with the crowd sounds below.
                        if(IsBunting)
                        {
                            SetState(STATE_SHOW_TAKING_OFF_BUNT_CONFIRMATION);
                        }
                        else if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 3)
                        {
                            HUDController.Instance.ShowText(Strings.GetString("Strike!\nFull Count!"), OnPostPitchTextDone);
                        }
                        else if (WasItAFoulTip())
                        {
                            HUDController.Instance.ShowText(Strings.GetString("Foul Tip!\nStrike 2!"), OnPostPitchTextDone);
                        }
                        else
                        {
                            string strikeStatusString = Strings.GetString("Strike 2!");
                            if (AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < 7 || AppManager.Instance.ActiveGame.IsTutorial) {
                                if (bSwungTooEarly) {
                                    strikeStatusString += "\n" + Strings.GetString("Swung Too Early");
                                }
                                else if (bSwungTooLate) {
                                    strikeStatusString += "\n" + Strings.GetString("Swung Too Late");
                                }
                                else if (bSwungAtBadPitch) {
                                    strikeStatusString += "\n" + Strings.GetString("Wait For a Good Pitch");
                                }
                            }
                            HUDController.Instance.ShowText(Strings.GetString(strikeStatusString), OnPostPitchTextDone);
                        }
                    }
                    else
                    {
                        // The third strike becomes a strikeout and is stored. The crowd groans,
                        // and also boos when the batter did not swing and the pitch was off the
                        // middle-center target.
                        baseballSim.ForceHitResultToStrikeout();
                        StoreGameHitResult();

						// general strikeout crowd reaction
						soundManager.PlayAudioSource(AudioCrowdGroan, .2f, crowdCurrentVolume * 2.0f);
						if (this.DidBatterSwingAndMiss () == false) {
							if (batterySwingLocationVertical != EVerticalTarget.Medium || batterySwingLocationHorizontal != EHorizontalTarget.Center) {
								soundManager.PlayAudioSource (AudioCrowdBoo, .3f, crowdCurrentVolume);
							}
						}

                        fieldingManager.MakePitcherHappy();

                        fieldingManager.StartBaserunnersAfterStrikeout();
                    }

                    // After strike one, a groan plays at half volume when the crowd is above 0.4,
                    // runners test the pitcher, or a called strike comes with more than one ball.
                    // A swinging miss on a high, off-center pitch with more than one ball gets a
                    // 0.75 groan. A called strike off middle-center gets a boo above volume 0.25
                    // and surprise below.
                    if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1) {
                        if (crowdCurrentVolume > 0.4f || runnersTestingPitcher || (AppManager.Instance.ActiveGame.Scoreboard.Balls > 1 && !DidBatterSwingAndMiss())) {
                            soundManager.PlayAudioSource(AudioCrowdGroan, .2f, crowdCurrentVolume * 0.5f);
                        } else if (DidBatterSwingAndMiss()) {
                            if (AppManager.Instance.ActiveGame.Scoreboard.Balls > 1 && batterySwingLocationVertical == EVerticalTarget.High && batterySwingLocationHorizontal != EHorizontalTarget.Center) {
                                soundManager.PlayAudioSource(AudioCrowdGroan, .2f, crowdCurrentVolume * 0.75f);
                            }
                        }
                        else {
                            if (batterySwingLocationVertical != EVerticalTarget.Medium || batterySwingLocationHorizontal != EHorizontalTarget.Center) {
                                if (crowdCurrentVolume > 0.25f) {
                                    soundManager.PlayAudioSource(AudioCrowdBoo, .5f, crowdCurrentVolume);
                                } else {
                                    soundManager.PlayAudioSource(AudioCrowdSurprise, .5f, crowdCurrentVolume);
                                }
                            }
                        }
                    }
                    else if(AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2) {
                        // After strike two at most one sound plays, in the priority boo, surprise,
                        // groan. A called strike off middle-center picks boo 40% and surprise 60%
                        // of the time. A called middle-center strike with no balls, a crowd above
                        // 0.5, runners testing the pitcher or a 20% roll set the groan.
                        bool fearFactor_Boo = false;
                        bool fearFactor_Surprise = false;
                        bool fearFactor_Groan = false;
                        if (DidBatterSwingAndMiss() == false) {
                            if (batterySwingLocationVertical != EVerticalTarget.Medium || batterySwingLocationHorizontal != EHorizontalTarget.Center) {
                                float rndFearFact = UnityEngine.Random.Range(0.0f, 1.0f);
                                if (rndFearFact < 0.40f) {
                                    fearFactor_Boo = true;
                                }
                                else {
                                    fearFactor_Surprise = true;
                                }
                            }
                            else if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0) {
                                fearFactor_Groan = true;
                            }
                        }
                        if (crowdCurrentVolume > 0.5f || runnersTestingPitcher == true) {
                            fearFactor_Groan = true;
                        }
                        else {
                            if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.2f) {
                                fearFactor_Groan = true;
                            }
                        }
                        float fearVolume;
                        if (fearFactor_Boo) {
                            fearVolume = crowdCurrentVolume * 1.25f;
                            soundManager.PlayAudioSource(AudioCrowdBoo, .5f, fearVolume);
                        }
                        else if (fearFactor_Surprise) {
							// Surprise volume is the current volume plus 0.2, raised to 0.55 when
							// that is below 0.35; 0.1 gives 0.3 and becomes 0.55, while 0.2 gives
							// 0.4 and stays.
							fearVolume = crowdCurrentVolume + 0.2f;
							if (fearVolume < 0.35f) {
								fearVolume = 0.55f;
							}
							soundManager.PlayAudioSource (AudioCrowdSurprise, .5f, fearVolume);
                        }
                        else if (fearFactor_Groan) {
                            // Groan volume is half the current volume with a floor of 0.25; 0.3
                            // gives 0.15, which is raised to 0.25.
                            fearVolume = crowdCurrentVolume * 0.5f;
                            if (fearVolume < 0.25f) {
                                fearVolume = 0.25f;
                            }
                            soundManager.PlayAudioSource(AudioCrowdGroan, .2f, fearVolume);
                        }
                    }
				}
                // This check runs for every strike, including during steals and wild pitches: with
                // a walk expected and three balls, the simulation may turn the at-bat into an
                // almost-walk.
                if (baseballSim.atBatExpectedStyle == BaseballSim.EAtBatExpectedStyle.Walk && AppManager.Instance.ActiveGame.Scoreboard.Balls == 3 && AppManager.Instance.ActiveGame.Scoreboard.Strikes < 3) {
                    baseballSim.ConsiderChangingAtBatTypeWalkToAlmostWalkToKeepUserHonest();
                }
			}
			else
			{
                // A ball is counted and announced; as with strikes, texts and crowd reactions are
                // skipped during steals, wild pitches and passed balls.
                AppManager.Instance.ActiveGame.Scoreboard.Balls++;
                soundManager.PlayUmpBallAfterBriefDelay(AppManager.Instance.ActiveGame.Scoreboard.Balls, Vector3.zero);
                if (IsStealing == false && baseballSim.hitResult != BaseballSim.EHitResult.WildPitch && baseballSim.hitResult != BaseballSim.EHitResult.PassedBall)
				{ 
					string ballStatusString;
					
					if(AppManager.Instance.ActiveGame.Scoreboard.Balls == 1)
					{
						ballStatusString = Strings.GetString("Ball");
                        // New users and the tutorial also see where the pitch missed, on balls 1
                        // and 2 and on ball 3 with one strike.
                        if (AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < 7 || AppManager.Instance.ActiveGame.IsTutorial) {
							ballStatusString += "\n" + GetWherePitchMissedString();
						}
						HUDController.Instance.ShowText(ballStatusString, OnPostPitchTextDone);
					}
					else if(AppManager.Instance.ActiveGame.Scoreboard.Balls == 2)
					{
						ballStatusString = Strings.GetString("Ball 2");
                        if (AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < 7 || AppManager.Instance.ActiveGame.IsTutorial) {
							ballStatusString += "\n" + GetWherePitchMissedString();
						}
						HUDController.Instance.ShowText(ballStatusString, OnPostPitchTextDone);
					}
					else if(AppManager.Instance.ActiveGame.Scoreboard.Balls == 3)
					{
						// Ball three has its own texts for a 3-0 count and a full count; otherwise
						// the third ball uses the miss hint like the first two.
						if(AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0)
						{
							HUDController.Instance.ShowText(Strings.GetString("Ball!\n3-0 Count!"), OnPostPitchTextDone);
						}
						else if(AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2)
						{
							HUDController.Instance.ShowText(Strings.GetString("Ball 3!\nFull Count!"), OnPostPitchTextDone);
						}
						else
						{
							ballStatusString = "Ball 3";
                            if (AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed < 7 || AppManager.Instance.ActiveGame.IsTutorial) {
								ballStatusString += "\n" + GetWherePitchMissedString();
							}
							HUDController.Instance.ShowText(ballStatusString, OnPostPitchTextDone);
						}
					}
					else
					{
                        // Ball four forces a walk and stores it. An intentional walk gets a boo
                        // mixed with a cheer; a regular walk gets a louder cheer and an unhappy
                        // pitcher. Then the runners start with 0.6 passed to
                        // StartBaserunnersAfterWalk.
                        baseballSim.ForceHitResultToWalk();
                        StoreGameHitResult();

						if (isIntentionalWalk) {
							soundManager.PlayAudioSource (AudioCrowdBoo, .2f, crowdCurrentVolume * 2.0f);
							soundManager.PlayAudioSource (AudioCrowdMediumCheer, .2f, crowdCurrentVolume * 0.75f);
						}
						else {
							// general crowd reaction for a walk
							soundManager.PlayAudioSource (AudioCrowdMediumCheer, .2f, crowdCurrentVolume * 1.2f);

							fieldingManager.MakePitcherUnhappy ();
						}

                        fieldingManager.StartBaserunnersAfterWalk(false, 0.6f);
                    }

					// Balls one to three get a crowd reaction. For an intentional walk a boo plays
					// at a random volume up to 0.45 per ball, with a floor of 35% of the current
					// crowd volume; on ball 2 the range is 0 to 0.9.
					if (AppManager.Instance.ActiveGame.Scoreboard.Balls < 4) {
						float fearVolume;
						if (isIntentionalWalk) {
							fearVolume = UnityEngine.Random.Range (0.0f, 0.45f * AppManager.Instance.ActiveGame.Scoreboard.Balls);
							if (fearVolume < soundManager.CrowdCurrentVolume () * 0.35f) {
								fearVolume = soundManager.CrowdCurrentVolume () * 0.35f;
							}
							soundManager.PlayAudioSource (AudioCrowdBoo, .2f, fearVolume);
						}
						else {
							bool fearFactor_Cheer = false;
							bool fearFactor_Surprise = false;
							// With two strikes and fewer than three balls, a ball that was
							// targeted neither Low nor High gets a surprise reaction, which holds
							// whenever the vertical target is any value other than those two.
							if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2 && AppManager.Instance.ActiveGame.Scoreboard.Balls < 3) {
								if (batterySwingLocationVertical == EVerticalTarget.Medium || (batterySwingLocationVertical != EVerticalTarget.Low && batterySwingLocationVertical != EVerticalTarget.High)) {
									fearFactor_Surprise = true;
									fearVolume = soundManager.CrowdCurrentVolume() * 1.0f;
									soundManager.PlayAudioSource (AudioCrowdSurprise, .2f, fearVolume);
								}
							}
							// Otherwise a small cheer may play. Ball 1 cheers at 0.5× when the
							// crowd is above 0.75 or runners test the pitcher. Ball 2 cheers at
							// 0.75× with a loud crowd, no strikes or runners testing, at 0.5× with
							// one strike and a crowd above 0.25, and otherwise at 0.3× on a 33%
							// roll. Ball 3 always cheers: full volume on 3-0 or a full count, 0.8×
							// otherwise.
							if (fearFactor_Surprise == false) {
								fearVolume = crowdCurrentVolume * 0.5f;
								if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 1) {
									if (crowdCurrentVolume > 0.75f || runnersTestingPitcher) {
										fearFactor_Cheer = true;
										fearVolume = crowdCurrentVolume * 0.5f;
									}
								}
								else if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 2) {
									if (crowdCurrentVolume > 0.75f || AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 || runnersTestingPitcher) {
										fearFactor_Cheer = true;
										fearVolume = crowdCurrentVolume * 0.75f;
									}
									else if (crowdCurrentVolume > 0.25f && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1) {
										fearFactor_Cheer = true;
										fearVolume = crowdCurrentVolume * 0.5f;
									} else {
										if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.33f) {
											fearFactor_Cheer = true;
											fearVolume = crowdCurrentVolume * 0.3f;
										}
									}
								}
								else { // 3
									fearFactor_Cheer = true;
									if (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 || AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2) {
										fearVolume = crowdCurrentVolume * 1.0f;
									}
									else {
										fearVolume = crowdCurrentVolume * 0.8f;
									}
								}
								if (fearFactor_Cheer) {
									soundManager.PlayAudioSource(AudioCrowdSmallCheer, .2f, fearVolume);
								}
							}
						}
					}
				}
			}

            break;
        case STATE_SET_TRAJECTORY:
            // The hit ball's flight is recomputed from the simulation's result while its clock is
            // kept. The time elapsed since hitBallTime is read first and written back after the
            // call, so the new flight continues at the same point. The call returns the spin axis
            // and speed through out parameters, which are then applied to the ball.
            float oldTime = fieldingManager.Ball.CurrentTime() - hitBallTime;
            baseballSim.DetermineHitBallPhysicsFromHitResultThenLaunchBall(hitPosition, hitDirection, hitAngle, out targetRotationAxis, out targetRotationSpeed);
            fieldingManager.Ball.SetCurrentTime(oldTime);
            fieldingManager.Ball.SetRotation(targetRotationAxis, targetRotationSpeed);
            // A wide foul that will not be caught skips fielders, runners and the follow camera;
            // batter and pitcher get their miss reactions instead.
            if (IsHitAWideFoulThatWontBeCaught() == false) {
                fieldingManager.Batter.OnHit();
                fieldingManager.Pitcher.OnHit();

                fieldingManager.StartFieldersAfterBallHit();
                fieldingManager.StartBaserunnersAfterBallHit();

                // The camera rotates with the ball only when the simulation allows it and the hit
                // angle is near a corner of the field. Otherwise it follows the ball normally;
                // both paths use the wall position for the final hit angle.
                if (baseballSim.bAllowCameraToRotate == false || IsCameraRelativeHitAngleNearCornersOfField() == false) {
                    cameraManager.FollowBall(fieldingManager.Ball, fieldingManager.GetWallPosAndHeight(baseballSim.fFinalHitAngleUsed));
                } else {
                    cameraManager.FollowBallWithCameraRotating(fieldingManager.Ball, fieldingManager.GetWallPosAndHeight(baseballSim.fFinalHitAngleUsed), baseballSim.fCameraRelativeHitAngle, baseballSim.bAllowCameraToPullBackFartherThanNormalOnWideRotate);
                }
            }
            else {
                fieldingManager.Batter.OnMiss();
                fieldingManager.Pitcher.OnMiss();
            }
            // bBallFieldedOrCaught is cleared for every hit, wide foul or not.
            bBallFieldedOrCaught = false;

            soundManager.PlayHitBall(fieldingManager.Ball.CurrentPosition(), baseballSim.WasMostRecentContactHitWell(), baseballSim.WasMostRecentContactHitPoorly());
            bool crowdAdjustingForever;
            // The crowd moves gradually toward the pre-play level plus a change computed for this
            // hit, and the helper's out flag is passed on as the second argument of the gradual
            // change.
            float endCrowdVolume = ComputePrePlayCrowdVolume() + ComputeHitBallBackgroundCrowdVolumeChange(out crowdAdjustingForever);
            soundManager.SetBackgroundCrowdVolumeGradual(endCrowdVolume, crowdAdjustingForever);
			if (baseballSim.hitResult == BaseballSim.EHitResult.Popout || baseballSim.hitResult == BaseballSim.EHitResult.BuntPopout) {
                Vector3 lp = fieldingManager.Ball.CurrentLandingPoint(0f);
                // The popout check compares squared length to avoid a square root. 15625 is 125
                // squared, so only a landing point less than 125 units from the world origin draws
                // the loud groan.
                if (lp.sqrMagnitude < 15625f) {
                    soundManager.PlayAudioSource(AudioCrowdGroan, .15f, soundManager.CrowdCurrentVolume() * 2.25f);
                }
            }
			break;
        case STATE_START_FIELDERS_AFTER_GROUNDER_FIELDED:
            // After a fielded grounder the fielders are sent on only while the play is not over. A
            // very hard-hit ground out adds a brief surprise sound slightly above the current
            // crowd volume.
            if (baseballSim.IsPlayOverHitFieldedInInfield() == false) {
                fieldingManager.StartFieldersAfterGrounderFielded(iFieldingPlayerWithBall);
            }
            if (baseballSim.bGroundOutHitVeryHard) {
                soundManager.PlayAudioSource(AudioCrowdSurprise, 0.05f, soundManager.CrowdCurrentVolume() + 0.15f);
            }
            break;
        case STATE_RESTART_FIELDERS_AFTER_FIELD_ERROR:
            // After a fly ball error the runners are told the ball landed before the fielders
            // restart, followed by the announcer and the crowd's error reaction.
            fieldingManager.LetRunnersKnowThatHitBallLanded();
            fieldingManager.RestartFieldersAfterFlyBallError(iFieldingPlayerWithBall);
            soundManager.PlayAnnouncerOhMy(Vector3.zero, true);
            HaveCrowdReactToError(false);
            break;
        case STATE_RESTART_FIELDERS_AFTER_THROW_ERROR:
            // A grounder or throwing error restarts the fielders without the landed notice to
            // runners.
            fieldingManager.RestartFieldersAfterGrounderOrThrowingError(iFieldingPlayerWithBall);
            soundManager.PlayAnnouncerOhMy(Vector3.zero, true);
            HaveCrowdReactToError(false);
            break;
        case 32:
            // During a steal the camera cuts to the critical runner after
            // STEAL_PRE_CAMERA_CUT_TIME, and the end of play waits for the close-play delay.
            if (isStealing) {
                inPlayCameraCutToRunnerTime = STEAL_PRE_CAMERA_CUT_TIME;
                bDelayRunnerCompleteToEndOfPlayDueToClosePlay = true;
                fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay = DELAY_BETWEEN_CLOSE_PLAY_AND_END_OF_PLAY_STATE;
                bNeedInPlayCameraCutToRunner = true;
                iKeyRunnerCameraShouldFollow = baseballSim.GetIndexForCriticalRunnerThatCameraShouldFollow();
            }
            else if (baseballSim.hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase || baseballSim.hitResult == BaseballSim.EHitResult.OutGoingForExtraBase) {
                // On an extra-base attempt the tracked runner index is 3 or 2, depending on
                // whether third is occupied, minus the bases already gained. A single with third
                // occupied gives 3 − 1 = 2, a double gives 3 − 2 = 1, and a fly out with only
                // second occupied gives 2 − 0 = 2.
                bDelayRunnerCompleteToEndOfPlayDueToClosePlay = true;
                fTimerDelayRunnerCompleteToEndOfPlayDueToClosePlay = DELAY_BETWEEN_CLOSE_PLAY_AND_END_OF_PLAY_STATE;
                if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
                    iIndexRunnerCameraTracking = 3 - iBasesGainedByRunnersBeforeExtraBaseChoice;
                }
                else {
                    iIndexRunnerCameraTracking = 2 - iBasesGainedByRunnersBeforeExtraBaseChoice;
                }
            }
            else {
                // Every other play cuts to the critical runner after the standard in-play time,
                // with no close-play delay.
                inPlayCameraCutToRunnerTime = IN_PLAY_PRE_CAMERA_CUT_TO_RUNNER_TIME;
                bDelayRunnerCompleteToEndOfPlayDueToClosePlay = false;
                bNeedInPlayCameraCutToRunner = true;
                iKeyRunnerCameraShouldFollow = baseballSim.GetIndexForCriticalRunnerThatCameraShouldFollow();
            }
            break;
        case STATE_SHOW_TUTORIAL_POPUP_FIRST_HIT:
            // Runners learn the ball has landed. Extra-base hits get the announcer and a big
            // cheer, and singles get a small cheer whose second argument is 1.1 instead of 0.05
            // for a single marked as a grounder.
            fieldingManager.LetRunnersKnowThatHitBallLanded();
            if(baseballSim.hitResult == BaseballSim.EHitResult.Triple || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore || baseballSim.hitResult == BaseballSim.EHitResult.Double || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases) {
                soundManager.PlayAnnouncerItsAHitAfterBriefDelay(Vector3.zero);
                soundManager.PlayAudioSource(AudioCrowdBigCheer, .05f, 0.75f);
            }
            else if (baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase || baseballSim.hitResult == BaseballSim.EHitResult.Single) {
				if (baseballSim.hitResult == BaseballSim.EHitResult.Single && FieldingManager.bSingleIsAGrounder) {
					soundManager.PlayAudioSource (AudioCrowdSmallCheer, 1.1f, 0.5f);
				} else {
					soundManager.PlayAudioSource (AudioCrowdSmallCheer, .05f, 0.5f);
				}
            }
            break;
        case STATE_SHOW_TUTORIAL_POPUP_OUT:
            soundManager.PlayUmpOutAfterBriefDelay(Vector3.zero);
            // The crowd reacts to an out when it is above 0.45, when Outs is 2, on a lineout, or
            // on a 20% roll. Its volume is half the current level, tripled for lineouts or
            // well-hit contact; 0.4 gives 0.2, or 0.6 on a lineout. Lineouts draw surprise and
            // other outs a groan.
            if (soundManager.CrowdCurrentVolume() > 0.45f || AppManager.Instance.ActiveGame.Scoreboard.Outs == 2 || baseballSim.hitResult == BaseballSim.EHitResult.Lineout || baseballSim.hitResult == BaseballSim.EHitResult.LineoutPossibleExtraOuts || UnityEngine.Random.Range(0.0f, 1.0f) < 0.2f) {
                float crowdOutVolume = soundManager.CrowdCurrentVolume() * 0.5f;
                if (baseballSim.hitResult == BaseballSim.EHitResult.Lineout || baseballSim.hitResult == BaseballSim.EHitResult.LineoutPossibleExtraOuts || baseballSim.WasMostRecentContactHitWell()) {
                    crowdOutVolume *= 3.0f;
                }
                if (baseballSim.hitResult == BaseballSim.EHitResult.Lineout || baseballSim.hitResult == BaseballSim.EHitResult.LineoutPossibleExtraOuts) {
                    soundManager.PlayAudioSource(AudioCrowdSurprise, .05f, crowdOutVolume);
                }
                else {
                    soundManager.PlayAudioSource(AudioCrowdGroan, .05f, crowdOutVolume);
                }
            }
            // On a fly out where runners hold, with no outs and empty bases, the announcer's
            // easy-play line plays 30% of the time.
            bool mediumMissFlyOutThenFool = baseballSim.hitResult == BaseballSim.EHitResult.FlyOutRunnersHold && AppManager.Instance.ActiveGame.Scoreboard.Outs == 0 && AppManager.Instance.ActiveGame.ManOnBase(1) == false && AppManager.Instance.ActiveGame.ManOnBase(2) == false && AppManager.Instance.ActiveGame.ManOnBase(3) == false && UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f;
			if (mediumMissFlyOutThenFool) {
				soundManager.PlayAnnouncerEasyPlayAfterBriefDelay (Vector3.zero);
			}
            fieldingManager.LetRunnersKnowThatHitBallWasCaughtOnTheFly();
            // With fewer than two outs and a fielder index above 5, infielders are moved off the
            // runners' paths. The value comes from the first matching case: 0.9 if the play is
            // over, 0.4 for a runner on third, 1.9 for second, 2.4 for first.
            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && iFieldingPlayerWithBall > 5) {
                if (baseballSim.IsPlayOverBallCaughtOnFly()) {
                    fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(.9f, -1);
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
                    fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(.4f, -1);
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
                    fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(1.9f, -1);
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
                    fieldingManager.ForceInfieldersAwayFromBaserunnerPaths(2.4f, -1);
                }
            }
			// Fielders restart only while the play continues; a play ended by the catch freezes
			// the camera.
			if (baseballSim.IsPlayOverBallCaughtOnFly() == false) {
				fieldingManager.RestartFieldersWhenBallCaughtOnFly (iFieldingPlayerWithBall);
			}
            else {
                cameraManager.SwitchToFreezeMode();
            }
            break;
        case STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_FIRST:
            // Each base state plays the umpire call and crowd reaction for that base, numbered 1
            // to 3, and restarts fielders only if the play is not over there.
            PlayUmpSafeOrOutCallAsNeededWhenBallAtBase(1);
            PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase(1);
            if (baseballSim.IsPlayOverWhenBallAtBase(1) == false) {
                fieldingManager.RestartFieldersWhenBallAtBase(1, iFieldingPlayerWithBall);
            }
            break;
        case STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_SECOND:
            PlayUmpSafeOrOutCallAsNeededWhenBallAtBase(2);
            PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase(2);
            if (baseballSim.IsPlayOverWhenBallAtBase(2) == false) {
                fieldingManager.RestartFieldersWhenBallAtBase(2, iFieldingPlayerWithBall);
            }
            break;
        case STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_THIRD:
            PlayUmpSafeOrOutCallAsNeededWhenBallAtBase(3);
            PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase(3);
            if (baseballSim.IsPlayOverWhenBallAtBase(3) == false) {
                fieldingManager.RestartFieldersWhenBallAtBase(3, iFieldingPlayerWithBall);
            }
            break;
        case STATE_SHOW_BASEBALL_PLAY_RESULT_SAFE_OR_OUT_HOME:
            // Home plate uses base number 4.
            PlayUmpSafeOrOutCallAsNeededWhenBallAtBase(4);
            PlayCrowdReactionToSafeOrOutCallAsNeededWhenBallAtBase(4);
            if (baseballSim.IsPlayOverWhenBallAtBase(4) == false) {
                fieldingManager.RestartFieldersWhenBallAtBase(4, iFieldingPlayerWithBall);
            }
            break;
        case STATE_SHOW_END_OF_PLAY:
            // The end of play turns off the ball trail and sets the end-of-play and camera-cut
            // timers; a foul changes them below.
            fieldingManager.Ball.EnableTrail(false);

            ballLandTime = END_OF_PLAY_STATE_TIME;
            postPlayCameraCutTime = END_OF_PLAY_PRE_CAMERA_CUT_TIME;
            bConsiderEndOfPlayCameraCut = true;

            bool weTagDoubled = false;
            // On an extra-base attempt, runs already recorded earlier in the play keep
            // didRunsScore true; the update's return value is used only when none were recorded
            // yet. A successful extra base plays crowd sounds and a stinger based on whether runs
            // scored, and an out plays the crowd sounds for one out.
            if (baseballSim.hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase || baseballSim.hitResult == BaseballSim.EHitResult.OutGoingForExtraBase) {
                if (didRunsScore) {
                    baseballSim.UpdateGameStatusAtEndOfPlay(fieldingManager.Batter.Data);   // actually ignore what this returned
                } else {
                    didRunsScore = baseballSim.UpdateGameStatusAtEndOfPlay(fieldingManager.Batter.Data);
                }
                if (baseballSim.hitResult == BaseballSim.EHitResult.SafeGoingForExtraBase) {
                    if (didRunsScore) {
                        PlayPostPlayCrowdSoundsAndAdjustVolume(baseballSim.hitResult, 1, 0);
                        PlayPostPlayStingerIfAppropriate(2, 0);
                    }
                    else {
                        PlayPostPlayCrowdSoundsAndAdjustVolume(baseballSim.hitResult, 0, 0);
                        PlayPostPlayStingerIfAppropriate(0, 0);
                    }
                }
                else {
                    PlayPostPlayCrowdSoundsAndAdjustVolume(baseballSim.hitResult, 0, 1);
                }
            }
            else {
                // For other plays, runs and outs are measured as the difference across
                // UpdateGameStatusAtEndOfPlay. Example: 5 total runs before and 7 after gives 2
                // scored, and outs going from 1 to 3 gives diffOuts 2, which marks a double play
                // for the popup.
                int prevTotalRuns = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore + AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
                int scoredTotalRuns;
                int prevOuts = AppManager.Instance.ActiveGame.Scoreboard.Outs;
                int diffOuts;
                bool DP_Likely = false;
                // DP_Likely is taken before the update, from a possible-double-play ground out
                // with fewer than two outs and a runner on first, and goes only to the announcer.
                if (baseballSim.hitResult == BaseballSim.EHitResult.GroundOutPossibleDP && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && AppManager.Instance.ActiveGame.ManOnBase(1)) {
                    DP_Likely = true;
                }
                didRunsScore = baseballSim.UpdateGameStatusAtEndOfPlay(fieldingManager.Batter.Data);
                if (didRunsScore) {
                    scoredTotalRuns = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore + AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - prevTotalRuns;
                }
                else {
                    scoredTotalRuns = 0;
                }
                diffOuts = AppManager.Instance.ActiveGame.Scoreboard.Outs - prevOuts;
                PlayPostPlayAnnouncerSound(baseballSim.hitResult, scoredTotalRuns, DP_Likely, diffOuts);
                PlayPostPlayCrowdSoundsAndAdjustVolume(baseballSim.hitResult, scoredTotalRuns, diffOuts);
                PlayPostPlayStingerIfAppropriate(scoredTotalRuns, diffOuts);
                if (diffOuts > 1) {
                    weTagDoubled = true;
                }
            }
            // The result text and the inning log entry are produced after the game status update,
            // so they describe the updated state.
            string displayHitResultText = baseballSim.DetermineHitResultStringToShow();
			baseballSim.UpdateInningLogLastFewPlaysEntry(fieldingManager.Batter.Data);

            // A foul lengthens the end-of-play time, skips the camera cut and plays the umpire's
            // foul call.
            if (baseballSim.IsHitResultAFoul()) {
                ballLandTime = END_OF_PLAY_STATE_FOUL_BALL_TIME;
                bConsiderEndOfPlayCameraCut = false;
				soundManager.PlayUmpFoulAfterBriefDelay(Vector3.zero);
            }
            // The popup style follows a priority: home run, hit, error, double play, run scored,
            // strikeout, walk, then a plain result. Hits and errors that score use the run-scored
            // effect instead of their own.
            if ((baseballSim.hitResult == BaseballSim.EHitResult.HomeRun || baseballSim.hitResult == BaseballSim.EHitResult.HomeRunWeak) && baseballSim.IsHitResultAFoul() == false) {
                HUDController.Instance.ShowPlayResultForHomeRunWithEffects(displayHitResultText, fieldingManager.Batter.Data);
            }
            else if ((baseballSim.hitResult == BaseballSim.EHitResult.Triple || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore || baseballSim.hitResult == BaseballSim.EHitResult.Double || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase || baseballSim.hitResult == BaseballSim.EHitResult.Single) && baseballSim.IsHitResultAFoul() == false) {
                if (didRunsScore) {
                    HUDController.Instance.ShowPlayResultForRunScoredPlayWithEffects(displayHitResultText, fieldingManager.Batter.Data);
                }
                else {
                    // For a hit without runs the popup gets three flags: a single kind, a double
                    // kind, or neither, which covers a triple.
                    bool singleDoubleOrTripleRunningToSpecificBaseForPopup = (baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase || baseballSim.hitResult == BaseballSim.EHitResult.Single);
                    bool doubleDoubleOrTripleRunningToSpecificBaseForPopup = (baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore || baseballSim.hitResult == BaseballSim.EHitResult.Double || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases);
                    bool singleDoubleOrTripleNormal = !singleDoubleOrTripleRunningToSpecificBaseForPopup && !doubleDoubleOrTripleRunningToSpecificBaseForPopup;
                    HUDController.Instance.ShowPlayResultForSingleDoubleOrTripleWithEffects(displayHitResultText, singleDoubleOrTripleRunningToSpecificBaseForPopup, doubleDoubleOrTripleRunningToSpecificBaseForPopup, singleDoubleOrTripleNormal, fieldingManager.Batter.Data);
                }
            }
            else if (baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnFlyBall || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnPopUp || baseballSim.hitResult == BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderField || baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow || baseballSim.hitResult == BaseballSim.EHitResult.SingleAndError) {
                if (didRunsScore) {
                    HUDController.Instance.ShowPlayResultForRunScoredPlayWithEffects(displayHitResultText, null);
                }
                else {
                    HUDController.Instance.ShowPlayResultForErrorWithEffects(displayHitResultText);
                }
            }
			else if (weTagDoubled) {
				HUDController.Instance.ShowPlayResultForDoublePlayWithEffects(displayHitResultText);
			}
			else if (didRunsScore) {
				HUDController.Instance.ShowPlayResultForRunScoredPlayWithEffects(displayHitResultText, null);
			}
			else if (baseballSim.hitResult == BaseballSim.EHitResult.Strikeout) {
                HUDController.Instance.ShowPlayResultForStrikeoutWithEffects(displayHitResultText);
            }
            else if (baseballSim.hitResult == BaseballSim.EHitResult.Walk) {
                HUDController.Instance.ShowPlayResultForWalkWithEffects(displayHitResultText);
            }
            else {
                HUDController.Instance.ShowPlayResult(displayHitResultText);
            }
			// At most one upsell line is shown, tried in order: offense upgrade, defense upgrade,
			// offensive player rating, opposing pitcher rating. The pitcher check uses the current
			// pitch's style from TrajectoryManager.pitchData, indexed by the integer value of the
			// pitch enum.
			string upsellString = string.Empty;
			int iBsbTestingHackCheck = AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed;
			if (baseballSim.ShouldShowOffenseUpgradePromptForThisPlay(iBsbTestingHackCheck, didRunsScore, playerRunnerForDecision)) {
				upsellString = baseballSim.GetUpgradePromptStringForThisPlay (0);
			} else {
				int detectedCondition;
				if (baseballSim.ShouldShowDefenseUpgradePromptForThisPlay (iBsbTestingHackCheck, didRunsScore, out detectedCondition)) {
					upsellString = baseballSim.GetUpgradePromptStringForThisPlay (detectedCondition);
				} else {
					int suggestionCondition;
					PlayerData suggestionPlayer;
					if (baseballSim.ShouldShowOffensivePlayerRatingPromptForThisPlay (iBsbTestingHackCheck, didRunsScore, out suggestionCondition, out suggestionPlayer)) {
						upsellString = baseballSim.GetPlayerRatingPromptStringForThisPlay (suggestionCondition, suggestionPlayer);
					} else if (baseballSim.ShouldShowOpposingPitcherPlayerRatingPromptForThisPlay (iBsbTestingHackCheck, TrajectoryManager.pitchData [(int)fieldingManager.Pitcher.currentPitch].pitchStyle, out suggestionCondition, out suggestionPlayer)) {
						upsellString = baseballSim.GetPlayerRatingPromptStringForThisPlay (suggestionCondition, suggestionPlayer);
					}
				}
			}
			// An empty string means no prompt qualified, so nothing is shown.
			if (upsellString != string.Empty) {
				HUDController.Instance.ShowSmallText (upsellString, false);
			}
            break;
        case STATE_ASK_USER_FOR_GIVE_APP_POSITIVE_STAR_RATING:
            // Both rating callbacks are handed to the pre-screen rating dialog.
            HUDController.Instance.ShowPreScreenRateGameDialog(ILikeItAction, RateNotThisVersionAction);
            break;
		default:
			break;
		}
        // Listeners are told last, after every side effect of the case, with the new state first
        // and the previous state second; the null check covers having no subscribers.
        if (OnStateChange != null) {
            OnStateChange(newState, oldState);
        }
		
	}
}
