/*
 * Presents a limited-time store sale and sends the player to the matching store screen. Set reads
 * an ItemSale once: it stores the sale and its end time, picks the headline from whether the sale
 * is almost over, turns on one category panel and fills the discount and description text. Update
 * then rewrites the countdown every frame from the stored end time. ViewPressed uses the stored
 * sale's category flags to open a store screen before closing, so it relies on Set having run.
 */
using UnityEngine;

public class DialogMerchOnSale : UIDialog
{
    public UILabel TitleLabel;

    public UILabel OnSaleItemLabel;

    public UILabel DiscountLabel;

    public GameObject DraftPicks;

    public GameObject PositionDraftPicks;

    public GameObject AllDraftPicks;

    public GameObject Upgrades;

    public GameObject Consumables;

    public GameObject ThreePlayers;

    public GameObject Uniforms;

    public PlayerItem ThreePlayerPackPlayer1;

    public PlayerItem ThreePlayerPackPlayer2;

    public PlayerItem ThreePlayerPackPlayer3;

    public UILabel descriptionLabel;

    public UILabel viewLabel;

    public UILabel timeRemainingLabel;

    /// <summary>
    /// Kept by Set so that ViewPressed can route by the sale's category flags.
    /// </summary>
    public ItemSale _itemSale;

    /// <summary>
    /// Before Set this holds the default DateTime, so the countdown comes out empty.
    /// </summary>
    public System.DateTime _saleEndTime;

    /// <summary>
    /// Copies itemSale.DraftPick at Set time; ViewPressed checks it before the positional flag.
    /// </summary>
    private bool _bRegularDraftPicksOnSale;

    private bool _bPositionalDraftPicksOnSale;

    public void Set(ItemSale itemSale)
    {
        bool bAlmostOver = false;

        _itemSale = itemSale;

        _saleEndTime = itemSale.SaleEndDate;

        _bRegularDraftPicksOnSale = itemSale.DraftPick;

        // An almost-over sale swaps the headline for the urgency text; nothing else in the dialog
        // changes.
        if (itemSale.SaleIsAlmostOver())
        {
            bAlmostOver = true;
        }

        if (TitleLabel != null)
        {
            if (bAlmostOver)
            {
                TitleLabel.text = Zenmetor.Localization.Strings.GetString("TIME IS RUNNING OUT!");
            }
            else
            {
                TitleLabel.text = Zenmetor.Localization.Strings.GetString("SALE!!");
            }
        }

        if (OnSaleItemLabel != null)
        {
            OnSaleItemLabel.text = Zenmetor.Localization.Strings.GetString(itemSale.Name);
        }

        if (DiscountLabel != null)
        {
            DiscountLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("UP TO {0}% OFF!"), itemSale.MaxPercentOff);
        }

        // Only the first matching category panel is turned on, in the order draft pick, upgrade,
        // consumable, uniform, three-player pack. Each test also requires that panel's reference,
        // so a sale whose panel is unassigned falls through to the next flag it carries. Panels
        // are only activated here, never deactivated.
        if (itemSale.DraftPick == true && AllDraftPicks != null)
        {
            AllDraftPicks.SetActive(true);
        }
        else if (itemSale.Upgrade == true && Upgrades != null)
        {
            Upgrades.SetActive(true);
        }
        else if (itemSale.Consumable == true && Consumables != null)
        {
            Consumables.SetActive(true);
        }
        else if (itemSale.Uniform == true && Uniforms != null)
        {
            Uniforms.SetActive(true);
        }
		else if (itemSale.ThreePlayerPack == true && ThreePlayers != null)
        {
            ThreePlayers.SetActive(true);

            PlayerPack pack = null;

            // Uses the first configured pack that reports itself on sale, not a pack named by
            // itemSale; if none is on sale, the three player items are left as they were.
            foreach (PlayerPack _pack in AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items)
            {
                if (_pack.IsCurrentlyOnSale())
                {
                    pack = _pack;
                    break;
                }
            }

            if (pack != null)
            {
                if (ThreePlayerPackPlayer1 != null)
                {
                    // Indexes 0 to 2 require the chosen pack to list at least three players.
                    ThreePlayerPackPlayer1.Set(pack.Players[0].PlayerID);
                }

                if (ThreePlayerPackPlayer2 != null)
                {
                    ThreePlayerPackPlayer2.Set(pack.Players[1].PlayerID);
                }

                if (ThreePlayerPackPlayer3 != null)
                {
                    ThreePlayerPackPlayer3.Set(pack.Players[2].PlayerID);
                }
            }
		}

        // Description priority is draft pick, then upgrade, then consumable; uniform and all other
        // sales get an empty description.
        if (descriptionLabel != null)
        {
            //setup a message here
            if (itemSale.DraftPick == true)
            {
                descriptionLabel.text = Zenmetor.Localization.Strings.GetString("Get Better Players Now!");                    
            }
            else if (itemSale.Upgrade == true)
            {
                descriptionLabel.text = Zenmetor.Localization.Strings.GetString("Get More From Your Players!");            
            }
			else if (itemSale.Consumable == true)
            {
                descriptionLabel.text = Zenmetor.Localization.Strings.GetString("Improve Your Experience!");  
            }
            else if (itemSale.Uniform == true)
            {
                descriptionLabel.text = string.Empty;
            }
            else
            {
                descriptionLabel.text = string.Empty;                        
            }                   
        }

        if (viewLabel != null)
        {
            viewLabel.text = Zenmetor.Localization.Strings.GetString("VIEW");
        }

        if (timeRemainingLabel != null)
        {            
            timeRemainingLabel.text = GetTimeRemainingLabel();
        }
    }

	void Update()
	{		
		// Rewriting every frame keeps the countdown ticking and clears it once the end time
		// passes.
		if (timeRemainingLabel != null)
        {            
            timeRemainingLabel.text = GetTimeRemainingLabel();
        }
	}

    private string GetTimeRemainingLabel()
    {
        string strTimeRemaining = null;

        // Time left is measured against the storage manager's clock; an end 90 minutes ahead gives
        // a 1 h 30 min span for StringUtils to format.
        System.TimeSpan timeRemaining = _saleEndTime - AppManager.Instance.StorageManager.CurrentDateTime();

        // Zero or negative time left gives an empty string, so an expired sale hides the countdown
        // instead of showing a negative value.
        if (timeRemaining > System.TimeSpan.Zero)
        {
            strTimeRemaining = string.Format(Zenmetor.Localization.Strings.GetString("SALE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel(timeRemaining));
        }
        else
        {
            strTimeRemaining = string.Empty;
        }

        return strTimeRemaining;
    }

    public void CancelPressed()
    {
        Close();
    }

    public void ViewPressed()
    {
        // Routing checks categories in a different order from Set: draft pick, consumable,
        // upgrade, uniform, then three-player pack. Only the first matching flag opens a screen,
        // and the dialog closes afterwards even when no flag matched.
        if (_itemSale.DraftPick == true)
        {
            // Set marks a draft-pick sale as regular; the positional flag is not set in this
            // class.
            if (_bRegularDraftPicksOnSale == true)
            {
                ShellManager.Instance.DraftPicksPressed();
            }
            else if(_bPositionalDraftPicksOnSale == true)
            {
                ShellManager.Instance.ShowPositionDraftPicksDialog();
            }
        }
        else if (_itemSale.Consumable == true)
        {
            ShellManager.Instance.ConsumablesPressed();
        }
        else if (_itemSale.Upgrade == true)
        {
            ShellManager.Instance.StoreUpgradesPressed();
        }
        else if (_itemSale.Uniform == true)
        {
            ShellManager.Instance.StoreUniformsPressed();
        }
        else if (_itemSale.ThreePlayerPack == true)
        {
            ShellManager.Instance.ShowThreePlayerPacksDialog();
        }

        Close();
    }
}
