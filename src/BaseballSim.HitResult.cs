/*
 * Turns a batted ball into an EHitResult stored in the hitResult field. It uses the contact type,
 * the pull and right-side flags, the pre-computed hit chance and the batter and pitcher ratings. A
 * bunt hands off to DetermineBuntResult and returns early. An at-bat expected to end in a
 * strikeout can only produce outs; any other at-bat rolls hit-or-out, then picks an extra-base
 * tier, a single variant, an error or a kind of out. Later passes rewrite that result in a fixed
 * order: bases-empty rating tweaks, infield-in and runner-placement rules, the outfield defense
 * type, a steal in progress, and last the winning-run check. Scoreboard counters are incremented
 * when a result is first picked, before those passes can change it.
 */
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
    /// <summary>
    /// Writes its answer into the hitResult field rather than returning it. It reads the class
    /// fields atBatExpectedStyle, contactType, bBallPulled, bBallHitToRightSide,
    /// fCurrentHitChanceIfContact and fieldingManager, so these must hold the current at-bat's
    /// values before the call. fHitAngle is compared against degree thresholds between 5 and 85
    /// throughout. bGiveGoodContactBonus only affects good contact.
    /// </summary>
    public void DetermineHitResult(PlayerData pitcherData, PlayerData batterData, float fHitAngle, int iUserInningsPlayed, bool bGiveGoodContactBonus)
    {
        // A bunt returns right after DetermineBuntResult, so none of the later passes run for it.
        // That includes the steal rewrite and the winning-run check.
        if (GameplayManager.Instance.IsBunting)
        {
            DetermineBuntResult(pitcherData, batterData, true);
            return;
        }

        // Shared scratch roll, reused by several branches. Each use draws a fresh value before it
        // is compared.
        float fRand;
        // In this branch no hit, error or extra-base outcome can come out; every path assigns some
        // kind of out. The bases-empty and defense passes further down can still change it.
        if (atBatExpectedStyle == EAtBatExpectedStyle.Strikeout)
        {
            // Good contact is split by one roll into four bands: below 0.06, below 0.5, below
            // 0.8, and the rest.
            if (contactType == EContactType.GoodContact) {
                // The bands are 6% lineout, 44% flyout with the runner on third tagging, 30%
                // fielder's-choice grounder and 20% grounder with runners advancing.
                fRand = UnityEngine.Random.Range(0.0F, 1.0F);

                if (fRand < 0.06f) {
                    hitResult = EHitResult.Lineout;
                }
                else if (fRand < 0.5f) {
                    hitResult = EHitResult.FlyOutRunnerOnThirdTags;
                }
                else if (fRand < 0.8f) {
                    hitResult = EHitResult.GroundOutPossibleFieldersChoice;
                }
                else {
                    hitResult = EHitResult.GroundOutRunnersAdvance;
                }
            }
            else
            {
                // Every non-good contact in this branch counts as weak contact on the
                // scoreboard, even when it ends up as a pulled fly out.
                AppManager.Instance.ActiveGame.Scoreboard.WeakContacts++;

                // Weak grounders and weak pop flies map straight to one result. Any other non-good
                // contact uses the pull flag alone to choose between a flyout with runners holding
                // and a popout.
                if (contactType == EContactType.WeakGrounder) {
                    hitResult = EHitResult.GroundOutRunnersAdvance;
                }
                else if (contactType == EContactType.WeakPopFly) {
                    hitResult = EHitResult.Popout;
                }
                else if (bBallPulled) {
                    hitResult = EHitResult.FlyOutRunnersHold;
                }
                else {
                    hitResult = EHitResult.Popout;
                }
            }
        }
        else
        {
            // Probability that this contact becomes a hit. It starts from
            // fCurrentHitChanceIfContact and is scaled by the contact, bonus and experience
            // multipliers below, then compared with one uniform roll.
            float fHitChanceAfterBallContactDetermined;

            if (contactType == EContactType.GoodContact)
            {
                if (bBallPulled) {
                    // Pulled and non-pulled good contact scale the base chance by different
                    // factors, 0.8 and 1.2. For example, a base chance of
                    // 0.30 becomes 0.36 when the ball is not pulled.
                    fHitChanceAfterBallContactDetermined = fCurrentHitChanceIfContact * 0.8f;
                }
                else {
                    fHitChanceAfterBallContactDetermined = fCurrentHitChanceIfContact * 1.2f;
                }

                // The bonus multiplier stacks on top of the pull factor. With a base of 0.30, not
                // pulled, the result is 0.36 times GOOD_CONTACT_HIT_CHANCE_MODIFIER.
                if (bGiveGoodContactBonus) {
                    fHitChanceAfterBallContactDetermined *= GOOD_CONTACT_HIT_CHANCE_MODIFIER;
                }

                // Only two base states get the experience multiplier: bases empty, and a runner on
                // first alone. Any other runner arrangement, or a user at or past
                // INTERMEDIATE_USER_INNNINGS_THRESHOLD innings, leaves the chance unscaled. The
                // beginning threshold is tested first, so its multiplier wins for users below both
                // thresholds.
                if (!AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3)) {
                    if (iUserInningsPlayed < BEGINNING_USER_INNINGS_THRESHOLD) {
                        fHitChanceAfterBallContactDetermined *= BEGINNING_USER_CHANCE_OF_HIT_MULTIPLIER_BASES_EMPTY;
                    }
                    else if (iUserInningsPlayed < INTERMEDIATE_USER_INNNINGS_THRESHOLD) {
                        fHitChanceAfterBallContactDetermined *= INTERMEDIATE_USER_CHANCE_OF_HIT_MULTIPLIER_BASES_EMPTY;
                    }
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3)) {
                    if (iUserInningsPlayed < BEGINNING_USER_INNINGS_THRESHOLD) {
                        fHitChanceAfterBallContactDetermined *= BEGINNING_USER_CHANCE_OF_HIT_MULTIPLIER_ONLY_MAN_ON_FIRST;
                    }
                    else if (iUserInningsPlayed < INTERMEDIATE_USER_INNNINGS_THRESHOLD) {
                        fHitChanceAfterBallContactDetermined *= INTERMEDIATE_USER_CHANCE_OF_HIT_MULTIPLIER_ONLY_MAN_ON_FIRST;
                    }
                }
            }
            else {
                // Every non-good contact in the hit-or-out branch shares one multiplier and is
                // counted as a weak contact here, whether or not it becomes a hit.
                fHitChanceAfterBallContactDetermined = fCurrentHitChanceIfContact * WEAK_CONTACT_HIT_CHANCE_MODIFIER;
                AppManager.Instance.ActiveGame.Scoreboard.WeakContacts++;
            }

            // A single uniform draw decides hit versus out. A value below the scaled chance takes
            // the hit branch; otherwise the out and error branch runs.
            float fRandomForContact = UnityEngine.Random.Range(0.0F, 1.0F);

            // The power rating is remapped onto a steeper scale: 9 goes to 13, 8 to 11, 7 to 9, 6
            // to 7, 3 to 2, 2 to 0, and anything below 2 to -2. A value of 4 or 5 passes through
            // unchanged, and 10 goes to 15.
            int iBatterSlugModified = batterData.PowerRating;
            
            if (iBatterSlugModified == 10) {
                iBatterSlugModified = 15;
            }
            else if (iBatterSlugModified == 9) {
                iBatterSlugModified = 13;
            }
            else if (iBatterSlugModified == 8) {
                iBatterSlugModified = 11;
            }
            else if (iBatterSlugModified == 7) {
                iBatterSlugModified = 9;
            }
            else if (iBatterSlugModified == 6) {
                iBatterSlugModified = 7;
            }
            else if (iBatterSlugModified < 4) {
                if (iBatterSlugModified == 3) {
                    iBatterSlugModified = 2;
                }
                else if (iBatterSlugModified == 2) {
                    iBatterSlugModified = 0;
                }
                else {
                    iBatterSlugModified = -2;
                }
            }

            // Fatigue can lower the pitcher's stuff used in both differences below. The raw
            // StuffRating is used again only in the bases-empty pass.
            int iPitcherStuffModified = GetModifiedStuffRatingDueToCurrentPitcherFatigue(pitcherData.StuffRating);
            
            if (fRandomForContact < fHitChanceAfterBallContactDetermined)
            {
                // The difference is centered on 5 so that subtracting 5 later gives plain slug
                // minus stuff. For example, power 8 maps to 11 and stuff 6 gives 5 + 11 - 6 = 10,
                // a home-run modifier of 5.
                int iSlugDiff = 5 + (iBatterSlugModified - iPitcherStuffModified);

                // Weak hitters have their difference capped using the raw PowerRating, which keeps
                // a poor pitcher from lifting their home-run odds. Power 3 caps at 5 (modifier 0),
                // power 2 at 2 (modifier -3), and power 1 or lower at 0 (modifier -5). A higher
                // value passes unchanged; a lower one stays lower.
                if (batterData.PowerRating < 4) {
                    if (batterData.PowerRating == 3) {
                        if (iSlugDiff > 5) {
                            iSlugDiff = 5;
                        }
                    }
                    else if (batterData.PowerRating == 2) {
                        if (iSlugDiff > 2) {
                            iSlugDiff = 2;
                        }
                    }
                    else if (iSlugDiff > 0) {
                        iSlugDiff = 0;
                    }
                }

                // The batting team is the visitors in the top half and the home team otherwise.
                // The same team is used for the batting boost and the trainer upgrade below.
                TeamData teamDataCurrentBatter;

                if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
                    teamDataCurrentBatter = AppManager.Instance.ActiveGame.VisitingTeam;
                }
                else {
                    teamDataCurrentBatter = AppManager.Instance.ActiveGame.HomeTeam;
                }

                // A boost applies only when the team has a non-empty BattingBoostID that resolves
                // to a configured boost. Its PowerImprovement is added after the weak-hitter cap,
                // so a boosted weak hitter can exceed that cap.
                if (!string.IsNullOrEmpty(teamDataCurrentBatter.BattingBoostID)) {
                    BattingBoost batBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID(teamDataCurrentBatter.BattingBoostID);

                    if (batBoost != null) {
                        iSlugDiff = iSlugDiff + batBoost.PowerImprovement;
                    }
                }

                // Equals the remapped slug minus the fatigued stuff plus any boost, after the cap.
                // Each point moves the home-run chance by
                // HOME_RUN_PER_HIT_PCT_POWER_RATING_POINT_OFFSET away from the median.
                float fBatterHomerChanceModifierModifier = iSlugDiff - 5;

                // The on-base figure reuses the remapped slug, so the double modifier equals slug
                // minus stuff before the cap and the boost. A power-2 batter against stuff 6 gets
                // a double modifier of -6 while the home-run modifier was capped.
                int iBatterObpModified = iBatterSlugModified;

                int iObpDiff = 5 + (iBatterObpModified - iPitcherStuffModified);
                
                float fBatterDoublerChanceModifierModifier = iObpDiff - 5;

                // Speed above 6 counts triple for every point past 6. Speed 8 becomes 8 + 2*2 =
                // 12, a triple modifier of 7. Speed 6 or below passes through, and speed 5 gives a
                // modifier of 0.
                int iBatterRunsModified = batterData.SpeedRating;
            
                if (batterData.SpeedRating > 6) {
                    iBatterRunsModified = iBatterRunsModified + (batterData.SpeedRating - 6) * 2;
                }

                float fBatterTriplerChanceModifierModifier = iBatterRunsModified - 5;
                
                // The three chances are slices of one cumulative band compared below. Here they
                // can still be negative; the clamps further down fix that after the contact
                // multipliers.
                float fChanceOfHomeRun = HOME_RUN_PER_HIT_PCT_MEDIAN + (fBatterHomerChanceModifierModifier * HOME_RUN_PER_HIT_PCT_POWER_RATING_POINT_OFFSET);
                float fChanceOfTriple = TRIPLE_PER_HIT_PCT_MEDIAN + (fBatterTriplerChanceModifierModifier * TRIPLE_PER_HIT_PCT_POWER_RATING_POINT_OFFSET);
                float fChanceOfDouble = DOUBLE_PER_HIT_PCT_MEDIAN + (fBatterDoublerChanceModifierModifier * DOUBLE_PER_HIT_PCT_POWER_RATING_POINT_OFFSET);
                
                // Each trainer level adds a fixed step to the home-run and double chances only;
                // the triple chance is left alone. Level 0 or below changes nothing.
                int iTrainerLevelATM = teamDataCurrentBatter.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.Trainer);
            
                if (iTrainerLevelATM > 0) {
                    fChanceOfHomeRun = fChanceOfHomeRun + (iTrainerLevelATM * POWER_HOME_RUN_HIT_TRAINER_UPGRADE_INCREASE);
                    fChanceOfDouble = fChanceOfDouble + (iTrainerLevelATM * POWER_DOUBLE_HIT_TRAINER_UPGRADE_INCREASE);
                }
            
                if (contactType == EContactType.GoodContact)
                {
                    //0.0f for full league averages, 1.0f for the absolute bomby-est of the bombers
                    float fValueOffsetFromLeagueAverageSlugging = (batterData.PowerRating - 6) / 5f;
                    // The home-run-forced flag is true only when this roll falls below the power
                    // offset. Power 8 gives an offset of 0.4, so about 40% of good contacts take
                    // the pulled multipliers. Power 6 or less gives zero or a negative offset, and
                    // the flag can never be set.
                    float fRandHomeRunRestriction = UnityEngine.Random.Range(0.0F, 1.0F);
                    bool bHomeRunForcedByHighFbAvg = fRandHomeRunRestriction < fValueOffsetFromLeagueAverageSlugging;

                    // The pulled or forced path multiplies home runs by 2.25 and doubles by 2. The
                    // other path multiplies them by 0.25/1.5 (about 0.167) and 0.25/0.75 (about
                    // 0.333). In both paths triples need the ball hit to the right side and
                    // otherwise drop to zero.
                    if (bBallPulled || bHomeRunForcedByHighFbAvg) {
                        fChanceOfHomeRun *= 2.25f;
                        
                        fChanceOfDouble *= 2.0f;

                        if (bBallHitToRightSide) {
                            fChanceOfTriple *= 2.8f;
                        }
                        else {
                            fChanceOfTriple = 0.0f;
                        }
                    }
                    else {
                        fChanceOfHomeRun *= (0.25f / 1.5f);

                        fChanceOfDouble *= (0.25f / 0.75f);

                        if (bBallHitToRightSide) {
                            fChanceOfTriple *= 2.8f;
                        }
                        else {
                            fChanceOfTriple = 0.0f;
                        }
                    }
                }
                else
                {
                    //Bye bye to home runs...
                    fChanceOfHomeRun = 0.0f;
                    // Weak contact can still be a hit, but with these zeroed it always lands in
                    // the single logic below. That hit is tallied as a weak-contact hit.
                    fChanceOfTriple = 0.0f;
                    
                    fChanceOfDouble = 0.0f;

                    AppManager.Instance.ActiveGame.Scoreboard.WeakContactHits++;
                }

                // Both rolls are drawn once here. fRandHitCompoundPurpose is shared by the double
                // and single variant choices, so a single draw decides which variant any hit type
                // gets.
                float fRandHitReason = UnityEngine.Random.Range(0.0F, 1.0F);
                float fRandHitCompoundPurpose = UnityEngine.Random.Range(0.0F, 1.0F);

                // The clamps keep the cumulative thresholds ordered. A negative home-run chance
                // would otherwise pull the triple and double bands lower and shrink the band for
                // extra-base hits.
                if (fChanceOfHomeRun < 0.0f) {
                    fChanceOfHomeRun = 0.0f;
                }

                if (fChanceOfTriple < 0.0f) {
                    fChanceOfTriple = 0.0f;
                }

                if (fChanceOfDouble < 0.0f) {
                    fChanceOfDouble = 0.0f;
                }

                // The bands stack: home run first, then triple, then double, then singles. With
                // chances 0.10, 0.05 and 0.20, a roll of 0.12 is a triple, 0.30 a double, and 0.40
                // falls through to the single logic.
                if (fRandHitReason < fChanceOfHomeRun)
                {
                    hitResult = EHitResult.HomeRun;

                    // Remapped slug below 4 means raw power 3 or lower, which always gives the
                    // weak home run. Remapped 4 or 5 means raw power 4 or 5, which gets it one
                    // time in three. Raw power 6 maps to 7 and never does.
                    if (iBatterSlugModified < 4 || (iBatterSlugModified < 6 && UnityEngine.Random.Range(0.0F, 1.0F) < 0.33f)) {
                        hitResult = EHitResult.HomeRunWeak;
                    }

                    AppManager.Instance.ActiveGame.Scoreboard.HRs++;
                }
                else if (fRandHitReason < fChanceOfHomeRun + fChanceOfTriple)
                {
                    hitResult = EHitResult.Triple;
                }
                else if (fRandHitReason < fChanceOfHomeRun + fChanceOfTriple + fChanceOfDouble)
                {
                    // A full count with two outs always gives the double where runners score.
                    // Otherwise the roll splits 30% runners score, 50% plain double and 20%
                    // runners take two bases. With two outs, that last 20% becomes a plain double
                    // too.
                    if (((AppManager.Instance.ActiveGame.Scoreboard.Balls == 3) && (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2) && (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)) || (fRandHitCompoundPurpose < 0.3f))
                    {
                        hitResult = EHitResult.DoubleRunnersScore;
                    }
                    else if ((fRandHitCompoundPurpose < 0.8f) || (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2))
                    {
                        hitResult = EHitResult.Double;
                    }
                    else
                    {
                        hitResult = EHitResult.DoubleRunnersTwoBases;
                    }
                    
                    AppManager.Instance.ActiveGame.Scoreboard.Doubles++;
                }
                else if (contactType == EContactType.GoodContact)
                {
                    // Only good-contact hits that cleared all three extra-base bands reach here. A
                    // full count with two outs again forces the variant where runners move two
                    // bases.
                    if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 3 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 2 && AppManager.Instance.ActiveGame.Scoreboard.Outs == 2) {
                        hitResult = EHitResult.SingleRunnersTwoBases;
                    }
                    else if (bBallPulled)
                    {
                        // Pulled singles split 50% runners two bases, 40% plain single and 10%
                        // infield or one-base single. Two outs turn that last 10% into a plain
                        // single. The pulled path only checks the in-the-hole case, not the
                        // regular infield hit.
                        if (fRandHitCompoundPurpose < 0.5f)
                        {
                            hitResult = EHitResult.SingleRunnersTwoBases;
                        }
                        else if ((fRandHitCompoundPurpose < 0.9f) || AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
                        {
                            hitResult = EHitResult.Single;
                        }
                        else
                        {
                            if (IsCurrentHitAngleAndBatterEligibleForAnInfieldHitInHole(batterData, fHitAngle))
                            {
                                hitResult = EHitResult.InfieldSingleInHole;
                            }
                            else
                            {
                                hitResult = EHitResult.SingleRunnersOneBase;
                            }
                        }
                    }
                    else
                    {
                        // Non-pulled singles split 20% runners two bases, 55% plain single and 25%
                        // for the infield checks. Two outs again collapse the last band into a
                        // plain single.
                        if (fRandHitCompoundPurpose < 0.2f)
                        {
                            hitResult = EHitResult.SingleRunnersTwoBases;
                        }
                        else if ((fRandHitCompoundPurpose < 0.75f) || AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
                        {
                            hitResult = EHitResult.Single;
                        }
                        else
                        {
                            // The infield-single path needs both the eligibility check and a
                            // further roll under 0.4. Otherwise
                            // the ball-in-the-hole check is tried next.
                            if (IsCurrentHitAngleAndBatterEligibleForAnInfieldHit(pitcherData, batterData, fHitAngle) && UnityEngine.Random.Range(0.0F, 1.0F) < 0.4f)
                            {
                                hitResult = EHitResult.InfieldSingle;
                            }
                            else if (IsCurrentHitAngleAndBatterEligibleForAnInfieldHitInHole(batterData, fHitAngle))
                            {
                                hitResult = EHitResult.InfieldSingleInHole;
                            }
                            else
                            {
                                hitResult = EHitResult.SingleRunnersOneBase;
                            }
                        }
                    }
                    
                    // Only with bases empty can a plain single be re-rolled into an infield
                    // single. It needs a 25% roll, then a 60% roll plus in-the-hole eligibility,
                    // else regular infield eligibility; failing both leaves the plain single.
                    if (hitResult == EHitResult.Single && !AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3) && UnityEngine.Random.Range(0.0F, 1.0F) < 0.25f)
                    {
                        if (IsCurrentHitAngleAndBatterEligibleForAnInfieldHitInHole(batterData, fHitAngle) && UnityEngine.Random.Range(0.0F, 1.0F) < 0.6f)
                        {
                            hitResult = EHitResult.InfieldSingleInHole;
                        }
                        else if (IsCurrentHitAngleAndBatterEligibleForAnInfieldHit(pitcherData, batterData, fHitAngle))
                        {
                            hitResult = EHitResult.InfieldSingle;
                        }
                    }
                    
                    // Angle 40 splits the field when a runner is on first. Above it a single with
                    // runners taking two bases drops to a plain single, and below it a plain
                    // single is raised. An angle of exactly 40 changes nothing.
                    if (AppManager.Instance.ActiveGame.ManOnBase(1))
                    {
                        if (fHitAngle > 40.0f && hitResult == EHitResult.SingleRunnersTwoBases)
                        {
                            hitResult = EHitResult.Single;
                        }
                        else if (fHitAngle < 40.0f && hitResult == EHitResult.Single)
                        {
                            hitResult = EHitResult.SingleRunnersTwoBases;
                        }
                    }
                    else if (AppManager.Instance.ActiveGame.ManOnBase(2) && UnityEngine.Random.Range(0.0F, 1.0F) < 0.5f)
                    {
                        if (hitResult == EHitResult.Single)
                        {
                            hitResult = EHitResult.SingleRunnersTwoBases;
                        }
                        else if (hitResult == EHitResult.SingleRunnersOneBase)
                        {
                            hitResult = EHitResult.Single;
                        }
                    }
                }
                else
                {
                    // Weak-contact hits land here. This path is skipped only with two outs and a
                    // runner on first or second, where the hit is a plain single.
                    if (AppManager.Instance.ActiveGame.Scoreboard.Outs != 2 || (!AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2)))
                    {
                        if (AppManager.Instance.ActiveGame.ManOnBase(2))
                        {
                            hitResult = EHitResult.SingleRunnersOneBase;

                            // The roll's upper bound is 0.1 rather than 1, so it always falls
                            // below 0.5 and the hit here is always a plain single.
                            if (UnityEngine.Random.Range(0.0F, 0.1f) < 0.5f) {
                                hitResult = EHitResult.Single;
                            }
                        }
                        else
                        {
                            // A runner on second takes the block above, so the infield-hit checks
                            // here run only when second is empty. The regular infield hit is tried
                            // before the in-the-hole one.
                            if (IsCurrentHitAngleAndBatterEligibleForAnInfieldHit(pitcherData, batterData, fHitAngle))
                            {
                                hitResult = EHitResult.InfieldSingle;
                            }
                            else if (IsCurrentHitAngleAndBatterEligibleForAnInfieldHitInHole(batterData, fHitAngle))
                            {
                                hitResult = EHitResult.InfieldSingleInHole;
                            }
                            else
                            {
                                hitResult = EHitResult.SingleRunnersOneBase;
                            }
                        }
                    }
                    else { hitResult = EHitResult.Single; }
                }
            }
            else
            {
                // Decides ground ball versus air ball by comparing with GROUND_BALL_CHANCE in both
                // branches below. Only good contact keeps this random value.
                float fRandGoodContact = UnityEngine.Random.Range(0.0F, 1.0F);

                // Weak grounders are forced into the ground-ball branch (0 is always below
                // GROUND_BALL_CHANCE), and weak pop-ups into the air branch. Good contact rolls
                // for it.
                if (contactType == EContactType.WeakGrounder) {
                    fRandGoodContact = 0.0f;
                }
                else if (contactType == EContactType.WeakPopFly) {
                    fRandGoodContact = 1.0f;
                }

                // A roll below 0.2 sends about one in five outs through the error check. Otherwise
                // the ball goes straight to the plain out tables.
                fRand = UnityEngine.Random.Range(0.0F, 1.0F);

                if (fRand < 0.2f)
                {
                    // The error roll only spans 0 to 0.075. Angles below 5 or above 85 set it to
                    // 1.0, the top of that range, so an error there needs
                    // ERROR_FREQUENCY_ON_BALL_IN_PLAY above 1.0.
                    float fRandErrorMod = UnityEngine.Random.Range(0.0F, 0.075f);

                    if (fHitAngle < 5.0f || fHitAngle > 85.0f) {
                        fRandErrorMod = 1.0f;
                    }

                    // Infield and outfield get separate copies because each is raised by its own
                    // hands upgrade. A higher roll means less chance of falling under the error
                    // threshold.
                    float fRandErrorInfield = fRandErrorMod;
                    float fRandErrorOutfield = fRandErrorMod;
                
                    TeamData teamDataCurrentFielder;
                    
                    // The fielding team is the opposite of the batting team: the home team in the
                    // top half, the visitors otherwise.
                    if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top) {
                        teamDataCurrentFielder = AppManager.Instance.ActiveGame.HomeTeam;
                    }
                    else {
                        teamDataCurrentFielder = AppManager.Instance.ActiveGame.VisitingTeam;
                    }

                    int iInfieldHandsUpgradeLevel = teamDataCurrentFielder.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.InfieldHands);
                    int iOutfieldHandsUpgradeLevel = teamDataCurrentFielder.UpgradesOwned.GetUpgradeLevel(EUpgradeCategory.OutfieldHands);

                    if (iInfieldHandsUpgradeLevel > 0) {
                        fRandErrorInfield += iInfieldHandsUpgradeLevel * DECREASED_ERROR_CHANCE_PER_UPGRADE_POINT;
                    }

                    if (iOutfieldHandsUpgradeLevel > 0) {
                        fRandErrorOutfield += iOutfieldHandsUpgradeLevel * DECREASED_ERROR_CHANCE_PER_UPGRADE_POINT;
                    }

                    if (fRandGoodContact < GROUND_BALL_CHANCE)
                    {
                        // An infield error splits evenly between a fielding and a throwing error.
                        // Any ground ball under 20 degrees is then forced to a fielding error,
                        // whatever that roll gave.
                        if (fRandErrorInfield < ERROR_FREQUENCY_ON_BALL_IN_PLAY)
                        {
                            fRand = UnityEngine.Random.Range(0.0F, 1.0F);
                            
                            if (fRand < 0.5f) {
                                hitResult = EHitResult.ErrorOneBaseOnGrounderField;
                            }
                            else {
                                hitResult = EHitResult.ErrorOneBaseOnGrounderThrow;
                            }

                            if (fHitAngle < 20.0f) {
                                hitResult = EHitResult.ErrorOneBaseOnGrounderField;
                            }
                        }
                        else
                        {
                            fRand = UnityEngine.Random.Range(0.0F, 1.0F);
                            
                            if (contactType == EContactType.GoodContact)
                            {
                                // With fewer than two outs and the infield not drawn in, runners
                                // on base push the roll upward, away from double-play grounders
                                // and toward runners advancing. A runner on first adds 0.08, while
                                // runners on second or third add 0.3.
                                if ((AppManager.Instance.ActiveGame.Scoreboard.Outs < 2) && (!fieldingManager.defenseTypeInfield.Equals(FieldingManager.DefenseType.InfieldIn)))
                                {
                                    //Sacrifice New Runners advance if 2nd/3rd filled
                                    if (AppManager.Instance.ActiveGame.ManOnBase(1)) {
                                        fRand += 0.08f;
                                    }
                                    else if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3)) {
                                        fRand += 0.3f;
                                    }
                                }

                                // The bands are 30% possible double play, 25% possible fielder's
                                // choice and 45% runners advance, before the runner shift. For
                                // example, a roll of 0.25 with a runner on first becomes 0.33 and
                                // yields a fielder's choice instead of a double play.
                                if (fRand < 0.3f) {
                                    hitResult = EHitResult.GroundOutPossibleDP;
                                }
                                else if (fRand < 0.55f) {
                                    hitResult = EHitResult.GroundOutPossibleFieldersChoice;
                                }
                                else {
                                    hitResult = EHitResult.GroundOutRunnersAdvance;
                                }
                            }
                            else {
                                // Non-good contact on the ground, including every weak grounder,
                                // always gives a grounder with runners advancing.
                                hitResult = EHitResult.GroundOutRunnersAdvance;
                            }
                        }
                    }
                    else
                    {
                        if (fRandErrorOutfield < ERROR_FREQUENCY_ON_BALL_IN_PLAY)
                        {
                            fRand = UnityEngine.Random.Range(0.0F, 1.0F);
                            
                            // Outfield errors split 12.5% pop-up-or-fly, 37.5% one-base fly and
                            // 50% two-base fly. The pop-up variant is used only with two outs or
                            // first base empty.
                            if (fRand < 0.125f)
                            {
                                if (AppManager.Instance.ActiveGame.Scoreboard.Outs == 2 || !AppManager.Instance.ActiveGame.ManOnBase(1))
                                {
                                    hitResult = EHitResult.ErrorOneBaseOnPopUp;
                                }
                                else
                                {
                                    hitResult = EHitResult.ErrorOneBaseOnFlyBall;
                                }
                            }
                            else if (fRand < 0.5f)
                            {
                                hitResult = EHitResult.ErrorOneBaseOnFlyBall;
                            }
                            else
                            {
                                hitResult = EHitResult.ErrorTwoBasesOnFlyBall;
                                
                                // With bases empty, 45% of two-base fly errors become a single
                                // plus an error instead.
                                if (UnityEngine.Random.Range(0.0F, 1.0F) < 0.45f && !AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3)) {
                                    hitResult = EHitResult.SingleAndError;
                                }
                            }

                            // With two or more outs and a runner on first or second, every
                            // outfield error is forced to the two-base fly error. This overrides
                            // the band picked above.
                            if (AppManager.Instance.ActiveGame.Scoreboard.Outs >= 2)
                            {
                                if (AppManager.Instance.ActiveGame.ManOnBase(1) || AppManager.Instance.ActiveGame.ManOnBase(2)) {
                                    hitResult = EHitResult.ErrorTwoBasesOnFlyBall;
                                }
                            }
                        }
                        else
                        {
                            fRand = UnityEngine.Random.Range(0.0F, 1.0F);
                            
                            if (contactType == EContactType.GoodContact)
                            {
                                // Good-contact air balls without an error split 20% all runners
                                // tag, 47% runner on third tags and 33% plain flyout. Other
                                // contact is always a plain flyout.
                                if (fRand < 0.2f) {
                                    hitResult = EHitResult.FlyOutAllRunnersTag;
                                }
                                else if (fRand < 0.67f) {
                                    hitResult = EHitResult.FlyOutRunnerOnThirdTags;
                                }
                                else {
                                    hitResult = EHitResult.FlyOut;
                                }
                            }
                            else { hitResult = EHitResult.FlyOut; }
                        }
                    }
                }
                else
                {
                    // One roll, fRandMid, drives every band table in the plain out branch. Only
                    // the sacrifice-fly re-rolls draw again.
                    float fRandMid = UnityEngine.Random.Range(0.0F, 1.0F);

                    if (fRandGoodContact < GROUND_BALL_CHANCE)
                    {
                        if (contactType == EContactType.GoodContact)
                        {
                            // The ground-ball table depends on four combinations of the pull flag
                            // and the right-side flag. Non-pulled balls to the right side get the
                            // lowest double-play share, 10%.
                            if (bBallPulled && !bBallHitToRightSide)
                            {
                                if (fRandMid < 0.45f)
                                {
                                    hitResult = EHitResult.GroundOutPossibleDP;
                                }
                                else if (fRandMid < 0.9f)
                                {
                                    hitResult = EHitResult.GroundOutPossibleFieldersChoice;
                                }
                                else
                                {
                                    hitResult = EHitResult.GroundOutRunnersAdvance;
                                }
                            }
                            else if (bBallPulled)
                            {
                                // For pulled balls to the right side, the runners decide the
                                // table. A runner on first gives even thirds. A runner on second
                                // or third only, with first empty, gives 10/10/80 toward runners
                                // advancing. Bases empty uses the 45/45/10 table.
                                if (AppManager.Instance.ActiveGame.ManOnBase(1))
                                {
                                    if (fRandMid < 0.33f)
                                    {
                                        hitResult = EHitResult.GroundOutPossibleDP;
                                    }
                                    else if (fRandMid < 0.67f)
                                    {
                                        hitResult = EHitResult.GroundOutPossibleFieldersChoice;
                                    }
                                    else
                                    {
                                        hitResult = EHitResult.GroundOutRunnersAdvance;
                                    }
                                }
                                else if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
                                {
                                    if (fRandMid < 0.1f)
                                    {
                                        hitResult = EHitResult.GroundOutPossibleDP;
                                    }
                                    else if (fRandMid < 0.2f)
                                    {
                                        hitResult = EHitResult.GroundOutPossibleFieldersChoice;
                                    }
                                    else
                                    {
                                        hitResult = EHitResult.GroundOutRunnersAdvance;
                                    }
                                }
                                else
                                {
                                    if (fRandMid < 0.45f)
                                    {
                                        hitResult = EHitResult.GroundOutPossibleDP;
                                    }
                                    else if (fRandMid < 0.9f)
                                    {
                                        hitResult = EHitResult.GroundOutPossibleFieldersChoice;
                                    }
                                    else
                                    {
                                        hitResult = EHitResult.GroundOutRunnersAdvance;
                                    }
                                }
                            }
                            else if (bBallHitToRightSide)
                            {
                                if (fRandMid < 0.1f)
                                {
                                    hitResult = EHitResult.GroundOutPossibleDP;
                                }
                                else if (fRandMid < 0.2f)
                                {
                                    hitResult = EHitResult.GroundOutPossibleFieldersChoice;
                                }
                                else
                                {
                                    hitResult = EHitResult.GroundOutRunnersAdvance;
                                }
                            }
                            else
                            {
                                if (fRandMid < 0.4f)
                                {
                                    hitResult = EHitResult.GroundOutPossibleDP;
                                }
                                else if (fRandMid < 0.7f)
                                {
                                    hitResult = EHitResult.GroundOutPossibleFieldersChoice;
                                }
                                else
                                {
                                    hitResult = EHitResult.GroundOutRunnersAdvance;
                                }
                            }

                            // With a runner on first and fewer than two outs, a 35% roll lets
                            // batter speed swap the two grounder types. Average or slower batters
                            // turn a fielder's choice into a double play, and faster ones turn a
                            // double play into a fielder's choice.
                            if (AppManager.Instance.ActiveGame.ManOnBase(1) && AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
                            {
                                bool bBatterHasAverageOrWorseSpeed = DoesCurrentBatterHaveAverageOrWorseSpeed();
                                bool bForceMediumDpFwdFromBuggy;

                                if (UnityEngine.Random.Range(0.0F, 1.0F) < 0.35f) {
                                    bForceMediumDpFwdFromBuggy = true;
                                }
                                else {
                                    bForceMediumDpFwdFromBuggy = false;
                                }

                                if (hitResult == EHitResult.GroundOutPossibleFieldersChoice && bForceMediumDpFwdFromBuggy && bBatterHasAverageOrWorseSpeed) {
                                    hitResult = EHitResult.GroundOutPossibleDP;
                                }
                                else if (hitResult == EHitResult.GroundOutPossibleDP && bForceMediumDpFwdFromBuggy && !bBatterHasAverageOrWorseSpeed) {
                                    hitResult = EHitResult.GroundOutPossibleFieldersChoice;
                                }
                            }
                        }
                        else { hitResult = EHitResult.GroundOutRunnersAdvance; }
                    }
                    else
                    {
                        if (contactType == EContactType.GoodContact)
                        {
                            if (bBallPulled)
                            {
                                // The pulled air-ball bands are 3% lineout with extra outs, 13%
                                // lineout, 8% all tag, 46% runner on third tags, 25% flyout and 5%
                                // runners hold.
                                if (fRandMid < 0.03f)
                                {
                                    hitResult = EHitResult.LineoutPossibleExtraOuts;
                                }
                                else if (fRandMid < 0.16f)
                                {
                                    hitResult = EHitResult.Lineout;
                                }
                                else if (fRandMid < 0.24f)
                                {
                                    hitResult = EHitResult.FlyOutAllRunnersTag;
                                }
                                else if (fRandMid < 0.7f)
                                {
                                    hitResult = EHitResult.FlyOutRunnerOnThirdTags;
                                }
                                else if (fRandMid < 0.95f)
                                {
                                    hitResult = EHitResult.FlyOut;
                                }
                                else
                                {
                                    hitResult = EHitResult.FlyOutRunnersHold;
                                }
                            }
                            else
                            {
                                // The non-pulled bands are 2.5% lineout, 1.5% all tag, 16% runner
                                // on third tags, 30% flyout, 2.5% popout and 47.5% runners hold.
                                // That last band can be re-rolled below.
                                if (fRandMid < 0.025f)
                                {
                                    hitResult = EHitResult.Lineout;
                                }
                                else if (fRandMid < 0.04f)
                                {
                                    hitResult = EHitResult.FlyOutAllRunnersTag;
                                }
                                else if (fRandMid < 0.2f)
                                {
                                    hitResult = EHitResult.FlyOutRunnerOnThirdTags;
                                }
                                else if (fRandMid < 0.5f)
                                {
                                    hitResult = EHitResult.FlyOut;
                                }
                                else if (fRandMid < 0.525f)
                                {
                                    hitResult = EHitResult.Popout;
                                }
                                else
                                {
                                    hitResult = EHitResult.FlyOutRunnersHold;

                                    // With fewer than two outs and a runner on second or third, a
                                    // runners-hold flyout is re-rolled. It becomes 25% runner on
                                    // third tags, 50% plain flyout, and stays as runners hold for
                                    // the remaining 25%.
                                    if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
                                    {
                                        if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
                                        {
                                            float fRandSacFly = UnityEngine.Random.Range(0.0F, 1.0F);

                                            if (fRandSacFly < 0.25f) {
                                                hitResult = EHitResult.FlyOutRunnerOnThirdTags;
                                            }
                                            else if (fRandSacFly < 0.75f) {
                                                hitResult = EHitResult.FlyOut;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Weak pop flies are always popouts. Other non-good air contact is a
                            // popout 75% of the time, and the rest goes through the same
                            // sacrifice-fly re-roll as above.
                            if (fRandMid < 0.75f || contactType == EContactType.WeakPopFly) {
                                hitResult = EHitResult.Popout;
                            }
                            else
                            {
                                hitResult = EHitResult.FlyOutRunnersHold;

                                if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2)
                                {
                                    if (AppManager.Instance.ActiveGame.ManOnBase(2) || AppManager.Instance.ActiveGame.ManOnBase(3))
                                    {
                                        float fRandSacFly = UnityEngine.Random.Range(0.0F, 1.0F);

                                        if (fRandSacFly < 0.25f) {
                                            hitResult = EHitResult.FlyOutRunnerOnThirdTags;
                                        }
                                        else if (fRandSacFly < 0.75f) {
                                            hitResult = EHitResult.FlyOut;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
            
        // Applied only with bases empty, and it uses raw ratings rather than the remapped or
        // fatigued ones. One fRandPullAndType roll drives both the power flag and the hitting flag
        // below, so the two are correlated.
        if (!AppManager.Instance.ActiveGame.ManOnBase(1) && !AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3))
        {
            int iHitModified = batterData.HittingRating;
            int iSlugModified = batterData.PowerRating;
            int iStuffModified = pitcherData.StuffRating;
        
            fRand = UnityEngine.Random.Range(0.0F, 1.0F);
            float fRandPullAndType = UnityEngine.Random.Range(0.0F, 1.0F);
            bool bHighPullBallBatterPerhapsRemoveDoubleCandidacy = false;
            
            // Power 9 or higher, or exactly 1, always sets the power flag. Power 8 or 2 sets it
            // when the roll is below PCT_EXPECTED_DOUBLES_ON_PULLED_BALLS, and 7 or 3 when it is
            // below 0.5. Power 4 to 6 never does.
            if ((iSlugModified >= 9) || (iSlugModified == 1)) {
                bHighPullBallBatterPerhapsRemoveDoubleCandidacy = true;
            }
            else {
                if ((iSlugModified == 8) || (iSlugModified == 2)) {
                    if (fRandPullAndType < PCT_EXPECTED_DOUBLES_ON_PULLED_BALLS) {
                        bHighPullBallBatterPerhapsRemoveDoubleCandidacy = true;
                    }
                }

                if ((iSlugModified == 7) || (iSlugModified == 3)) {
                    if (fRandPullAndType < 0.5f) {
                        bHighPullBallBatterPerhapsRemoveDoubleCandidacy = true;
                    }
                }
            }

            // High power with good contact upgrades a weak home run to a full one. It also turns
            // plain or runners-hold flyouts into tagging flyouts, two thirds of them to the
            // all-runners-tag result.
            if ((iSlugModified > 6) && (contactType == EContactType.GoodContact) && bHighPullBallBatterPerhapsRemoveDoubleCandidacy)
            {
                if (hitResult == EHitResult.HomeRunWeak) {
                    hitResult = EHitResult.HomeRun;
                }
                        
                if (hitResult == EHitResult.FlyOut || hitResult == EHitResult.FlyOutRunnersHold) {
                    if (fRand < 0.67f) {
                        hitResult = EHitResult.FlyOutAllRunnersTag;
                    }
                    else {
                        hitResult = EHitResult.FlyOutRunnerOnThirdTags;
                    }
                }
            }
            else if ((iSlugModified < 4) && bHighPullBallBatterPerhapsRemoveDoubleCandidacy)
            {
                if (hitResult == EHitResult.HomeRun) {
                    hitResult = EHitResult.HomeRunWeak;
                }
                else if (hitResult == EHitResult.FlyOutAllRunnersTag || hitResult == EHitResult.FlyOutRunnerOnThirdTags) {
                    hitResult = EHitResult.FlyOutRunnersHold;
                }
            }
        
            bool bLowPullBallBatterPerhapsReAddDoubleCandidacy = false;
            
            // Hitting 9 always sets the hitting flag. Hitting 1 sets it only against stuff above
            // 3. Hitting 8, or hitting 2 against stuff above 4, need the PCT roll. Hitting 7, or
            // hitting 3 against stuff above 5, need the 0.5 roll.
            if ((iHitModified == 9) || ((iHitModified == 1) && (iStuffModified > 3))) {
                bLowPullBallBatterPerhapsReAddDoubleCandidacy = true;
            }
            else {
                if ((iHitModified == 8) || ((iHitModified == 2) && (iStuffModified > 4))) {
                    if (fRandPullAndType < PCT_EXPECTED_DOUBLES_ON_PULLED_BALLS) {
                        bLowPullBallBatterPerhapsReAddDoubleCandidacy = true;
                    }
                }

                if ((iHitModified == 7) || ((iHitModified == 3) && (iStuffModified > 5))) {
                    if (fRandPullAndType < 0.5f) {
                        bLowPullBallBatterPerhapsReAddDoubleCandidacy = true;
                    }
                }
            }
        
            // A strong hitter with good contact moves each single variant up one step only, since
            // the else-if stops a second step. On outs, grounders with runners advancing become
            // possible double plays and popouts become lineouts.
            if ((iHitModified > 6) && (contactType == EContactType.GoodContact) && bLowPullBallBatterPerhapsReAddDoubleCandidacy)
            {
                if (hitResult == EHitResult.Single) {
                    hitResult = EHitResult.SingleRunnersTwoBases;
                }
                else if (hitResult == EHitResult.SingleRunnersOneBase) {
                    hitResult = EHitResult.Single;
                }

                if (hitResult == EHitResult.GroundOutRunnersAdvance) {
                    hitResult = EHitResult.GroundOutPossibleDP;
                }
                else if (hitResult == EHitResult.Popout) {
                    hitResult = EHitResult.Lineout;
                }
            }
            else if ((iHitModified < 4) && bLowPullBallBatterPerhapsReAddDoubleCandidacy)
            {
                if (hitResult == EHitResult.SingleRunnersTwoBases) {
                    if (UnityEngine.Random.Range(0.0F, 1.0F) < 0.5f) {
                        hitResult = EHitResult.Single;
                    }
                    else {
                        hitResult = EHitResult.SingleRunnersOneBase;
                    }
                }
                else if (hitResult == EHitResult.Single) {
                    hitResult = EHitResult.SingleRunnersOneBase;
                }
                
                if (hitResult == EHitResult.Lineout || hitResult == EHitResult.LineoutPossibleExtraOuts) {
                    if (iSlugModified < 4) {
                        hitResult = EHitResult.Popout;
                    }
                }
                
                if (hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice) {
                    hitResult = EHitResult.GroundOutRunnersAdvance;
                }
            }
        }
        
        // With the infield drawn in, double-play and fielder's-choice grounders become
        // runners-advance grounders one time in three and singles otherwise. With fewer than two
        // outs, every runners-advance grounder, including those just converted, is then re-rolled
        // below.
        if (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.InfieldIn)
        {
            if (hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice)
            {
                if (UnityEngine.Random.Range(0.0F, 1.0F) < 0.33f) {
                    hitResult = EHitResult.GroundOutRunnersAdvance;
                }
                else {
                    hitResult = EHitResult.Single;
                }
            }

            if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && hitResult == EHitResult.GroundOutRunnersAdvance)
            {
                // The re-roll gives 20% runners-hold flyout, 20% lineout and 20% popout. The last
                // 40% throws out the lead runner when third is occupied and is a popout otherwise.
                // No runners-advance grounder survives this block.
                float fRandMid = UnityEngine.Random.Range(0.0F, 1.0F);

                if (fRandMid < 0.2f) {
                    hitResult = EHitResult.FlyOutRunnersHold;
                }
                else if (fRandMid < 0.4f) {
                    hitResult = EHitResult.Lineout;
                }
                else if (fRandMid < 0.6f) {
                    hitResult = EHitResult.Popout;
                }
                else if (AppManager.Instance.ActiveGame.ManOnBase(3)) {
                    hitResult = EHitResult.InfieldInGrounderLeadRunnerOut;
                }
                else {
                    hitResult = EHitResult.Popout;
                }
            }
        }
        else if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 2 && !AppManager.Instance.ActiveGame.ManOnBase(1)) {
            if (AppManager.Instance.ActiveGame.ManOnBase(2) && !AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                if (fHitAngle < 45.0f)
                {
                    if (hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice) {
                        hitResult = EHitResult.GroundOutRunnersAdvance;
                    }
                }
            }
            else if (AppManager.Instance.ActiveGame.ManOnBase(3) && !AppManager.Instance.ActiveGame.ManOnBase(2))
            {
                // A runner on third alone uses the window between 15 and 75 degrees. Inside it,
                // for innings before the fifth and angles between 40 and 50, a 1.5% roll instead
                // throws out the lead runner.
                if (fHitAngle > 15.0f && fHitAngle < 75.0f)
                {
                    if (hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice)
                    {
                        hitResult = EHitResult.GroundOutRunnersAdvance;

                        if (fHitAngle > 40.0f && fHitAngle < 50.0f && AppManager.Instance.ActiveGame.Scoreboard.Inning < 5 && UnityEngine.Random.Range(0.0F, 1.0F) < 0.015f) {
                            hitResult = EHitResult.InfieldInGrounderLeadRunnerOut;
                        }
                    }
                }
            }
            else if (AppManager.Instance.ActiveGame.ManOnBase(2) && AppManager.Instance.ActiveGame.ManOnBase(3))
            {
                if (fHitAngle > 15.0f && fHitAngle < 45.0f)
                {
                    if (hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice) {
                        hitResult = EHitResult.GroundOutRunnersAdvance;
                    }
                }
            }
        }

        // This tests the outfield defense type against InfieldIn. When it matches,
        // runners-two-bases singles and all-tag flyouts become doubles where runners score, and
        // tagging or plain flyouts each drop one step toward runners holding.
        if (fieldingManager.defenseTypeOutfield == FieldingManager.DefenseType.InfieldIn)
        {
            if (hitResult == EHitResult.SingleRunnersTwoBases || hitResult == EHitResult.FlyOutAllRunnersTag) {
                hitResult = EHitResult.DoubleRunnersScore;
            }
            else if (hitResult == EHitResult.FlyOutRunnerOnThirdTags) {
                hitResult = EHitResult.FlyOut;
            }
            else if (hitResult == EHitResult.FlyOut) {
                hitResult = EHitResult.FlyOutRunnersHold;
            }
        }

        // During a steal, grounders cannot be double plays or fielder's choices. Every home run,
        // triple and double collapses to a single with runners taking two bases. Plain, one-base
        // and infield singles become runners-advance grounders or runners-two-bases singles at
        // even odds. Flyouts hold runners, and lineouts and popouts may yield extra outs.
        if (GameplayManager.Instance.IsStealing)
        {
            if (hitResult == EHitResult.GroundOutPossibleDP || hitResult == EHitResult.GroundOutPossibleFieldersChoice) {
                hitResult = EHitResult.GroundOutRunnersAdvance;
            }
            else if (hitResult == EHitResult.HomeRun || hitResult == EHitResult.HomeRunWeak || hitResult == EHitResult.Triple || hitResult == EHitResult.Double || hitResult == EHitResult.DoubleRunnersScore || hitResult == EHitResult.DoubleRunnersTwoBases) {
                hitResult = EHitResult.SingleRunnersTwoBases;
            }
            else if (hitResult == EHitResult.InfieldSingle || hitResult == EHitResult.Single || hitResult == EHitResult.SingleRunnersOneBase)
            {
                if (UnityEngine.Random.Range(0.0F, 1.0F) < 0.5f) {
                    hitResult = EHitResult.GroundOutRunnersAdvance;
                }
                else {
                    hitResult = EHitResult.SingleRunnersTwoBases;
                }
            }
            else if (hitResult == EHitResult.FlyOutAllRunnersTag || hitResult == EHitResult.FlyOutRunnerOnThirdTags || hitResult == EHitResult.FlyOut) {
                hitResult = EHitResult.FlyOutRunnersHold;
            }
            else if (hitResult == EHitResult.Lineout || hitResult == EHitResult.Popout) {
                hitResult = EHitResult.LineoutPossibleExtraOuts;
            }

            // Sets isStealing to false and isHitAndRun to true on the gameplay manager once the
            // result is fixed. The middle infielders are then told to stop covering the steal.
            GameplayManager.Instance.isStealing = false;
            GameplayManager.Instance.isHitAndRun = true;
            
            fieldingManager.StopMiddleInfieldersFromCoveringStealAndResetTheirInitialLocationData();
        }

        // Runs last so it sees every earlier adjustment. When the potential winning run is on
        // base, the helper may replace the result with one that scores that run.
        if (IsPotentialWinningRunOnBase())
        {
            hitResult = GetBestHitResultThatWillScoreWinningRunAppropriatelyAsNeeded(hitResult);
        }
    }
}
