/*
 * Runs a draft-pick roulette dialog that lists candidate players, charges or consumes the pick,
 * spins the list and reveals the won player. Init computes the pick's soft, hard and ring prices,
 * fills the first three rows and then either goes straight to DraftPressed or shows the matching
 * buy or open button. DraftPressed fills the remaining rows and picks playerToBuy, then buys the
 * pick or opens an owned copy. OnDraftPickOpen stores the winner and saves, and its save callback
 * OnDraftPickOpenComplete calls Spin. Update polls the chosen tween group each frame and, once
 * nothing in it is enabled, shows the acquired-player dialog, whose close callback either closes
 * this dialog or re-runs Init for another round.
 */
using System.Collections.Generic;

public class DialogOpenDraftPick : UIDialog
{
	/// <summary>
	/// Rows shown before the spin; InitFirstPlayers fills slots 0 to 2 and InitRestPlayers
	/// continues from slot 3.
	/// </summary>
	const int INITIAL_ITEMS_COUNT = 3;
	/// <summary>
	/// Total roulette slots; the last three (37, 38 and 39) form the fixed ending, with the winner
	/// at slot 38.
	/// </summary>
	const int ROULETTE_ENTRIES_COUNT = 40;

	public UnityEngine.Transform PlayersListRoot;
	/// <summary>
	/// Candidate tweenGroup ids; Spin picks one at random, and only tweens carrying that group play
	/// and are polled.
	/// </summary>
	public int[] rollTweenGroups;
	public UnityEngine.GameObject PlayerItemPrefab;
	public UnityEngine.GameObject SelectorObject;
	public ControlStateController OpenButtonController;
	public ControlStateController BuySoftButtonController;
	public ControlStateController BuyHardButtonController;
	public ControlStateController BuyConsumableButtonController;
	public ControlStateController CloseButtonController;
	public UILabel PriceSoftLabel;
	public UILabel PriceHardLabel;
	public UILabel PriceGreenRingLabel;
	public UILabel PriceBlueRingLabel;
	public UILabel PricePurpleRingLabel;
	public UILabel OpenLabel;
	public UILabel BuySoftLabel;
	public UILabel BuyHardLabel;
	public UILabel BuyConsumableLabel;
	public UnityEngine.GameObject GreenRing;
	public UnityEngine.GameObject BlueRing;
	public UnityEngine.GameObject PurpleRing;
	/// <summary>
	/// Marker transforms; the ring icons and the consumable buy label are moved onto the single,
	/// double or triple set depending on how many ring types are priced.
	/// </summary>
	public UnityEngine.Transform SinglePrice1;
	public UnityEngine.Transform SingleBuyLabelPos;
	public UnityEngine.Transform DoublePrice1;
	public UnityEngine.Transform DoublePrice2;
	public UnityEngine.Transform DoubleBuyLabelPos;
	public UnityEngine.Transform TriplePrice1;
	public UnityEngine.Transform TriplePrice2;
	public UnityEngine.Transform TriplePrice3;
	public UnityEngine.Transform TripleBuyLabelPos;
	/// <summary>
	/// Vertical step between rows; in InitRestPlayers, slots 6 to 34 advance by DoubleItemSpacing
	/// instead.
	/// </summary>
	public float DefaultItemSpacing = 120.0f;
	public float DoubleItemSpacing = 240.0f;
	public UILabel ListDescriptionLabel;
	public UILabel RollDescriptionLabel;
	public UILabel HeaderLabel;
	public UILabel DescriptionLabel;

	/// <summary>
	/// Row components indexed by slot, created on first use and reused in later rounds, so a new
	/// round only replaces their content through Set.
	/// </summary>
	PlayerItem[] potentialPlayerInstances = new PlayerItem[ROULETTE_ENTRIES_COUNT];
	/// <summary>
	/// Player IDs already placed in rows; it is passed to every store-manager pick so a player is
	/// not drawn into two rows.
	/// </summary>
	List<string> playerExclusionList = new List<string>();

	/// <summary>
	/// Collected in Init from PlayersListRoot; Spin, SkipPressed, Update and StopSpin all iterate
	/// this array.
	/// </summary>
	UITweener[] rollTweens;
	/// <summary>
	/// True only while the chosen tween group is running; Update and SkipPressed do nothing
	/// otherwise.
	/// </summary>
	public bool started;
	int currentTweenGroup;
	DraftPick draftPick;
	TransactionDefinition draftPickTransactionDef;

	PriceObjectCurrency[] draftPickCurrencyObjs;
	PriceObjectConsumable[] draftPickConsumableObjs;
	int draftPickHardCost;
	int draftPickSoftCost;
	int draftPickGreenRingCost;
	int draftPickBlueRingCost;
	int draftPickPurpleRingCost;

	/// <summary>
	/// The player the roulette lands on: chosen in InitRestPlayers, placed at slot 38, then stored
	/// by OnDraftPickOpen and shown by Update or StopSpin.
	/// </summary>
	PlayerData playerToBuy;
	/// <summary>
	/// Filled through the out parameter of AddNewlyAcquiredPlayerToTeam in OnDraftPickOpen.
	/// </summary>
	ERosterPositionType rosterPos;

	bool _closeAfterFirstPurchase;
	bool _openRightAway;
	bool _canAfford;

	/// <summary>
	/// Init with draft pick.
	/// </summary>
	/// <param name="dp">Dp.</param>
	/// <param name="openRightAway">ShouldOpenRightAwayWithoutPurchasing (tutorial)</param>
	/// <param name="playerExclusionList">If not null, player IDs listed here will be excluded from 
	/// the draft pick results, to avoid duplicates between quick generation selections.</param>
	/// <param name="closeAfterFirstPurchase">Close the Container on first purchase, not including response from Notification.</param>
	public void Init(DraftPick dp, bool openRightAway, List<string> playerExclusionList = null, bool runAgain = false, bool closeAfterFirstPurchase = false, bool canAfford = false)
	{
		// Caches the pick and its price totals first, because UpdateButtonsAndPrices, DraftPressed
		// and the analytics reports all read these fields.
		draftPick = dp;

		draftPickTransactionDef = dp.GetTransactionDefinition();
		draftPickCurrencyObjs = draftPickTransactionDef.CurrencyPriceObjects.ToArray();
		draftPickConsumableObjs = draftPickTransactionDef.ConsumablePriceObjects.ToArray();
		// Each cost is the total for one currency or ring type; zero means the pick is not priced
		// in that type, which is how UpdateButtonsAndPrices chooses which buy button to show.
		draftPickSoftCost = PriceObjectCurrency.GetTotalCost(draftPickCurrencyObjs, ECurrencyType.SOFT);
		draftPickHardCost = PriceObjectCurrency.GetTotalCost(draftPickCurrencyObjs, ECurrencyType.HARD);
		draftPickGreenRingCost =  PriceObjectConsumable.GetTotalCost(draftPickConsumableObjs, ConsumableType.GREEN_RING);
		draftPickBlueRingCost = PriceObjectConsumable.GetTotalCost(draftPickConsumableObjs, ConsumableType.BLUE_RING);
		draftPickPurpleRingCost = PriceObjectConsumable.GetTotalCost(draftPickConsumableObjs, ConsumableType.PURPLE_RING);

		_openRightAway = openRightAway;
		_closeAfterFirstPurchase = closeAfterFirstPurchase;
		_canAfford = canAfford;

		// only updated when 'forced' to a new value.
		this.playerExclusionList.Clear();
		// When a list is given, the field refers to the caller's list object itself, so every
		// later AddToExclusionList call also adds to the caller's list.
		if (playerExclusionList != null)
		{
			this.playerExclusionList = playerExclusionList;
		}
		
		// Passing true includes inactive children; every tween is reset and disabled so a group
		// left running from a previous round does not count as active in Update.
		rollTweens = PlayersListRoot.GetComponentsInChildren<UITweener>(true);
		for(int i=0; i<rollTweens.Length; i++)
		{
			rollTweens[i].Reset();
			rollTweens[i].enabled = false;
		}

		if(HeaderLabel != null)
		{
			HeaderLabel.text = Zenmetor.Localization.Strings.GetString(dp.Name).ToUpper();
		}
		
		// init first three players from packs
		if (!InitFirstPlayers())
		{
			// InitFirstPlayers has already shown a popup and closed the dialog when no player is
			// available, so nothing else may run.
			return;
		}

		// The immediate path skips showing prices and goes straight to the purchase or open.
		if (openRightAway)
		{
			DraftPressed();
		}
		else
		{
			UpdateButtonsAndPrices(runAgain);
		}
	}

	/// <summary>
	/// Sets the action labels and shows exactly the button that matches how the pick is paid for,
	/// hiding the roulette selector until a spin starts.
	/// </summary>
	private void UpdateButtonsAndPrices(bool again)
	{
		SelectorObject.SetActive(false);
		ListDescriptionLabel.gameObject.SetActive(true);
		RollDescriptionLabel.gameObject.SetActive(true);

		//check if we own a copy of this draftpick
		bool firstRoundPick = false;
		// Zero owned copies means the pick must be bought; any owned copy shows only the Open
		// button.
		int pickOwnedCount = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(draftPick);
		if (pickOwnedCount == 0)
		{
			firstRoundPick = true;
		}
		else
		{
			firstRoundPick = false;
		}

		// The green ring flag; with the blue and purple flags it decides how many ring icons are
		// laid out below.
		bool doesticketCost = draftPickGreenRingCost > 0;
		bool doesBlueRingCost = draftPickBlueRingCost > 0;
		bool doesPurpleRingCost = draftPickPurpleRingCost > 0;
		bool hasRingCost = draftPickGreenRingCost > 0 || draftPickBlueRingCost > 0 || draftPickPurpleRingCost > 0;

		// A repeat round uses the "Again" texts; a pick priced in any ring type uses "Trade"
		// wording on all four labels instead of "Open" and "Buy".
		if(again)
		{
			if(hasRingCost )
			{
				if(OpenLabel != null)
				{
					OpenLabel.text = Zenmetor.Localization.Strings.GetString("Trade Again");
				}

				if(BuySoftLabel != null)
				{
					BuySoftLabel.text = Zenmetor.Localization.Strings.GetString("Trade Again");
				}
				
				if(BuyHardLabel != null)
				{
					BuyHardLabel.text = Zenmetor.Localization.Strings.GetString("Trade Again");
				}

				if(BuyConsumableLabel != null)
				{
					BuyConsumableLabel.text = Zenmetor.Localization.Strings.GetString("Trade Again");
				}
			}
			else
			{
				if(OpenLabel != null)
				{
					OpenLabel.text = Zenmetor.Localization.Strings.GetString("Open Again");
				}

				if(BuySoftLabel != null)
				{
					BuySoftLabel.text = Zenmetor.Localization.Strings.GetString("Buy Again");
				}
				
				if(BuyHardLabel != null)
				{
					BuyHardLabel.text = Zenmetor.Localization.Strings.GetString("Buy Again");
				}

				if(BuyConsumableLabel != null)
				{
					BuyConsumableLabel.text = Zenmetor.Localization.Strings.GetString("Buy Again");
				}
			}

		}
		else
		{
			if(hasRingCost )
			{
				if(OpenLabel != null)
				{
					OpenLabel.text = Zenmetor.Localization.Strings.GetString("Trade");
				}
				
				if(BuySoftLabel != null)
				{
					BuySoftLabel.text = Zenmetor.Localization.Strings.GetString("Trade");
				}
				
				if(BuyHardLabel != null)
				{
					BuyHardLabel.text = Zenmetor.Localization.Strings.GetString("Trade");
				}

				if(BuyConsumableLabel != null)
				{
					BuyConsumableLabel.text = Zenmetor.Localization.Strings.GetString("Trade");
				}
			}
			else
			{
				if(OpenLabel != null)
				{
					OpenLabel.text = Zenmetor.Localization.Strings.GetString("Open");
				}
				
				if(BuySoftLabel != null)
				{
					BuySoftLabel.text = Zenmetor.Localization.Strings.GetString("Buy");
				}
				
				if(BuyHardLabel != null)
				{
					BuyHardLabel.text = Zenmetor.Localization.Strings.GetString("Buy");
				}

				if(BuyConsumableLabel != null)
				{
					BuyConsumableLabel.text = Zenmetor.Localization.Strings.GetString("Buy");
				}
			}

		}

		if(CloseButtonController != null)
		{
			CloseButtonController.BringIn();
		}

		// Only one buy button is offered, in priority order soft, then hard, then rings; for
		// example, a pick costing 100 soft and 5 hard shows only the soft button.
		if(firstRoundPick)
		{
			if(DescriptionLabel != null)
			{
				DescriptionLabel.text = Zenmetor.Localization.Strings.GetString(draftPick.Description);
			}

			if(PriceSoftLabel != null)
			{
				PriceSoftLabel.text = draftPickSoftCost.ToString();
			}
			
			if(PriceHardLabel != null)
			{
				PriceHardLabel.text = draftPickHardCost.ToString();
			}

			if(PriceGreenRingLabel != null)
			{
				PriceGreenRingLabel.text = draftPickGreenRingCost.ToString();
			}
			
			if(PriceBlueRingLabel != null)
			{
				PriceBlueRingLabel.text = draftPickBlueRingCost.ToString();
			}

			if(PricePurpleRingLabel != null)
			{
				PricePurpleRingLabel.text = draftPickPurpleRingCost.ToString();
			}

			if(draftPickSoftCost > 0)
			{
				if(OpenButtonController != null)
				{
					OpenButtonController.DismissImmediate();
				}
				if(BuySoftButtonController != null)
				{
					BuySoftButtonController.BringIn();
				}
				
				if(BuyHardButtonController != null)
				{
					BuyHardButtonController.DismissImmediate();
				}

				if(BuyConsumableButtonController != null)
				{
					BuyConsumableButtonController.DismissImmediate();
				}
			}
			else if(draftPickHardCost > 0)
			{
				if(OpenButtonController != null)
				{
					OpenButtonController.DismissImmediate();
				}
				if(BuySoftButtonController != null)
				{
					BuySoftButtonController.DismissImmediate();
				}
				
				if(BuyHardButtonController != null)
				{
					BuyHardButtonController.BringIn();
				}

				if(BuyConsumableButtonController != null)
				{
					BuyConsumableButtonController.DismissImmediate();
				}
			}
			else if(hasRingCost)
			{
				// All three icons are hidden first so an icon from an earlier layout does not stay
				// visible.
				GreenRing.SetActive(false);
				BlueRing.SetActive(false);
				PurpleRing.SetActive(false);
				// Counts the priced ring types; for example, green and purple priced gives 2,
				// which selects the double layout.
				int ringTypes = (doesticketCost?1:0) + (doesBlueRingCost?1:0) + (doesPurpleRingCost?1:0);
				if(ringTypes == 1)
				{
					UnityEngine.GameObject ring = null;
					// Slot one takes the first priced type in the order blue, green, purple.
					if(doesBlueRingCost)
					{
						ring = BlueRing;
					}
					else if(doesticketCost)
					{
						ring = GreenRing;
					}
					else if(doesPurpleRingCost)
					{
						ring = PurpleRing;
					}
					ring.transform.localPosition = SinglePrice1.localPosition;
					ring.SetActive(true);
					BuyConsumableLabel.transform.localPosition = SingleBuyLabelPos.localPosition;
					
				}
				else if(ringTypes == 2)
				{
					UnityEngine.GameObject ring1 = null;
					UnityEngine.GameObject ring2 = null;
					bool greenUsed = false;
					bool blueUsed = false;
					bool purpleUsed = false;
					if(doesBlueRingCost)
					{
						ring1 = BlueRing;
						blueUsed = true;
					}
					else if(doesticketCost)
					{
						ring1 = GreenRing;
						greenUsed = true;
					}
					else if(doesPurpleRingCost)
					{
						ring1 = PurpleRing;
						purpleUsed = true;
					}

					// The next slot takes the next priced type in the same order that is not yet
					// used; for green and purple, ring1 is green and ring2 is purple.
					if(doesBlueRingCost && !blueUsed)
					{
						ring2 = BlueRing;
					}
					
					else if(doesticketCost && !greenUsed)
					{
						ring2 = GreenRing;
					}
					
					else if(doesPurpleRingCost && !purpleUsed)
					{
						ring2 = PurpleRing;
					}
					ring1.transform.localPosition = DoublePrice1.localPosition;
					ring1.SetActive(true);
					ring2.transform.localPosition = DoublePrice2.localPosition;
					ring2.SetActive(true);
					BuyConsumableLabel.transform.localPosition = DoubleBuyLabelPos.localPosition;

				}
				else if(ringTypes == 3)
				{
					UnityEngine.GameObject ring1 = null;
					UnityEngine.GameObject ring2 = null;
					UnityEngine.GameObject ring3 = null;
					bool greenUsed = false;
					bool blueUsed = false;
					bool purpleUsed = false;
					if(doesBlueRingCost)
					{
						ring1 = BlueRing;
						blueUsed = true;
					}
					else if(doesticketCost)
					{
						ring1 = GreenRing;
						greenUsed = true;
					}
					else if(doesPurpleRingCost)
					{
						ring1 = PurpleRing;
						purpleUsed = true;
					}
					
					// With all three priced, the order is always blue, green, purple across the
					// three slots.
					if(doesBlueRingCost && !blueUsed)
					{
						ring2 = BlueRing;
						blueUsed = true;
					}
					else if(doesticketCost && !greenUsed)
					{
						ring2 = GreenRing;
						greenUsed = true;
					}
					else if(doesPurpleRingCost && !purpleUsed)
					{
						ring2 = PurpleRing;
						purpleUsed = true;
					}
					
					if(doesBlueRingCost && !blueUsed)
					{
						ring3 = BlueRing;
					}
					
					else if(doesticketCost && !greenUsed)
					{
						ring3 = GreenRing;
					}
					
					else if(doesPurpleRingCost && !purpleUsed)
					{
						ring3 = PurpleRing;
					}

					ring1.transform.localPosition = TriplePrice1.localPosition;
					ring1.SetActive(true);
					ring2.transform.localPosition = TriplePrice2.localPosition;
					ring2.SetActive(true);
					ring3.transform.localPosition = TriplePrice3.localPosition;
					ring3.SetActive(true);
					BuyConsumableLabel.transform.localPosition = TripleBuyLabelPos.localPosition;
					
				}
				
				if(OpenButtonController != null)
				{
					OpenButtonController.DismissImmediate();
				}
				if(BuySoftButtonController != null)
				{
					BuySoftButtonController.DismissImmediate();
				}
				
				if(BuyHardButtonController != null)
				{
					BuyHardButtonController.DismissImmediate();
				}

				if(BuyConsumableButtonController != null)
				{
					// The ring button is shown only when opening right away or when the caller
					// passed canAfford; otherwise the prices are shown without a button.
					if(!_openRightAway && !_canAfford)
					{
						BuyConsumableButtonController.DismissImmediate();
					}
					else
					{
						BuyConsumableButtonController.BringIn();
					}
				}

			}

		}
		else
		{
			// An owned copy costs nothing here, so only Open is offered.
			if(OpenButtonController != null)
			{
				OpenButtonController.BringIn();
			}

			if(BuySoftButtonController != null)
			{
				BuySoftButtonController.DismissImmediate();
			}

			if(BuyHardButtonController != null)
			{
				BuyHardButtonController.DismissImmediate();
			}

			if(BuyConsumableButtonController != null)
			{
				BuyConsumableButtonController.DismissImmediate();
			}
		}
	}

	/// <summary>
	/// Recording each drawn ID here is what keeps later draws in the same round from repeating it.
	/// </summary>
	void AddToExclusionList(string playerID)
	{
		if (playerExclusionList != null)
		{
			playerExclusionList.Add(playerID);
		}
	}

	/// <summary>
	/// Fills slots 0 to 2 and returns false, after closing the dialog, when the draft pick yields
	/// no player.
	/// </summary>
	bool InitFirstPlayers()
	{		
		// Resets the list to its start position before the rows are placed.
		PlayersListRoot.transform.localPosition = UnityEngine.Vector3.zero;
		
		// always include 1 lowest, 1 highest, 1 average
		PlayerData playerRegular = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick, playerExclusionList);

		if (playerRegular == null)
		{
			ShellManager.Instance.ShowNoPlayersAvailablePopup();
			// Close would wait for a dismiss that a dialog not yet brought in never runs.
			CloseImmediate();
			return false;
		}

		AddToExclusionList(playerRegular.ID);

		// The low and high picks are drawn relative to playerRegular, so the first three rows show
		// a spread of ratings.
		PlayerData playerLow = AppManager.Instance.StoreManager.GetLowestRatingPlayerFromDraftPick(draftPick, playerRegular, playerExclusionList);
		AddToExclusionList(playerLow.ID);

		PlayerData playerHigh = AppManager.Instance.StoreManager.GetHighestRatingPlayerFromDraftPick(draftPick, playerRegular, playerExclusionList);
		AddToExclusionList(playerHigh.ID);
		
		List<PlayerData> initialPlayers = new List<PlayerData>{playerRegular, playerLow, playerHigh};

		// add them to the list in random order
		for(int n = 0; n < INITIAL_ITEMS_COUNT; ++n) {
			// Each pass takes a random remaining player for slot n at y = n * spacing; with the
			// default 120, the rows sit at 0, 120 and 240.
			int randomIndex = UnityEngine.Random.Range(0, initialPlayers.Count);
			AddPlayerEntry(initialPlayers[randomIndex], n, n * DefaultItemSpacing);
			initialPlayers.RemoveAt(randomIndex);
		}
		return true;
	}
	
	/// <summary>
	/// Fills slots 3 to 39 and chooses playerToBuy; it must run before OnDraftPickOpen, which reads
	/// that field.
	/// </summary>
	void InitRestPlayers()
	{	
		// Continues below the first three rows: 3 * 120 = 360 with the default spacing.
		float y = INITIAL_ITEMS_COUNT * DefaultItemSpacing;

		// Covers slots 3 to 36; the last three slots are filled separately below.
		for(int i = INITIAL_ITEMS_COUNT; i < ROULETTE_ENTRIES_COUNT - 3; ++i)
		{
			PlayerData player = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick, playerExclusionList, false);
			AddToExclusionList(player.ID);
			AddPlayerEntry(player, i, y);
			
			// The step is applied after placing slot i, so with defaults slots 3, 4, 5 and 6 sit
			// at 360, 480, 600 and 720, and slot 7 sits at 960.
			if (i > 5 && i < 35) {
				y += DoubleItemSpacing;
			} else {
				y += DefaultItemSpacing;
			}
		}
		
		// always include 3 worst to win ones: 1 lowest, 1 highest and 1 lowest
		// NOTE: the order of the adding affects the things that are going on:
		// * #37 MUST be the first A list
		// * #38 MUST be the player to win
		// * #39 MUST be the second A list
		playerToBuy = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick, playerExclusionList, false);
		AddToExclusionList(playerToBuy.ID);
		
		PlayerData playerLow = AppManager.Instance.StoreManager.GetLowestRatingPlayerFromDraftPick(draftPick, playerToBuy, playerExclusionList, false);
		AddToExclusionList(playerLow.ID);
		
		PlayerData playerHigh = AppManager.Instance.StoreManager.GetHighestRatingPlayerFromDraftPick(draftPick, playerToBuy, playerExclusionList, false);
		AddToExclusionList(playerHigh.ID);
		
		PlayerData playerLow2 = AppManager.Instance.StoreManager.GetLowestRatingPlayerFromDraftPick(draftPick, playerToBuy, playerExclusionList, false);
		AddToExclusionList(playerLow2.ID);
		
		// The winner at slot 38 always has playerLow on one side and either playerLow2 (when
		// isHigher, about two times in three) or playerHigh on the other; isHighFirst, about one
		// time in two, decides whether playerLow is at slot 37 or slot 39.
		bool isHighFirst = false;
		bool isHigher = false;
		if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
		{
			isHighFirst = true;
		}
		if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.33f)
		{
			isHigher = true;
		}
		AddPlayerEntry(isHighFirst? playerLow : (isHigher ? playerLow2 : playerHigh), ROULETTE_ENTRIES_COUNT - 3, y);
		y += DefaultItemSpacing;
		AddPlayerEntry(playerToBuy, ROULETTE_ENTRIES_COUNT - 2, y);
		y += DefaultItemSpacing;
		AddPlayerEntry(isHighFirst ? (isHigher ? playerLow2 : playerHigh) : playerLow, ROULETTE_ENTRIES_COUNT - 1, y);
		y += DefaultItemSpacing;
	}

	/// <summary>
	/// Creates a row the first time a slot is used and only refreshes its content afterwards, so y
	/// affects position only on creation.
	/// </summary>
	void AddPlayerEntry(PlayerData player, int index, float y)
	{
		if (potentialPlayerInstances[index] == null)
		{
			UnityEngine.GameObject playerItemPrefabInstance = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(PlayerItemPrefab);
			
			if (playerItemPrefabInstance != null)
			{
				playerItemPrefabInstance.transform.parent = PlayersListRoot;
				// Rows stack downward from PlayersListRoot, so y is negated.
				playerItemPrefabInstance.transform.localPosition = new UnityEngine.Vector3(0, -y, 0);
				playerItemPrefabInstance.transform.localScale = UnityEngine.Vector3.one;
				playerItemPrefabInstance.transform.localRotation = UnityEngine.Quaternion.identity;
				
				potentialPlayerInstances[index] = playerItemPrefabInstance.GetComponent<PlayerItem>();
			}
		}
		
		// The row reads everything it shows from the player ID.
		potentialPlayerInstances[index].Set(player.ID);		
	}

	/// <summary>
	/// Starts the draw: every button, including close, is hidden for the rest of the round.
	/// </summary>
	void DraftPressed()
	{
		if(OpenButtonController != null)
		{
			OpenButtonController.DismissImmediate();
		}
		if(BuySoftButtonController != null)
		{
			BuySoftButtonController.DismissImmediate();
		}
		
		if(BuyHardButtonController != null)
		{
			BuyHardButtonController.DismissImmediate();
		}

		if(BuyConsumableButtonController != null)
		{
			BuyConsumableButtonController.DismissImmediate();
		}

		if(CloseButtonController != null)
		{
			CloseButtonController.DismissImmediate();
		}

		bool firstRoundPick = false;

		//check if we own a copy of this draftpick
		int pickOwnedCount = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(draftPick);
		if (pickOwnedCount == 0)
		{
			firstRoundPick = true;
		}
		else
		{
			firstRoundPick = false;
		}

		// The remaining rows and playerToBuy must exist before buying or opening, because both
		// paths end in OnDraftPickOpen.
		InitRestPlayers();

		// An unowned pick is bought first and continues in OnDraftPickBuyComplete; an owned copy
		// opens directly.
		if (firstRoundPick)
		{
			AppManager.Instance.StorageManager.BuyDraftPick(draftPick, OnDraftPickBuyComplete);
		}
		else
		{
			OnDraftPickOpen();
		}

		// hack for game analytics
		if(false == AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick)
		{
			if(draftPick.IsPremium)
			{
				AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick = true;
				AppManager.Instance.StorageManager.SaveUserStatsData();
			}
		}
	}

	/// <summary>
	/// Ends the current spin early; once every tween in the group is disabled, Update sees the
	/// group as done on its next frame and shows the result.
	/// </summary>
	void SkipPressed()
	{
		if(started)
		{
			for(int w=0; w<rollTweens.Length; w++)
			{
				if(rollTweens[w].tweenGroup == currentTweenGroup)
				{
					if(rollTweens[w].enabled)
					{
						rollTweens[w].Reset();
						rollTweens[w].enabled = false;
					}
				}
			}	
		}
	}

	/// <summary>
	/// Starts the visible roulette; it runs only after the open has been saved, from
	/// OnDraftPickOpenComplete.
	/// </summary>
	void Spin()
	{
		OpenButtonController.Dismiss();
				
		// Without tween groups no tween is started here, yet started is still set so Update can
		// finish the round.
		if(rollTweens != null && rollTweenGroups != null && rollTweenGroups.Length > 0)
		{
			// pick a random tween group

			currentTweenGroup = rollTweenGroups[UnityEngine.Random.Range(0, rollTweenGroups.Length)];

			for(int i=0; i<rollTweens.Length; i++)
			{

				if(rollTweens[i].tweenGroup == currentTweenGroup)
				{
					rollTweens[i].Reset();
					rollTweens[i].Play(true);
				}
			}
		}
		
		started = true;
		SelectorObject.SetActive(true);
		ListDescriptionLabel.gameObject.SetActive(false);
		RollDescriptionLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Polls the chosen group each frame; the spin counts as finished when none of its tweens is
	/// still enabled.
	/// </summary>
	void Update()
	{
		if(started)
		{
			bool done = true;
			
			for(int i=0; i<rollTweens.Length; i++)
			{
				if(rollTweens[i].tweenGroup == currentTweenGroup)
				{
					if(rollTweens[i].enabled)
					{
						done = false;

					}
				}
			}	

			if(done)
			{
				// Cleared before showing the result so the acquired-player dialog is opened only
				// once per spin.
				started = false;
				
				ShellManager.Instance.ShowDialogPlayerAcquired(playerToBuy.ID, OnNotificationClose);
			}
		}
	}

	/// <summary>
	/// Result dialog callback: closes when set to close after the first purchase or when success is
	/// false; otherwise it starts a new round.
	/// </summary>
	public void OnNotificationClose(bool success)
	{
		if(_closeAfterFirstPurchase)
		{
			Close();
		}
		else if (success)
		{
			// Re-runs Init with runAgain true and canAfford false; passing null keeps the current
			// exclusion list object but clears it before new rows are drawn.
			OpenButtonController.BringIn();

			// prevents duplicates.
			Init(draftPick, false, null, true, false, false);
		}
		else
		{
			Close();
		}
	}

	/// <summary>
	/// On success, reports the spend for each priced type and continues the open; on failure,
	/// OnNotificationClose(false) closes the dialog.
	/// </summary>
	public void OnDraftPickBuyComplete(bool success)
	{
		if(success)
		{
			// FIRST ROUND DRAFT PICKS
			if(draftPickHardCost > 0)
			{
				GameAnalytics.ReportCurrencySpentOnAnItem(draftPickHardCost > 0, draftPickHardCost, draftPick.Name, RewardsManager.GetInternalCategoryNameForRewardType(RewardType.FirstRoundDraftPick));
			}
			if(draftPickBlueRingCost > 0)
			{
				GameAnalytics.ReportRingsSpentOnAnItem(ConsumableType.BLUE_RING, draftPickBlueRingCost, draftPick.Name, RewardsManager.GetInternalCategoryNameForRewardType(RewardType.FirstRoundDraftPick));
			}
			if(draftPickGreenRingCost > 0)
			{
				GameAnalytics.ReportRingsSpentOnAnItem(ConsumableType.GREEN_RING, draftPickGreenRingCost, draftPick.Name, RewardsManager.GetInternalCategoryNameForRewardType(RewardType.FirstRoundDraftPick));
			}
			if(draftPickPurpleRingCost > 0)
			{
				GameAnalytics.ReportRingsSpentOnAnItem(ConsumableType.PURPLE_RING, draftPickPurpleRingCost, draftPick.Name, RewardsManager.GetInternalCategoryNameForRewardType(RewardType.FirstRoundDraftPick));
			}
			
			OnDraftPickOpen();
		}
		else
		{
			OnNotificationClose(false);
		}

	}

	void OnDraftPickOpen()
	{
		// The progress indicator stays up until OnDraftPickOpenComplete hides it after the save.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		// Runs for both bought and owned picks, removing one copy by ID before the owned-picks
		// save below.
		AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Pop(draftPick.ID);
		// The won player is recorded as inactive and saved before the roster update.
		AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Add(playerToBuy.ID);	
		AppManager.Instance.StorageManager.SaveInactivePlayersData();

		// Update analytics stuff before we display new player.
		bool misc_user_data_changed = false;
		// The counters cap these reports at the first five opens and the first three hard-priced
		// opens; for example, a counter of 4 becomes 5 and reports, and the next open skips it.
		if(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewDraftPickCounter < 5)
		{			
			AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewDraftPickCounter += 1;
			GameAnalytics.ReportUsersEarlyDraftPick(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewDraftPickCounter,
				draftPick.Name,
				playerToBuy.ID, 
				playerToBuy.OverallRating,
				playerToBuy.Firstname + " " + playerToBuy.Lastname);
			misc_user_data_changed = true;
			
		}

		if(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter < 3 &&
		   draftPickHardCost > 0)
		{
			AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter += 1;
			GameAnalytics.ReportUsersEarlyHardCurrencyDraftPick(AppManager.Instance.StorageManager.UserData.MiscUserData.FirstFewHardCurrencyDraftPickCounter,
				draftPick.Name,
				playerToBuy.ID, 
				playerToBuy.OverallRating,
				playerToBuy.Firstname + " " + playerToBuy.Lastname);
			misc_user_data_changed = true;
		}

		if(AppManager.Instance.StoreManager.IsFirstTimeSpenderAvailable() && draftPick.IsPremium)
		{
			AppManager.Instance.StorageManager.UserData.MiscUserData.HasGottenFirstTimeSpenderDraftPick = true;
			misc_user_data_changed = true;
		}
		
		if(!AppManager.Instance.StorageManager.UserData.MiscUserData.HasOpenedAnyDraftPick)
		{
			AppManager.Instance.StorageManager.UserData.MiscUserData.HasOpenedAnyDraftPick = true;
			misc_user_data_changed = true;
		}
		
		// The misc data is saved once, whichever of the flags above changed.
		if(misc_user_data_changed)
		{
			AppManager.Instance.StorageManager.SaveMiscUserData();
		}
		bool userDataChanged = AppManager.Instance.StorageManager.UserData.AddNewlyAcquiredPlayerToTeam(playerToBuy.ID, out rosterPos);
		if (userDataChanged)
		{
		   AppManager.Instance.StorageManager.SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(false);
		}
		// The open continues in OnDraftPickOpenComplete once this save finishes.
		AppManager.Instance.StorageManager.SaveDraftPicksOwned(this.OnDraftPickOpenComplete);
	}

	/// <summary>
	/// Continues to the spin without checking success.
	/// </summary>
	public void OnDraftPickOpenComplete(bool success)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		ShellManager.Instance.UpdateMenusAfterPlayerBought();
		ShellManager.Instance.UpdateMetaDailyChallengeDraftPicks(draftPick, playerExclusionList);
		Spin();
		
		// this has to be recorded after spin, otherwise the player name is unknown
		if(draftPick != null)
		{
			GameAnalytics.ReportDraftPickOpen(draftPick.Name, playerToBuy.OverallRating);
		}
	}
	/// <summary>
	/// Disables every tween in every group, clears started so Update does not show the result
	/// again, and shows the result dialog directly.
	/// </summary>
	public void StopSpin()
	{
		for(int w=0; w<rollTweens.Length; w++)
		{
			rollTweens[w].enabled = false;
		}
		started = false;
		
		ShellManager.Instance.ShowDialogPlayerAcquired(playerToBuy.ID, OnNotificationClose);
	}
}
