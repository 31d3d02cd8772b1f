using Zenmetor.Localization;

using System;
using UnityEngine;
/// <summary>
/// Consumables shop portion of the shell
/// 
/// High level flow
///  a) The store shows a Mystery Box section first and then one section per consumable menu section
///     (Get Top Stars, Play Now, Pitching).  The consumables and packs in each section are driven from config
///  b) In-Code the section displays are separated, but one shopping cart
///  </summary>
public class ConsumablesMenu : ShellMenu
{
	/// <summary>
	/// Also sets the fixed size of the pack array and the number of slots ConsumableItem fills.
	/// </summary>
	public const int MAX_PACKS_PER_CATEGORY = 3;		//what is expected, but you can really do 'as many as you want, it might look weird though

	//Prefabs
	//The Custom Mystery Box
	public GameObject mysteryBoxItemPrefab;
	//The itunes style "The Whole SOMETHING" item
	public GameObject consumablePrefab;
	/// <summary>
	/// Rebuilt from scratch on each Refresh, so every add below appends in display order.
	/// </summary>
	public UIVTable table;

	//shopping cart, per se
	private ConsumablePack _productToBuy = null;

	public GameObject draftPicksHeaderPrefab;
	public GameObject saleTopBracketPrefab;
	public GameObject saleBottomBracketPrefab;
	public GameObject helpItem;

	public override void Init()
	{
	}

	/// <summary>
	/// Get the latest user data (reward refresh, etc)
	///		and refresh the viewable panels
	/// </summary>
	public override void OnEnter()
	{
		base.OnEnter();

		Refresh();
	}

	public override void OnExit()
	{
	}

	/// <summary>
	/// Repopulate the menu
	/// </summary>
	public override void Refresh()
	{
		//nuke everything (all'll get redrawn)
		table.Clear();
		//and reset scroll (force...that deltas are calculated, second time might be crazy)
		table.SetScrollY(0.0f);

		UserData user = AppManager.Instance.StorageManager.UserData;

		// Add Fan Rewards at the top if there's an active one out there
		UserTieredSpendingEventData utsed = user.UserTieredSpendingData.GetVisibleForRightNow();
		if (utsed != null)
		{
			AddFanRewardsItem(utsed);
		}

		//Mystery Boxes (ConsumablePacks) - the custom layout
		MysteryBoxes boxes = AppManager.Instance.StorageManager.Configuration.MysteryBoxes;

		// Have them the user every made a mystery box purchase before
		// We want to target users in this category for help
		bool bNeedHelpItem = AppManager.Instance.StorageManager.UserData.DoesUserNeedMysteryBoxHelp();

		//box by box, populate the table with info about the pack
		int numBoxes = boxes.Items.Length;
		
		bool wasMysteryBoxHeaderAdded = false;

		// Sort indexes are assumed to run from 1 to the item count; a gap makes GetBySortIndex
		// return null and that index is skipped, so a box with a higher index is never shown.
		for (int i = 1; i <= numBoxes; i++)
		{
			MysteryBox box = boxes.GetBySortIndex(i);
			if (box != null)
			{
				// Show the Mystery Box header the FIRST time, but ONLY if this user has a Mystery Box eligible to display
				if (!wasMysteryBoxHeaderAdded && 
					(AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Ownes(box) > 0 || box.EligibleToDisplay))
				{
					AddHeader(Strings.GetString("MYSTERY BOXES"));
					wasMysteryBoxHeaderAdded = true;
				}
				
				// Show Owned Boxes and all Eligible Boxes (could be 0 of those!)
				if (AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Ownes(box) > 0)
				{
					AddMysteryBoxItem(box, bNeedHelpItem);
					
					// Only show the help item once for the first mystery box in the list
					bNeedHelpItem = false;
				}
				else if (box.EligibleToDisplay)
				{
					AddMysteryBoxItem(box);
				}
			}
		}

		//now we spin through the categories that we want to display
		// a section for each category, it's a control step up from Mystery... :)
		//we can add them in any order, and whatever the menu section is is the header & bracket it'll go under
		AddConsumableCategory("Get Top Stars");		//cat'g 1, to top'd out player category
		AddConsumableCategory("Play Now");			//cat'g 2, to start'n a game category
		AddConsumableCategory("Pitching");			//cat'g 3, to pitching category
	}

	/// <summary>
	/// Add a mystery box tot he table, and set up the forwarder
	/// </summary>
	/// <param name="mBox"></param>
	private void AddMysteryBoxItem(MysteryBox mBox, bool bNeedHelpItem = false)
	{
		// Instantiate the box and add it to the table
		GameObject go = (GameObject) GameObject.Instantiate(mysteryBoxItemPrefab);
		if (go != null)
		{
			table.AddItem(go);
			ShellMenu.SetForwardEventsTarget(go, table.gameObject);
			
			MysteryBoxItem mBoxItem = go.GetComponent<MysteryBoxItem>();
			if (mBoxItem != null)
			{
				mBoxItem.Set(mBox);
			}
			
			if (bNeedHelpItem)
			{
				// The help object is created once, then reparented on later refreshes so only one
				// instance exists.
				if (helpItem == null)
				{
					helpItem = ShellManager.Instance.SetupHelpItem(mBoxItem.HelpItemLocation);
				}
				else
				{
					helpItem.transform.parent = mBoxItem.HelpItemLocation;
					// The negative z puts it in front of the box item in NGUI depth.
					helpItem.transform.localPosition = new UnityEngine.Vector3(0, 0, -1);
				}
				
				helpItem.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Present a section for a particular consumable category
	/// </summary>
	/// <param name="category"></param>
	private void AddConsumableCategory(string category)
	{
		Consumables consumables = AppManager.Instance.StorageManager.Configuration.Consumables;
		int maxItems = consumables.Items.Count;

		// The header is added even when no consumable in the category has packs.
		AddHeader(Strings.GetString(category.ToUpperInvariant()));

		ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		bool needSaleTopBracket = false;
		bool isSaleBracketOpen = false;
		// A bracket opens before the first column with a pack on sale and closes before the first
		// later column with none on sale, e.g. on, on, off gives top, col, col, bottom, col.
		if (sale != null && sale.Consumable)
		{
			needSaleTopBracket = true;
		}

		for (int i = 1; i <= maxItems; i++)
		{
			Consumable item = consumables.GetBySortIndex(i);
			if (item != null)
			{
				if (item.MenuSection == category)
				{
					//n'item pack's to present per consumable
					ConsumablePack[] packs = new ConsumablePack[MAX_PACKS_PER_CATEGORY];
					int packCount = 0;

					//our design for this launch allows only 3 consumable packs per category, but
					// we can be more flexible in the future
					//get the 3 packs
					foreach (ConsumablePack pack in AppManager.Instance.StorageManager.Configuration.ConsumablePacks.Items)
					{
						if (pack.Category == item.Category)
						{
							// Packs keep config order until three are found; later matching packs
							// are ignored.
							packs[packCount] = pack;
							packCount++;
							if (packCount >= MAX_PACKS_PER_CATEGORY) { break; }
						}
					}

					if (packCount > 0)
					{
						if (needSaleTopBracket)
						{
							if (AreAnyOfThesePacksCurrentlyOnSale(packs))
							{
								AddSaleTopBracket(string.Format(Strings.GetString("SALE! UP TO {0}% OFF!"), sale.MaxPercentOff));
								needSaleTopBracket = false;
								isSaleBracketOpen = true;
							}
						}
						else if (isSaleBracketOpen && !AreAnyOfThesePacksCurrentlyOnSale(packs))
						{
							// Re-arms the top bracket so a later run of sale columns gets its own
							// bracket pair.
							AddSaleBottomBracket(sale.SaleEndDate);
							needSaleTopBracket = true;
							isSaleBracketOpen = false;
						}

						AddConsumableItem(packs, item);
					}
				}
			}
		}

		// Closes a bracket still open after the last column so every top has a matching bottom.
		if (isSaleBracketOpen)
		{
			AddSaleBottomBracket(sale.SaleEndDate);
		}
	}

	/// <summary>
	/// Instantiate the item(s) that display (and buy) a set of consumable packs (aka creates a column)
	/// </summary>
	/// <param name="aPacks"></param>
	/// <param name="cType"></param>
	private void AddConsumableItem(ConsumablePack[] aPacks, Consumable cType)
	{
		// Sort by quantity, empty slots last
	
		bool swapped = false;
	
		// Selection-style sort over the three slots: nulls move right, others ascend by Quantity,
		// e.g. [10, null, 5] becomes [5, 10, null].
		for(int currentCount = 0; currentCount < 2; currentCount++)
		{
			for(int nextCount = currentCount + 1; nextCount < 3; nextCount++)
			{
				swapped = false;
				
				if(aPacks[currentCount] == null)
				{
					swapped = true;
				}
				else if(aPacks[nextCount] == null)
				{
					swapped = false;
				}
				else if(aPacks[currentCount].Quantity > aPacks[nextCount].Quantity)
				{
					swapped = true;
				}
				
				if(swapped == true)
				{
					ConsumablePack packTemp = aPacks[currentCount];
					aPacks[currentCount] = aPacks[nextCount];
					aPacks[nextCount] = packTemp;
				}
			}
		}
	
		// Instantiate the item and add it to the table
		GameObject go = (GameObject) GameObject.Instantiate(consumablePrefab);
		if (go != null)
		{
			// Just making sure that it's not going to crash because the initial list command somehow wasn't done correctly
			ConsumableItem cItem = go.GetComponent<ConsumableItem>();
			// The column is only added to the table once its component is set up; a prefab without
			// ConsumableItem is left instantiated but never shown.
			if (cItem != null)
			{
				cItem.Set(aPacks, MAX_PACKS_PER_CATEGORY, cType, OnConsumableItemClick);

				table.AddItem(go);
				ShellMenu.SetForwardEventsTarget(go, table.gameObject);
			}
		}
	}

	private void OnConsumableItemClick(ConsumablePack consumablePack)
	{
		// Remembered because the purchase result arrives later through OnBuyConsumable; a second
		// click before then overwrites it.
		_productToBuy = consumablePack;

		// Go and buy
		AppManager.Instance.StorageManager.BuyConsumablePack(consumablePack, OnBuyConsumable, false, false);
	}

	public void OnBuyConsumable(bool success)
	{
		if (success)
		{
			// show purchased confirm dialog
			ShellManager.Instance.ShowConsumeablePurchasedDialog(_productToBuy.Category, _productToBuy.Quantity, false, OnNotificationClose);

			// Refresh rebuilds the owned counts and columns, but _productToBuy still holds the
			// bought pack for the report below.
			Refresh();
			int costForCurrency = _productToBuy.GetPriceForUser();
			bool isHardCurrency = _productToBuy.PriceCurrencyType == ECurrencyType.HARD;
			ShellManager.Instance.UpdateMenusAfterConsumableBought();

			GameAnalytics.ReportCurrencySpentOnAnItem(isHardCurrency, costForCurrency, _productToBuy.Name, _productToBuy.Category);
		}
	}

	/// <summary>
	/// Notification say close so we do this here
	/// </summary>
	/// <param name="success"></param>
	public void OnNotificationClose(bool success)
	{
		// Nothing really to do here right now.
	}

	/// <summary>
	/// Add a section header to the table, and set up the forwarder
	/// </summary>
	/// <param name="title"></param>
	private void AddHeader(string title)
	{
		// Instantiate the header and add it to the table
		GameObject go = (GameObject) GameObject.Instantiate(draftPicksHeaderPrefab);
		if (go != null)
		{
			table.AddItem(go);
			DraftPicksHeader item = go.GetComponent<DraftPicksHeader>();
			item.Set (title);
			ShellMenu.SetForwardEventsTarget(go, table.gameObject);
		}
	}

	private bool AreAnyOfThesePacksCurrentlyOnSale(ConsumablePack[] apacks)
	{
		int count = apacks.Length;
		for(int i=0;i<count;i++)
		{
			if(apacks[i] != null && apacks[i].IsCurrentlyOnSale())
			{
				return true;
			}
		}
		return false;
	}

	private void AddSaleTopBracket(string strText)
	{
		// Instantiate the bracket and add it to the table
		GameObject go = (GameObject) GameObject.Instantiate(saleTopBracketPrefab);
		if (go != null)
		{
			table.AddItem(go);
			SaleTopItem item = go.GetComponent<SaleTopItem>();
			item.Set(strText);
			ShellMenu.SetForwardEventsTarget(go, table.gameObject);
		}
	}

	private void AddSaleBottomBracket(DateTime saleEndDateTime)
	{
		// Instantiate the bracket and add it to the table
		GameObject go = (GameObject) GameObject.Instantiate(saleBottomBracketPrefab);
		if (go != null)
		{
			table.AddItem(go);
			SaleBottomItem item = go.GetComponent<SaleBottomItem>();
			item.Set(saleEndDateTime);
			ShellMenu.SetForwardEventsTarget(go, table.gameObject);
		}
	}

	private void AddFanRewardsItem(UserTieredSpendingEventData utsed)
	{
		// The banner comes from the parent menu rather than a prefab held here.
		GameObject go = parent.CreateFullFanRewardsItem();
		if (go != null)
		{
			table.AddItem(go);
			ShellMenu.SetForwardEventsTarget(go, table.gameObject);
			
			TieredSpenderItem tsItem = go.GetComponent<TieredSpenderItem>();
			if(tsItem != null)
			{
				tsItem.Init(utsed);
			}
		}
	}
}
