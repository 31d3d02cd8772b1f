/*
 * Holds A/B test definitions read from XML and assigns the current user to one of ten groups by a
 * weighted random draw. ABTests wraps the array of ABTest entries read from an "ABTests" element
 * and finds an entry by numeric ID or by experiment name. Each ABTest carries integer weights
 * whose sum sets the range of a single Unity random draw. Walking the cumulative sums of those
 * weights maps the draw to a group. The device-tier variant makes the same draw but forces
 * NotInvolved on devices whose quality tier is above the test's MaxDeviceTier.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Root container: each child "ABTest" element becomes one entry of Items.
/// </summary>
[Serializable]
[XmlTypeAttribute("ABTests")]
public class ABTests : Serializable<ABTests> {

	[XmlElementAttribute("ABTest")]
	public ABTest[] Items;
	
	public ABTests() 
	{
	}
	
	/// <summary>
	/// Scans Items in order and returns the first entry whose TestID matches, or null if none does.
	/// With duplicate IDs the earlier entry wins. Items must be non-null, since a foreach over a
	/// null array throws.
	/// </summary>
	public ABTest FindByID(int iID)
	{
		foreach (ABTest Test in Items)
		{
			if (Test.TestID == iID)
			{
				return Test;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Does the same scan keyed on ExperimentName, using ordinal, case-sensitive string equality,
	/// and returns the first match or null.
	/// </summary>
	public ABTest FindByName(string strName)
	{
		foreach (ABTest Test in Items)
		{
			if (Test.ExperimentName == strName)
			{
				return Test;
			}
		}
		
		return null;
	}

}

[Serializable]
[XmlTypeAttribute("ABTest")]
public class ABTest : Serializable<ABTest> {
	
	public ABTest() 
	{
	}
	
	[XmlAttribute("Active")]
	public bool Active {get; set;}
	
	[XmlAttribute("TestID")]
	public int TestID {get; set;}
	
	[XmlAttribute("ExperimentName")]
	public string ExperimentName {get; set;}
	
	/// <summary>
	/// Highest device quality tier that is still eligible; DetermineABTestingEligibility compares
	/// the Android quality tier against it.
	/// </summary>
	[XmlAttribute("MaxDeviceTier")]
	public int MaxDeviceTier {get; set;}
	
	/// <summary>
	/// Each group's chance is its weight divided by the sum of all ten weights, so only the ratios
	/// matter. A weight of zero removes that group entirely.
	/// </summary>
	[XmlAttribute("WeightTestGroup")]
	public int WeightTestGroup {get; set;}
	
	[XmlAttribute("WeightTest2Group")]
	public int WeightTest2Group {get; set;}
	
	[XmlAttribute("WeightTest3Group")]
	public int WeightTest3Group {get; set;}

	[XmlAttribute("WeightTest4Group")]
	public int WeightTest4Group {get; set;}

	[XmlAttribute("WeightTest5Group")]
	public int WeightTest5Group {get; set;}

	[XmlAttribute("WeightTest6Group")]
	public int WeightTest6Group {get; set;}

	[XmlAttribute("WeightTest7Group")]
	public int WeightTest7Group {get; set;}

	[XmlAttribute("WeightTest8Group")]
	public int WeightTest8Group {get; set;}

	[XmlAttribute("WeightControlGroup")]
	public int WeightControlGroup {get; set;}
	
	[XmlAttribute("WeightNotInvolvedGroup")]
	public int WeightNotInvolvedGroup {get; set;}
	
	/// <summary>
	/// Return the user's ABTestGroup. This static test calculation gives each perspective player the same percentage chance of being in any given group. 
	/// </summary>
	/// <returns>
	/// The A / B test group for user.
	/// </returns>
	public EABTestGroup GetABTestGroupForUser()
	{
		EABTestGroup abTestGroup = EABTestGroup.NotInvolved;
		
		// Sum of all ten weights, used as the exclusive upper bound of the draw. Example: Test 10,
		// Control 10, NotInvolved 80 and the rest 0 give a total of 100.
		int iTotalWeight = (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group + WeightTest8Group + WeightControlGroup + WeightNotInvolvedGroup);
		// Unity's integer Range excludes the maximum, so the draw lies between 0 and the total
		// minus 1. In the example, 0-9 picks Test and 10-19 picks Control, because every
		// cumulative sum for Test2 to Test8 stays at 10 and fails. The values 20-99 fall to
		// NotInvolved. With all weights zero Unity returns 0, which fails every comparison and
		// also lands in NotInvolved.
		int iRandomTestGroup = UnityEngine.Random.Range(0, iTotalWeight);
		
		// Step through each group and compare random number
		if (iRandomTestGroup < WeightTestGroup )
		{
			abTestGroup = EABTestGroup.Test;
		}
		else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group) )
		{
			abTestGroup = EABTestGroup.Test2;
		}
		else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group) )
		{
			abTestGroup = EABTestGroup.Test3;
		}
		else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group) )
		{
			abTestGroup = EABTestGroup.Test4;
		}
		else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group) )
		{
			abTestGroup = EABTestGroup.Test5;
		}
		else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group) )
		{
			abTestGroup = EABTestGroup.Test6;
		}
		else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group) )
		{
			abTestGroup = EABTestGroup.Test7;
		}
		else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group + WeightTest8Group) )
		{
			abTestGroup = EABTestGroup.Test8;
		}
		else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group + WeightTest8Group + WeightControlGroup) )
		{
			abTestGroup = EABTestGroup.Control;
		}
		else
		{
			// The slice left over after the control sum belongs to WeightNotInvolvedGroup.
			abTestGroup = EABTestGroup.NotInvolved;
		}
		// Every call makes a fresh draw, so two calls can return different groups; a stable
		// assignment needs the caller to keep the first result.
		return abTestGroup;
	}
	
	/// <summary>
	/// Only used for Prime Starter Gold / Starter Gold on Android. Returns the user's ABTestGroup after calculating eligibility. The weights determines the actual random number. (Accounting for starter gold's weight +  control's weight not involved weight)) 
	/// </summary>
	/// <returns>
	/// The A / B test group for prime starter gold on android.
	/// </returns>
	public EABTestGroup GetABTestGroupForPseAndroid()
	{
		// Uses the same weighting as GetABTestGroupForUser, but only for devices that pass the
		// tier check.
		EABTestGroup abTestGroup = EABTestGroup.NotInvolved;
		
		int iTotalWeight = (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group + WeightTest8Group + WeightControlGroup + WeightNotInvolvedGroup);
		// The draw happens before the eligibility check, so Unity's random sequence advances even
		// on ineligible devices.
		int iRandomTestGroup = UnityEngine.Random.Range(0, iTotalWeight);
		
		if (DetermineABTestingEligibility())
		{
			// Step through each group and compare random number
			if (iRandomTestGroup < WeightTestGroup )
			{
				abTestGroup = EABTestGroup.Test;
			}
			else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group) )
			{
				abTestGroup = EABTestGroup.Test2;
			}
			else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group) )
			{
				abTestGroup = EABTestGroup.Test3;
			}
			else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group) )
			{
				abTestGroup = EABTestGroup.Test4;
			}
			else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group) )
			{
				abTestGroup = EABTestGroup.Test5;
			}
			else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group) )
			{
				abTestGroup = EABTestGroup.Test6;
			}
			else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group) )
			{
				abTestGroup = EABTestGroup.Test7;
			}
			else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group + WeightTest8Group) )
			{
				abTestGroup = EABTestGroup.Test8;
			}
			else if (iRandomTestGroup < (WeightTestGroup + WeightTest2Group + WeightTest3Group + WeightTest4Group + WeightTest5Group + WeightTest6Group + WeightTest7Group + WeightTest8Group + WeightControlGroup) )
			{
				abTestGroup = EABTestGroup.Control;
			}
			else
			{
				abTestGroup = EABTestGroup.NotInvolved;
			}
		}
		else 
		{
			// Ineligible devices are never placed in a test or control group, whatever the weights
			// are.
			abTestGroup = EABTestGroup.NotInvolved;
		}
		return abTestGroup;
	}
	
	/// <summary>
	/// Compares the device's tier to the MaxDeviceTier listed for this test. Note: Currently, this test is applied Android-specific.
	/// </summary>
	public bool DetermineABTestingEligibility()
	{
		// A tier equal to MaxDeviceTier still counts as eligible. For example, tier 3 against a
		// maximum of 2 returns false, while tier 2 returns true.
		if (AndroidQualitySettings.Quality.Tier > MaxDeviceTier)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
