/*
 * Holds a fantasy baseball roster as one map from roster slot to player ID, and applies the rules
 * for moving players between slots, the inactive list and franchise replacements. A static table
 * of allowed player-position bits per slot drives the validation methods: a move passes when the
 * player's position flags share a bit with the slot's mask. The per-slot string properties expose
 * the same map as XML attributes, so loading fills the map and the other methods read and rewrite
 * it. Placement chains GetMostReasonableRosterSlotForPlayer,
 * FindRosterSlotOfWorstPlayerInSimilarSlot and IsPlayerBetterThanPersonCurrentlyInRosterSlot to
 * push a new player in and cascade displaced players downward. Most rating methods walk slots by
 * enum order and resolve each ID through the shared player list held by AppManager, so each
 * scanned slot needs an ID that resolves to a player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Text;


/// <summary>
/// RosterData is a list of the players on the users fantasy baseball team
///
/// The list is as follows for a total of 22 roster positions:
///
///         Catcher
///         First Base
///         Second Base
///         Third base
///         Shortstop
///         Designated Hitter
///         Left Field
///         Center Field
///         Right Field
///         Sub 1
///         Sub 2
///         Sub 3
///         Starting Pitcher 1
///         Starting Pitcher 2
///         Starting Pitcher 3
///         Starting Pitcher 4
///         Starting Pitcher 5
///         Long Reliever
///         Relief Pitcher 1
///         Relief Pitcher 2
///         setupman
///         closer
/// </summary>
[System.Serializable]
[XmlTypeAttribute("RosterData")]
public class RosterData : Serializable<RosterData>
{
	/// <summary>
	/// The single store for the active roster: the key is the slot and the value is the player ID.
	/// Inactive players are not kept here but in the user's inactive list. A slot with no key reads
	/// as null through GetID and the properties. The indexer reads in the swap, compare and copy
	/// methods throw KeyNotFoundException for it.
	/// </summary>
	private Dictionary<ERosterPositionType, string> rosterLookup = new Dictionary<ERosterPositionType, string>();
	
	
	/// <summary>
	/// True when any slot holds this exact ID. ContainsValue scans every entry, so this is a linear
	/// search rather than a hash lookup.
	/// </summary>
	public bool Contains(string ID) {
        return rosterLookup.ContainsValue(ID);
	}
	/// <summary>
	/// Returns the ID in the slot, or null when the slot was never set. TryGetValue leaves strID at
	/// its default on a miss, so this never throws for an absent key.
	/// </summary>
	public string GetID(ERosterPositionType pos) {
        string strID = null;
        rosterLookup.TryGetValue(pos, out strID);
        return strID;
	}
    /// <summary>
    /// Reverse lookup by a linear scan of the keys, using ordinal string equality; the first
    /// matching slot wins. Inactive also serves as the "not on the active roster" answer, so
    /// callers cannot tell an inactive-list player from an unknown ID.
    /// </summary>
    public ERosterPositionType GetPosition(string playerId)
    {
        string strPlayerID;
        foreach (ERosterPositionType k in rosterLookup.Keys)
        {
            strPlayerID = null;
            rosterLookup.TryGetValue(k, out strPlayerID);
            if(strPlayerID == playerId)
            {
                return k;
            }
        }

        return ERosterPositionType.Inactive;
    }
	
    /** 
     * validates whether a swap is valid per the rules we have defined for the game    
     */
    public bool ValidateSwap(ERosterPositionType pos1, ERosterPositionType pos2) 
    {
        // actually validate that we can swap these two roster spot rules
        PlayerData pd1 = AppManager.Instance.StorageManager.PlayerDataList.getByID( rosterLookup[pos1] );
        // Both slots are read with the indexer, so an empty slot on either side throws instead of
        // returning false.
        PlayerData pd2 = AppManager.Instance.StorageManager.PlayerDataList.getByID( rosterLookup[pos2] );

        // A slot missing from ValidSwaps, such as Inactive, leaves its mask at 0, so any swap
        // involving it fails.
        ulong playerPos1 = 0;
        ulong playerPos2 = 0;
        // The masks are crossed: the player now in pos1 is tested against the mask of pos2, where
        // he would land, and the other way round. Example: swapping LeftField and Sub1 tests the
        // left fielder against Sub1's all-batters mask and the sub against LeftField|Outfield.
        ValidSwaps.TryGetValue(pos2, out playerPos1);
        ValidSwaps.TryGetValue(pos1, out playerPos2);      
        
        // EPlayerPosition values are combined with | in this class, so a player's position is
        // treated as bit flags. Any shared bit is enough, and a player whose flags are 0 never
        // fits.
        bool valid1 =  ( ((ulong)(pd1.PlayerPosition)) & playerPos1 ) != 0;
        bool valid2 =  ( ((ulong)(pd2.PlayerPosition)) & playerPos2 ) != 0;

        // Both directions must pass; one player fitting his new slot is not enough.
        if( valid1 && valid2 )
        {
            return true;
        }

        return false;       
    }

    /// <summary>
    /// Static form of the one-way check used by ValidateInactiveSwap. It takes the PlayerData
    /// directly instead of an ID. A slot absent from ValidSwaps, Inactive included, always gives
    /// false.
    /// </summary>
    public static bool IsPlayerRosterPositionValid(PlayerData playerData, ERosterPositionType pos)
    {
        ulong posIsValidFor = 0;
        ValidSwaps.TryGetValue(pos, out posIsValidFor);

        if( ( ((ulong)(playerData.PlayerPosition)) & posIsValidFor ) != 0 )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks only the incoming player against rosterPos. The player being displaced goes to the
    /// inactive list or is dropped, and neither has a position rule. Also used for franchise
    /// replacements and for listing eligible moves.
    /// </summary>
    public bool ValidateInactiveSwap( string inactivePlayerId, ERosterPositionType rosterPos) 
    {
        // actually validate that we can swap these two roster spot rules
        PlayerData pd1 = AppManager.Instance.StorageManager.PlayerDataList.getByID(inactivePlayerId);

        ulong posIsValidFor = 0;
        ValidSwaps.TryGetValue(rosterPos, out posIsValidFor);

        if( ( ((ulong)(pd1.PlayerPosition)) & posIsValidFor ) != 0 )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Maps each active slot to the EPlayerPosition bits a player may carry to occupy it. Infield
    /// slots accept only their own bit. Outfield slots accept their own bit or the generic Outfield
    /// bit. DH and the three subs accept any batter bit, starter slots accept Starter, and every
    /// relief slot accepts any of the three reliever bits. Inactive has no entry, so nobody
    /// validates into it.
    /// </summary>
    private static Dictionary<ERosterPositionType, ulong> ValidSwaps = new Dictionary<ERosterPositionType, ulong>()
    {
		{ERosterPositionType.Catcher,			(ulong)EPlayerPosition.Catcher},
		{ERosterPositionType.FirstBase,			(ulong)EPlayerPosition.FirstBase},
		{ERosterPositionType.SecondBase,		(ulong)EPlayerPosition.SecondBase},
		{ERosterPositionType.ThirdBase,			(ulong)EPlayerPosition.ThirdBase},
		{ERosterPositionType.Shortstop,			(ulong)EPlayerPosition.Shortstop},
        {ERosterPositionType.DesignatedHitter,	playerPositionAllBatters},

        {ERosterPositionType.LeftField,			(ulong)(EPlayerPosition.LeftField |         EPlayerPosition.Outfield)},
        {ERosterPositionType.RightField,		(ulong)(EPlayerPosition.RightField |        EPlayerPosition.Outfield)},
        {ERosterPositionType.CenterField,		(ulong)(EPlayerPosition.CenterField |       EPlayerPosition.Outfield)},

        {ERosterPositionType.Sub1,			    playerPositionAllBatters},
	    {ERosterPositionType.Sub2,			    playerPositionAllBatters},
	    {ERosterPositionType.Sub3,			    playerPositionAllBatters},
        
		{ERosterPositionType.SP1,				(ulong)EPlayerPosition.Starter},
		{ERosterPositionType.SP2,				(ulong)EPlayerPosition.Starter},
		{ERosterPositionType.SP3,				(ulong)EPlayerPosition.Starter},
		{ERosterPositionType.SP4,				(ulong)EPlayerPosition.Starter},
		{ERosterPositionType.SP5,				(ulong)EPlayerPosition.Starter},

		{ERosterPositionType.LongRelief,		(ulong)(EPlayerPosition.LongRelief | EPlayerPosition.MiddleRelief | EPlayerPosition.ShortRelief)},
		{ERosterPositionType.RP1,				(ulong)(EPlayerPosition.LongRelief | EPlayerPosition.MiddleRelief | EPlayerPosition.ShortRelief)},
		{ERosterPositionType.RP2,				(ulong)(EPlayerPosition.LongRelief | EPlayerPosition.MiddleRelief | EPlayerPosition.ShortRelief)},
		{ERosterPositionType.SetupMan,			(ulong)(EPlayerPosition.LongRelief | EPlayerPosition.MiddleRelief | EPlayerPosition.ShortRelief)},
		{ERosterPositionType.Closer,			(ulong)(EPlayerPosition.LongRelief | EPlayerPosition.MiddleRelief | EPlayerPosition.ShortRelief)}
	
	};

    ///<summary>
    ///swaps two players on the roster in the respective slots they are placed
    /// returns true or false whether the swap was able to be performed
    /// will first validate the swap and if the swap is not valid it will
    /// return false and do no swap
    ///</summary>
    public bool Swap(ERosterPositionType pos1, ERosterPositionType pos2)
    {
        // Validation reads both slots with the indexer, so an unfilled pair throws before anything
        // is exchanged.
        bool bValid = ValidateSwap(pos1, pos2);

        if (bValid)
        {
            // A plain exchange through strTemp. Only the two IDs move: the dictionary keeps the
            // same keys and the inactive list is untouched.
            string strTemp = rosterLookup[pos1];

            rosterLookup[pos1] = rosterLookup[pos2];

            rosterLookup[pos2] = strTemp;

            return true;
        }

        return false;
    }
    

    /// <summary>
    /// Moves an inactive player into rosterPos and the previous occupant onto the inactive list in
    /// one step. The occupant is read with the indexer after validation, so an empty rosterPos
    /// throws. Example: inactive X into SP3 held by Y leaves SP3 = X, removes X from the inactive
    /// IDs and appends Y at their end.
    /// </summary>
    public bool SwapWithInactive(string inactivePlayerId, ERosterPositionType rosterPos)
    {
        bool bValid = ValidateInactiveSwap(inactivePlayerId, rosterPos);

        if (bValid)
        {
            string strPlayerIdRemoved = rosterLookup[rosterPos];

            // Remove followed by Add has the same effect as an indexer assignment. The key is back
            // in place before the inactive list is touched.
            rosterLookup.Remove(rosterPos);
            rosterLookup.Add(rosterPos, inactivePlayerId);
            

            // One ID goes out and one comes in, so the inactive count is unchanged when the
            // incoming ID was listed.
            AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Remove(inactivePlayerId);
            AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Add(strPlayerIdRemoved);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same one-way position check as an inactive swap, but the old occupant is
    /// overwritten: he is neither added to the inactive list nor returned. A caller that wants to
    /// keep him must read GetID(rosterPos) first. Unlike SwapWithInactive, an empty rosterPos does
    /// not throw here, because the slot is never read.
    /// </summary>
    public bool ReplaceWithFranchisePlayer(string franchisePlayerID, ERosterPositionType rosterPos)
    {
        bool bValid = ValidateInactiveSwap(franchisePlayerID, rosterPos);

        if (bValid)
        {
            rosterLookup.Remove(rosterPos);
            rosterLookup.Add(rosterPos, franchisePlayerID);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each slot property below maps one rosterLookup entry to an XML attribute of the same name.
    /// Getters use TryGetValue and return null for an unset slot. Setters use Dictionary.Add, so
    /// each slot can be assigned only once per instance, and a second set throws ArgumentException.
    /// To change a filled slot, use Swap, SwapWithInactive, ReplaceWithFranchisePlayer or the copy
    /// helpers, which write through the indexer.
    /// </summary>
    [XmlAttribute("Catcher")]
    public string Catcher
    {
        get
        {
            string strCatcherID;

            rosterLookup.TryGetValue(ERosterPositionType.Catcher, out strCatcherID);

            return strCatcherID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.Catcher, value);
        }
    }

    [XmlAttribute("FirstBase")]
    public string FirstBase
    {
        get
        {
            string strFirstBaseID;

            rosterLookup.TryGetValue(ERosterPositionType.FirstBase, out strFirstBaseID);

            return strFirstBaseID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.FirstBase, value);
        }
    }

    [XmlAttribute("SecondBase")]
    public string SecondBase
    {
        get
        {
            string strSecondBaseID;

            rosterLookup.TryGetValue(ERosterPositionType.SecondBase, out strSecondBaseID);

            return strSecondBaseID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.SecondBase, value);
        }
    }

    [XmlAttribute("ThirdBase")]
    public string ThirdBase
    {
        get
        {
            string strThirdBaseID;

            rosterLookup.TryGetValue(ERosterPositionType.ThirdBase, out strThirdBaseID);

            return strThirdBaseID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.ThirdBase, value);
        }
    }

    [XmlAttribute("Shortstop")]
    public string Shortstop
    {
        get
        {
            string strShortstopID;

            rosterLookup.TryGetValue(ERosterPositionType.Shortstop, out strShortstopID);

            return strShortstopID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.Shortstop, value);
        }
    }

    [XmlAttribute("LeftField")]
    public string LeftField
    {
        get
        {
            string strLeftFieldID;

            rosterLookup.TryGetValue(ERosterPositionType.LeftField, out strLeftFieldID);

            return strLeftFieldID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.LeftField, value);
        }
    }
    [XmlAttribute("CenterField")]
    public string CenterField
    {
        get
        {
            string strCenterFieldID;

            rosterLookup.TryGetValue(ERosterPositionType.CenterField, out strCenterFieldID);

            return strCenterFieldID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.CenterField, value);
        }
    }
    [XmlAttribute("RightField")]
    public string RightField
    {
        get
        {
            string strRightFieldID;

            rosterLookup.TryGetValue(ERosterPositionType.RightField, out strRightFieldID);

            return strRightFieldID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.RightField, value);
        }
    }
    [XmlAttribute("DesignatedHitter")]
    public string DesignatedHitter
    {
        get
        {
            string strDesignatedHitterID;

            rosterLookup.TryGetValue(ERosterPositionType.DesignatedHitter, out strDesignatedHitterID);

            return strDesignatedHitterID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.DesignatedHitter, value);
        }
    }
    [XmlAttribute("Sub1")]
	public string Sub1
    {
        get
        {
            string strSub1ID;

            rosterLookup.TryGetValue(ERosterPositionType.Sub1, out strSub1ID);

            return strSub1ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.Sub1,value);
        }
    }
    [XmlAttribute("Sub2")]
	public string Sub2
    {
        get
        {
            string strSub2ID;

            rosterLookup.TryGetValue(ERosterPositionType.Sub2, out strSub2ID);

            return strSub2ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.Sub2,value);
        }
    }
    [XmlAttribute("Sub3")]
	public string Sub3
    {
        get
        {
            string strSub3ID;

            rosterLookup.TryGetValue(ERosterPositionType.Sub3, out strSub3ID);

            return strSub3ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.Sub3,value);
        }
    }
	[XmlAttribute("SP1")]
	public string SP1
    {
        get
        {
            string strSP1ID;

            rosterLookup.TryGetValue(ERosterPositionType.SP1, out strSP1ID);

            return strSP1ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.SP1,value);
        }
    }
	[XmlAttribute("SP2")]
	public string SP2
    {
        get
        {
            string strSP2ID;

            rosterLookup.TryGetValue(ERosterPositionType.SP2, out strSP2ID);

            return strSP2ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.SP2,value);
        }
    }
	[XmlAttribute("SP3")]
	public string SP3
    {
        get
        {
            string strSP3ID;

            rosterLookup.TryGetValue(ERosterPositionType.SP3, out strSP3ID);

            return strSP3ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.SP3,value);
        }
    }
	[XmlAttribute("SP4")]
	public string SP4
    {
        get
        {
            string strSP4ID;

            rosterLookup.TryGetValue(ERosterPositionType.SP4, out strSP4ID);

            return strSP4ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.SP4,value);
        }
    }
    [XmlAttribute("SP5")]
	public string SP5
    {
        get
        {
            string strSP5ID;

            rosterLookup.TryGetValue(ERosterPositionType.SP5, out strSP5ID);

            return strSP5ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.SP5,value);
        }
    }
    [XmlAttribute("LongRelief")]
    public string LongRelief
    {
        get
        {
            string strLongReliefID;

            rosterLookup.TryGetValue(ERosterPositionType.LongRelief, out strLongReliefID);

            return strLongReliefID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.LongRelief, value);
        }
    }
    [XmlAttribute("RP2")]
	public string RP2
    {
        get
        {
            string strRP2ID;

            rosterLookup.TryGetValue(ERosterPositionType.RP2, out strRP2ID);

            return strRP2ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.RP2,value);
        }
    }
    [XmlAttribute("RP1")]
    public string RP1
    {
        get
        {
            string strRP1ID;

            rosterLookup.TryGetValue(ERosterPositionType.RP1, out strRP1ID);

            return strRP1ID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.RP1,value);
        }
    }
    [XmlAttribute("SetupMan")]
	public string SetupMan
    {
        get
        {
            string strSetupManID;

            rosterLookup.TryGetValue(ERosterPositionType.SetupMan, out strSetupManID);

            return strSetupManID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.SetupMan,value);
        }
    }
    [XmlAttribute("Closer")]
	public string Closer
    {
        get
        {
            string strClouserID;

            rosterLookup.TryGetValue(ERosterPositionType.Closer, out strClouserID);

            return strClouserID;
        }
        set
        {
            rosterLookup.Add(ERosterPositionType.Closer,value);
        }
    }

    #region Trade Analysis

    /// <summary>
    /// Walks every slot from Catcher to Closer in enum order and skips SP1 through SP5 by range, so
    /// the starter slots must be contiguous in the enum. Slots are compared by ID with ordinal
    /// string equality, and the loop stops at the first difference. Every compared slot must be
    /// filled in both rosters, since the indexer throws on a missing key. Example: rosters that
    /// differ only in SP3 count as the same; rosters that differ in Closer do not.
    /// </summary>
    public static bool AreTwoRostersOtherThanStartingPitchersTheSame(RosterData rosterData1, RosterData rosterData2)
    {
        bool bRosterIsSame = true;
        for (ERosterPositionType rosterCount = ERosterPositionType.Catcher; rosterCount <= ERosterPositionType.Closer; rosterCount++)
        {
            if (rosterCount < ERosterPositionType.SP1
                || rosterCount > ERosterPositionType.SP5)
            {
                if(rosterData1.rosterLookup[rosterCount] != rosterData2.rosterLookup[rosterCount])
                {
                    bRosterIsSame = false;
                    break;
                }
            }
        }

        return bRosterIsSame;
    }

    #endregion

    #region Debug

    /// <summary>
    /// Overwrites the target's non-starter slots with the source's IDs through the indexer setter.
    /// Unlike the property setters, this also works when the target slot already has a value. Only
    /// ID strings are copied across. The target's starting pitchers and the inactive list stay as
    /// they were, and every copied source slot must be filled.
    /// </summary>
    public static void CopyRosterLineupSubsAndReliefPitchers(RosterData rosterDataFrom, RosterData rosterDataTo)
    {
        for (ERosterPositionType rosterCount = ERosterPositionType.Catcher; rosterCount <= ERosterPositionType.Closer; rosterCount++)
        {
            if(rosterCount < ERosterPositionType.SP1
                || rosterCount > ERosterPositionType.SP5)
            {
                rosterDataTo.rosterLookup[rosterCount] = rosterDataFrom.rosterLookup[rosterCount];
            }
        }
    }

    /// <summary>
    /// Same as the copy above but including SP1 to SP5, so every slot from Catcher to Closer on the
    /// target ends up matching the source. The inactive list lives outside rosterLookup and is not
    /// touched.
    /// </summary>
    public static void CopyFullRosterExceptInactives(RosterData rosterDataFrom, RosterData rosterDataTo)
    {
        for (ERosterPositionType rosterCount = ERosterPositionType.Catcher; rosterCount <= ERosterPositionType.Closer; rosterCount++)
        {
            rosterDataTo.rosterLookup[rosterCount] = rosterDataFrom.rosterLookup[rosterCount];
        }
    }

    #endregion


    #region Roster Management

    /// <summary>
    /// Display abbreviation for each slot, Inactive included. The strings are fetched from the
    /// localization table once, when the static fields initialize, and the stored strings are
    /// reused afterwards. All three subs share one string.
    /// </summary>
    private static Dictionary<ERosterPositionType, string> PositionAbbriviations = new Dictionary<ERosterPositionType, string>()
    {
        {ERosterPositionType.Catcher,Zenmetor.Localization.Strings.GetString("C")},
		{ERosterPositionType.FirstBase,Zenmetor.Localization.Strings.GetString("1B")},
		{ERosterPositionType.SecondBase,Zenmetor.Localization.Strings.GetString("2B")},
		{ERosterPositionType.ThirdBase,Zenmetor.Localization.Strings.GetString("3B")},
		{ERosterPositionType.Shortstop,Zenmetor.Localization.Strings.GetString("SS") },
        {ERosterPositionType.LeftField,Zenmetor.Localization.Strings.GetString("LF")},
        {ERosterPositionType.CenterField,Zenmetor.Localization.Strings.GetString("CF")},
        {ERosterPositionType.RightField,Zenmetor.Localization.Strings.GetString("RF")},
        {ERosterPositionType.DesignatedHitter,Zenmetor.Localization.Strings.GetString("DH")},
        {ERosterPositionType.Sub1,Zenmetor.Localization.Strings.GetString("Sub")},
	    {ERosterPositionType.Sub2,Zenmetor.Localization.Strings.GetString("Sub")},
	    {ERosterPositionType.Sub3,Zenmetor.Localization.Strings.GetString("Sub")},
        
		{ERosterPositionType.SP1,Zenmetor.Localization.Strings.GetString("Ace") },
		{ERosterPositionType.SP2,Zenmetor.Localization.Strings.GetString("SP2") },
		{ERosterPositionType.SP3,Zenmetor.Localization.Strings.GetString("SP3") },
		{ERosterPositionType.SP4,Zenmetor.Localization.Strings.GetString("SP4") },
		{ERosterPositionType.SP5,Zenmetor.Localization.Strings.GetString("SP5") },

        {ERosterPositionType.LongRelief,Zenmetor.Localization.Strings.GetString("Long")},
        {ERosterPositionType.RP1,Zenmetor.Localization.Strings.GetString("RP1")},
        {ERosterPositionType.RP2,Zenmetor.Localization.Strings.GetString("RP2")},
		{ERosterPositionType.SetupMan,Zenmetor.Localization.Strings.GetString("SM") },
		{ERosterPositionType.Closer,Zenmetor.Localization.Strings.GetString("CL") },

        {ERosterPositionType.Inactive,Zenmetor.Localization.Strings.GetString("INA")},
    };

    /// <summary>
    /// A direct indexer lookup: a slot value not in the table throws KeyNotFoundException instead
    /// of returning a fallback.
    /// </summary>
    public static string GetRosterPositionAbbreviation(ERosterPositionType rosterPosition)
    {
        return PositionAbbriviations[rosterPosition];
    }

    /// <summary>
    /// Union of every batting position bit, including the generic Outfield and DesignatedHitter
    /// bits, and no pitching bits. Because it is a const folded at compile time, ValidSwaps can use
    /// it even though it is declared earlier in the class.
    /// </summary>
    private const ulong playerPositionAllBatters =   (ulong)(EPlayerPosition.Catcher |   EPlayerPosition.FirstBase |   EPlayerPosition.SecondBase |   EPlayerPosition.ThirdBase |   EPlayerPosition.Shortstop |
        EPlayerPosition.LeftField | EPlayerPosition.CenterField | EPlayerPosition.RightField | EPlayerPosition.Outfield |  EPlayerPosition.DesignatedHitter);

    /// <summary>
    /// Works in two modes chosen by rosterPos. With a real slot, it returns the IDs of roster
    /// players whose mutual swap with that slot passes ValidateSwap, followed by inactive players
    /// who could take that slot. With Inactive, strInactivePlayerID names an inactive player, and
    /// the result lists the occupants of every slot he could enter. Example: for Sub1, any batter
    /// elsewhere whose own slot accepts the sub qualifies, and pitchers never do, because Sub1
    /// accepts only batter bits.
    /// </summary>
    public List<string> GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot(ERosterPositionType rosterPos,string strInactivePlayerID = null)
    {
        List<string> listEligiblePlayerIDs = new List<string>();

        bool bIsFromRosterNotFromInactiveList;

        if (rosterPos == ERosterPositionType.Inactive)
        {
            bIsFromRosterNotFromInactiveList = false;
        }
        else
        {
            bIsFromRosterNotFromInactiveList = true;
        }

        bool bCanSwap;
        // Every slot from Catcher to Closer in enum order is tried except the one being filled, so
        // the current occupant of rosterPos never appears. In roster mode ValidateSwap reads each
        // slot with the indexer, so all of them must be filled.
        for (ERosterPositionType rosterPosForSwapSpot = ERosterPositionType.Catcher; rosterPosForSwapSpot <= ERosterPositionType.Closer; rosterPosForSwapSpot++)
        {
            if (rosterPosForSwapSpot != rosterPos)
            {
                if(bIsFromRosterNotFromInactiveList)
                {
                    bCanSwap = ValidateSwap(rosterPosForSwapSpot, rosterPos);
                }
                else
                {
                    // In inactive mode the inactive player is tested one way against each slot;
                    // the slot's current occupant is not checked.
                    bCanSwap = ValidateInactiveSwap(strInactivePlayerID,rosterPosForSwapSpot);
                }

                if (bCanSwap)
                {
                    // In both modes the collected value is the occupant's ID, not the slot.
                    // GetPosition maps it back to a slot if needed.
                    string strPlayerID = GetID(rosterPosForSwapSpot);

                    listEligiblePlayerIDs.Add(strPlayerID);
                }
            }
        }

        // Roster mode only: inactive players are appended after the roster matches. Each is
        // checked one way against rosterPos, because the displaced occupant would go to the
        // inactive list.
        if(bIsFromRosterNotFromInactiveList)
        {
            //look through the inactive list for possible swaps as well
            for (int nInactivePlayer = 0, nInactivePlayerSize = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Count; nInactivePlayer < nInactivePlayerSize; nInactivePlayer++)
            {
                // The count is captured once before the loop, and nothing inside the loop changes
                // the list.
                string strPlayerIDInactive = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds[nInactivePlayer];
                bCanSwap = ValidateInactiveSwap(strPlayerIDInactive, rosterPos);
                if (bCanSwap)
                {
                    listEligiblePlayerIDs.Add(strPlayerIDInactive);
                }
            }
        }
        return listEligiblePlayerIDs;
    }

    /// <summary>
    /// Places a newly acquired player, then cascades: each player pushed out of a slot is
    /// re-evaluated from that slot and may bump a weaker player further down. This goes on until no
    /// better slot is found. SwapWithInactive performs every move, so strID is expected to be on
    /// the inactive list, and each displaced player lands there before the next iteration moves him
    /// again. Example: a new 4.0 catcher over a 3.0 catcher takes Catcher; the 3.0 player is then
    /// tried at DH, otherwise against the weakest sub.
    /// </summary>
    public bool ReorganizeNewlyAcquiredPlayerOntoRosterAsMakesSense(string strID,out ERosterPositionType rosterPosPlaced)
    {
        ERosterPositionType rosterPosNew;
        ERosterPositionType rosterPosOld;
        string strIDDemotedPlayer;
        bool bPlayerSwappedOntoRoster = false;
        //determine where the player would go onto the roster

        rosterPosNew = GetMostReasonableRosterSlotForPlayer(strID, ERosterPositionType.Inactive);
        // rosterPosPlaced reports only the first slot taken. The return value says whether anyone
        // moved at all.
        rosterPosPlaced = rosterPosNew;

        // The loop ends when a player has no better slot. Each move needs the player to be
        // strictly better than the occupant he replaces.
        while (rosterPosNew != ERosterPositionType.Inactive)
        {
            //bench this player
            strIDDemotedPlayer = GetID(rosterPosNew);
            //place the player onto the roster
            if (!SwapWithInactive(strID, rosterPosNew))
            {
                // A failed first move resets rosterPosPlaced to Inactive. A failure later in the
                // chain keeps the earlier moves and still returns true.
                if (!bPlayerSwappedOntoRoster)
                {
                    rosterPosPlaced = ERosterPositionType.Inactive;
                }
                break;
            }
            //re-evaluate the WORSE guy to see where HE should go
            strID = strIDDemotedPlayer;
            // The demoted player's previous slot, not his listed position, steers where he is
            // tried next.
            rosterPosOld = rosterPosNew;
            bPlayerSwappedOntoRoster = true;
            rosterPosNew = GetMostReasonableRosterSlotForPlayer(strID, rosterPosOld);
        }

        return bPlayerSwappedOntoRoster;
    }

    /// <summary>
    /// Picks up to three candidate slots in order of preference, then takes the first one whose
    /// weakest comparable occupant this player beats. When the player is being pushed out of a
    /// slot, the candidates come from rosterPosOld. For Inactive or any other value, they come from
    /// his listed EPlayerPosition and whether he bats. Returns Inactive when the ID resolves to no
    /// player, when there is no candidate, or when he beats none. No ValidSwaps check happens here,
    /// so the later SwapWithInactive can still refuse.
    /// </summary>
    public ERosterPositionType GetMostReasonableRosterSlotForPlayer(string strID, ERosterPositionType rosterPosOld)
    {
        ERosterPositionType rosterPosNew = ERosterPositionType.Inactive;
        ERosterPositionType rosterPosFirstTry = ERosterPositionType.Inactive;
        ERosterPositionType rosterPosSecondTry = ERosterPositionType.Inactive;
        ERosterPositionType rosterPosLastTry = ERosterPositionType.Inactive;
        ERosterPositionType rosterPosToTry;


        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
        if (playerData != null)
        {
            // Displaced players move down a fixed ladder. Fielders try DH, then the bench. DH
            // tries the bench. The ace tries the other starter slots. Long man and setup man try
            // the middle relief pair, middle relievers try long relief, and the closer tries
            // setup, then middle relief. Subs and SP2 to SP5 have no target and stay inactive.
            switch (rosterPosOld)
            {
                case ERosterPositionType.Catcher:
                case ERosterPositionType.FirstBase:
                case ERosterPositionType.SecondBase:
                case ERosterPositionType.ThirdBase:
                case ERosterPositionType.Shortstop:
                case ERosterPositionType.LeftField:
                case ERosterPositionType.CenterField:
                case ERosterPositionType.RightField:
                    rosterPosFirstTry = ERosterPositionType.DesignatedHitter;
                    rosterPosSecondTry = ERosterPositionType.Sub1;
                    break;
                case ERosterPositionType.DesignatedHitter:
                    rosterPosFirstTry = ERosterPositionType.Sub1;
                    break;
                case ERosterPositionType.Sub1:
                case ERosterPositionType.Sub2:
                case ERosterPositionType.Sub3:
                    // just stay on bench
                    break;
                case ERosterPositionType.SP1:
                    rosterPosFirstTry = ERosterPositionType.SP2;
                    break;
                case ERosterPositionType.SP2:
                case ERosterPositionType.SP3:
                case ERosterPositionType.SP4:
                case ERosterPositionType.SP5:
                    // just stay in the bullpen
                    break;
                case ERosterPositionType.LongRelief:
                case ERosterPositionType.SetupMan:
                    rosterPosFirstTry = ERosterPositionType.RP1;
                    break;
                case ERosterPositionType.RP1:
                case ERosterPositionType.RP2:
                    rosterPosFirstTry = ERosterPositionType.LongRelief;
                    break;
                case ERosterPositionType.Closer:
                    rosterPosFirstTry = ERosterPositionType.SetupMan;
                    rosterPosSecondTry = ERosterPositionType.RP1;
                    break;
                case ERosterPositionType.Inactive:
                default:
                    //figure out where this player would fit in best
                    //go and check to see where this player could be added to the roster
                    if (playerData.IsBatter())
                    {
                        switch (playerData.PlayerPosition)
                        {
                            case EPlayerPosition.Catcher:
                                rosterPosFirstTry = ERosterPositionType.Catcher;
                                rosterPosSecondTry = ERosterPositionType.DesignatedHitter;
                                rosterPosLastTry = ERosterPositionType.Sub1;
                                break;
                            case EPlayerPosition.FirstBase:
                                rosterPosFirstTry = ERosterPositionType.FirstBase;
                                rosterPosSecondTry = ERosterPositionType.DesignatedHitter;
                                rosterPosLastTry = ERosterPositionType.Sub1;
                                break;
                            case EPlayerPosition.SecondBase:
                                rosterPosFirstTry = ERosterPositionType.SecondBase;
                                rosterPosSecondTry = ERosterPositionType.DesignatedHitter;
                                rosterPosLastTry = ERosterPositionType.Sub1;
                                break;
                            case EPlayerPosition.ThirdBase:
                                rosterPosFirstTry = ERosterPositionType.ThirdBase;
                                rosterPosSecondTry = ERosterPositionType.DesignatedHitter;
                                rosterPosLastTry = ERosterPositionType.Sub1;
                                break;
                            case EPlayerPosition.Shortstop:
                                rosterPosFirstTry = ERosterPositionType.Shortstop;
                                rosterPosSecondTry = ERosterPositionType.DesignatedHitter;
                                rosterPosLastTry = ERosterPositionType.Sub1;
                                break;
                            case EPlayerPosition.LeftField:
                            case EPlayerPosition.CenterField:
                            case EPlayerPosition.RightField:
                            case EPlayerPosition.Outfield:
                                // All outfielders aim at LeftField first. The widening step turns
                                // that into whichever of LF, CF and RF holds the weakest player.
                                rosterPosFirstTry = ERosterPositionType.LeftField;
                                rosterPosSecondTry = ERosterPositionType.DesignatedHitter;
                                rosterPosLastTry = ERosterPositionType.Sub1;
                                break;
                            case EPlayerPosition.DesignatedHitter:
                                rosterPosFirstTry = ERosterPositionType.DesignatedHitter;
                                rosterPosSecondTry = ERosterPositionType.Sub1;
                                break;
                            default:
                                // any others are just benched by default
                                break;
                        }
                    }
                    else
                    {
                        switch (playerData.PlayerPosition)
                        {
                            case EPlayerPosition.Starter:
                                // A starter is first tested against the ace slot alone, then
                                // against the weakest of SP2 to SP5.
                                rosterPosFirstTry = ERosterPositionType.SP1;
                                rosterPosSecondTry = ERosterPositionType.SP2;
                                break;
                            case EPlayerPosition.LongRelief:
                                rosterPosFirstTry = ERosterPositionType.LongRelief;
                                rosterPosSecondTry = ERosterPositionType.RP1;
                                break;
                            case EPlayerPosition.MiddleRelief:
                                rosterPosFirstTry = ERosterPositionType.RP1;
                                rosterPosSecondTry = ERosterPositionType.LongRelief;
                                break;
                            case EPlayerPosition.ShortRelief:
                                // Short relievers try closer, then setup, then the weaker of RP1
                                // and RP2.
                                rosterPosFirstTry = ERosterPositionType.Closer;
                                rosterPosSecondTry = ERosterPositionType.SetupMan;
                                rosterPosLastTry = ERosterPositionType.RP1;
                                break;
                            default:
                                // any others are just benched by default
                                break;
                        }
                    }
                    break;
            }


            // Each try first resolves the candidate to the weakest occupant in its group, then
            // needs a strict win over that occupant. Later tries run only when earlier ones lose,
            // so a player who beats the current closer never reaches the setup check.
            if (rosterPosFirstTry != ERosterPositionType.Inactive)
            {
                //now figure out their preferences...the problem is, we need to see if we want to swap them to the bench or cut some other guy as they go on the bench...figure that out
                rosterPosToTry = rosterPosFirstTry;
                rosterPosToTry = FindRosterSlotOfWorstPlayerInSimilarSlot(rosterPosToTry);
                if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerData, rosterPosToTry))
                {
                    rosterPosNew = rosterPosToTry;
                }
                else
                {
                    //try the backup plan
                    if (rosterPosSecondTry != ERosterPositionType.Inactive)
                    {
                        rosterPosToTry = rosterPosSecondTry;
                        rosterPosToTry = FindRosterSlotOfWorstPlayerInSimilarSlot(rosterPosToTry);
                        if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerData, rosterPosToTry))
                        {
                            rosterPosNew = rosterPosToTry;
                        }
                        else
                        {
                            //try the last option
                            if (rosterPosLastTry != ERosterPositionType.Inactive)
                            {
                                rosterPosToTry = rosterPosLastTry;
                                rosterPosToTry = FindRosterSlotOfWorstPlayerInSimilarSlot(rosterPosToTry);
                                if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerData, rosterPosToTry))
                                {
                                    rosterPosNew = rosterPosToTry;
                                }
                            }
                        }
                    }
                }
            }
        }

        return rosterPosNew;
    }

    /// <summary>
    /// Widens a slot to the weakest occupant of its group: LeftField to LF/CF/RF, Sub1 to the three
    /// subs, SP2 to SP2 through SP5, and RP1 to RP1/RP2. Any other slot comes back unchanged. It
    /// walks the group once and moves the running worst whenever that player beats the next
    /// occupant, so ties keep the earlier slot. Example: LF 3.0, CF 2.5, RF 2.8 gives CF, because
    /// LF beats CF and CF does not beat RF.
    /// </summary>
    private ERosterPositionType FindRosterSlotOfWorstPlayerInSimilarSlot(ERosterPositionType rosterPos)
    {
        ERosterPositionType rosterLowestPos = rosterPos;
        PlayerData playerDataToTest;
        string strID;
        if (rosterPos == ERosterPositionType.LeftField)
        {
            strID = GetID(ERosterPositionType.LeftField);
            playerDataToTest = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);

            //find CF or RF if they're worse
            if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerDataToTest, ERosterPositionType.CenterField))
            {
                strID = GetID(ERosterPositionType.CenterField);
                playerDataToTest = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);

                rosterLowestPos = ERosterPositionType.CenterField;
            }
            if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerDataToTest, ERosterPositionType.RightField))
            {
                rosterLowestPos = ERosterPositionType.RightField;
            }
        }
        else if (rosterPos == ERosterPositionType.Sub1)
        {
            //find second sub or third sub if they're worse
            strID = GetID(ERosterPositionType.Sub1);
            playerDataToTest = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);

            if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerDataToTest, ERosterPositionType.Sub2))
            {
                strID = GetID(ERosterPositionType.Sub2);
                playerDataToTest = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);

                rosterLowestPos = ERosterPositionType.Sub2;
            }
            if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerDataToTest, ERosterPositionType.Sub3))
            {
                rosterLowestPos = ERosterPositionType.Sub3;
            }
        }
        else if (rosterPos == ERosterPositionType.SP2)
        {
            strID = GetID(ERosterPositionType.SP2);
            playerDataToTest = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);

            rosterLowestPos = ERosterPositionType.SP2;
            if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerDataToTest, ERosterPositionType.SP3))
            {
                strID = GetID(ERosterPositionType.SP3);
                playerDataToTest = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);

                rosterLowestPos = ERosterPositionType.SP3;
            }
            if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerDataToTest, ERosterPositionType.SP4))
            {
                strID = GetID(ERosterPositionType.SP4);
                playerDataToTest = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);

                rosterLowestPos = ERosterPositionType.SP4;
            }
            if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerDataToTest, ERosterPositionType.SP5))
            {
                rosterLowestPos = ERosterPositionType.SP5;
            }
        }
        else if (rosterPos == ERosterPositionType.RP1)
        {
            strID = GetID(ERosterPositionType.RP1);
            playerDataToTest = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);

            rosterLowestPos = ERosterPositionType.RP1;
            if (IsPlayerBetterThanPersonCurrentlyInRosterSlot(playerDataToTest, ERosterPositionType.RP2))
            {
                rosterLowestPos = ERosterPositionType.RP2;
            }
        }
        return rosterLowestPos;
    }

    /// <summary>
    /// Reads the user's roster from storage rather than this instance, so calling it on another
    /// RosterData still reports the user's team. Averages OverallRating over every slot from
    /// Catcher to Closer, subs and relievers included, and logs each rating to the Unity console.
    /// Example: 22 slots totalling 66 stars average 3.0.
    /// </summary>
    public float GetAverageStarRatingForStartingLineup()
    {
        RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;
        float fStarTotal = 0;
        float fStarCount = 0;

        for (ERosterPositionType rosterCount = ERosterPositionType.Catcher; rosterCount <= ERosterPositionType.Closer; rosterCount++)
        {
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(rosterData.GetID(rosterCount));

            UnityEngine.Debug.Log(" rating " + rosterCount.ToString() + playerData.OverallRating.ToString());
            fStarTotal += playerData.OverallRating;
            fStarCount++;
        }

        // The guard returns 0 rather than dividing when no slot was counted.
        if(fStarCount != 0)
        {
            return fStarTotal / fStarCount;
        }

        return 0.0f;
    }

    /// <summary>
    /// A strictly higher OverallRating wins. On an exact tie, the candidate's role picks a tiebreak
    /// score that is applied to both players: batters use Hitting + Power + half of Speed, pitchers
    /// use Arm + Control + 1.5 times Stuff. A remaining tie or a lower score gives false, so an
    /// equal player never displaces an occupant. Example: both 3.0 overall; candidate hitting 4,
    /// power 3, speed 2 scores 8, occupant 3, 4, 4 scores 9, so the candidate is not better.
    /// </summary>
    private bool IsPlayerBetterThanPersonCurrentlyInRosterSlot(PlayerData playerData,ERosterPositionType rosterPos)
    {
        bool bBetter = false;
        string strID = GetID(rosterPos);
        PlayerData playerDataRostered = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
        if (playerData.OverallRating > playerDataRostered.OverallRating)
        {
            bBetter = true;
        }
        else if (playerData.OverallRating == playerDataRostered.OverallRating)
        {
            if (playerData.IsBatter())
            {
                if (playerData.HittingRating + playerData.PowerRating + playerData.SpeedRating*0.5f > playerDataRostered.HittingRating + playerDataRostered.PowerRating + playerDataRostered.SpeedRating*0.5f)
                {
                    bBetter = true;
                }
            }
            else
            {
                if (playerData.ArmRating + playerData.ControlRating + playerData.StuffRating*1.5f > playerDataRostered.ArmRating + playerDataRostered.ControlRating + playerDataRostered.StuffRating*1.5f)
                {
                    bBetter = true;
                }
            }
        }
        return bBetter;
    }

    /// <summary>
    /// Scans the nine lineup slots, five starters and five relievers, leaving out the subs, for the
    /// one player with the lowest OverallRating below 5.0. Returns that slot only when the minimum
    /// is unique. A tie within Mathf.Approximately, or no player under 5.0, gives Inactive.
    /// Example: Catcher 2.5 and SP4 2.5 push the count to 2 and return Inactive; Catcher 2.5 alone
    /// among 3.0 players returns Catcher.
    /// </summary>
    public ERosterPositionType GetSinglePositionToImprove()
    {
        ERosterPositionType[] rosterPositionsToCheck = new ERosterPositionType[]{ERosterPositionType.Catcher,
        ERosterPositionType.FirstBase,
        ERosterPositionType.SecondBase,
        ERosterPositionType.ThirdBase,
        ERosterPositionType.Shortstop,
        ERosterPositionType.LeftField,
        ERosterPositionType.CenterField,
        ERosterPositionType.RightField,
        ERosterPositionType.DesignatedHitter,
        
        ERosterPositionType.SP1,
        ERosterPositionType.SP2,
        ERosterPositionType.SP3,
        ERosterPositionType.SP4,
        ERosterPositionType.SP5,
        ERosterPositionType.LongRelief,
        ERosterPositionType.RP1,
        ERosterPositionType.RP2,
        ERosterPositionType.SetupMan,
        ERosterPositionType.Closer
        };

        // Because the minimum starts at 5.0, a player rated exactly 5.0 only bumps the count and
        // never becomes rosterPosMin. A lone 5.0 therefore still yields Inactive.
        float fMinOverallRating = 5.0f;
        int nMinCount = 0;
        ERosterPositionType rosterPosMin = ERosterPositionType.Inactive;

        for(int nPos = 0;nPos < rosterPositionsToCheck.Length;nPos++)
        {
            string strID = GetID(rosterPositionsToCheck[nPos]);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            if(playerData.OverallRating < fMinOverallRating)
            {
                fMinOverallRating = playerData.OverallRating;
                nMinCount = 1;
                rosterPosMin = rosterPositionsToCheck[nPos];
            }
            else if(Mathf.Approximately(playerData.OverallRating,fMinOverallRating))
            {
                nMinCount++;
            }
        }

        if(nMinCount == 1)
        {
            return rosterPosMin;
        }
        else
        {
            return ERosterPositionType.Inactive;
        }
    }

    /// <summary>
    /// Sums OverallRating from Catcher through Sub3 in enum order. Slots up to RightField count
    /// fully, and every later slot in that range counts a third. Example: with all ratings at 3.0,
    /// each full slot adds 3.0 and each reduced slot about 0.99.
    /// </summary>
    public float GetBattingOverallStarRatings()
    {
        float fBattingOverallStarRating = 0;
        for (ERosterPositionType nPos = ERosterPositionType.Catcher; nPos <= ERosterPositionType.Sub3; nPos++)
        {
            string strID = GetID(nPos);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            float fOverallRating = playerData.OverallRating;
            if (nPos <= ERosterPositionType.RightField)
            {
                fBattingOverallStarRating += fOverallRating;
            }
            else
            {
                fBattingOverallStarRating += fOverallRating*0.33f;
            }
        }

        return fBattingOverallStarRating;
    }

    /// <summary>
    /// Sums pitching slots in enum order from SP1 to Closer. Starters count fully, slots after SP5
    /// up to RP2 count half, and the rest up to Closer count three quarters. Example: five 4.0
    /// starters add 20, a 3.0 reliever in the half band adds 1.5, and a 4.0 one in the last band
    /// adds 3.0.
    /// </summary>
    public float GetPitchingOverallStarRatings()
    {
        float fPitchingOverallStarRatings = 0;

        for (ERosterPositionType nPos = ERosterPositionType.SP1; nPos <= ERosterPositionType.Closer; nPos++)
        {
            string strID = GetID(nPos);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            float fOverallRating = playerData.OverallRating;
            if (nPos <= ERosterPositionType.SP5)
            {
                fPitchingOverallStarRatings += fOverallRating;
            }
            else if(nPos <= ERosterPositionType.RP2)
            {
                fPitchingOverallStarRatings += fOverallRating*0.5f;
            }
            else
            {
                fPitchingOverallStarRatings += fOverallRating*0.75f;
            }
        }

        return fPitchingOverallStarRatings;
    }

    /// <summary>
    /// Bullpen-only total: slots from LongRelief up to RP2 count 0.67, and slots after RP2 up to
    /// Closer count fully. These are the same weights GetBullpenRatingCheckmarksPctOfMaxScore
    /// applies.
    /// </summary>
    public float GetBullpenOverallStarRatings()
    {
        float fBullpenOverallStarRatings = 0;

        for (ERosterPositionType nPos = ERosterPositionType.LongRelief; nPos <= ERosterPositionType.Closer; nPos++)
        {
            string strID = GetID(nPos);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            float fOverallRating = playerData.OverallRating;
            if (nPos <= ERosterPositionType.RP2)
            {
                fBullpenOverallStarRatings += fOverallRating*0.67f;
            }
            else
            {
                fBullpenOverallStarRatings += fOverallRating;
            }
        }

        return fBullpenOverallStarRatings;
    }

    /// <summary>
    /// Trims the inactive list by at most one player per call, and only when it holds more than 30
    /// IDs. The player removed has the lowest OverallRating under 6.0; strExcludeID and IDs that
    /// resolve to no player are skipped. Ties keep the first player found because the comparison is
    /// strict. Example: 31 IDs drop to 30, but 33 IDs drop only to 32. Does nothing when the
    /// inactive list or its ID list is null.
    /// </summary>
    public void EnsureNotTooManyInactives(string strExcludeID = null)
    {
        if (AppManager.Instance.StorageManager.UserData.InactivePlayers != null
            && AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds != null)
        {
            int nMaxAllowedInactives = 30;

            if (AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Count > nMaxAllowedInactives)
            {
                //too many inactives...find the worst guy and cut him
                int nInactiveCount;
                // 6.0 is the ceiling for cutting: any player under 6.0 can go, and if every
                // candidate rates 6.0 or more, nobody is removed.
                float fOverallRatingMin = 6.0f;
                string strIDWithMinOverallRating = null;
                for (nInactiveCount = 0; nInactiveCount < AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Count; nInactiveCount++)
                {
                    if (AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds[nInactiveCount] != strExcludeID)
                    {
                        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds[nInactiveCount]);

                        if (playerData != null && playerData.OverallRating < fOverallRatingMin)
                        {
                            fOverallRatingMin = playerData.OverallRating;
                            strIDWithMinOverallRating = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds[nInactiveCount];
                        }
                    }
                }

                if (strIDWithMinOverallRating != null)
                {
                    AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Remove(strIDWithMinOverallRating);
                }
            }
        }
    }

    /// <summary>
    /// Turns hitting ratings into a 0-to-1 fraction. Each player contributes weight times (rating -
    /// 1) over weight times (9 - 1), so a rating of 1 maps to 0 and 9 maps to 1. Slots Catcher
    /// through RightField weigh 1 and the three subs weigh 0.333. Subtracting fTotalCount from both
    /// totals is what takes the 1 off each rating. Example: everyone rated 5 gives (5 - 1) / 8 =
    /// 0.5.
    /// </summary>
    public float GetHittingRatingCheckmarksPctOfMaxScore()
    {
        float fTotal = 0;
        float fTotalTotal = 0;
        float fTotalCount = 0;

        for(ERosterPositionType nPos = ERosterPositionType.Catcher;nPos <= ERosterPositionType.RightField;nPos++)
        {
            string strID = GetID(nPos);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            float fHittingRating = playerData.HittingRating;
            fTotal += fHittingRating;
            // 9 is the per-slot ceiling. Each player adds his weight times 9 to the maximum and
            // his weight to the floor.
            fTotalTotal += 9;
            fTotalCount++;
        }

        for(ERosterPositionType nPos = ERosterPositionType.Sub1;nPos <= ERosterPositionType.Sub3;nPos++)
        {
            string strID = GetID(nPos);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            float fHittingRating = playerData.HittingRating;
            fTotal += fHittingRating*0.333f;
            // Subs add a third of a starter's weight to score, ceiling and floor alike, so the
            // fraction stays between 0 and 1 for ratings from 1 to 9.
            fTotalTotal += 9*0.333f;
            fTotalCount += 0.333f;
        }

        return  (fTotal-fTotalCount) / (fTotalTotal-fTotalCount);
    }

    /// <summary>
    /// Same normalisation as the hitting fraction, applied to PowerRating with the same slot
    /// weights.
    /// </summary>
    public float GetPowerRatingCheckmarksPctOfMaxScore()
    {
        float fTotal = 0;
        float fTotalTotal = 0;
        float fTotalCount = 0;

        for(ERosterPositionType nPos = ERosterPositionType.Catcher;nPos <= ERosterPositionType.RightField;nPos++)
        {
            string strID = GetID(nPos);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            float fPowerRating = playerData.PowerRating;
            fTotal += fPowerRating;
            fTotalTotal += 9;
            fTotalCount++;
        }

        for(ERosterPositionType nPos = ERosterPositionType.Sub1;nPos <= ERosterPositionType.Sub3;nPos++)
        {
            string strID = GetID(nPos);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            float fPowerRating = playerData.PowerRating;
            fTotal += fPowerRating*0.333f;
            fTotalTotal += 9*0.333f;
            fTotalCount += 0.333f;
        }

        return  (fTotal-fTotalCount) / (fTotalTotal-fTotalCount);
    }

    /// <summary>
    /// Weighted pitch score for one starter: Stuff 0.5, Control 0.27 and Arm 0.23. The weights sum
    /// to 1, and the same normalisation makes all-1 ratings give 0 and all-9 give 1. Example: stuff
    /// 9, control 5, arm 1 gives 4.5 + 1.35 + 0.23 = 6.08, and (6.08 - 1) / 8 = 0.635. The ID need
    /// not be on this roster; it is looked up in the shared player list.
    /// </summary>
    public float GetStartingPitcherCheckmarkPctOfMaxScore(string strStartingPitcherID)
    {
        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strStartingPitcherID);
        float fTotal = 0;
        float fTotalCount = 0;
        float fTotalTotal = 0;

        fTotal += 0.5f*playerData.StuffRating;
        fTotalCount += 0.5f;
        fTotalTotal += 9*0.5f;

        fTotal += 0.27f*playerData.ControlRating;
        fTotalCount += 0.27f;
        fTotalTotal += 9*0.27f;

        fTotal += 0.23f*playerData.ArmRating;
        fTotalCount += 0.23f;
        fTotalTotal += 9*0.23f;

        return (fTotal - fTotalCount) / (fTotalTotal - fTotalCount);
    }

    /// <summary>
    /// Applies the starter pitch weights to each reliever. Slots from LongRelief through RP2 are
    /// further scaled by 0.67, and SetupMan through Closer count fully. The same (score - floor) /
    /// (ceiling - floor) step then gives 0 for all-1 ratings and 1 for all-9.
    /// </summary>
    public float GetBullpenRatingCheckmarksPctOfMaxScore()
    {
        float fTotal = 0;
        float fTotalCount = 0;
        float fTotalTotal = 0;

        for (ERosterPositionType nPos = ERosterPositionType.LongRelief; nPos <= ERosterPositionType.RP2; nPos++)
        {
            string strID = GetID(nPos);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            float fStarRating;
            
            fStarRating = playerData.StuffRating;
            // The 0.67 factor scales score, floor and ceiling together for these slots, so it
            // changes their share of the result but not the 0-to-1 range.
            fTotal += 0.67f*(0.5f*fStarRating);
            fTotalCount += 0.5f*0.67f;
            fTotalTotal += 9*0.5f*0.67f;

            fStarRating = playerData.ControlRating;
            fTotal += 0.67f*(0.27f*fStarRating);
            fTotalCount += 0.27f*0.67f;
            fTotalTotal += 9*0.27f*0.67f;

            fStarRating = playerData.ArmRating;
            fTotal += 0.67f*(0.23f*fStarRating);
            fTotalCount += 0.23f*0.67f;
            fTotalTotal += 9*0.23f*0.67f;
        }

        for (ERosterPositionType nPos = ERosterPositionType.SetupMan; nPos <= ERosterPositionType.Closer; nPos++)
        {
            string strID = GetID(nPos);
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(strID);
            float fStarRating;

            fStarRating = playerData.StuffRating;
            fTotal += 0.5f*fStarRating;
            fTotalCount += 0.5f;
            fTotalTotal += 9*0.5f;

            fStarRating = playerData.ControlRating;
            fTotal += 0.27f*fStarRating;
            fTotalCount += 0.27f;
            fTotalTotal += 9*0.27f;

            fStarRating = playerData.ArmRating;
            fTotal += 0.23f*fStarRating;
            fTotalCount += 0.23f;
            fTotalTotal += 9*0.23f;
        }

        return (fTotal - fTotalCount) / (fTotalTotal - fTotalCount);
    }

    #endregion
}
