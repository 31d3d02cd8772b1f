/*
 * Builds the pre-game dialog that compares two teams and three pitchers and then offers two
 * choices. Setup fills the labels and sizes the two overall-quality bars from a checkmark balance.
 * It starts image-loading coroutines, creates star-rating widgets, picks a tournament, league or
 * playoff caption from the active game and saved user data, and stores two callbacks.
 * Choice1Action and Choice2Action later run the matching callback and close the dialog, so Setup
 * must be called before either button is pressed.
 */
using System;
using Zenmetor.Localization;
using UnityEngine;

public class DialogFirstTurn : UIDialog
{
    public UILabel choice1Label;
    public UILabel choice2Label;
    public UILabel Team1NameLabel;
    public UILabel Team2NameLabel;
    public UILabel AceHeaderLabel;
    public UILabel VsLabel;
    public UILabel Pitcher1NameLabel;
    public UILabel Pitcher2NameLabel;
    public UILabel AcePitcherNameLabel;
    public UILabel Pitcher1WonLostInfoLabel;
    public UILabel AcePitcherWonLostInfoLabel;
    public UITexture PictureTexturePitcher1;
    public UITexture PictureTexturePitcher2;
    public UITexture PictureTextureAcePitcher;
    public UILabel HeaderLabel;
    public UILabel QuestionLabel;
    public UILabel MatchUpTitleLabel;
    public UILabel OverallTitleLabel;
    public UnityEngine.GameObject overallBarUs;
    public UnityEngine.GameObject overallBarThem;
    public UILabel overallUsLabel;
    public UILabel overallThemLabel;
    public UILabel TournamentOrPlayoffLabel;

    public UnityEngine.GameObject StarRatingPrefab;
    public UnityEngine.GameObject StarRatingRedPrefab;
    public UnityEngine.Transform StarRatings1;
    public UnityEngine.Transform StarRatings2;
    public UnityEngine.Transform StarRatingsAce;
    /// <summary>
    /// These hold the star widgets created by the ShowStarRating methods, so the next call can
    /// deactivate the previous one before making a new one.
    /// </summary>
    private UnityEngine.GameObject ShowStarRatingInstance1;
    private UnityEngine.GameObject ShowStarRatingInstance2;
    private UnityEngine.GameObject ShowStarRatingInstanceAce;

    public UnityEngine.GameObject StarPlayer1SpecialIcon;
    public UISprite StarPlayer1SpecialIconSprite;
    public UnityEngine.GameObject StarPlayer2SpecialIcon;
    public UISprite StarPlayer2SpecialIconSprite;
    public UnityEngine.GameObject AceSpecialIcon;
    public UISprite AceSpecialIconSprite;

    /// <summary>
    /// Set only by Setup and read by Choice1Action and Choice2Action; either may be null, in which
    /// case the button just closes the dialog.
    /// </summary>
    private Action choice1action;
    private Action choice2action;

    /// <summary>
    /// yourTeam, pitcher1, pitcher2 and pitcherAce are dereferenced without null checks, so they
    /// must be non-null even when their labels are unassigned. For example, OverallRating is read
    /// for all three pitchers, whatever labels exist.
    /// </summary>
    public void Setup(  TeamData yourTeam, TeamData opposingTeam,
                        string teamName1, PlayerData pitcher1, 
                        string teamName2, PlayerData pitcher2, 
                        PlayerData pitcherAce,
                        string headerText, string questionText, 
                        string choice1, string choice2, 
                        Action _choice1action, Action _choice2action)
    {
        if (HeaderLabel != null)
        {
            HeaderLabel.text = headerText;
        }
        if (QuestionLabel != null)
        {
            QuestionLabel.text = questionText;
        }

        if (Team1NameLabel != null)
        {
            Team1NameLabel.text = teamName1;
        }
        if (Team2NameLabel != null)
        {
            Team2NameLabel.text = teamName2;
        }
        if (VsLabel != null)
        {
            VsLabel.text = Strings.GetString("VS.");
        }

        if (MatchUpTitleLabel != null)
        {
            MatchUpTitleLabel.text = Strings.GetString("Team Comparison");
        }

        if (OverallTitleLabel != null)
        {
            OverallTitleLabel.text = Strings.GetString("Overall Quality");
        }

        // The balance is passed unchanged into the bar-width formula below. A positive value
        // widens our bar and a negative value widens theirs.
        int nCheckmarksBalance = yourTeam.HowManyOverallCheckmarksInComparison(opposingTeam);
        float nHalfOverallWidth = 40.0f;
        // The width factor is 1 plus the balance divided by 40. A balance of 8 gives 48 / 40 =
        // 1.2. A balance of -20 gives 20 / 40 = 0.5.
        float width = (nHalfOverallWidth + nCheckmarksBalance) / (nHalfOverallWidth);
        // The clamp keeps both bars visible. A balance of 40 would give 2.0, which is cut to 1.92,
        // leaving the other bar at 0.08 rather than zero.
        if (width > 1.92f) { width = 1.92f; }
        else if (width < 0.08f) { width = 0.08f; }

        Vector3 temp;
        // Only the x scale changes. The factor multiplies the bar's current localScale.x, while y
        // and z are copied unchanged.
        if (overallBarUs != null)
        {
            temp = overallBarUs.transform.localScale;
            Vector3 temp2;
            temp2 = new Vector3();
            temp2.x = width * temp.x;
            temp2.y = temp.y;
            temp2.z = temp.z;
            overallBarUs.transform.localScale = temp2;
            overallBarUs.SetActive(true);
        }
        if (overallBarThem != null)
        {
            temp = overallBarThem.transform.localScale;
            Vector3 temp2;
            temp2 = new Vector3();
            // The opposing factor is 2 minus ours, so the two factors always add up to 2. With
            // width 1.2 this bar gets 0.8.
            temp2.x = (2.0f - width) * temp.x;
            temp2.y = temp.y;
            temp2.z = temp.z;
            overallBarThem.transform.localScale = temp2;
            overallBarThem.SetActive(true);
        }
            
        // The bars carry the comparison on their own, so both numeric labels are blanked.
        if (overallUsLabel != null)
        {
            overallUsLabel.text = string.Empty;
        }
        if (overallThemLabel != null)
        {
            overallThemLabel.text = string.Empty;
        }

        if (AceHeaderLabel != null)
        {
            AceHeaderLabel.text = Strings.GetString("Ace");
        }

        // Both name parts are put in through one localized format, so the order of first and last
        // name comes from the translation table.
        string theString = Strings.GetString("{0} {1}");
        if (Pitcher1NameLabel != null)
        {
            Pitcher1NameLabel.text = string.Format(theString, pitcher1.Firstname, pitcher1.Lastname);
        }
        if (Pitcher2NameLabel != null)
        {
            Pitcher2NameLabel.text = string.Format(theString, pitcher2.Firstname, pitcher2.Lastname);
        }

        if (AcePitcherNameLabel != null)
        {
            AcePitcherNameLabel.text = string.Format(theString, pitcherAce.Firstname, pitcherAce.Lastname);
        }

        // The same saved stats dictionary feeds both won-lost lines. pitcher2 gets no such line
        // because no matching label exists.
        DictionaryOfStats stats = AppManager.Instance.StorageManager.UserData.PlayerStats;

        // The format gives, for example, "(12 - 5, 3.10)": wins, losses and then earned run
        // average. Each value comes already formatted from BaseballStatFormat.
        if (Pitcher1WonLostInfoLabel != null)
        {
            Pitcher1WonLostInfoLabel.text = string.Format("({0} - {1}, {2})", 
                                                            BaseballStatFormat.GetFormattedPlayerStat(pitcher1.ID, EStats.Wins, stats),
                                                            BaseballStatFormat.GetFormattedPlayerStat(pitcher1.ID, EStats.Losses, stats),
                                                            BaseballStatFormat.GetFormattedPlayerStat(pitcher1.ID, EStats.EarnedRunAverage, stats) );
        }

        if (AcePitcherWonLostInfoLabel != null)
        {
            AcePitcherWonLostInfoLabel.text = string.Format("({0} - {1}, {2})", 
                                                            BaseballStatFormat.GetFormattedPlayerStat(pitcherAce.ID, EStats.Wins, stats),
                                                            BaseballStatFormat.GetFormattedPlayerStat(pitcherAce.ID, EStats.Losses, stats),
                                                            BaseballStatFormat.GetFormattedPlayerStat(pitcherAce.ID, EStats.EarnedRunAverage, stats) );
        }

        // Each image loads in its own coroutine started on this component, so the pictures can
        // appear after Setup has returned.
        if(PictureTexturePitcher1 != null)
        {
            StartCoroutine(ImageLoader.LoadPlayerImage(pitcher1, PictureTexturePitcher1));
        }
        if (PictureTexturePitcher2 != null)
        {
            StartCoroutine(ImageLoader.LoadPlayerImage(pitcher2, PictureTexturePitcher2));
        }
        if(PictureTextureAcePitcher != null)
        {
            StartCoroutine(ImageLoader.LoadPlayerImage(pitcherAce, PictureTextureAcePitcher));
        }

        // The second pitcher uses the red star prefab and the other two use the standard one; see
        // the three ShowStarRating methods.
        ShowStarRatingPitcher1(pitcher1.OverallRating);
        ShowStarRatingPitcher2(pitcher2.OverallRating);
        ShowStarRatingPitcherAce (pitcherAce.OverallRating);

        if (TournamentOrPlayoffLabel != null)
        {
            // The caption depends on ActiveGame.Matchup. Any match type other than tournament,
            // league or playoff leaves the label empty.
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation)
            {
                // Without saved bracket data the tournament round is unknown, so the caption is
                // cleared.
                if (AppManager.Instance.StorageManager.UserData.BracketTournamentData != null)
                {
                    int RoundIndex = AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex;
                    string theString2 = Strings.GetString("Tournament: {0}");
                    string theString3;
                    // Rounds 0, 1 and 2 have their own names. Any other index, including a
                    // negative one, falls through to "Championship Game".
                    if (RoundIndex == 0)
                    {
                        theString3 = Strings.GetString("First Round (of 4)");
                    }
                    else if (RoundIndex == 1)
                    {
                        theString3 = Strings.GetString("Second Round (of 4)");
                    }
                    else if (RoundIndex == 2)
                    {
                        theString3 = Strings.GetString("Semi-Final Game");
                    }
                    else
                    {
                        theString3 = Strings.GetString("Championship Game");
                    }
                    

                    TournamentOrPlayoffLabel.text = string.Format(theString2, theString3);
                }
                else
                {
                    TournamentOrPlayoffLabel.text = string.Empty;
                }
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation)
            {
                TournamentOrPlayoffLabel.text = Strings.GetString("League Game");
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation)
            {
                // When no playoff game has been decided yet, both counts are zero and the generic
                // "Playoff Game!" caption is shown instead of a series score.
                if ((AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins > 0) ||
                     (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses > 0))
                {
                    // When the user leads, wins come first, so 3 wins and 1 loss reads "You Lead,
                    // 3 - 1".
                    if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins >
                        AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses)
                    {
                        TournamentOrPlayoffLabel.text = string.Format(Strings.GetString("Playoffs: You Lead, {0} - {1}"),
                                                                        AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins,
                                                                        AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses);
                    }
                    else if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins <
                             AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses)
                    {
                        // When the user trails, losses are given first, so the larger number leads
                        // the text: 1 win and 3 losses reads "You Trail, 3 - 1".
                        TournamentOrPlayoffLabel.text = string.Format(Strings.GetString("Playoffs: You Trail, {0} - {1}"),
                                                                        AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses,
                                                                        AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins);
                    }
                    else
                    {
                        // When the series is tied, both numbers are equal, so their order makes no
                        // difference to the shown text.
                        TournamentOrPlayoffLabel.text = string.Format(Strings.GetString("Playoffs: Series Tied, {0} - {1}"),
                                                                        AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses,
                                                                        AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins);
                    }
                }
                else
                {
                    TournamentOrPlayoffLabel.text = Strings.GetString("Playoff Game!");
                }
            }
            else
            {
                TournamentOrPlayoffLabel.text = string.Empty;
            }
        }

        // Prime is checked before Legend, so a pitcher flagged as both shows the Prime icon. A
        // pitcher with neither flag has the icon hidden.
        if (StarPlayer1SpecialIcon != null)
        {
            if (pitcher1.PrimePlayer)
            {
                StarPlayer1SpecialIcon.SetActive(true);
                if (StarPlayer1SpecialIconSprite != null)
                {
                    StarPlayer1SpecialIconSprite.spriteName = "PrimePlayerIcon";
                }
            }
            else if (pitcher1.LegendPlayer)
            {
                StarPlayer1SpecialIcon.SetActive(true);
                if (StarPlayer1SpecialIconSprite != null)
                {
                    StarPlayer1SpecialIconSprite.spriteName = "LegendsPlayerIcon";
                }
            }
            else
            {
                StarPlayer1SpecialIcon.SetActive(false);
            }
        }
        if (StarPlayer2SpecialIcon != null)
        {
            if (pitcher2.PrimePlayer)
            {
                StarPlayer2SpecialIcon.SetActive(true);
                if (StarPlayer2SpecialIconSprite != null)
                {
                    StarPlayer2SpecialIconSprite.spriteName = "PrimePlayerIcon";
                }
            }
            else if (pitcher2.LegendPlayer)
            {
                StarPlayer2SpecialIcon.SetActive(true);
                if (StarPlayer2SpecialIconSprite != null)
                {
                    StarPlayer2SpecialIconSprite.spriteName = "LegendsPlayerIcon";
                }
            }
            else
            {
                StarPlayer2SpecialIcon.SetActive(false);
            }
        }
        if (AceSpecialIcon != null)
        {
            if (pitcherAce.PrimePlayer)
            {
                AceSpecialIcon.SetActive(true);
                if (AceSpecialIconSprite != null)
                {
                    AceSpecialIconSprite.spriteName = "PrimePlayerIcon";
                }
            }
            else if (pitcherAce.LegendPlayer)
            {
                AceSpecialIcon.SetActive(true);
                if (AceSpecialIconSprite != null)
                {
                    AceSpecialIconSprite.spriteName = "LegendsPlayerIcon";
                }
            }
            else
            {
                AceSpecialIcon.SetActive(false);
            }
        }

        if (choice1Label != null) { choice1Label.text = choice1; }
        if (choice2Label != null) { choice2Label.text = choice2; }
        
        // Stored last, after all display work; the buttons read these fields.
        choice1action = _choice1action;
        choice2action = _choice2action;
    }

    /// <summary>
    /// Deactivates any earlier widget, then instantiates a fresh one under StarRatings1. The local
    /// position, scale and rotation are reset so the widget sits exactly on the anchor whatever the
    /// prefab's own transform is.
    /// </summary>
    private void ShowStarRatingPitcher1(float rating)
    {
        if (ShowStarRatingInstance1 != null)
        {
            ShowStarRatingInstance1.SetActive(false);
        }
        ShowStarRatingInstance1 = (GameObject)GameObject.Instantiate(StarRatingPrefab as GameObject);
        // Parenting comes first so the transform values below are relative to the StarRatings1
        // anchor.
        ShowStarRatingInstance1.transform.parent = StarRatings1;
        ShowStarRatingInstance1.transform.localPosition = Vector3.zero;
        ShowStarRatingInstance1.transform.localScale  = Vector3.one;
        ShowStarRatingInstance1.transform.localRotation = Quaternion.identity;

        if (ShowStarRatingInstance1 != null)
        {
            // The prefab must carry a StarRating component; GetComponent is used without a null
            // check before Set is called.
            StarRating starRating = ShowStarRatingInstance1.GetComponent<StarRating>();
            starRating.Set(rating);
        }
    }

    /// <summary>
    /// Same steps as ShowStarRatingPitcher1, but this one uses the red prefab under the
    /// StarRatings2 anchor.
    /// </summary>
    private void ShowStarRatingPitcher2(float rating)
    {
        if (ShowStarRatingInstance2 != null)
        {
            ShowStarRatingInstance2.SetActive(false);
        }
        ShowStarRatingInstance2 = (GameObject)GameObject.Instantiate(StarRatingRedPrefab as GameObject);
        ShowStarRatingInstance2.transform.parent = StarRatings2;
        ShowStarRatingInstance2.transform.localPosition = Vector3.zero;
        ShowStarRatingInstance2.transform.localScale  = Vector3.one;
        ShowStarRatingInstance2.transform.localRotation = Quaternion.identity;

        if (ShowStarRatingInstance2 != null)
        {
            StarRating starRating = ShowStarRatingInstance2.GetComponent<StarRating>();
            starRating.Set(rating);
        }
    }

    /// <summary>
    /// Same steps as ShowStarRatingPitcher1, using the standard prefab under the StarRatingsAce
    /// anchor.
    /// </summary>
    private void ShowStarRatingPitcherAce(float rating)
    {
        if (ShowStarRatingInstanceAce != null)
        {
            ShowStarRatingInstanceAce.SetActive(false);
        }
        ShowStarRatingInstanceAce = (GameObject)GameObject.Instantiate(StarRatingPrefab as GameObject);
        ShowStarRatingInstanceAce.transform.parent = StarRatingsAce;
        ShowStarRatingInstanceAce.transform.localPosition = Vector3.zero;
        ShowStarRatingInstanceAce.transform.localScale  = Vector3.one;
        ShowStarRatingInstanceAce.transform.localRotation = Quaternion.identity;

        if (ShowStarRatingInstanceAce != null)
        {
            StarRating starRating = ShowStarRatingInstanceAce.GetComponent<StarRating>();
            starRating.Set(rating);
        }
    }

    /// <summary>
    /// The stored callback runs before Close, so it can act while the dialog still exists.
    /// Choice2Action follows the same order.
    /// </summary>
    public void Choice1Action()
    {
        if (choice1action != null)
        {
            choice1action();
        }
        Close();
    }

    public void Choice2Action()
    {
        if (choice2action != null)
        {
            choice2action();
        }
        Close();
    }
}
