/*
 * Fills a pre-game comparison dialog for two teams. Setup writes the localized captions and turns
 * six per-category checkmark counts from TeamData into paired bar widths. It then shows each
 * team's star player with name, special icon, picture and star rating, describes the game type
 * from the active game and saved user progress, and colors each team's initial and helmet from its
 * uniform. Label and bar widgets are null-checked; the team, player, uniform, prefab and anchor
 * references are not, so they must be supplied. The two private helpers keep the spawned rating
 * objects in fields, and OKAction closes the dialog.
 */
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Derives from UIDialog for OnClose and Close; the UI references are public fields, and most of
/// them are skipped by Setup when left unassigned.
/// </summary>
public class DialogMatchUp : UIDialog
{

    /// <summary>
    /// Title for Your Team
    /// </summary>
    public UILabel Team1NameLabel;

    /// <summary>
    /// Title for Opponent's Team
    /// </summary>
    public UILabel Team2NameLabel;

    /// <summary>
    /// Label with Versus symbol
    /// </summary>
    public UILabel VsLabel;

    /// <summary>
    /// Label for ok button
    /// </summary>
    public UILabel OKLabel;

    /// <summary>
    /// Label for Star Player for Your Team
    /// </summary>
    public UILabel StarPlayer1NameLabel;

    /// <summary>
    /// Label for Star Player for Opponent's Team
    /// </summary>
    public UILabel StarPlayer2NameLabel;

    /// <summary>
    /// Star Player 1 Is Franchise Player (gameObject)
    /// </summary>
    public GameObject StarPlayer1IsFranchisePlayer;

    /// <summary>
    /// Star Player 2 Is Franchise Player (gameObject)
    /// </summary>
    public GameObject StarPlayer2IsFranchisePlayer;

    /// <summary>
    /// Star Player 1 Icon
    /// </summary>
    public GameObject StarPlayer1SpecialIcon;

    /// <summary>
    /// Sprite on StarPlayer1SpecialIcon whose spriteName Setup switches between the prime and
    /// legend icons; it may be left unassigned.
    /// </summary>
    public UISprite StarPlayer1SpecialIconSprite;


    /// <summary>
    /// Star Player 2 Icon
    /// </summary>
    public GameObject StarPlayer2SpecialIcon;

    /// <summary>
    /// Player 2 counterpart of StarPlayer1SpecialIconSprite, switched the same way.
    /// </summary>
    public UISprite StarPlayer2SpecialIconSprite;

    /// <summary>
    /// Star Player 1 Texture
    /// </summary>
    public UITexture PictureTextureStarPlayer1;

    /// <summary>
    /// Star Player 2 Texture
    /// </summary>
    public UITexture PictureTextureStarPlayer2;

    /// <summary>
    /// MatchUp Title Label
    /// </summary>
    public UILabel MatchUpTitleLabel;

    /// <summary>
    /// MatchUp Batting Label
    /// </summary>
    public UILabel BattingTitleLabel;

    /// <summary>
    /// MatchUp Power Label
    /// </summary>
    public UILabel PowerTitleLabel;

    /// <summary>
    /// MatchUp Starting Pitcher Label
    /// </summary>
    public UILabel StartingPitcherTitleLabel;

    /// <summary>
    /// MatchUp Bullpen Label
    /// </summary>
    public UILabel BullpenTitleLabel;

    /// <summary>
    /// MatchUp Upgrades Label
    /// </summary>
    public UILabel UpgradesTitleLabel;

    /// <summary>
    /// MatchUp Star Player Label
    /// </summary>
    public UILabel StarPlayerTitleLabel;

    /// <summary>
    /// MatchUp Overall Quality Label
    /// </summary>
    public UILabel OverallTitleLabel;

    //--- Bars ---//

    /// <summary>
    /// Batting Bar For Us
    /// </summary>
    public GameObject battingBarUs;

    /// <summary>
    /// Batting Bar For Them
    /// </summary>
    public GameObject battingBarThem;

    /// <summary>
    /// Power Bar For Us
    /// </summary>
    public GameObject powerBarUs;

    /// <summary>
    /// Power Bar For Them
    /// </summary>
    public GameObject powerBarThem;

    /// <summary>
    /// StartingPitcher Bar For Us
    /// </summary>
    public GameObject startingPitcherBarUs;

    /// <summary>
    /// StartingPitcher Bar For Them
    /// </summary>
    public GameObject startingPitcherBarThem;


    /// <summary>
    /// Bullpen Bar For Us
    /// </summary>
    public GameObject bullpenBarUs;

    /// <summary>
    /// Bullpen Bar For Them
    /// </summary>
    public GameObject bullpenBarThem;

    /// <summary>
    /// Upgrades Bar For Us
    /// </summary>
    public GameObject upgradesBarUs;

    /// <summary>
    /// Upgrades Bar For Them
    /// </summary>
    public GameObject upgradesBarThem;

    /// <summary>
    /// Overall Bar For Us
    /// </summary>
    public GameObject overallBarUs;

    /// <summary>
    /// Overall Bar For Them
    /// </summary>
    public GameObject overallBarThem;

    //--- Labels ---//

    /// <summary>
    /// Batting Label For Us
    /// </summary>
    public UILabel battingUsLabel;

    /// <summary>
    /// Batting Label For Them
    /// </summary>
    public UILabel battingThemLabel;

    /// <summary>
    /// Power Label For Us
    /// </summary>
    public UILabel powerUsLabel;

    /// <summary>
    /// Power Label For Them
    /// </summary>
    public UILabel powerThemLabel;

    /// <summary>
    /// Starting Pitcher Label For Us
    /// </summary>
    public UILabel startingPitcherUsLabel;

    /// <summary>
    /// Starting Pitcher Label For Them
    /// </summary>
    public UILabel startingPitcherThemLabel;

    /// <summary>
    /// Bullpen Label For Us
    /// </summary>
    public UILabel bullpenUsLabel;

    /// <summary>
    /// Bullpen Label For Them
    /// </summary>
    public UILabel bullpenThemLabel;

    /// <summary>
    /// Upgrades Label For Us
    /// </summary>
    public UILabel upgradesUsLabel;

    /// <summary>
    /// Upgrades Label For Them
    /// </summary>
    public UILabel upgradesThemLabel;

    /// <summary>
    /// Overall Label For Us
    /// </summary>
    public UILabel overallUsLabel;

    /// <summary>
    /// Overall Label For Them
    /// </summary>
    public UILabel overallThemLabel;

    /// <summary>
    /// Shows the game context line: tournament round, league game, playoff series score, or nothing
    /// for other match types.
    /// </summary>
    public UILabel TournamentOrPlayoffLabel;

    /// <summary>
    /// Spawned for your star player's rating; the prefab must carry a StarRating component, because
    /// the helper calls Set on it without a check.
    /// </summary>
    public GameObject StarRatingPrefab;
    /// <summary>
    /// Spawned for the opponent's star player instead of StarRatingPrefab, with the same StarRating
    /// requirement.
    /// </summary>
    public GameObject StarRatingRedPrefab;
    /// <summary>
    /// Parent anchors for the two spawned ratings; each new instance is placed at its anchor's
    /// local origin.
    /// </summary>
    public Transform StarRatings1;
    public Transform StarRatings2;

    /// <summary>
    /// Hold the most recently spawned rating objects, so a later call can hide the previous one
    /// before adding a new one.
    /// </summary>
    private GameObject ShowStarRatingInstance1;
    private GameObject ShowStarRatingInstance2;

    /// <summary>
    /// Shows the upper-cased first letter of your team's name, tinted with your uniform's cap logo
    /// color.
    /// </summary>
    public UILabel myInitialLabel;

    /// <summary>
    /// Shows the upper-cased first letter of the opposing team's name, tinted with the opponent
    /// uniform's cap logo color.
    /// </summary>
    public UILabel opponentInitialLabel;

    //Colored team helmets
    public UISprite myHelmetBill;
    /// <summary>
    /// Base and bill are tinted separately: the base with the cap's general color and the bill with
    /// its brim color.
    /// </summary>
    public UISprite myHelmetBase;
    public UISprite opponentHelmetBill;
    public UISprite opponentHelmetBase;

    /// <summary>
    /// Player 1 and uniform 1 belong to yourTeam, player 2 and uniform 2 to opposingTeam. teamName1
    /// and teamName2 feed only the title labels, while the initials are taken from yourTeam.Name
    /// and opposingTeam.Name, so the two sources can differ. The franchise flags take effect only
    /// when the matching star player is neither prime nor legend.
    /// </summary>
    public void Setup(TeamData yourTeam, TeamData opposingTeam, string teamName1, PlayerData starPlayer1, UniformData uniformData1, bool bStarPlayer1IsFranchisePlayer, string teamName2,
					  PlayerData starPlayer2, UniformData uniformData2, bool bStarPlayer2IsFranchisePlayer, System.Action _okAction)
    {
        // Subscribing with += keeps any handlers already on OnClose, so calling Setup twice
        // attaches the OK callback twice.
        OnClose += _okAction;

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
            // Captions are looked up by their English text used as the localization key.
            VsLabel.text = Strings.GetString("VS.");
        }

        if (OKLabel != null)
        {
            OKLabel.text = Strings.GetString("OK");
        }

        if (MatchUpTitleLabel != null)
        {
            MatchUpTitleLabel.text = Strings.GetString("Team Comparison");
        }

        if (BattingTitleLabel != null)
        {
            BattingTitleLabel.text = Strings.GetString("Hitting");
        }

        if (PowerTitleLabel != null)
        {
            PowerTitleLabel.text = Strings.GetString("Power");
        }

        if (StartingPitcherTitleLabel != null)
        {
            StartingPitcherTitleLabel.text = Strings.GetString("Starting Pitcher");
        }

        if (BullpenTitleLabel != null)
        {
            BullpenTitleLabel.text = Strings.GetString("Bullpen");
        }

        if (UpgradesTitleLabel != null)
        {
            UpgradesTitleLabel.text = Strings.GetString("Upgrades");
        }

        if (OverallTitleLabel != null)
        {
            OverallTitleLabel.text = Strings.GetString("Overall Quality");
        }


        // Each count is read from your team's side: a positive value widens your bar and shrinks
        // theirs, and a negative value does the reverse.
        int battingMatchUp = yourTeam.HowManyBattingCheckmarksInComparison(opposingTeam);

        int powerMatchUp = yourTeam.HowManyPowerCheckmarksInComparison(opposingTeam);

        // Starting pitching is compared through the active game rather than opposingTeam. The flag
        // tells the method whether your team is the visiting side, found by matching user IDs.
        int startingPitcherMatchUp = yourTeam.HowManyStartingPitcherCheckmarksInComparison(AppManager.Instance.ActiveGame, yourTeam.UserID == AppManager.Instance.ActiveGame.VisitingTeam.UserID);

        int bullpenMatchUp = yourTeam.HowManyBullpenCheckmarksInComparion(opposingTeam);

        int upgradesMatchup = yourTeam.HowManyUpgradeCheckmarksInComparion(opposingTeam);

        int overallMatchUp = yourTeam.HowManyOverallCheckmarksInComparison(opposingTeam);


        float unit = 40; //We span checks from -40 to + 40
        // Maps a count n to a width factor centred on 1: scale = (40 + n) / 40. For n = 10 your
        // bar gets 1.25 and theirs 0.75; for n = -20 yours gets 0.5 and theirs 1.5.
        float scale = (unit + battingMatchUp) / unit;
        // The clamp keeps each bar between 8% and 192% of its base width, so neither vanishes.
        // Counts of 37 or more, or -37 or less, hit the limit: n = 37 gives 1.925, which is cut to
        // 1.92, leaving 0.08 for the other bar.
        if (scale > 1.92f) {
            scale = 1.92f;
        } else if (scale < 0.08f) {
            scale = 0.08f;
        }
        
        
        if (battingBarUs != null)
        {
            // Only x is scaled, and relative to the bar's current local scale, so this assumes the
            // bar still has its authored width; y and z are copied unchanged.
            Vector3 initialLocalScale = battingBarUs.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = scale * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            battingBarUs.transform.localScale = localScale;
            // The bar is activated only after its width is set, so it never appears at the wrong
            // length.
            battingBarUs.SetActive(true);
        }
        
        if (battingBarThem != null)
        {
            Vector3 initialLocalScale = battingBarThem.transform.localScale;
            Vector3 localScale = new Vector3();
            // The opponent bar gets the complement 2 - scale, so the two factors always sum to 2.
            // With equal base widths the pair keeps a constant total length and only the split
            // point moves.
            localScale.x = (2 - scale) * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            battingBarThem.transform.localScale = localScale;
            battingBarThem.SetActive(true);
        }
        
        if (battingUsLabel != null)
        {
            // The numeric labels are blanked, so the comparison is shown by bar length alone.
            battingUsLabel.text = string.Empty;
        }
        
        if (battingThemLabel != null)
        {
            battingThemLabel.text = string.Empty;
        }


        // scale is reused, so it has to be recomputed from each category's count before that
        // category's bars are sized.
        scale = (unit + powerMatchUp) / unit;
        if (scale > 1.92f) {
            scale = 1.92f;
        } else if (scale < 0.08f) {
            scale = 0.08f;
        }

        if (powerBarUs != null)
        {
            Vector3 initialLocalScale = powerBarUs.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = scale * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            powerBarUs.transform.localScale = localScale;
            powerBarUs.SetActive(true);
        }
        
        if (powerBarThem != null)
        {
            Vector3 initialLocalScale = powerBarThem.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = (2 - scale) * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            powerBarThem.transform.localScale = localScale;
            powerBarThem.SetActive(true);
        }
        
        if (powerUsLabel != null)
        {
            powerUsLabel.text = string.Empty;
        }
        
        if (powerThemLabel != null)
        {
            powerThemLabel.text = string.Empty;
        }

        // Starting-pitcher bars use the same mapping. A count of 8 gives 48 / 40 = 1.2 for your
        // bar and 0.8 for theirs.
        scale = (unit + startingPitcherMatchUp) / unit;
        if (scale > 1.92f) {
            scale = 1.92f;
        } else if (scale < 0.08f) {
            scale = 0.08f;
        }

        if (startingPitcherBarUs != null)
        {
            Vector3 initialLocalScale = startingPitcherBarUs.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = scale * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            startingPitcherBarUs.transform.localScale = localScale;
            startingPitcherBarUs.SetActive(true);
        }
        
        if (startingPitcherBarThem != null)
        {
            Vector3 initialLocalScale = startingPitcherBarThem.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = (2 - scale) * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            startingPitcherBarThem.transform.localScale = localScale;
            startingPitcherBarThem.SetActive(true);
        }
        
        if (startingPitcherUsLabel != null)
        {
            startingPitcherUsLabel.text = string.Empty;
        }
        
        if (startingPitcherThemLabel != null)
        {
            startingPitcherThemLabel.text = string.Empty;
        }


        // Bullpen bars follow the same rule: a count of -5 gives 35 / 40 = 0.875 for your bar and
        // 1.125 for theirs.
        scale = (unit + bullpenMatchUp) / unit;
        if (scale > 1.92f) {
            scale = 1.92f;
        } else if (scale < 0.08f) {
            scale = 0.08f;
        }

        if (bullpenBarUs != null)
        {
            Vector3 initialLocalScale = bullpenBarUs.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = scale * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            bullpenBarUs.transform.localScale = localScale;
            bullpenBarUs.SetActive(true);
        }
        
        if (bullpenBarThem != null)
        {
            Vector3 initialLocalScale = bullpenBarThem.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = (2 - scale) * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            bullpenBarThem.transform.localScale = localScale;
            bullpenBarThem.SetActive(true);
        }
        
        if (bullpenUsLabel != null)
        {
            bullpenUsLabel.text = string.Empty;
        }
        
        if (bullpenThemLabel != null)
        {
            bullpenThemLabel.text = string.Empty;
        }

        // Upgrades bars: a count of 0 makes scale exactly 1, so both bars keep their authored
        // width.
        scale = (unit + upgradesMatchup) / unit;
        if (scale > 1.92f) {
            scale = 1.92f;
        } else if (scale < 0.08f) {
            scale = 0.08f;
        }

        if (upgradesBarUs != null)
        {
            Vector3 initialLocalScale = upgradesBarUs.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = scale * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            upgradesBarUs.transform.localScale = localScale;
            upgradesBarUs.SetActive(true);
        }
        
        if (upgradesBarThem != null)
        {
            Vector3 initialLocalScale = upgradesBarThem.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = (2 - scale) * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            upgradesBarThem.transform.localScale = localScale;
            upgradesBarThem.SetActive(true);
        }
        
        if (upgradesUsLabel != null)
        {
            upgradesUsLabel.text = string.Empty;
        }
        
        if (upgradesThemLabel != null)
        {
            upgradesThemLabel.text = string.Empty;
        }

        // Overall bars use the same clamp; at the lower limit your bar is 0.08 of its base width
        // and theirs is 1.92.
        scale = (unit + overallMatchUp) / unit;
        if (scale > 1.92f) {
            scale = 1.92f;
        } else if (scale < 0.08f) {
            scale = 0.08f;
        }

        if (overallBarUs != null)
        {
            Vector3 initialLocalScale = overallBarUs.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = scale * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            overallBarUs.transform.localScale = localScale;
            overallBarUs.SetActive(true);
        }
        
        if (overallBarThem != null)
        {
            Vector3 initialLocalScale = overallBarThem.transform.localScale;
            Vector3 localScale = new Vector3();
            localScale.x = (2 - scale) * initialLocalScale.x;
            localScale.y = initialLocalScale.y;
            localScale.z = initialLocalScale.z;
            overallBarThem.transform.localScale = localScale;
            overallBarThem.SetActive(true);
        }
        
        if (overallUsLabel != null)
        {
            overallUsLabel.text = string.Empty;
        }
        
        if (overallThemLabel != null)
        {
            overallThemLabel.text = string.Empty;
        }

        if (StarPlayerTitleLabel != null)
        {
            StarPlayerTitleLabel.text = Strings.GetString("Star Player");
        }

        // The name pattern is itself localized, so a language can change how the first and last
        // name are joined or ordered.
        string playerFullName = Strings.GetString("{0} {1}");

        if (StarPlayer1NameLabel != null)
        {
            StarPlayer1NameLabel.text = string.Format(playerFullName, starPlayer1.Firstname, starPlayer1.Lastname);
        }

        if (StarPlayer1SpecialIcon != null)
        {
            // Prime takes precedence over legend, so a player flagged as both shows the prime
            // icon. The franchise marker is touched only in the final branch: for prime or legend
            // players it keeps whatever active state it already had, and it is never set when
            // StarPlayer1SpecialIcon is unassigned.
            if (starPlayer1.PrimePlayer == true)
            {
                StarPlayer1SpecialIcon.SetActive(true);
                if (StarPlayer1SpecialIconSprite != null)
                {                 
                    StarPlayer1SpecialIconSprite.spriteName = "PrimePlayerIcon";
                }
            }
            else if (starPlayer1.LegendPlayer == true)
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
                if (StarPlayer1IsFranchisePlayer != null)
                {
                    StarPlayer1IsFranchisePlayer.SetActive(bStarPlayer1IsFranchisePlayer);
                }
            }
        }



        if (StarPlayer2NameLabel != null)
        {
            StarPlayer2NameLabel.text = string.Format(playerFullName, starPlayer2.Firstname, starPlayer2.Lastname);

        }

        if (StarPlayer2SpecialIcon != null)
        {
            // The opponent's star player follows the same order: prime, then legend, and otherwise
            // the franchise flag decides the marker.
            if (starPlayer2.PrimePlayer == true)
            {
                StarPlayer2SpecialIcon.SetActive(true);
                if (StarPlayer2SpecialIconSprite != null)
                {
                    StarPlayer2SpecialIconSprite.spriteName = "PrimePlayerIcon";
                }
            }
            else if (starPlayer2.LegendPlayer == true)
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
                if (StarPlayer2IsFranchisePlayer != null)
                {
                    StarPlayer2IsFranchisePlayer.SetActive(bStarPlayer2IsFranchisePlayer);
                }
            }
        }

        if (PictureTextureStarPlayer1 != null)
        {
            // The picture loads as a coroutine on this component, so Setup returns before the
            // texture arrives. Unity stops that coroutine if this object is deactivated or
            // destroyed.
            StartCoroutine(ImageLoader.LoadPlayerImage(starPlayer1, PictureTextureStarPlayer1));
        }

        if (PictureTextureStarPlayer2 != null)
        {
            StartCoroutine(ImageLoader.LoadPlayerImage(starPlayer2, PictureTextureStarPlayer2));
        }

        // Both star players are dereferenced here without checks, so each must be non-null even
        // when their name labels and pictures are unassigned.
        ShowStarRatingStarPlayer1(starPlayer1.OverallRating);
        ShowStarRatingStarPlayer2(starPlayer2.OverallRating);

        if (TournamentOrPlayoffLabel != null)
        {
            // The game type comes from the active game, not from the teams passed in.
            if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation)
            {
                if (AppManager.Instance.StorageManager.UserData.BracketTournamentData != null)
                {
                    // RoundIndex is zero-based: 0, 1 and 2 get named rounds, and any other value
                    // is shown as the championship game.
                    int round = AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex;

                    string tournamentRound = Strings.GetString("Tournament: {0}");

                    string roundName;

                    if (round == 0)
                    {
                        roundName = Strings.GetString("First Round (of 4)");
                    }
                    else if (round == 1)
                    {
                        roundName = Strings.GetString("Second Round (of 4)");
                    }
                    else if (round == 2)
                    {
                        roundName = Strings.GetString("Semi-Final Game");
                    }
                    else
                    {
                        roundName = Strings.GetString("Championship Game");
                    }

                    TournamentOrPlayoffLabel.text = string.Format(tournamentRound, roundName);
                }
                else
                {
                    // Without bracket data the label is blanked rather than left with earlier
                    // text.
                    TournamentOrPlayoffLabel.text = string.Empty;
                }
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation)
            {
                TournamentOrPlayoffLabel.text = Strings.GetString("League Game");             
            }
            else if (AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation)
            {
				// Until a playoff win or loss is recorded, the plain playoff caption is shown;
				// after that, the series score is shown.
				if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins > 0 || AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses > 0)
				{
					if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins > AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses)
					{
						TournamentOrPlayoffLabel.text = string.Format(Strings.GetString("Playoffs: You Lead, {0} - {1}"), AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins, AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses);
					}
					else if (AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins < AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses)
					{
						// The larger number comes first in both the lead and the trail case. 3
						// wins and 1 loss reads 3 - 1 with the lead wording, and 1 win and 3
						// losses also reads 3 - 1 with the trail wording.
						TournamentOrPlayoffLabel.text = string.Format(Strings.GetString("Playoffs: You Trail, {0} - {1}"), AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses, AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins);
					}
					else
					{
						// The two numbers are equal here, for example 2 - 2, so their order does
						// not matter.
						TournamentOrPlayoffLabel.text = string.Format(Strings.GetString("Playoffs: Series Tied, {0} - {1}"), AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses, AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins);
					}
				}
				else
				{
					TournamentOrPlayoffLabel.text = Strings.GetString("Playoff Game!");
				}
            }
            else
            {
                // Match types other than tournament, league and playoff clear the label.
                TournamentOrPlayoffLabel.text = string.Empty;
            }
        }
		
		if (myInitialLabel != null)
        {
            // Takes the first character of the team name and upper-cases it; Substring(0, 1)
            // requires a non-empty name.
            myInitialLabel.text = string.Empty + yourTeam.Name.Substring(0, 1).ToUpper();

            myInitialLabel.color = uniformData1.CapLogoColor32;
        }
		
		if (opponentInitialLabel != null)
        {
			opponentInitialLabel.text = string.Empty +  opposingTeam.Name.Substring(0,1).ToUpper();

            opponentInitialLabel.color = uniformData2.CapLogoColor32;
        }

        // Helmet tints read uniformData1 and uniformData2 directly, so a uniform must be supplied
        // whenever its helmet sprites or initial label are assigned.
        if (myHelmetBase != null)
        {
            myHelmetBase.color = uniformData1.CapGeneralColor32;
        }

        if (myHelmetBill != null)
        {
            myHelmetBill.color = uniformData1.CapBrimColor32;
        }

        if (opponentHelmetBase != null)
        {
            opponentHelmetBase.color = uniformData2.CapGeneralColor32;
        }

        if (opponentHelmetBill != null)
        {
            opponentHelmetBill.color = uniformData2.CapBrimColor32;
        }
    }
 
    /// <summary>
    /// Hides rather than destroys any earlier rating object, then spawns a fresh StarRatingPrefab
    /// under StarRatings1 and passes the rating to its StarRating component. Setting
    /// transform.parent keeps the world transform, so local position, scale and rotation are reset
    /// afterwards to seat the copy exactly at the anchor.
    /// </summary>
    private void ShowStarRatingStarPlayer1(float rating)
    {
        if (ShowStarRatingInstance1 != null)
        {
            ShowStarRatingInstance1.SetActive(false);
        }

        ShowStarRatingInstance1 = (GameObject)Instantiate(StarRatingPrefab);
        ShowStarRatingInstance1.transform.parent = StarRatings1;
        ShowStarRatingInstance1.transform.localPosition = Vector3.zero;
        ShowStarRatingInstance1.transform.localScale = Vector3.one;
        ShowStarRatingInstance1.transform.localRotation = Quaternion.identity;

        if (ShowStarRatingInstance1 != null)
        {
            StarRating starRating = ShowStarRatingInstance1.GetComponent<StarRating>();
            // GetComponent returns null when the prefab lacks StarRating, so the prefab must
            // include that component for this call.
            starRating.Set(rating);
        }
    }
 
    /// <summary>
    /// Same as the player 1 helper, but for the opponent: it uses the red prefab, the StarRatings2
    /// anchor and the second instance field.
    /// </summary>
    private void ShowStarRatingStarPlayer2(float rating)
    {
        if (ShowStarRatingInstance2 != null)
        {
            ShowStarRatingInstance2.SetActive(false);
        }

        ShowStarRatingInstance2 = (GameObject)Instantiate(StarRatingRedPrefab);
        ShowStarRatingInstance2.transform.parent = StarRatings2;
        ShowStarRatingInstance2.transform.localPosition = Vector3.zero;
        ShowStarRatingInstance2.transform.localScale = Vector3.one;
        ShowStarRatingInstance2.transform.localRotation = Quaternion.identity;

        if (ShowStarRatingInstance2 != null)
        {
            StarRating starRating = ShowStarRatingInstance2.GetComponent<StarRating>();
            starRating.Set(rating);
        }
    }

    /// <summary>
    /// Button handler that closes the dialog through the base class's Close.
    /// </summary>
    public void OKAction()
    {
        Close();
    }
}
