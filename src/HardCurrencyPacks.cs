/*
 * Holds the currency-pack catalog received as XML, with its sale window dates, and picks which
 * pack to feature for the stored user. The lookup helpers scan Items by sort index, product ID or
 * reference name and return the first match or null. GetVGPs narrows the catalog to packs whose
 * reference name contains VGP, ordered by descending SortIndex.
 * GetCurrencyPackBasedOnSpecialtyPackOverride walks that list, tests per-pack rules against rank,
 * wins, purchases, spend and active sales or events, and returns the first pack that passes.
 * GetLowerFrontPageCurrencyPackToShowNow picks a front-page pack by rank and purchase ladder when
 * no specialty pack is active.
 */
using System;
using System.Xml.Serialization;
using System.Linq;

/// <summary>
/// HardCurrencyPacks reponse object
/// </summary>
[System.Serializable]
[XmlType("HardCurrencyPacks")]
public class HardCurrencyPacks : Serializable<HardCurrencyPacks>
{
	/// <summary>
	/// XmlSerializer needs this parameterless constructor.
	/// </summary>
	public HardCurrencyPacks() { }
	/// <summary>
	/// GetVGPs looks for this substring in AppleIAPReferenceName; Contains is case-sensitive.
	/// </summary>
	const string VGP = "VGP";

	/// <summary>
	/// Array of CurrencyPack objects retrieved from server
	/// </summary>
	[XmlElement("CurrencyPack")]
	public CurrencyPack[] Items;   

	/// <summary>
	/// Property for the user's SaleInfo
	/// </summary>
	[XmlAttribute( "SaleInfo" )]
	public string SaleInfo
	{
		get;
		set;
	}


	/// <summary>
	/// Property for the users SaleStartDateProxy
	/// </summary>
	[XmlAttribute( "SaleStartDate" )]
	public string SaleStartDateProxy
	{
		// Serializes SaleStartDate as a string attribute: hh is the 12-hour clock and t is the
		// first letter of the AM/PM designator, so 14:05 becomes 02:05P.
		get
		{
			return this.SaleStartDate.ToString( "MM/dd/yyyy hh:mmt" );
		}
		set
		{
			// Parsing uses the invariant culture, and DateTime.Parse throws FormatException on
			// text it cannot read; the parsed value replaces SaleStartDate.
			this.SaleStartDate = DateTime.Parse( value, System.Globalization.CultureInfo.InvariantCulture );
		}
	}


	/// <summary>
	/// Property for the users SaleStartDate
	/// </summary>
	[XmlIgnore]
	public DateTime SaleStartDate
	{
		get;
		set;
	}

	/// <summary>
	/// Property for the users SaleEndDateProxy
	/// </summary>
	[XmlAttribute( "SaleEndDate" )]
	public string SaleEndDateProxy
	{
		// Uses the same format and parsing as SaleStartDateProxy, applied to SaleEndDate.
		get
		{
			return this.SaleEndDate.ToString( "MM/dd/yyyy hh:mmt" );
		}
		set
		{
			this.SaleEndDate = DateTime.Parse( value, System.Globalization.CultureInfo.InvariantCulture );
		}
	}


	/// <summary>
	/// Property for the users SaleEndDate
	/// </summary>
	[XmlIgnore]
	public DateTime SaleEndDate
	{
		get;
		set;
	}

	public CurrencyPack[] GetVGPs()
	{
		// Descending SortIndex puts the highest index first, and that order sets precedence in
		// GetCurrencyPackBasedOnSpecialtyPackOverride, which stops at the first pack whose rule
		// passes.
		return Items.Where( i => i.AppleIAPReferenceName.Contains( VGP ) ).OrderByDescending( i => i.SortIndex ).ToArray();
	}

	/// <summary>
	/// Scans linearly in array order, so with duplicate sort indexes the earliest pack wins; no
	/// match returns null.
	/// </summary>
	public CurrencyPack GetBySortIndex( int iSortIndex )
	{
		foreach( CurrencyPack currencyPack in Items )
		{
			if( currencyPack.SortIndex == iSortIndex )
			{
				return currencyPack;
			}
		}

		return null;
	}

	/// <summary>
	/// Matches on AppleIAPProductID, not the reference name, using ordinal string Equals; returns
	/// the first match or null.
	/// </summary>
	public CurrencyPack GetByID( string ID )
	{
		foreach( CurrencyPack currencyPack in Items )
		{
			if( currencyPack.AppleIAPProductID.Equals(ID) )
			{
				return currencyPack;
			}
		}

		return null;
	}

	/// <summary>
	/// Requires an exact match on AppleIAPReferenceName; GetLowerFrontPageCurrencyPackToShowNow
	/// relies on the null result when a name is absent from the catalog.
	/// </summary>
	public CurrencyPack GetByAppleIAPReferenceName( string strAppleRefName )
	{
		foreach( CurrencyPack currencyPack in Items )
		{
			if( currencyPack.AppleIAPReferenceName == strAppleRefName )
			{
				return currencyPack;
			}
		}

		return null;
	}

	/// <summary>
	/// Reads user and configuration state once, then checks each VGP pack in GetVGPs order against
	/// the rule for its reference name; names without a case are skipped, and null means none
	/// qualified. _30 packs need a tiered spender event running and no purchase of that pack for
	/// the active event ID. _20 packs need EveryXWinsAfterGoingUpADivision, an earlier monetized
	/// purchase, the matching _10 pack bought and a count of at most 3. _10 packs need EveryXWins,
	/// spend above a cents threshold and a count of at most 3.
	/// </summary>
	public CurrencyPack GetCurrencyPackBasedOnSpecialtyPackOverride()
	{
		CurrencyPack currencyPack = null;
		CurrencyPack[] vgpCurrencyPacks = this.GetVGPs();
		// True once HasMonetizedCount is above zero; only the _20 rules read it.
		bool PurchasedPreviously = AppManager.Instance.StorageManager.UserData.HasMonetizedCount > 0;
		int DivisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
		// A sale counts as on when ItemSales returns a current entry; only the HEAP_GOLD_VGP_10
		// and STACK_GOLD_VGP_20 rules read this.
		bool IsSaleOn = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow() != null;
		bool ActiveDivision = false;
		bool IsPrimeEventOn = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.ActiveNow();
		bool IsTSEOn = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.ActiveNow();
		string active_tse_id = String.Empty;
		// These locals are shared by all cases, but ActiveDivision, active_tse_id and both flags
		// are reassigned in each case before being read, so no value carries over from one pack to
		// the next.
		bool bPackUpForSaleXMoreTimes = false;
		bool bDontPurchaseMoreThanXInThe3HoursBeforeSalesStart = false;
		foreach( CurrencyPack vgpCurrencyPack in vgpCurrencyPacks )
		{
			switch( vgpCurrencyPack.AppleIAPReferenceName )
			{
				case "BASEBALL15 MOUNTAIN_GOLD_VGP_30":
				{
				  // Each case sets ActiveDivision from its own inclusive rank range; here ranks 10
				  // and 11 pass while 9 and 12 do not.
				  ActiveDivision = 10 <= DivisionRank && DivisionRank <= 11;
					bool hasPurchasedMOUNTAIN_GOLD_VGP_30_For_Event = false;
					active_tse_id = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.ActiveNowID();
						// When ActiveNowID gives null or empty, the per-event purchase lookup is
						// skipped and the flag stays false.
						if ( !String.IsNullOrEmpty ( active_tse_id ) )
					{
						hasPurchasedMOUNTAIN_GOLD_VGP_30_For_Event = AppManager.Instance.StorageManager.UserData.MiscUserData.GetMOUNTAIN_GOLD_VGP_30_TSE_Purchases ( active_tse_id );
					}
					bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.MOUNTAIN_GOLD_VGP_30PurchaseCount <= int.MaxValue;
					if( ActiveDivision && IsTSEOn && !hasPurchasedMOUNTAIN_GOLD_VGP_30_For_Event && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 MOUNTAIN_GOLD_VGP_20":
				{
                    ActiveDivision =  10 <= DivisionRank && DivisionRank <= 11;
                    // Passes 20 as the win interval for this pack; the TON, PILE and HEAP _20
                    // rules pass 15, 10 and 8.
                    bool EveryXWinsAfterMovingUpAnyDivision = AppManager.Instance.StorageManager.UserData.UserStatData.EveryXWinsAfterGoingUpADivision( 20 );
                    bool hasPurchasedMOUNTAIN_GOLD_VGP_10 = AppManager.Instance.StorageManager.UserData.MiscUserData.MOUNTAIN_GOLD_VGP_10Purchased;
					// Counts 0 through 3 pass, so the pack stops qualifying once the count reaches
					// 4.
					bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.MOUNTAIN_GOLD_VGP_20PurchaseCount <= 3;
					if( ActiveDivision && EveryXWinsAfterMovingUpAnyDivision && PurchasedPreviously && hasPurchasedMOUNTAIN_GOLD_VGP_10 && bPackUpForSaleXMoreTimes )
					{
					  currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 MOUNTAIN_GOLD_VGP_10":
				{
           ActiveDivision = 10 <= DivisionRank && DivisionRank <= 11;
           bool EveryXWins = AppManager.Instance.StorageManager.UserData.UserStatData.EveryXWins( 20 );
           // True only when IAPAmountSpentInCents exceeds 2500, so 2500 fails and 2501 passes; the
           // TON and PILE _10 rules use 1000 and 600.
           bDontPurchaseMoreThanXInThe3HoursBeforeSalesStart = AppManager.Instance.StorageManager.UserData.IAPAmountSpentInCents > 2500;
           bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.MOUNTAIN_GOLD_VGP_10PurchaseCount <= 3;
					if( ActiveDivision && EveryXWins && bDontPurchaseMoreThanXInThe3HoursBeforeSalesStart && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 TON_GOLD_VGP_30":
				{
				  ActiveDivision = 8 <= DivisionRank && DivisionRank <= 9;
					bool hasPurchasedTON_GOLD_VGP_30_For_Event = false;
					active_tse_id = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.ActiveNowID();
						if ( !String.IsNullOrEmpty ( active_tse_id ) )
					{
						hasPurchasedTON_GOLD_VGP_30_For_Event = AppManager.Instance.StorageManager.UserData.MiscUserData.GetTON_GOLD_VGP_30_TSE_Purchases ( active_tse_id );
					}
					bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.TON_GOLD_VGP_30PurchaseCount <= int.MaxValue;
					if( ActiveDivision && IsTSEOn && !hasPurchasedTON_GOLD_VGP_30_For_Event && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 TON_GOLD_VGP_20":
				{
          // This range, 8 through 11, is wider than the 8 through 9 used by the other TON packs,
          // so at ranks 10 and 11 this pack competes with the MOUNTAIN packs and GetVGPs order
          // decides.
          ActiveDivision = 8 <= DivisionRank && DivisionRank <= 11;
          bool EveryXWinsAfterMovingUpAnyDivision = AppManager.Instance.StorageManager.UserData.UserStatData.EveryXWinsAfterGoingUpADivision( 15 );
          bool hasPurchasedTON_GOLD_VGP_10 = AppManager.Instance.StorageManager.UserData.MiscUserData.TON_GOLD_VGP_10Purchased;
          bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.TON_GOLD_VGP_20PurchaseCount <= 3;
					if( ActiveDivision && EveryXWinsAfterMovingUpAnyDivision && PurchasedPreviously && hasPurchasedTON_GOLD_VGP_10 && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 TON_GOLD_VGP_10":
				{
				  ActiveDivision = 8 <= DivisionRank && DivisionRank <= 9;
				  bool EveryXWins = AppManager.Instance.StorageManager.UserData.UserStatData.EveryXWins( 15 );
		      bDontPurchaseMoreThanXInThe3HoursBeforeSalesStart = AppManager.Instance.StorageManager.UserData.IAPAmountSpentInCents > 1000;
		      bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.TON_GOLD_VGP_10PurchaseCount <= 3;
					if( ActiveDivision && EveryXWins && bDontPurchaseMoreThanXInThe3HoursBeforeSalesStart && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 PILE_GOLD_VGP_30":
				{
				  ActiveDivision = 5 <= DivisionRank && DivisionRank <= 7;
					bool hasPurchasedPILE_GOLD_VGP_30_For_Event = false;
					active_tse_id = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.ActiveNowID();
						if ( !String.IsNullOrEmpty ( active_tse_id ) )
					{
						hasPurchasedPILE_GOLD_VGP_30_For_Event = AppManager.Instance.StorageManager.UserData.MiscUserData.GetPILE_GOLD_VGP_30_TSE_Purchases ( active_tse_id );
					}
					bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.PILE_GOLD_VGP_30PurchaseCount <= int.MaxValue;
					if( ActiveDivision && IsTSEOn && !hasPurchasedPILE_GOLD_VGP_30_For_Event && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 PILE_GOLD_VGP_20":
				{
          ActiveDivision = 5 <= DivisionRank && DivisionRank <= 8;
          bool EveryXWinsAfterMovingUpAnyDivision = AppManager.Instance.StorageManager.UserData.UserStatData.EveryXWinsAfterGoingUpADivision( 10 );
          bool hasPurchasedPILE_GOLD_VGP_10 = AppManager.Instance.StorageManager.UserData.MiscUserData.PILE_GOLD_VGP_10Purchased;
          bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.PILE_GOLD_VGP_20PurchaseCount <= 3;
					if( ActiveDivision && EveryXWinsAfterMovingUpAnyDivision && PurchasedPreviously && hasPurchasedPILE_GOLD_VGP_10 && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 PILE_GOLD_VGP_10":
				{
				  ActiveDivision = 5 <= DivisionRank && DivisionRank <= 7;
          bool EveryXWins = AppManager.Instance.StorageManager.UserData.UserStatData.EveryXWins( 10 );
          bDontPurchaseMoreThanXInThe3HoursBeforeSalesStart = AppManager.Instance.StorageManager.UserData.IAPAmountSpentInCents > 600;
          bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.PILE_GOLD_VGP_10PurchaseCount <= 3;
					if( ActiveDivision && EveryXWins && bDontPurchaseMoreThanXInThe3HoursBeforeSalesStart && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 HEAP_GOLD_VGP_30":
				{
				  ActiveDivision = 1 <= DivisionRank && DivisionRank <= 4;
					bool hasPurchasedHEAP_GOLD_VGP_30_For_Event = false;
					active_tse_id = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.ActiveNowID();
						if ( !String.IsNullOrEmpty ( active_tse_id ) )
					{
						hasPurchasedHEAP_GOLD_VGP_30_For_Event = AppManager.Instance.StorageManager.UserData.MiscUserData.GetHEAP_GOLD_VGP_30_TSE_Purchases ( active_tse_id );
					}
					bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.HEAP_GOLD_VGP_30PurchaseCount <= int.MaxValue;
					if( ActiveDivision && IsTSEOn && !hasPurchasedHEAP_GOLD_VGP_30_For_Event && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 HEAP_GOLD_VGP_20":
				{
          // Uses ranks 4 through 7 here, while HEAP_GOLD_VGP_30 takes 1 through 4 and
          // HEAP_GOLD_VGP_10 takes 4 through 6.
          ActiveDivision = 4 <= DivisionRank && DivisionRank <= 7;
          bool EveryXWinsAfterMovingUpAnyDivision = AppManager.Instance.StorageManager.UserData.UserStatData.EveryXWinsAfterGoingUpADivision( 8 );
          bool hasPurchasedHEAP_GOLD_VGP_10 = AppManager.Instance.StorageManager.UserData.MiscUserData.HEAP_GOLD_VGP_10Purchased;
          bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.HEAP_GOLD_VGP_20PurchaseCount <= 3;
					if( ActiveDivision && EveryXWinsAfterMovingUpAnyDivision && PurchasedPreviously && hasPurchasedHEAP_GOLD_VGP_10 && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
				break;
				case "BASEBALL15 HEAP_GOLD_VGP_10":
				{
				  ActiveDivision = 4 <= DivisionRank && DivisionRank <= 6;
          bool EveryXWins = AppManager.Instance.StorageManager.UserData.UserStatData.EveryXWins( 8 );
          // Passes the catalog's reference name, with a 54-hour window.
          bool bPacksPurchased54 = AppManager.Instance.StorageManager.UserData.MiscUserData.PurchasedXVGPInTheLastYHours( "BASEBALL15 HEAP_GOLD_VGP_10", 54 );
					bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.HEAP_GOLD_VGP_10PurchaseCount <= 3;
					// Unlike the other _10 packs, this rule has no spend threshold; instead it
					// needs a sale, prime event or tiered spender event running, no recent
					// purchase of this pack, and a count of at most 3.
					if( ActiveDivision && EveryXWins )
					{
						if( IsSaleOn || IsPrimeEventOn || IsTSEOn )
						{	
							if( !bPacksPurchased54 && bPackUpForSaleXMoreTimes )
							{
								currencyPack = vgpCurrencyPack;
							}
						}
					}
				}
				break;
				case "BASEBALL15 STACK_GOLD_VGP_20":
				{
				  ActiveDivision = 1 <= DivisionRank && DivisionRank <= 3;
					// STACK_GOLD_VGP_20 needs rank 1 through 3 and an active sale, and allows
					// counts only up to 2 rather than 3.
					bPackUpForSaleXMoreTimes = AppManager.Instance.StorageManager.UserData.MiscUserData.STACK_GOLD_VGP_20PurchaseCount <= 2;
				  if( ActiveDivision && IsSaleOn && bPackUpForSaleXMoreTimes )
					{
						currencyPack = vgpCurrencyPack;
					}
				}
			  break;
			}

			// A break inside the switch only leaves the switch, so this check ends the foreach
			// once a pack is chosen, keeping the first match in GetVGPs order.
			if( currencyPack != null )
			{
				break;
			}
		}

		return currencyPack;
	}

	// Check if any Regular Front Page Currency Pack would be valid to show, and return that one to show now
	public CurrencyPack GetLowerFrontPageCurrencyPackToShowNow()
	{
		CurrencyPack currencyPackToShow = null;

		// An active lower-front-page specialty pack takes precedence, and the method then returns
		// null without choosing any currency pack.
		SpecialtyPack activeLowerFrontPageSpecialtyPack = AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.GetLowerFrontPageSpecialtyPackToShowNow();
		if( activeLowerFrontPageSpecialtyPack == null )
		{
			// Users with no monetized purchase get one fixed pack per rank: STACK_GOLD below 3,
			// HEAP_GOLD_VGP_20 at 3, PILE_GOLD_VGP_20 at 4, and PILE_GOLD_VGP_30 above 4.
			if( AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0 )
			{
				if( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 3 )
				{
					currencyPackToShow = this.GetByAppleIAPReferenceName( "BASEBALL15 STACK_GOLD" );
				}
				else if( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 3 )
				{
					currencyPackToShow = this.GetByAppleIAPReferenceName( "BASEBALL15 HEAP_GOLD_VGP_20" );
				}
				else if( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 4 )
				{
					currencyPackToShow = this.GetByAppleIAPReferenceName( "BASEBALL15 PILE_GOLD_VGP_20" );
				}
				else
				{
					currencyPackToShow = this.GetByAppleIAPReferenceName( "BASEBALL15 PILE_GOLD_VGP_30" );
				}
			}
			else
			{
				// Paying users below rank 3 climb a ladder, offered the first of STACK, HEAP,
				// PILE, TON not yet bought, else MOUNTAIN; rank 3 starts the same ladder at HEAP.
				if( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 3 )
				{
					if ( !AppManager.Instance.StorageManager.UserData.MiscUserData.StackOfGoldPurchased )
					{
						currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 STACK_GOLD" );
					}
					else if ( !AppManager.Instance.StorageManager.UserData.MiscUserData.HeapOfGoldPurchased )
					{
						// DivisionWins % 4 == 2 swaps in the VGP variant at win counts 2, 6, 10
						// and so on; 7 gives 3, so HEAP_GOLD is shown instead.
						if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2 )
						{
							currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 HEAP_GOLD_VGP_10" );
						}
						else
						{
							currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 HEAP_GOLD" );
						}
					}
					else if ( !AppManager.Instance.StorageManager.UserData.MiscUserData.PileOfGoldPurchased )
					{
						if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2 )
						{
							currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 PILE_GOLD_VGP_10" );
						}
						else
						{
						  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 PILE_GOLD" );
						}
					}
					else if ( !AppManager.Instance.StorageManager.UserData.MiscUserData.TonOfGoldPurchased )
					{
					  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 TON_GOLD" );
					}
					else
					{
					  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 MOUNTAIN_GOLD" );
					}
				}
				else if( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 3 )
				{
					if ( !AppManager.Instance.StorageManager.UserData.MiscUserData.HeapOfGoldPurchased )
					{
						currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 HEAP_GOLD" );
					}
					else if ( !AppManager.Instance.StorageManager.UserData.MiscUserData.PileOfGoldPurchased )
					{
						if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2 )
						{
						  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 PILE_GOLD_VGP_10" );
						}
						else
						{
							currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 PILE_GOLD" );
						}
					}
					else if ( !AppManager.Instance.StorageManager.UserData.MiscUserData.TonOfGoldPurchased )
					{
						if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2 )
						{
						  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 TON_GOLD_VGP_20" );
						}
						else
						{
							currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 TON_GOLD" );
						}
					}
					else
					{
					  if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2 )
					  {
					    currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 MOUNTAIN_GOLD_VGP_20" );
					  }
					  else
					  {
					    currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 MOUNTAIN_GOLD" );
					  }
				  }
				}
				else if( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 4 )
				{
					// At rank 4 the TON_GOLD_VGP_20 check comes first, so with 6 wins and no TON
					// purchase it is shown even if PILE was never bought. After TON is bought,
					// MOUNTAIN_GOLD_VGP_20 appears when DivisionWins % 10 == 2 (for example 12)
					// and MOUNTAIN is not yet bought.
					if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 4 == 2 && !AppManager.Instance.StorageManager.UserData.MiscUserData.TonOfGoldPurchased )
					{
					  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 TON_GOLD_VGP_20" );
					}
					else if ( AppManager.Instance.StorageManager.UserData.MiscUserData.TonOfGoldPurchased )
					{
						if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 10 == 2 && !AppManager.Instance.StorageManager.UserData.MiscUserData.MountainOfGoldPurchased )
						{
							currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 MOUNTAIN_GOLD_VGP_20" );
						}
						else
						{
						  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 MOUNTAIN_GOLD" );
						}
					}
					else if ( AppManager.Instance.StorageManager.UserData.MiscUserData.PileOfGoldPurchased )
					{
					  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 TON_GOLD" );
					}
					else
					{
					  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 PILE_GOLD" );
					}
				}
				else
				{
					// Ranks above 4 only alternate between MOUNTAIN_GOLD_VGP_20 and MOUNTAIN_GOLD
					// using the same % 10 rule.
					if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins % 10 == 2 && !AppManager.Instance.StorageManager.UserData.MiscUserData.MountainOfGoldPurchased )
					{
					  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 MOUNTAIN_GOLD_VGP_20" );
					}
					else
					{
					  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 MOUNTAIN_GOLD" );
					}
				}
			}

			// Any chosen name missing from the catalog falls back to MOUNTAIN_GOLD; if that is
			// missing too, the result stays null.
			if( currencyPackToShow == null )
			{
			  currencyPackToShow = this.GetByAppleIAPReferenceName ( "BASEBALL15 MOUNTAIN_GOLD" );
			}
		}
		return currencyPackToShow;
	}
}
