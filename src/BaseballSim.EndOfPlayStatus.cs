/*
 * Settles a result that the sim has already stored in hitResult: it moves runners, adds outs,
 * strikes, hits, errors and runs to the scoreboard, and picks the post-play banner in
 * specialPostPlayInfoToShow. Each base holds a player id string, and "-1" marks an empty base. A
 * second, shadow set of EarnedRun bases plus EarnedRunOuts replays the inning as if errors were
 * outs, so earned runs can be split from unearned ones. The single large switch does all the base
 * and out bookkeeping; the code after it reads the flags and run counts it left behind to update
 * team totals, the inning log, pitcher win/loss/save status and player stats. Returns true only
 * when at least one run scored.
 */
using UnityEngine;

public partial class BaseballSim : MonoBehaviour {	
	/// <summary>
	/// After the ball is "hit", this sets the baseball sim to calculate where the runners are now,
	/// and also what the score is
	/// 
	/// The baseball sim has already calculated...the hit
	/// 			hit type (like single, double, pop-up, home run)
	/// 			ball launch angle and speed
	/// 			where the ball goes
	/// 			whether the runners advance, or they are out trying
	/// 			random error possibilities
	/// </summary>
	public bool UpdateGameStatusAtEndOfPlay(PlayerData batterData) {
		// Scoreboard snapshots taken before the play. The pitcher status update compares the final
		// score against these, and the outs made on this play are computed from them.
		int nVisitingScoreStart, nHomeScoreStart, nOutsStart;
		// Total runs that cross the plate on this play, counted from the real bases.
		int nNumRunsScored = 0;
		// Runs counted from the shadow earned-run bases. nNumRunsScored minus this value is logged
		// as unearned. It can stay at zero while runs score, for example when EarnedRunOuts has
		// already reached 3.
		int nNumRunsScoredEarned = 0;
		bool bIncrementHits = false;   //checking whether to record hits below
		bool bIncrementErrors = false; //may change later to indicate errors
		// Starts true. The steal, extra-base, wild pitch, passed ball and foul cases clear it,
		// which keeps those plays from setting a batting walk credit after the switch.
		bool bRunnerAlwaysAdvanced = true; //will mark false for certain hit results, only used when there are no hits (not a batted ball)
		// Reset here because several cases below pick a fallback banner only while it is still
		// None. A banner left over from the previous play would otherwise carry through.
		specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.None; //set to none, and strings will default
			
		//First grab current score, outs, and men on base
		nVisitingScoreStart = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
		nHomeScoreStart = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
		nOutsStart = AppManager.Instance.ActiveGame.Scoreboard.Outs;
		
		//prepare the id's of the players on base    (we need this for RBI credit if someone scores)
		string idRunnerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird;
		// Runner ids are copied now because the switch reassigns the base fields. The runs-scored
		// stats at the end need to know who was on base before the play.
		string idRunnerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
		string idRunnerOnFirst = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
		
		//prepare the batter's name
		string fullNameBatter = batterData.Firstname + " " + batterData.Lastname;

		//prepare the men on base string for the in-game event logging	
		string menOnBaseString = AppManager.Instance.ActiveGame.MenOnBaseStringID();	
		
		//store the play result into the log
		if (ShouldTheCurrentHitResultGetANewInningLogPlay()) {
			// An empty men-on-base string is passed to the log as null, so the log gets null
			// rather than an empty string when the bases are empty.
			if (menOnBaseString == string.Empty) {
				AppManager.Instance.ActiveGame.CurrentInningLog.AddPlay(fullNameBatter, nOutsStart, null);
			} else {			
				AppManager.Instance.ActiveGame.CurrentInningLog.AddPlay(fullNameBatter, nOutsStart, menOnBaseString);			
			}
		}
		
		// Each case moves runners on the real bases and, separately, on the shadow earned-run
		// bases. Runner moves are written from third toward first, so each base is read before it
		// is overwritten; reversing the order would copy a runner over one who has not moved yet.
		switch (hitResult) {
			case EHitResult.HomeRun:
			case EHitResult.HomeRunWeak: 
					// The batter always scores, so the count starts at 1 and each occupied base
					// adds one. With the bases loaded this gives 4 and the GrandSlam banner.
					nNumRunsScored = 1;
					bIncrementHits = true;
					if (AppManager.Instance.ActiveGame.ManOnBase(1)) {nNumRunsScored++;}
					if (AppManager.Instance.ActiveGame.ManOnBase(2)) {nNumRunsScored++;}
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {nNumRunsScored++;}
					// All three bases are cleared, since every runner and the batter scored.
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
					if (nNumRunsScored == 4) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.GrandSlam;
					} else if (nNumRunsScored == 3) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.ThreeRunsScore;
					} else if (nNumRunsScored == 2) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
					} else {
						// Solo home run: only the batter scored.
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
					}		

					//Credit this run(s) as earned
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						// The batter's own run is earned here. In the other hit cases the batter
						// only takes a shadow base.
						nNumRunsScoredEarned = 1;
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {nNumRunsScoredEarned++;}
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {nNumRunsScoredEarned++;}
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";					
					}																																												
				break;
				
			case EHitResult.Triple:			
					bIncrementHits = true;
					if (AppManager.Instance.ActiveGame.ManOnBase(1)) {nNumRunsScored++;}
					if (AppManager.Instance.ActiveGame.ManOnBase(2)) {nNumRunsScored++;}
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {nNumRunsScored++;}
					// The batter stands on third, and every earlier runner has scored.
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = batterData.ID;
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
					// With no runners on, no run scores and the banner stays None.
					if (nNumRunsScored == 3) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.ThreeRunsScore;
					} else if (nNumRunsScored == 2) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
					} else if (nNumRunsScored == 1) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
					}	

					//Credit this run(s) as earned
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {						
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {nNumRunsScoredEarned++;}
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {nNumRunsScoredEarned++;}
						// The batter is also placed on the shadow third, so a later play can bring
						// that run in as earned.
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = batterData.ID;
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";					
					}					
							
				break;
				
			case EHitResult.DoubleRunnersScore:	
					bIncrementHits = true;
					if (AppManager.Instance.ActiveGame.ManOnBase(1)) {nNumRunsScored++;}
					if (AppManager.Instance.ActiveGame.ManOnBase(2)) {nNumRunsScored++;}
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {nNumRunsScored++;}
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
					// DoubleRunnersScore empties the bases except for the batter on second. In the
					// plain double below, a runner from first stops at third instead.
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = batterData.ID;
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
					if (nNumRunsScored == 3) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.ThreeRunsScore;
					} else if (nNumRunsScored == 2) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
					} else if (nNumRunsScored == 1) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
					}		
					//Credit this run(s) as earned
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {						
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {nNumRunsScoredEarned++;}
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {nNumRunsScoredEarned++;}
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = batterData.ID;
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";					
					}																															
				break;
				
			case EHitResult.Double:
			case EHitResult.DoubleRunnersTwoBases:	
			case EHitResult.ErrorTwoBasesOnFlyBall:
			case EHitResult.SingleAndError:
					// ErrorTwoBasesOnFlyBall counts only an error, SingleAndError counts both a
					// hit and an error, and Double and DoubleRunnersTwoBases count only a hit.
					if (hitResult == EHitResult.ErrorTwoBasesOnFlyBall) {
						bIncrementErrors = true;
					}
					else {
						bIncrementHits = true;
						if (hitResult == EHitResult.SingleAndError) {bIncrementErrors = true;}
					}					
					// Only runners on second and third score; the runner on first is moved to
					// third two lines down.
					if (AppManager.Instance.ActiveGame.ManOnBase(2)) {nNumRunsScored++;}
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {nNumRunsScored++;}
					// Copying first to third also works when first is empty, because it simply
					// copies "-1".
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = batterData.ID;
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
					if (nNumRunsScored == 2) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
					} else if (nNumRunsScored == 1) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
					}		
					//Credit this run(s) as earned
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						// For the two error results, the shadow bases stay as they are and the
						// error is charged as an extra shadow out. The batter and any runners who
						// score on the error are therefore not carried as earned. Example: with a
						// runner on second, SingleAndError scores 1 run with 0 earned, and 1
						// unearned run is logged.
						if (bIncrementErrors) {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;	
						}
						else {
							if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
							if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {nNumRunsScoredEarned++;}
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = batterData.ID;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
						}
					}						
				break;
				

			// Two-base single: runners on second and third score, a runner on first goes to third,
			// and the batter holds at first.
			case EHitResult.SingleRunnersTwoBases:	
					bIncrementHits = true;
					if (AppManager.Instance.ActiveGame.ManOnBase(2)) {nNumRunsScored++;}
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {nNumRunsScored++;}		
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";	
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
					if (nNumRunsScored == 2) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TwoRunsScore;
					} else if (nNumRunsScored == 1) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
					} else if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1") {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.RunnerToThird;
					}	
					//Credit this run(s) as earned
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {					
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {nNumRunsScoredEarned++;}
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;				
					}
																																			
				break;		

			// One-base advance: the batter takes first and every runner moves up exactly one base,
			// so only a runner on third scores.
			case EHitResult.Single:			
			case EHitResult.SingleRunnersOneBase:
			case EHitResult.ErrorOneBaseOnPopUp:	
			case EHitResult.ErrorOneBaseOnFlyBall:
			case EHitResult.ErrorOneBaseOnGrounderField:
			case EHitResult.ErrorOneBaseOnGrounderThrow:
			case EHitResult.SingleOnBunt:
			case EHitResult.InfieldSingle:
			case EHitResult.InfieldSingleInHole:
			
					// Five of these results are hits; the four Error results count as an error
					// instead.
					if (hitResult == EHitResult.Single || hitResult == EHitResult.SingleRunnersOneBase
						|| hitResult == EHitResult.SingleOnBunt || hitResult == EHitResult.InfieldSingle
						|| hitResult == EHitResult.InfieldSingleInHole) {
						bIncrementHits = true;
					}
					else {
						bIncrementErrors = true;	
					}
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {nNumRunsScored++;}	
					// The shift runs third-from-second, then second-from-first, then
					// first-from-batter, so no runner's id is overwritten before it is copied.
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
					// Banners are chosen from the new base state. Example: runners on first and
					// second before a Single leave the old second on third, the old first on
					// second and the batter on first, so BasesLoaded is shown.
					if (nNumRunsScored == 1) {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
					} else if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond != "-1" && AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1") {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.BasesLoaded;
					} else if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird != "-1") {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.RunnerToThird;
					} else if (AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond != "-1") {
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.RunnerToSecond;
					}	
					//Credit this run(s) as earned
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						// Error-only results add a shadow out and leave the shadow runners in
						// place, so the batter is not put on the shadow bases at all.
						if (bIncrementErrors) {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;	
						}
						else {
							if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;					
						}
					}						
				break;
								
			// Only the lead runner moves: a runner on third scores, or otherwise a runner on
			// second takes third. Runners behind him and the batter are not touched.
			case EHitResult.SafeGoingForExtraBase:			
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
						nNumRunsScored++;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
					} else if(AppManager.Instance.ActiveGame.ManOnBase(2)){
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
					}	
					specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.None;
					bRunnerAlwaysAdvanced = false;	//tells us not to store strikeout credit for pitcher
				
					//Credit this run(s) as earned
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {					
						// The shadow bases repeat the same lead-runner move on their own. If the
						// real runner on third is not on the shadow third, the run scores but is
						// not earned.
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {
							nNumRunsScoredEarned++;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
						} else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
						}
					}													
																																			
				break;

			// If first is occupied and second is open, the runner on first takes second; in every
			// other case, the runner on second takes third.
			case EHitResult.SafeOnSteal:			
					if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2) == false) {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
					} else {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
					}
					specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.SafeOnSteal;
					bRunnerAlwaysAdvanced = false; //tells us not to store strikeout credit for pitcher
				
					//Credit this run(s) as earned
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {					
						// The shadow steal follows the same rule, but it moves a shadow runner
						// only when the target shadow base is empty.
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond == "-1" && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
						} else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird == "-1" && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
						}
					}		
					//Credit this runner with a steal in the pitcher inning log - even a safe steal counts for the pitcher
					AppManager.Instance.ActiveGame.CurrentInningLog.AddSteal();
				break;
				
			// Every runner moves up one base, and a runner on third scores; the batter is not
			// placed. Third is cleared before second moves, and second before first moves, so no
			// copy overwrites a runner who has not moved yet.
			case EHitResult.WildPitch:
			case EHitResult.PassedBall:
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
						nNumRunsScored++;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
					}
					if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
					}
					if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";					
					}
					specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.AllRunnersAdvance;
					bRunnerAlwaysAdvanced = false;	//tells us not to store strikeout credit for pitcher
				
					//Credit this run(s) as earned
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {					
						// Shadow runners advance the same way, and only a shadow runner leaving
						// third counts as an earned run.
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {
							nNumRunsScoredEarned++;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
						}
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
						}
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
						}
					}													
																																			
				break;
				
				
			// The lead runner (third, else second) is removed for the out. The out goes to the
			// real count, and it also goes to EarnedRunOuts when that base has a shadow runner.
			case EHitResult.OutGoingForExtraBase:
					AppManager.Instance.ActiveGame.Scoreboard.Outs++;			
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
					} else if(AppManager.Instance.ActiveGame.ManOnBase(2)){
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
					}
					specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.None;
					bRunnerAlwaysAdvanced = false; //tells us not to store strikeout credit for pitcher				
				
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {					
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
						} else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
						}
					}																				
				break;
				
			// The runner removed is chosen by the same test as in SafeOnSteal: the runner on first
			// when second is open, otherwise the runner on second.
			case EHitResult.OutOnSteal:	
			case EHitResult.OutOnPickoff:						
					AppManager.Instance.ActiveGame.Scoreboard.Outs++;			
					if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.ManOnBase(2) == false) {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
					} else {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
					}
					specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OutOnSteal;
					bRunnerAlwaysAdvanced = false; //tells us not to store strikeout credit for pitcher
				
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {					
						// A shadow out is charged only when the shadow bases have a runner in the
						// same position, so a runner who reached on an error does not add a shadow
						// out here.
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond == "-1" && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
						} else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird == "-1" && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
						}
					}																				
				break;
				
			// Plain outs: the batter is out and runners hold, so no base field changes.
			case EHitResult.Popout:
			case EHitResult.Foulout:
			case EHitResult.Lineout:
			case EHitResult.FlyOut:
			case EHitResult.FlyOutRunnersHold:
			case EHitResult.Strikeout:
			case EHitResult.BuntPopout:
					AppManager.Instance.ActiveGame.Scoreboard.Outs++;
					if (hitResult == EHitResult.Strikeout) {
						// The batting side's BattingStrikeoutCredits is raised only when the
						// at-bat was not already expected to end in a strikeout. The inning log
						// strikeout just below is added either way.
						if (atBatExpectedStyle != EAtBatExpectedStyle.Strikeout) {
							//Credit this pitcher with recording this strikeout, regular flyouts don't count as 'punchouts'
							if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
								// The top of the inning means the visiting team is batting, so its
								// counter is the one that changes.
								AppManager.Instance.ActiveGame.VisitingTeam.BattingStrikeoutCredits++;
							} else {
								AppManager.Instance.ActiveGame.HomeTeam.BattingStrikeoutCredits++;
							}
						}
						//store the strikeout in the log for this pitcher!
						AppManager.Instance.ActiveGame.CurrentInningLog.AddStrikeout();
					}
					
					//Track the runs to reset scoreing bat for a while
					if (hitResult == EHitResult.Lineout || hitResult == EHitResult.FlyOut 
						|| hitResult == EHitResult.FlyOutRunnersHold || hitResult == EHitResult.Popout) {
						// Only Lineout, FlyOut, FlyOutRunnersHold and Popout add to FlyoutTypes;
						// Foulout, Strikeout and BuntPopout do not.
						AppManager.Instance.ActiveGame.Scoreboard.FlyoutTypes += 1;
					}				
				
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						// With no error involved, every out is also a shadow out, capped at 3.
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts += 1;
					}
				break;
						
			// The batter is out, then runners are doubled off from third toward first, one extra
			// out each, while fewer than three outs are recorded. Example: no outs, runners on
			// first and second. The batter's out makes 1, the runner on second makes 2 and
			// DoublePlay, and the runner on first makes 3 and TriplePlay.
			case EHitResult.LineoutPossibleExtraOuts:	
				AppManager.Instance.ActiveGame.Scoreboard.Outs++;	
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts += 1;
					}
					// The Outs < 3 checks stop the doubling once the inning is over, so with two
					// outs already, only the batter is retired.
					if (AppManager.Instance.ActiveGame.ManOnBase(3) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3) {
						AppManager.Instance.ActiveGame.Scoreboard.Outs++;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlay;
						//Credit this, if applicable
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
						}
					}
					if (AppManager.Instance.ActiveGame.ManOnBase(2) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3) {
						AppManager.Instance.ActiveGame.Scoreboard.Outs++;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
						//Credit this, if applicable
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
						}
						// The banner escalates: the first extra out sets DoublePlay, and a second
						// extra out upgrades it to TriplePlay.
						if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlay) {
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TriplePlay;
						} else {
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlay;
						}
					}
					if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3) {				
						AppManager.Instance.ActiveGame.Scoreboard.Outs++;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
						if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.DoublePlay) {
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.TriplePlay;
						} else {
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlay;
						}
						//Credit this, if applicable
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
						}
					}
					//Track the runs to reset scoreing bat for a while
					AppManager.Instance.ActiveGame.Scoreboard.FlyoutTypes += 1;								
				break;
				
			// Sacrifice fly with all runners tagging: the catch is the out. Only if that leaves
			// fewer than three outs does the runner on third score and every runner move up a
			// base. On the third out no run counts and the bases are left as they were.
			case EHitResult.FlyOutAllRunnersTag:
					AppManager.Instance.ActiveGame.Scoreboard.Outs++;			
					if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3) {
						if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
							nNumRunsScored++;
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly;
						}
						// The advance banner is set only when no run scored, so
						// OneRunScoresOnSacFly takes precedence.
						if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None) {
							if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(1)) {
								specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.AllRunnersAdvance;
							}
						}
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
					}				
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts += 1;
						// The shadow run is checked against EarnedRunOuts after this out is added,
						// so a third shadow out stops the run from being earned even while the
						// real inning continues.
						if(AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
							if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
						}
					}
					//Track the runs to reset scoreing bat for a while
					AppManager.Instance.ActiveGame.Scoreboard.FlyoutTypes += 1;								
				break;
				
			// Only the runner on third tags and scores; runners on first and second hold. Third is
			// cleared even when it was already empty.
			case EHitResult.FlyOutRunnerOnThirdTags:
					AppManager.Instance.ActiveGame.Scoreboard.Outs++;			
					if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3) {
						if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
							nNumRunsScored++;
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScoresOnSacFly;
						}
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
					}
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;; 
						if(AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
							if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = "-1";
						}
					}
					//Track the runs to reset scoreing bat for a while
					AppManager.Instance.ActiveGame.Scoreboard.FlyoutTypes += 1;								
				break;
				
			// Double-play grounder: the batter is out, and with a runner on first and fewer than
			// three outs, that runner is out too. If that still leaves fewer than three outs, a
			// runner on third scores and a runner on second takes third. Example: no outs, runners
			// on first and third gives 2 outs, one run and DoublePlayButRunComesHome. With one
			// out, the same play ends the inning and no run counts.
			case EHitResult.GroundOutPossibleDP:			
					AppManager.Instance.ActiveGame.Scoreboard.Outs++;
					if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && AppManager.Instance.ActiveGame.ManOnBase(1)) {
						AppManager.Instance.ActiveGame.Scoreboard.Outs++;
						if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3) {
							if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
								nNumRunsScored++;
								specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlayButRunComesHome;
							}
							AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
							AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";						
						}
						if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None) {
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.DoublePlay;
						}
					}	
					// First is cleared on every path, and the batter is never placed on a base in
					// this case.
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";								
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
						// The second shadow out is charged only when a shadow runner is on first,
						// mirroring the real double play.
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts += 1;	
							if(AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
								if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
							}
						}
					}	

					//Track the runs to reset scoreing bat for a while
					AppManager.Instance.ActiveGame.Scoreboard.GroundoutTypes += 1;
				
				break;
				
			// With a runner on first and fewer than three outs, the batter's id overwrites first
			// and second is cleared, so the runner from first is the one removed for the out. A
			// runner on second goes to third and a runner on third scores. With no runner on
			// first, or at three outs, the batter is simply out and the bases stay as they were.
			case EHitResult.GroundOutPossibleFieldersChoice:			
					AppManager.Instance.ActiveGame.Scoreboard.Outs++;
					if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && AppManager.Instance.ActiveGame.ManOnBase(1)) {
						if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
							nNumRunsScored++;
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecondButRunComesHome;
						}
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = "-1";
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
						if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None) {
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.FieldersChoiceOutAtSecond;
						}
					}	
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3 && AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {
							if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;							
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = "-1";
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
							
						}
					}
					//Track the runs to reset scoreing bat for a while
					AppManager.Instance.ActiveGame.Scoreboard.GroundoutTypes += 1;
				break;				
							
			// Productive out: the batter is out, and if that leaves fewer than three outs, every
			// runner moves up one base and a runner on third scores.
			case EHitResult.GroundOutRunnersAdvance:
			case EHitResult.SacrificeBuntRunnersAdvance:
					AppManager.Instance.ActiveGame.Scoreboard.Outs++;			
					if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3) {
						if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
							nNumRunsScored++;
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
						}
						if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None) {
							if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2)) {
								specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.AllRunnersAdvance;
							}
						}
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
					
						//Credit this, if applicable
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts += 1;
							if(AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
								if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
							}
						}
					}
					//track for a facebook play if this is a ground out
					if (hitResult == EHitResult.GroundOutRunnersAdvance)  {
						// Only GroundOutRunnersAdvance adds to GroundoutTypes; a sacrifice bunt
						// does not.
						AppManager.Instance.ActiveGame.Scoreboard.GroundoutTypes += 1;
					}
				break;	
				
			// The lead runner is put out and the batter reaches first, and no run scores. With a
			// runner on third, that runner is dropped and everyone behind him moves up one base.
			// With a runner on second, he is dropped and a runner on first moves to second.
			// Otherwise the batter just takes first.
			case EHitResult.PoorBuntLeadRunnerOut:
			case EHitResult.InfieldInGrounderLeadRunnerOut:
					AppManager.Instance.ActiveGame.Scoreboard.Outs++;
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
					} else if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = "-1";
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
					} else {
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
					}
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						// The shadow bases follow the same lead-runner rule, but only while the
						// shadow inning has fewer than three outs.
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts++;
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
							if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {							
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
							} else if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
							} else {
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
							}
						}
					}
				break;
				
				
			// Forced advancement only: a runner moves only when every base behind him is occupied.
			// Example: with runners on second and third and first open, the batter takes first and
			// nobody else moves; with the bases loaded, one run is forced in.
			case EHitResult.Walk:
			case EHitResult.HitByPitch:						
					if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
						if (AppManager.Instance.ActiveGame.ManOnBase(2)) {
							if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
								nNumRunsScored++;
								specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
							}
							AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;							
						}
						// Reached only when first was occupied, so the runner on first is always
						// forced to second.
						AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
					}
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = batterData.ID;
				
					//Credit this, if applicable
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunOuts < 3) {
						// The shadow bases apply the same force rule, and the batter is placed on
						// the shadow first whether or not any shadow runner moved.
						if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst != "-1") {
							if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond != "-1") {
								if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
								AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
							}
							AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
						}
						AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = batterData.ID;
					}
					// HitByPitch also adds to the scoreboard Walks and to the inning log walk
					// count.
					AppManager.Instance.ActiveGame.Scoreboard.Walks++;
					AppManager.Instance.ActiveGame.CurrentInningLog.AddWalk();
			break;
				
			// A balk moves every runner up one base and a runner on third scores; the batter stays
			// at the plate.
			case EHitResult.BalkOnPickoff:						
					if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
						nNumRunsScored++;
						specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.OneRunScores;
					}		
					if (specialPostPlayInfoToShow == ESpecialPostPlayInfoToShow.None) {
						if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2)) {
							specialPostPlayInfoToShow = ESpecialPostPlayInfoToShow.AllRunnersAdvance;
						}
					}
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond;
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst;
					AppManager.Instance.ActiveGame.Scoreboard.PlayerOnFirst = "-1";
				
					// Shadow runners advance the same way, and a shadow runner leaving third
					// counts as an earned run.
					if (AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird != "-1") {nNumRunsScoredEarned++;}
					AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnThird = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond;
					AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnSecond = AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst;
					AppManager.Instance.ActiveGame.Scoreboard.EarnedRunPlayerOnFirst = "-1";
				break;
				
			// A foul adds a strike only below two strikes, so a foul never produces strike three.
			// Clearing the advance flag keeps fouls from setting a walk credit.
			case EHitResult.Foul:
			case EHitResult.FoulBunt:
					if (AppManager.Instance.ActiveGame.Scoreboard.Strikes < 2) {
						AppManager.Instance.ActiveGame.Scoreboard.Strikes++;
					}					
					bRunnerAlwaysAdvanced = false;
			break;
				
			// Any other result changes nothing in the switch, but bRunnerAlwaysAdvanced stays
			// true, so the walk-credit check below can still apply.
			default:
			break;
		}//ended large switch	

		
		//Catch everything - if the runners advanced on a non-walk play, give the batting team a walk credit
		if (hitResult != EHitResult.Walk  && bRunnerAlwaysAdvanced == true && atBatExpectedStyle == EAtBatExpectedStyle.Normal)
		{
			// Apart from Walk, every result that leaves bRunnerAlwaysAdvanced true qualifies,
			// including hits, HitByPitch and plain outs, provided the at-bat style is Normal. The
			// credit goes to the batting team and is set to 1 rather than added, so several
			// qualifying plays in a row still leave it at 1.
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
				AppManager.Instance.ActiveGame.VisitingTeam.BattingWalkCredits = 1;	
			}
			else {
				AppManager.Instance.ActiveGame.HomeTeam.BattingWalkCredits = 1;
			}		
		}

		
		// Hits go to the batting team. Each hit is also sorted as pulled or pushed by the final
		// hit angle, and logged with its result type.
		if (bIncrementHits) {
			//Hits match the singles, doubles, triples, home run totals
			//Also hold info on how many of them were pulled balls, how many pushed (check final hit angle)
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
				AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamHits++;			
			}
			else {
				AppManager.Instance.ActiveGame.Scoreboard.HomeTeamHits++;
			}			
			
			//push or pull
			if (fFinalHitAngleUsed > 45f) { //pulled 
				AppManager.Instance.ActiveGame.Scoreboard.HitsOnPulledBalls++;
			} else { //pushed
				AppManager.Instance.ActiveGame.Scoreboard.HitsOnPushedBalls++;
			}
			
			//store this hit in the log
			AppManager.Instance.ActiveGame.CurrentInningLog.AddHit(hitResult);
		}
		// Errors are charged to the fielding team, the reverse of hits: in the top half, the home
		// team is fielding.
		if (bIncrementErrors) {
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
				AppManager.Instance.ActiveGame.Scoreboard.HomeTeamErrors++;	
			}
			else {
				AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamErrors++;
			}
			//store this error in the log
			AppManager.Instance.ActiveGame.CurrentInningLog.AddError();
		}
						
		// Runs go to the batting team's score and to the fielding team's current pitcher as runs
		// allowed. The pitcher status call then compares the new score with the starting scores
		// captured at the top.
		if (nNumRunsScored > 0) {
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
				AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore += nNumRunsScored;	
				AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherRunsAllowed += nNumRunsScored;	
			}
			else {
				AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore += nNumRunsScored;	
				AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherRunsAllowed += nNumRunsScored;
			}
			//run the game status function - the score changed which means maybe the pitcher is now a 'winning' or 'losing' pitcher
			UpdatePotentialWinningLosingAndSavePitcherStatusForScoreChange(nVisitingScoreStart, nHomeScoreStart);	
			//store how many runs score in this inning, in the pitcher's log
			AppManager.Instance.ActiveGame.CurrentInningLog.AddRuns(nNumRunsScored);
			// Unearned runs are logged only when some runs scored without a matching shadow run.
			// Example: 3 runs with 2 earned logs 3 runs and 1 unearned.
			if ((nNumRunsScored - nNumRunsScoredEarned) > 0) 
				AppManager.Instance.ActiveGame.CurrentInningLog.AddUnearnedRuns(nNumRunsScored - nNumRunsScoredEarned);				
		}		
		
		//Check for save pitcher status after a score and men on base which was no score
		UpdatePotentialSavePitcherForScoreAndMenOnBase();
		
		// The outs argument counts only the outs made on this play. Example: a double play from no
		// outs passes 2 - 0 = 2.
		UpdatePlayerAndTeamStatsForHitResult(nNumRunsScored, nNumRunsScoredEarned, AppManager.Instance.ActiveGame.Scoreboard.Outs - nOutsStart, bIncrementHits, bIncrementErrors);	
		
		// Passes the runner ids taken before the switch, because the base fields now hold the
		// runners after the play.
		UpdatePlayerAndTeamBattingRunsScoredStats(nNumRunsScored, idRunnerOnThird, idRunnerOnSecond, idRunnerOnFirst);		
		
		// The return value only tells the caller whether the score changed, not how many runs
		// scored.
		if (nNumRunsScored > 0) {
			return true;
		}
		return false;
	}
}
