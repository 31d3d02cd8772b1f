/*
 * Shows a loading dialog that picks one roster position group at random, titles it with a
 * localized string and fills a row of player slots with the user's players in that group. Init
 * hides every slot container, then passes the group and the container sized for it to
 * ActivateUnit. ActivateUnit looks up the group's positions in playerHighlights. GetIDsForUnit
 * turns those positions into player IDs from the stored roster, keeping their order.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Localization;
using UnityEngine;

public class DialogPositionLoadingInfo : UIDialog
{
        
    public UILabel unitTitle;

    public GameObject onePlayerUnit;
    public GameObject twoPlayerUnit;
    public GameObject threePlayerUnit;
    public GameObject fourPlayerUnit;
    public GameObject fivePlayerUnit;
	

    /// <summary>
    /// Maps each group to the positions it shows. Array order sets the order of the IDs handed to
    /// the slot setter, and each array's length (two or three) matches the container Init picks for
    /// that group.
    /// </summary>
    private Dictionary<PositionUnit, ERosterPositionType[]> playerHighlights =
        new Dictionary<PositionUnit, ERosterPositionType[]>()
        {
            {PositionUnit.TOP_STARTERS, new ERosterPositionType[] {ERosterPositionType.SP1, ERosterPositionType.SP2}},
            {
                PositionUnit.SECONDARY_STARTERS,
                new ERosterPositionType[] {ERosterPositionType.SP3, ERosterPositionType.SP4, ERosterPositionType.SP5}
            },
            {
                PositionUnit.SHORT_RELIEVERS,
                new ERosterPositionType[] {ERosterPositionType.SetupMan, ERosterPositionType.Closer}
            },
            {
                PositionUnit.LONG_RELIEVERS,
                new ERosterPositionType[]
                {ERosterPositionType.LongRelief, ERosterPositionType.RP1, ERosterPositionType.RP2}
            },
            {
                PositionUnit.UPTHEMIDDLE,
                new ERosterPositionType[]
                {ERosterPositionType.Catcher, ERosterPositionType.SecondBase, ERosterPositionType.Shortstop}
            },
            {
                PositionUnit.POWERPOSITIONS,
                new ERosterPositionType[]
                {ERosterPositionType.FirstBase, ERosterPositionType.ThirdBase, ERosterPositionType.DesignatedHitter}
            },
            {
                PositionUnit.OUTFIELD,
                new ERosterPositionType[]
                {ERosterPositionType.LeftField, ERosterPositionType.RightField, ERosterPositionType.CenterField}
            }
        };


    public void Init()
    {
        gameObject.SetActive(true);
        // Range with int arguments excludes the upper bound, so with seven enum names r runs from
        // 0 to 6.
        int r = UnityEngine.Random.Range(0, Enum.GetNames(typeof (PositionUnit)).Length);
        // The cast maps r to the enum member whose underlying value equals r.
        PositionUnit unit = (PositionUnit) r;
        // Hiding all five containers first means that, when Init runs again, only the container
        // activated below stays visible.
        onePlayerUnit.SetActive(false);
        twoPlayerUnit.SetActive(false);
        threePlayerUnit.SetActive(false);
        fourPlayerUnit.SetActive(false);
        fivePlayerUnit.SetActive(false);
        // A value with no matching case leaves the title unchanged and every container hidden.
        switch (unit)
        {
            case PositionUnit.TOP_STARTERS:
                unitTitle.text = Strings.GetString("Your Top Starters");
                ActivateUnit(unit, twoPlayerUnit);
                break;
            case PositionUnit.SECONDARY_STARTERS:
                unitTitle.text = Strings.GetString("Your Secondary Starters");
                ActivateUnit(unit, threePlayerUnit);
                break;
            case PositionUnit.SHORT_RELIEVERS:
                unitTitle.text = Strings.GetString("Your Short Relievers");
                ActivateUnit(unit, twoPlayerUnit);
                break;
            case PositionUnit.LONG_RELIEVERS:
                unitTitle.text = Strings.GetString("Your Long Relievers");
                ActivateUnit(unit, threePlayerUnit);
                break;
            case PositionUnit.UPTHEMIDDLE:
                unitTitle.text = Strings.GetString("Your Defense Up The Middle");
                ActivateUnit(unit, threePlayerUnit);
                break;
            case PositionUnit.POWERPOSITIONS:
                unitTitle.text = Strings.GetString("Your Power Positions");
                ActivateUnit(unit, threePlayerUnit);
                break;
            case PositionUnit.OUTFIELD:
                unitTitle.text = Strings.GetString("Your Outfield");
                ActivateUnit(unit, threePlayerUnit);
                break;
        }
    }

    public void ActivateUnit(PositionUnit unit, GameObject item)
    {
        // The container must carry a MultiplePlayerItemSetter, which receives one ID per
        // highlighted position.
        MultiplePlayerItemSetter setter = item.GetComponent<MultiplePlayerItemSetter>();
        setter.Init(GetIDsForUnit(this.playerHighlights[unit]));
    }

    private string[] GetIDsForUnit(ERosterPositionType[] positions)
    {
        List<string> list = new List<string>();
        foreach (ERosterPositionType position in positions)
        {
            // Each position yields one ID read from the user's stored roster, so the returned
            // array has the same length and order as positions.
            list.Add(AppManager.Instance.StorageManager.UserData.RosterData.GetID(position));
        }
        return list.ToArray();
    }
}
