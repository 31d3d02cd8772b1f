using UnityEngine;
using System;

/// <summary>
/// Every date check here compares against StorageManager.CurrentDateTime(), so all promotion checks
/// share one time source.
/// </summary>
public static class AppManagerUtils
{
	/// <summary>
	/// If the current date is between the specific Start and End date,
	/// And adding one day to current date is after the end date, returns true.
	/// 
	/// Checks to see if today is the last eligible day for the
	/// promotion based on specific start and end dates.
	/// </summary>
	public static bool IsTodayTheLastDay(DateTime startDate, DateTime endDate)
	{
		bool bIsLastDay = false;
		DateTime currentDate = AppManager.Instance.StorageManager.CurrentDateTime();
		
		// Start is inclusive and end is exclusive, so at exactly endDate this returns false.
		if ((currentDate >= startDate) && (currentDate < endDate))
		{
			// See if one day from now, we're outside date range
			DateTime tomorrow = currentDate.AddDays(1);
			// The last day is the final 24 hours before endDate, not a calendar day, because the
			// time of day is kept. Example: with the end at Wed 00:00, Tue 10:00 gives tomorrow =
			// Wed 10:00, which is past the end, so true; Mon 10:00 gives Tue 10:00, so false.
			if (tomorrow >= endDate)	// We're outside the range, so it must be last day in range!
			{
				bIsLastDay = true;
			}
		}
		
		return bIsLastDay;
	}
	
	/// <summary>
	/// Returns the given player ID if the local user does not own the player
	/// and the player is not one of the excluded IDs.
	/// 
	/// Otherwise, this function looks for a substitute player for the reward: an active player that
	/// is neither owned nor excluded.
	/// 
	/// Why do this here? Simple. Free Gold and Login Reward functionality create rewards for the user's Team based on their Team Lineup.
	/// But there are times where they also want to give players away, and those players don't HAVE to be the team reward.
	/// 
	/// strExcludeID1 and strExcludeID2 are optional.
	/// 
	/// A substitute with the same rating and the same group (prime/legend) is preferred; otherwise the best rated
	/// player below the original rating is chosen.
	/// </summary>
	public static string GetRewardPlayerIDToAwardGivenLocalUsersTeam(string PlayerIDReward, string strExcludeID1, string strExcludeID2)
	{
		string strReturnID;
		
		// The reward is replaced if it is owned or equals either exclude ID. A null exclude ID
		// skips its comparison.
		if ( AppManager.Instance.StorageManager.UserData.IsPlayerOwned(PlayerIDReward, false) ||
			( ( strExcludeID1 != null && PlayerIDReward == strExcludeID1 ) || 
			( strExcludeID2 != null && PlayerIDReward == strExcludeID2 ) )) // Included in Player Exclude Lineup
		{
			// Note down what player we want to replace
			PlayerData pPlayerReplacement = AppManager.Instance.StorageManager.PlayerDataList.getByID(PlayerIDReward);
			// The original player's role, group flags and rating are captured once and used as the
			// match target for the whole scan.
			bool bIsBatter = pPlayerReplacement.IsBatter();
			bool bLegendPlayer = pPlayerReplacement.LegendPlayer;
			bool bPrimePlayer = pPlayerReplacement.PrimePlayer;
			float fMaxRating = pPlayerReplacement.OverallRating;
			// -1 is below any rating, so the first lower-rated candidate always becomes the best
			// so far.
			float fNextMaxRating = -1;
			
			// Fallback reward player, as we will cycle through ALL players looking for viable substitutes.
			strReturnID = "2";
			
			// Look for players that are neither owned nor excluded
			int iPlayerCount = AppManager.Instance.StorageManager.PlayerDataList.Players.Length;
			// Scan order matters. The first player with the same rating, the same legend/prime
			// flags and the same batter role returns at once. Every other candidate only updates
			// the best so far.
			for (int i = 0; i < iPlayerCount; i++)
			{
				bool bValidPlayer; 
				if(!AppManager.Instance.StorageManager.UserData.IsPlayerOwned(AppManager.Instance.StorageManager.PlayerDataList.Players[i].ID, false))
				{
					bValidPlayer = true;
				}
				else
				{
					bValidPlayer = false;
				}
				
				if(bValidPlayer == true && strExcludeID1 != null)
				{
					if(strExcludeID1 == AppManager.Instance.StorageManager.PlayerDataList.Players[i].ID)
					{
						bValidPlayer = false;
					}
				}
				
				if(bValidPlayer == true && strExcludeID2 != null)
				{
					if(strExcludeID2 == AppManager.Instance.StorageManager.PlayerDataList.Players[i].ID)
					{
						bValidPlayer = false;
					}
				}
				
				if(bValidPlayer == true)
				{
					bool bActivePlayer = AppManager.Instance.StorageManager.PlayerDataList.Players[i].Active;
					
					if(bActivePlayer == true)
					{
						bool bIsCurrentBatter = AppManager.Instance.StorageManager.PlayerDataList.Players[i].IsBatter();
						bool bCurrentIsLegend = AppManager.Instance.StorageManager.PlayerDataList.Players[i].LegendPlayer;
						bool bCurrentIsPrime = AppManager.Instance.StorageManager.PlayerDataList.Players[i].PrimePlayer;
						float fCurrentRating = AppManager.Instance.StorageManager.PlayerDataList.Players[i].OverallRating;
						
						// Players rated above the original are never considered.
						if(fCurrentRating <= fMaxRating)
						{
							if(fCurrentRating < fMaxRating)
							{
								// The comparison is strict, so among equal ratings the earlier
								// player in list order is kept.
								if(fCurrentRating > fNextMaxRating)
								{
									strReturnID = AppManager.Instance.StorageManager.PlayerDataList.Players[i].ID;
									fNextMaxRating = AppManager.Instance.StorageManager.PlayerDataList.Players[i].OverallRating;
								}
							}
							else // fMaxRating == fCurrentRating
							{
								// With the same rating and flags but a different role, the player
								// is only a fallback candidate. Its rating equals the maximum, so
								// it outranks any lower-rated pick.
								if(bLegendPlayer == bCurrentIsLegend && bPrimePlayer == bCurrentIsPrime)
								{
									if(bIsCurrentBatter == bIsBatter)
									{
										return AppManager.Instance.StorageManager.PlayerDataList.Players[i].ID;
									}
									else if(AppManager.Instance.StorageManager.PlayerDataList.Players[i].OverallRating > fNextMaxRating)
									{
										strReturnID = AppManager.Instance.StorageManager.PlayerDataList.Players[i].ID;
										fNextMaxRating = AppManager.Instance.StorageManager.PlayerDataList.Players[i].OverallRating;
									}
								}
								else
								{
									// An equal-rated plain player can replace a legend or prime
									// original. A plain original never gets a legend or prime
									// player of the same rating.
									if((bLegendPlayer == true || bPrimePlayer == true) && !bCurrentIsLegend && !bCurrentIsPrime)
									{
										if(AppManager.Instance.StorageManager.PlayerDataList.Players[i].OverallRating > fNextMaxRating)
										{
											strReturnID = AppManager.Instance.StorageManager.PlayerDataList.Players[i].ID;
											fNextMaxRating = AppManager.Instance.StorageManager.PlayerDataList.Players[i].OverallRating;
										}
									}
								}
							}
						}
					}
				}
			}
			// END CYCLE AVAILABLE PLAYERS
		}
		else
		{
			// The reward is returned unchanged when it is neither owned nor excluded.
			strReturnID = PlayerIDReward;
		}
		
		// If no candidate qualified, the fallback ID set before the loop is returned.
		return strReturnID;
	}
	
	
	/// <summary>
	/// If the current date is after the specific Start Date, returns true.
	/// 
	/// Checks to see if the current date is after 
	/// start date, for the promotion
	/// based on specific start date.
	/// </summary>
	public static bool HasDateStarted(DateTime startDate)
	{
		bool bHasPromoStarted = false;
		DateTime currentDate = AppManager.Instance.StorageManager.CurrentDateTime();
		
		// Inclusive: exactly at startDate counts as started.
		if (currentDate >= startDate)
		{
			// We are after, and have passed, the start date
			bHasPromoStarted = true;
		}
		
		return bHasPromoStarted;
	}
	
	
	/// <summary>
	/// If the current date is after the specific End Date, returns true.
	/// 
	/// Checks to see if the current date is after 
	/// end date, for the promotion
	/// based on specific end date.
	/// </summary>
	public static bool HasDateFinished(DateTime endDate)
	{
		bool bHasPromoEnded = false;
		DateTime currentDate = AppManager.Instance.StorageManager.CurrentDateTime();
		
		// Inclusive: exactly at endDate counts as finished. This matches IsTodayTheLastDay
		// returning false at that moment.
		if (currentDate >= endDate)
		{
			// We are after, and have passed, the end date
			bHasPromoEnded = true;
		}
		
		return bHasPromoEnded;
	}
}
