/*
 * Shows one reward: either a free agent card, or an icon with a count and an optional name for a
 * consumable, mystery box, draft pick or currency. Set first hides every root, then checks the
 * reward kinds in a fixed order. Each kind that is present overwrites the shared icon, count and
 * name, so the last one present wins. Currency sets the icon and count but keeps any name from
 * earlier kinds: a consumable plus 100 hard currency shows GoldGraphic with 100 next to the
 * consumable's name. The icon is made pixel-perfect and then shrunk to fit the first scale
 * recorded.
 */
using Zenmetor.Localization;
using UnityEngine;

public class RewardItem : MonoBehaviour
{
	public GameObject FreeAgentRoot;
	public PlayerItem FreeAgent;
	
	public GameObject ConsumablesRoot;
	public UILabel ConsumablesCountLabel;
	
	public GameObject DraftPickRoot;
	public UILabel DraftPickCountLabel;
	
	public GameObject CurrencyRoot;
	public UILabel CurrencyCountLabel;
	
	public GameObject ItemIconRoot;
	public UISprite ItemIconSprite;
	public UILabel ItemIconCount;
	
	public GameObject CircleWithAbbreviationRoot;
	public UILabel AbbreviationLabel;
	public UILabel AbbreviationCountLabel;

	public GameObject NameRoot;
	public UILabel ItemNameLabel;
	
	public float ItemIconScale = 1.0f;
	
	/// <summary>
	/// Zero means not yet captured; the sprite's scale from the first Set that shows an icon
	/// becomes the box every later icon is fitted into.
	/// </summary>
	private Vector3 originalIconSize = Vector3.zero;

	public void Set( RewardData rewardData )
	{
		Configuration configuration = AppManager.Instance.StorageManager.Configuration;
		
		string icon = null;
		int count = 0;
		string name = null; // optional, only used for Consumables and Draft Pick
		bool displayName = false;
		
		// Every root starts hidden, so a reused item never shows parts of its previous reward.
		if (FreeAgentRoot != null)
		{
			FreeAgentRoot.SetActive(false);
		}
		
		if (ConsumablesRoot != null)
		{
			ConsumablesRoot.SetActive(false);
		}
		
		if (DraftPickRoot != null)
		{
			DraftPickRoot.SetActive(false);
		}
		
		if (CurrencyRoot != null)
		{
			CurrencyRoot.SetActive(false);
		}
		
		if (CircleWithAbbreviationRoot != null)
		{
			CircleWithAbbreviationRoot.SetActive(false);
		}
		
		if (ItemIconRoot != null)
		{
			ItemIconRoot.SetActive(false);
		}
		
		// Free agent is a reward
		string freeAgentRewardID = null;
		// Which free agent to show depends on whether the user already owns the listed one; the
		// final ID comes from RewardData.
		if (!string.IsNullOrEmpty(rewardData.FreeAgentID))
		{
			// We have a free agent ID - need to determine if we should display the player
			if (!AppManager.Instance.StorageManager.UserData.IsPlayerOwned(rewardData.FreeAgentID, false))
			{
				// We don't already own this player - display him as can't get this one, but one of these
				// is available.
				freeAgentRewardID = rewardData.GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster();
			} else {
				// We own this player - get the first ID that the user can get, but has not gotten previously
				freeAgentRewardID = rewardData.FreeAgentIDToDisplayForLocalUser();
			}
		}
		
		if (!string.IsNullOrEmpty(freeAgentRewardID) && FreeAgent != null)
		{
			FreeAgentRoot.SetActive(true);
			FreeAgent.Set( freeAgentRewardID );
		}
		
		// Consumable is reward
		if (!string.IsNullOrEmpty(rewardData.ConsumableID) && rewardData.ConsumableCount > 0)
		{
			// Consumables are looked up by category. If none matches, the root and count still
			// show, but with no icon or name.
			Consumable consumable = configuration.Consumables.FindByCategory(rewardData.ConsumableID);
			
			if (consumable != null)
			{
				icon = consumable.Icon;
				count = rewardData.ConsumableCount;
				displayName = true;
				name = consumable.Category;
			}
		
			if (ConsumablesRoot != null)
			{
				ConsumablesRoot.SetActive( true );
				
				if (ConsumablesCountLabel != null)
				{
					if (displayName && ItemNameLabel != null)
					{
						// The "x" suffix appears only when a name label will also show, so a count
						// of 3 reads "3x".
						ConsumablesCountLabel.text = string.Format("{0}x",rewardData.ConsumableCount);
					} else {
						ConsumablesCountLabel.text = rewardData.ConsumableCount.ToString();
					}
				}
			}
		}
		
		// Mystery box is reward
		if (!string.IsNullOrEmpty(rewardData.MysteryBoxID) && rewardData.MysteryBoxCount > 0)
		{
			MysteryBox mysteryBox = configuration.GetMysteryBox(rewardData.MysteryBoxID);
			
			if ( mysteryBox != null )
			{
				icon = mysteryBox.GetIconName;
				count = rewardData.MysteryBoxCount;
				displayName = true;
				name = mysteryBox.Name;
			}
		}
		
		// Draft pick is reward
		if (!string.IsNullOrEmpty(rewardData.DraftPickID) && rewardData.DraftPickCount > 0)
		{
			DraftPick draftPick = configuration.GetDraftPick(rewardData.DraftPickID);
			
			if (draftPick != null)
			{
				icon = draftPick.Icon;
				count = rewardData.DraftPickCount;
				displayName = true;
				name = draftPick.Name;
			}
			
			// A draft pick with no icon falls back to a circle with a localized abbreviation; the
			// empty icon keeps the item icon hidden unless currency sets one.
			if ( draftPick != null && string.IsNullOrEmpty( draftPick.Icon ) )
			{
				if (CircleWithAbbreviationRoot != null)
				{
					CircleWithAbbreviationRoot.SetActive(true);
					
					if (AbbreviationLabel != null)
					{
						AbbreviationLabel.text = Zenmetor.Localization.Strings.GetString( draftPick.Abbreviation );
					}
					
					if (AbbreviationCountLabel != null)
					{
						if (displayName && ItemNameLabel != null)
						{
							AbbreviationCountLabel.text = string.Format("{0}x",rewardData.DraftPickCount);
						} else {
							AbbreviationCountLabel.text = rewardData.DraftPickCount.ToString();
						}
					}
				}
			}
		}
		
		// Hard currency is reward
		if (rewardData.HardCurrency > 0)
		{
			// Soft currency is checked after hard, so a reward carrying both shows only the cash
			// icon and amount.
			icon = "GoldGraphic";
			count = rewardData.HardCurrency;
		}
		 
		// Soft currency is reward
		if (rewardData.SoftCurrency > 0)
		{
			icon = "CashGraphic";
			count = rewardData.SoftCurrency;
		}
		
		// Did we get an icon to display?
		if (!string.IsNullOrEmpty(icon))
		{
			if (ItemIconRoot != null)
			{
				ItemIconRoot.SetActive(true);
			}
			
			if (ItemIconSprite != null)
			{
				// Recorded before MakePixelPerfect changes the scale, so the size the sprite was
				// laid out at becomes the fit box.
				if (originalIconSize == Vector3.zero)
				{
					originalIconSize = ItemIconSprite.transform.localScale;
				}
				
				ItemIconSprite.spriteName = icon;
				ItemIconSprite.MakePixelPerfect();
				
				if (originalIconSize != Vector3.zero)
				{
					Vector3 newSize = ItemIconSprite.transform.localScale;
					
					float widthScale = 1.0f;
					if (originalIconSize.x > 0)
					{
						widthScale = newSize.x / originalIconSize.x;
					}
					
					float heightScale = 1.0f;
					if (originalIconSize.y > 0)
					{
						heightScale = newSize.y / originalIconSize.y;
					}
					
					// Divides by the larger ratio so the icon fits inside the box and keeps its
					// shape. For example, a 100x100 box and a 200x120 sprite give ratios 2 and
					// 1.2; dividing by 2 yields 100x60.
					newSize /= Mathf.Max(widthScale, heightScale);
					
					ItemIconSprite.transform.localScale = newSize;
				}
			}
			
			if (ItemIconCount != null)
			{
				if (displayName && ItemNameLabel != null)
				{
					// Here the "x" format goes through localization, unlike the literal formats
					// used for the other count labels.
					ItemIconCount.text = string.Format( Zenmetor.Localization.Strings.GetString("{0}x"), count);
				} else {
					ItemIconCount.text = count.ToString();
				}
			}
		}
		
		// Display name?
		if (NameRoot != null)
		{
			NameRoot.SetActive(displayName);
		}
		
		if (displayName && ItemNameLabel != null)
		{
			// The name is looked up as a localization key, so the key must match the consumable
			// category or configured name.
			ItemNameLabel.text = Zenmetor.Localization.Strings.GetString(name);
		}
	}
}
