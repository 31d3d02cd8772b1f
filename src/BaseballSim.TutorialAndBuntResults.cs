/*
 * Sets the shared hitResult field for two cases: a scripted outcome for each tutorial step, and a
 * random outcome for a bunt. Bunt resolution first turns the batter's power and speed into one
 * rating. It then makes up to three uniform random draws in order: a foul check, a success check
 * based on that rating and the infield defense, and finally either a speed-based single check or a
 * coin flip between two failures.
 */
using UnityEngine;

public partial class BaseballSim : MonoBehaviour
{
    /// <summary>
    /// Step 0 gives a double, step 1 a lineout, and every other step, including negative ones, a
    /// single with runners taking two bases.
    /// </summary>
    public void DetermineTutorialHitResult(int iStep)
    {
        if (iStep == 0)
        {
            hitResult = EHitResult.DoubleRunnersTwoBases;
        }
        else if (iStep == 1)
        {
            hitResult = EHitResult.Lineout;
        }
        else
        {
            hitResult = EHitResult.SingleRunnersTwoBases;
        }
    }

    public void DetermineBuntResult(PlayerData pitcherData, PlayerData batterData, bool bFoulsAllowed)
    {
        // A weak pop fly is always a popout, and the rating and random draws are skipped.
        if (contactType == EContactType.WeakPopFly)
        {
            hitResult = EHitResult.BuntPopout;
        }
        else
        {
            int iBuntRating;
            int iBatterPowerRating = batterData.PowerRating;
            int iBatterSpeedRating = batterData.SpeedRating;
            iBuntRating = GetBuntRatingFromPowerAndSpeed(iBatterPowerRating, iBatterSpeedRating);

            float fChanceOfBuntGoingFoul;
            if (bFoulsAllowed)
            {
                // A rating of exactly 5 takes the else branch with zero offset, so it gets the
                // median chance; each point away from 5 adds its offset constant.
                if (iBuntRating > 5)
                {
                    fChanceOfBuntGoingFoul = BUNT_GOES_FOUL_MEDIAN_CHANCE + (iBuntRating - 5) * BUNT_GOES_FOUL_OFFSET_PER_GOOD_RATING_POINT;
                }
                else
                {
                    fChanceOfBuntGoingFoul = BUNT_GOES_FOUL_MEDIAN_CHANCE + (5 - iBuntRating) * BUNT_GOES_FOUL_OFFSET_PER_BAD_RATING_POINT;
                }
            }
            else
            {
                fChanceOfBuntGoingFoul = 0;
            }

            float fChanceOfBuntWorking;
            float fRand = Random.Range(0.0f, 1.0f);
            // Foul is checked first, so only a fair bunt reaches the success check.
            if (fRand < fChanceOfBuntGoingFoul)
            {
                hitResult = EHitResult.FoulBunt;
            }
            else
            {
                if (iBuntRating > 5)
                {
                    fChanceOfBuntWorking = BUNT_WORKS_MEDIAN_CHANCE + (iBuntRating - 5) * BUNT_WORKS_CHANCE_OFFSET_PER_GOOD_RATING_POINT;
                }
                else
                {
                    fChanceOfBuntWorking = BUNT_WORKS_MEDIAN_CHANCE + (5 - iBuntRating) * BUNT_WORKS_CHANCE_OFFSET_PER_BAD_RATING_POINT;
                }

                // Infield-in defense overrides the rating: the bunt never works and goes to the
                // failure outcomes.
                if (fieldingManager.defenseTypeInfield == FieldingManager.DefenseType.InfieldIn)
                {
                    fChanceOfBuntWorking = 0;
                }
                fRand = Random.Range(0.0f, 1.0f);
                if (fRand < fChanceOfBuntWorking)
                {
                    // Speed 7 gives 0.10; speed 5 or lower gives zero or less, so the result is
                    // always a sacrifice.
                    float fSingleChance = 0.0f + (iBatterSpeedRating - 5) * 0.05f;
                    fRand = Random.Range(0.0f, 1.0f);
                    if (fRand < fSingleChance)
                    {
                        hitResult = EHitResult.SingleOnBunt;
                    }
                    else
                    {
                        hitResult = EHitResult.SacrificeBuntRunnersAdvance;
                    }
                }
                else
                {
                    fRand = Random.Range(0.0f, 1.0f);
                    // Failed bunts split evenly between the lead runner being put out and a
                    // popout.
                    if (fRand < 0.5f)
                    {
                        hitResult = EHitResult.PoorBuntLeadRunnerOut;
                    }
                    else
                    {
                        hitResult = EHitResult.BuntPopout;
                    }
                }
            }
        }
    }

    public int GetBuntRatingFromPowerAndSpeed(int iPowerRating, int iSpeedRating)
    {
        // Higher power lowers the bunt rating, because power is subtracted from 10.
        int iRating0_10 = 10 - iPowerRating;
        int iNumberOfSkillPoints = iSpeedRating;
        // Averages inverted power with speed, rounding up, and then keeps speed if it is higher:
        // power 7 and speed 4 give (3+4+1)/2 = 4; power 9 and speed 8 give 5, which is raised to
        // 8.
        int iAverageOfThreeSkills = (iRating0_10 + iNumberOfSkillPoints + 1) / 2;
        if (iNumberOfSkillPoints > iAverageOfThreeSkills)
        {
            iAverageOfThreeSkills = iNumberOfSkillPoints;
        }
        // The result is never below 1, even when power exceeds 10 and speed is zero or
        // negative.
        if (iAverageOfThreeSkills < 1)
        {
            iAverageOfThreeSkills = 1;
        }
        return iAverageOfThreeSkills;
    }
}
