/*
 * Asks whether to turn on a pitching handicap against a friend. Setup shows both teams' names,
 * cap-colored initials and helmets, and overall-quality bars. It picks the title and description
 * from the checkmark balance and stores yes and no callbacks. ChoiceYesAction and ChoiceNoAction
 * each run their callback and then close the dialog.
 */
using System;
using Zenmetor.Localization;
using UnityEngine;

public class DialogHandicapChoice : UIDialog 
{
    public UILabel labelTitle;
    public UILabel labelHandicapTitle;
    public UILabel labelHandicapDescription;
    public UILabel labelYes;
    public UILabel labelNo;

    private Action actionYes;
    private Action actionNo;

    public UILabel MatchUpTitleLabel;
    public UILabel Team1NameLabel;
    public UILabel Team2NameLabel;
    public UILabel VsLabel;
    public UILabel myInitialLabel;
    public UILabel opponentInitialLabel;
    public UISprite myHelmetBill;
    public UISprite myHelmetBase;
    public UISprite opponentHelmetBill;
    public UISprite opponentHelmetBase;
    public UILabel OverallTitleLabel;
    public UnityEngine.GameObject overallBarUs;
    public UnityEngine.GameObject overallBarThem;
    public UILabel overallUsLabel;
    public UILabel overallThemLabel;

    /// <summary>
    /// Team names must be non-empty: their first character is taken with Substring(0, 1), which
    /// throws on an empty string. iDeltaRanks is not read in this method.
    /// </summary>
    public void Setup(TeamData yourTeam, TeamData opposingTeam, UniformData uniformData1, UniformData uniformData2,
                      int iDeltaRanks, Action _choiceActionYes, Action _choiceActionNo) 
    {
        if (MatchUpTitleLabel != null)
        {
            MatchUpTitleLabel.text = Strings.GetString("Team Comparison");
        }

        if (Team1NameLabel != null)
        {
            Team1NameLabel.text = yourTeam.Name;
        }
        if (Team2NameLabel != null)
        {
            Team2NameLabel.text = opposingTeam.Name;
        }

        if (VsLabel != null)
        {
            VsLabel.text = Strings.GetString("VS.");
        }

        if (myInitialLabel != null)
        {
            // Only the first character is kept and uppercased, so a team named "tigers" shows "T",
            // colored with the cap logo color.
            myInitialLabel.text = string.Empty + yourTeam.Name.Substring(0, 1).ToUpper();
            myInitialLabel.color = uniformData1.CapLogoColor32;
        }

        if (opponentInitialLabel != null)
        {
            opponentInitialLabel.text = string.Empty + opposingTeam.Name.Substring(0, 1).ToUpper();
            opponentInitialLabel.color = uniformData2.CapLogoColor32;
        }

        // The helmet graphic has two parts, base and bill. Each is tinted from the matching
        // uniform's cap general and brim colors.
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

        if (OverallTitleLabel != null)
        {
            OverallTitleLabel.text = Strings.GetString("Overall Quality");
        }

        int nCheckmarksBalance = yourTeam.HowManyOverallCheckmarksInComparison(opposingTeam);
        float nHalfOverallWidth = 40.0f;
        // Same mapping as the first-turn dialog: factor = (40 + balance) / 40, clamped to
        // 0.08–1.92. A balance of 8 gives 1.2 for our bar and 0.8 for theirs.
        float width = (nHalfOverallWidth + nCheckmarksBalance) / (nHalfOverallWidth);
        if (width > 1.92f) { width = 1.92f; }
        else if (width < 0.08f) { width = 0.08f; }

        Vector3 temp;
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
            // Our factor and theirs add up to 2, so both bars change together.
            temp2.x = (2.0f - width) * temp.x;
            temp2.y = temp.y;
            temp2.z = temp.z;
            overallBarThem.transform.localScale = temp2;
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

        bool bSkewedTowardYou = false;
        bool bSkewedTowardThem = false;
        // The balance falls into three bands. Below 4 chooses the "SLIGHTLY" texts and above 7
        // chooses the "GREATLY" texts. Values from 4 to 7 use the plain texts. For example, 2
        // picks "slight" and 10 picks "big".
        if (nCheckmarksBalance < 4)
        {
            bSkewedTowardYou = true;
        }
        else if (nCheckmarksBalance > 7)
        {
            bSkewedTowardThem = true;
        }


        // The title and description use the same two flags, so they always describe the same band.
        if (labelTitle != null) 
        {
            if (bSkewedTowardYou == true)
            {
                labelTitle.text = Strings.GetString("You SLIGHTLY Outrank Your Friend!");
            }
            else if (bSkewedTowardThem == true)
            {
                labelTitle.text = Strings.GetString("You GREATLY Outrank Your Friend!");
            }
            else
            {
                labelTitle.text = Strings.GetString("You Outrank Your Friend!");
            }
        }

        if (labelHandicapTitle != null) 
        {
            labelHandicapTitle.text = Strings.GetString("Make this Game more Even?");
        }

        if (labelHandicapDescription != null) 
        {
            if (bSkewedTowardYou == true)
            {
                labelHandicapDescription.text = Strings.GetString("A slight pitching handicap may make this game more competitive and fun for both teams!");
            }
            else if (bSkewedTowardThem == true)
            {
                labelHandicapDescription.text = Strings.GetString("A big pitching handicap would probably make this game more competitive and fun for both teams!");
            }
            else
            {
                labelHandicapDescription.text = Strings.GetString("A pitching handicap may make this game more competitive and fun for both teams!");
            }
        }

        // Button captions are set here rather than taken from the prefab, so they always go
        // through localization.
        if (labelYes != null){ labelYes.text = Strings.GetString("Enable Handicap"); }
        if (labelNo != null){ labelNo.text = Strings.GetString("No Mercy"); }

        // Either callback may be null; in that case the matching button only closes the dialog.
        actionYes = _choiceActionYes;
        actionNo = _choiceActionNo;
    }

    /// <summary>
    /// The callback runs before Close, and ChoiceNoAction follows the same order.
    /// </summary>
    public void ChoiceYesAction()
    {
        if (actionYes != null)
        {
            actionYes();
        }
        Close();
    }

    public void ChoiceNoAction()
    {
        if (actionNo != null)
        {
            actionNo();
        }
        Close();
    }
}
