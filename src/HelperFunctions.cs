/*
 * Picks one localized gameplay tip at random. The first call translates both tip lists through the
 * localization lookup and caches them in static fields, and later calls reuse those cached
 * strings. Each call compares a random float against a threshold to choose the beginner or the
 * expert list, then draws a uniform index within that list's length.
 */
using System;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Stateless apart from the two lazily filled tip caches, which every caller shares.
/// </summary>
public static class HelperFunctions
{
	/// <summary>
	/// Expert tips, left null until the first call fills them with 21 translated strings.
	/// </summary>
	private static string[] aAdvancedHints;
	/// <summary>
	/// Beginner tips, null until the first call fills them with 22 translated strings; the explicit
	/// null matches the field default.
	/// </summary>
	private static string[] aBeginnerHints = null;

    /// <summary>
    /// Returns one translated tip. A true argument raises the beginner-list threshold from 0.5 to
    /// 1.0, and false gives each list an even chance.
    /// </summary>
    public static string DetermineAndGetHintToShow(bool bForceBeginnerHint)
    {
        // Each list is built only when its field is still null, so the lookup for every tip runs
        // once and later calls skip straight to the random pick.
        if (aBeginnerHints == null)
        {
            aBeginnerHints = new string[]
            {
                Zenmetor.Localization.Strings.GetString("Tip: Edit your lineup in the Team Menu!"), 
                Zenmetor.Localization.Strings.GetString("Tip: Personalize your nickname."),
		        Zenmetor.Localization.Strings.GetString("Tip: Connect to Facebook and challenge your friends!"), 
		        Zenmetor.Localization.Strings.GetString("Tip: Visit the Store to check out custom uniforms!"), 
		        Zenmetor.Localization.Strings.GetString("Tip: Be patient! Only swing at strikes!"),
		        Zenmetor.Localization.Strings.GetString("Tip: Use Cash and Gold Bars to get better players"), 
		        Zenmetor.Localization.Strings.GetString("Tip: Free Agents change daily, so check on back regularly"), 
		        Zenmetor.Localization.Strings.GetString("Tip: Get Upgrades to improve all your players' performance!"),
		        Zenmetor.Localization.Strings.GetString("Tip: Customize your strategies by setting your Gameplan"), 
		        Zenmetor.Localization.Strings.GetString("Tip: Use an Ice Wrap to rest and start your Ace Pitcher immediately!"), 
		        Zenmetor.Localization.Strings.GetString("Tip: An Energy Bar helps your Pitcher go further with less fatigue."),
		        Zenmetor.Localization.Strings.GetString("Tip: Advance through your division and earn a trip to the Playoffs!"), 
		        Zenmetor.Localization.Strings.GetString("Tip: Win a Playoff Series to earn a promotion!"), 
		        Zenmetor.Localization.Strings.GetString("Tip: Try Bonus Games for non-stop action!"), 
		        Zenmetor.Localization.Strings.GetString("Tip: Quick Bonus Games let you jump right to the 9th inning drama!"),
                Zenmetor.Localization.Strings.GetString("Tip: A batter's HITTING rating shows his ability to make contact with the ball and get on base."), 
		        Zenmetor.Localization.Strings.GetString("Tip: A batter's POWER rating determines how far he can drive the ball."), 
		        Zenmetor.Localization.Strings.GetString("Tip: A batter's SPEED rating affects how fast he runs the bases."), 
		        Zenmetor.Localization.Strings.GetString("Tip: A batter's BUNT rating influences his execution when bunting."),
                Zenmetor.Localization.Strings.GetString("Tip: A pitcher's ARM rating shows how hard he throws the ball."), 
		        Zenmetor.Localization.Strings.GetString("Tip: A pitcher's CONTROL rating determines a pitcher's accuracy throwing the ball."), 
		        Zenmetor.Localization.Strings.GetString("Tip: A pitcher's STUFF rating measures how tough his pitches are to hit")
            };
        }

        // Checked separately from the beginner list, so each cache is filled independently when
        // found null.
        if (aAdvancedHints == null)
        {
            aAdvancedHints = new string[]
            {
                Zenmetor.Localization.Strings.GetString("Expert Tip: Swing later to try to place the ball to the opposite field"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Swing earlier to try to pull the ball for power"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Right Handed batters have more success against Left Handed pitchers, and vice-versa"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Use in-game Chat to trash talk with your opponent!"),
                Zenmetor.Localization.Strings.GetString("Expert Tip: Check your opponent's pitches to know what breaks to expect"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Resigning can cost you a Division Win"),
                Zenmetor.Localization.Strings.GetString("Expert Tip: As you acquire players, you can Trade your extras for Draft Picks"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Consider a Pinch Hitter in a tight game when you need a lefty against a righty"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Once your pitcher is fading, consider a call to the bullpen"),
                Zenmetor.Localization.Strings.GetString("Expert Tip: Surprise the defense by sending a runner and then connecting on a hit-and-run"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Consider score, inning, outs and ball location before sending a runner for an extra base!"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Visit the Batters Stats menu to see BA, OPS, HR/AB, and so much more!"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Visit the Pitchers Stats menu to see ERA, K/BB, WHIP, and tons more!"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Never make the 3rd out of an inning at 3rd base!"),
                Zenmetor.Localization.Strings.GetString("Expert Tip: Go the other way to beat an infield shift!"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Don't bunt if you notice that the infield is in!"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Use Steals, Bunts, and Hit-and-Runs when one run matters in a tight game!"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Get ahead in the count, then look fastball and crush it!"),
                Zenmetor.Localization.Strings.GetString("Expert Tip: Pitchers have trouble getting breaking stuff in the strike zone -- so lay off it!"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Earn Championship Rings from competitions; trade them in for Elite Drafts"), 
                Zenmetor.Localization.Strings.GetString("Expert Tip: Elite Drafts have the best chance at Superstar Players!")
            };
        }

        // The threshold that the random float must fall below for a beginner tip to be chosen.
        float fBeginnerHintChance;
        if (bForceBeginnerHint)
        {
            fBeginnerHintChance = 1.0f;
        }
        else
        {
            fBeginnerHintChance = 0.5f;
        }

        string myAdvertisedTip;
        
        // The literal 0 converts to float, so Unity's float overload runs. For example, rnd = 0.3
        // with the 0.5 threshold selects the beginner list.
        float rnd = UnityEngine.Random.Range(0, 1.0f);
        int iIndex = 0;
        int iCount = 0;
        int iRnd = 0;
        bool bShowBeginnerHint = false;
        // The branch records both the length that bounds the index and which array the index will
        // later be applied to, so the two stay paired.
        if (rnd < fBeginnerHintChance)
        {
            iCount = aBeginnerHints.Length;
            bShowBeginnerHint = true;
        }
        else
        {
            iCount = aAdvancedHints.Length;
        }

        // System.Random.Next excludes its upper bound, so with the expert list's 21 entries iRnd
        // falls in 0 to 20. A new generator is created on each call rather than kept between
        // calls.
        System.Random Instance = new System.Random();
        iRnd = Instance.Next(0, iCount);
        iIndex = iRnd;

        // The same flag that chose iCount picks the array here, which keeps iIndex within that
        // array's bounds.
        if (bShowBeginnerHint)
        {
            myAdvertisedTip = aBeginnerHints[iIndex];
        }
        else
        {
            myAdvertisedTip = aAdvancedHints[iIndex];
        }

        // The returned text is whatever the lookup produced on the first call, since the arrays
        // are never rebuilt afterwards.
        return myAdvertisedTip;
    }
}
