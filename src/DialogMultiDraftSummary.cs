/*
 * Fills a summary dialog after a multi-draft purchase. Set passes the draft to the embedded
 * MultiDraftItem and totals the soft and hard costs from the draft's transaction definition to
 * price the buy-again button. It then adds one roster row per bought player to the table and shows
 * one icon per name supplied by the draft. BuyAgainAction closes the dialog and then asks the
 * MultiDraftItem to start another purchase, but only after the shell accepts the click.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows summary of multi draft player pick purchase
/// </summary>
public class DialogMultiDraftSummary : UIDialog
{
	private MultiDraft _md;
	
	public GameObject MultiDraftPickSummaryPrefab;
	public UILabel BuyAgainLabel;
	public UILabel price;
	
	public UIVTable table;

	public MultiDraftItem MultiDraftItem;
	public GameObject[] draftIcons;

	// Various needed per-draft cost info
	private TransactionDefinition multiDraftPickTransactionDef = null;
	private PriceObjectCurrency[] multiDraftPickCurrencyObjs = null;
	private int multiDraftPickHardCost;
	private int multiDraftPickSoftCost;
	
	public void Set(MultiDraft md)
	{
		_md = md;
		if (MultiDraftItem != null)
		{
			MultiDraftItem.Set(_md, null);
		}
		
		// Setup buy again
		multiDraftPickTransactionDef = _md.GetTransactionDefinition();
		
		// Set up text on the buy buttons
		multiDraftPickCurrencyObjs = multiDraftPickTransactionDef.CurrencyPriceObjects.ToArray();
		
		multiDraftPickSoftCost = PriceObjectCurrency.GetTotalCost(multiDraftPickCurrencyObjs, ECurrencyType.SOFT);
		multiDraftPickHardCost = PriceObjectCurrency.GetTotalCost(multiDraftPickCurrencyObjs, ECurrencyType.HARD);
		
		if (BuyAgainLabel != null)
		{
			BuyAgainLabel.text = Zenmetor.Localization.Strings.GetString("Buy Again!");
		}
		if (price != null)
		{
			// When both costs are positive, the hard cost is shown; when neither is, the price
			// label keeps its earlier text.
			if (multiDraftPickHardCost > 0)
			{
				price.text = multiDraftPickHardCost.ToString();
			}
			else if (multiDraftPickSoftCost > 0)
			{
				price.text = multiDraftPickSoftCost.ToString();
			}
		}
		
		// Rows are added from the last bought player to the first.
		for (int i=_md.BoughtPlayers.Count-1; i >= 0; --i)
		{
			AddPurchasedRosterItem(i);
		}

		SetIcons();
	}
	
	/// <summary>
	/// Repopulate the players
	/// </summary>
	private void AddPurchasedRosterItem(int index)
	{
		// Instantiate the box 'and' forward touches to it
		GameObject go = (GameObject) GameObject.Instantiate(MultiDraftPickSummaryPrefab);
		if (go != null)
		{
			// summarizes the roster item
			TeamRosterItem rosterItem = go.GetComponent<TeamRosterItem>();
			rosterItem.Set(_md.BoughtPlayers[index].ID, null, null, null);
			table.AddItem(go);
			SetForwardEventsTarget(go, table.gameObject);
		}
	}
	
	private void SetIcons()
	{
		GameObject go = null;
		List<string> listIconNames = _md.GetIconNames();
		int iconCount = listIconNames.Count;
		int displayed = 0;
		UISprite sprite = null;
		// Slot i shows icon name i while i is below the number of names; slots past that point, or
		// slots whose object has no child UISprite, are hidden. For example, 2 names and 4 slots
		// show slots 0 and 1.
		for(int i=0; i < draftIcons.Length; ++i)
		{
			++displayed;
			go = draftIcons[i];
			if (displayed <= iconCount && go != null)
			{
				sprite = go.GetComponentInChildren<UISprite>();
				if (sprite != null)
				{
					go.SetActive(true);
					sprite.spriteName = listIconNames[i];
				}
				else
				{
					go.SetActive(false);
				}
			}
			else if (go != null)
			{
				go.SetActive(false);
			}
		}
	}
	
	public void CloseAction()
	{
		Close();
		
		AppManager.Instance.GameSoundManager.PlayUISlide();
	}
	
	public void BuyAgainAction()
	{
		// Returns without closing or buying when the shell rejects the click.
		if (!ShellManager.Instance.ProposeClick(this.collider))
		{
			return;
		}
		
		CloseAction();
		
		if (this.MultiDraftItem != null)
		{
			this.MultiDraftItem.OnMultiDraftBuy();
		}
	}
}
