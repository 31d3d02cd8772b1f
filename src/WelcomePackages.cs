/*
 * Stores the XML-loaded list of welcome packs and picks one, either by ID or by a returning
 * player's spend in cents and division rank from the old game.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
[XmlTypeAttribute("WelcomePackages")]
public class WelcomePackages : Serializable<WelcomePackages>
{
    [XmlElementAttribute("WelcomePackInfo")]
    public List<WelcomePackInfo> Packs;

	private bool sorted = false;

	/// <summary>
	/// Packs are sorted by minimum spend once, on the first call, and the first matching pack wins;
	/// a pack marked for missing social data is chosen only under Facebook login and skipped
	/// otherwise.
	/// </summary>
	public WelcomePackInfo GetWelcomePackForGivenUserData(int iCentsSpentInOldGame, int iDivisionRankInOldGame)
    {
		if(!sorted)
		{
			Packs.Sort(delegate(WelcomePackInfo wp1, WelcomePackInfo wp2){ return wp1.MinOldSpendInCents.CompareTo(wp2.MinOldSpendInCents);});
			sorted = true;
		}
        WelcomePackInfo package = null;
        foreach (WelcomePackInfo pack in Packs)
        {
            if (pack.UseIfSocialNetworkDataUnavailable)
            {
                if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.FACEBOOK)
                {
                    package = pack;
                    break;
                }
            }
            else
            {

                // A MaxOldSpendInCents of -1 means no upper limit, and the old rank must also be
                // at or below the pack's override rank.
                if (iCentsSpentInOldGame >= pack.MinOldSpendInCents && (pack.MaxOldSpendInCents == -1 || iCentsSpentInOldGame <= pack.MaxOldSpendInCents) && iDivisionRankInOldGame <= pack.MaxOldDivisionRankToOverrideSpending)
                {
                    package = pack;
                    break;
                } 
            
                
                // Also matches a spend at or below the pack's minimum, so a qualifying rank can
                // take a pack whose spend range was not reached.
                if (iDivisionRankInOldGame <= pack.MaxOldDivisionRankToOverrideSpending && iCentsSpentInOldGame <= pack.MinOldSpendInCents)
                {
                    package = pack;
                    break;
                }
            }
        }
        // Null when no pack matched.
        return package;
    }

    /// <summary>
    /// Returns the first pack with the given ID, or null if there is none.
    /// </summary>
    public WelcomePackInfo GetWelcomePackById(Int32 id)
    {
        WelcomePackInfo package = null;
        foreach (WelcomePackInfo pack in Packs)
        {
            if(id == pack.ID)
            {
                package = pack;
                break;
            }
        }
        return package;
    }
}
