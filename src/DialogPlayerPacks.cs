/*
 * Drives a store dialog that shows one player pack at a time. The user can step left and right
 * through packs, narrow them by sort category, and buy the shown pack. The static CurrentItemIndex
 * points at the displayed pack. Scrolling skips packs that have no available players or that don't
 * match the filter, and it closes the dialog when none remain. Buying splits the pack into players
 * to purchase and draft picks given instead. On success the dialog moves to the next pack and
 * shows an acquired-player dialog for each bought player in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Zenmetor.Localization;



public class DialogPlayerPacks : UIDialog
{
    public UILabel DialogTitleLabel;
    public PlayerPackItem PlayerPackItem;
    public UIPopupList FilterList;

    /// <summary>
    /// Static, so the displayed pack carries over between dialog instances; Init does not reset it,
    /// and UpdateCurrentItem indexes packs with it directly.
    /// </summary>
    public static int CurrentItemIndex = 0;

    private PlayerPacks packs;
    /// <summary>
    /// Sort category chosen in the filter, or null for All; the scroll checks treat null and empty
    /// alike as no filter.
    /// </summary>
    private string currentPackType;

    /// <summary>
    /// Players bought in the last purchase, consumed front to back by ShowNextPlayerPopup.
    /// </summary>
    List<PlayerData> playersToBuy = new List<PlayerData>();

    /// <summary>
    /// Distinct sort categories in order of first appearance; entry k matches popup item k + 1,
    /// since item 0 is All.
    /// </summary>
    private List<string> filters = new List<string>();

    public GameObject saleLeft;
    public GameObject saleRight;
    public UILabel saleLeftLabel;
    public UILabel saleRightLabel;

    private DateTime _saleEndTime;
    private PlayerPack _playerPackBeingPurchased;

    public void Init()
    {
        packs = AppManager.Instance.StorageManager.Configuration.PlayerPacks;

        filters.Clear();

        // Add the "All" option
        FilterList.items.Add( Strings.GetString( "All" ) );

        // Example: packs with categories A, B, A, C give filters A, B, C and popup items All, A,
        // B, C.
        foreach( PlayerPack pp in packs.Items )
        {
            if( !filters.Contains( pp.SortCategory ) )
            {
                filters.Add( pp.SortCategory );
            }
        }

        for( int i = 0; i < filters.Count; ++i )
        {
            FilterList.items.Add( Strings.GetString( filters[i] ) );
        }

        currentPackType = null;

        UpdateCurrentItem();
    }

    /// <summary>
    /// Shows the pack at CurrentItemIndex and toggles the sale banners. While that pack is on sale,
    /// the end time of the sale active right now is stored for the countdown.
    /// </summary>
    void UpdateCurrentItem()
    {
        PlayerPackItem.Set( packs.Items[CurrentItemIndex] );

        if (packs.Items[CurrentItemIndex].IsCurrentlyOnSale())
        {
            ItemSale itemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();

            _saleEndTime = itemSale.SaleEndDate;

            if(saleLeft != null)
            {
                saleLeft.SetActive(true);

                if (saleLeftLabel != null)
                {
                    saleLeftLabel.text = string.Format(Strings.GetString("PLAYER PACK SALE! UP TO {0}% OFF!"), itemSale.MaxPercentOff);
                }
            }

            if (saleRight != null)
            {
                saleRight.SetActive(true);

                if (saleRightLabel != null)
                {
                    saleRightLabel.text = GetTimeRemainingLabel();
                }
            } 
        }
        else
        {
            if (saleLeft != null)
            {
                saleLeft.SetActive(false);
            }

            if (saleRight != null)
            {
                saleRight.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each pack slot is handled in one of three ways. An unowned player is bought. An owned player
    /// is swapped for its replacement if one exists and isn't owned. Otherwise the slot pays out
    /// its draft pick. Example: slots that are unowned, owned with an unowned replacement, and
    /// owned with no replacement give two players and one draft pick.
    /// </summary>
    private void BuyPressed()
    {
        playersToBuy.Clear();

        List<DraftPick> draftPicksBonus = new List<DraftPick>();

        UserData userData = AppManager.Instance.StorageManager.UserData;

        PlayerPack pack = packs.Items[CurrentItemIndex];
        for (int i = 0; i < pack.Players.Length; ++i)
        {
            if (userData.IsPlayerOwned(pack.Players[i].PlayerID, false))
            {
                if (string.IsNullOrEmpty(pack.Players[i].ReplacementPlayerID) || userData.IsPlayerOwned(pack.Players[i].ReplacementPlayerID, false))
                {
                    DraftPick dp = AppManager.Instance.StorageManager.Configuration.GetDraftPick(pack.Players[i].DraftPickID);
                    draftPicksBonus.Add(dp);
                }
                else
                {
                    PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(pack.Players[i].ReplacementPlayerID);
                    playersToBuy.Add(pd);
                }                
            }
            else
            {
                PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(pack.Players[i].PlayerID);
                playersToBuy.Add(pd);
            }
        }

        // Kept for the analytics report in BuyComplete, which runs when the purchase finishes.
        _playerPackBeingPurchased = pack;

        AppManager.Instance.StorageManager.PurchasePlayerPack(playersToBuy, draftPicksBonus, null, 0, pack.GetHardCurrencyPriceForUser(), BuyComplete);
    }

    /// <summary>
    /// On success the dialog first moves to the next eligible pack, then starts the chain of
    /// acquired-player dialogs. On failure the prepared list is emptied, so no popups appear.
    /// </summary>
    void BuyComplete( bool success )
    {
        if (success)
        {
            if (_playerPackBeingPurchased != null)
            {
                // The first argument is true when the pack's hard-currency price is above zero.
                GameAnalytics.ReportCurrencySpentOnAnItem(_playerPackBeingPurchased.GetHardCurrencyPriceForUser() > 0,
                                                          _playerPackBeingPurchased.GetHardCurrencyPriceForUser(), _playerPackBeingPurchased.Name, 
                                                          "3-Player Pack");
            }
            
            ShellManager.Instance.UpdateMetaDailyChallengeByTarget(Requirement.TargetType.Buy3PlayerPack);
            ShellManager.Instance.UpdateMenusAfterPlayerBought();

            DoScrollRight();

            ShowNextPlayerPopup( false );
        }
        else
        {
            playersToBuy.Clear();
        }
    }

    /// <summary>
    /// Shows the first queued player and passes itself as that dialog's callback, so each dismissal
    /// shows the next until the list is empty. The bool argument is ignored.
    /// </summary>
    void ShowNextPlayerPopup( bool unused )
    {
        if( playersToBuy.Count > 0 )
        {
            ShellManager.Instance.ShowDialogPlayerAcquired( playersToBuy[0].ID, ShowNextPlayerPopup );
            playersToBuy.RemoveAt( 0 );
        }
    }

    /// <summary>
    /// Steps right, wrapping around, until a pack has available players and matches the filter. The
    /// start pack is tested last: with three packs and start 1, the order is 2, 0, 1. If a full
    /// loop finds nothing under a filter, the filter is cleared, the popup is reset to All and
    /// another loop runs. With no filter, the no-packs popup is shown and the dialog closes without
    /// updating the item.
    /// </summary>
    private void DoScrollRight()
    {
        StoreManager storeMgr = AppManager.Instance.StoreManager;
        int startIndex = CurrentItemIndex;
        do
        {
            CurrentItemIndex++;        
            if (CurrentItemIndex >= packs.Items.Length)
            {
                CurrentItemIndex = 0;
            }

            if (storeMgr.IsPlayersAvailableForPack(packs.Items[CurrentItemIndex]) &&
                (string.IsNullOrEmpty(currentPackType) || packs.Items[CurrentItemIndex].SortCategory.Equals(currentPackType)))
            {
                break;
            }

            if (CurrentItemIndex == startIndex)
            {
                if (!string.IsNullOrEmpty(currentPackType))
                {
                    currentPackType = null;    
                    FilterList.selection = Strings.GetString("All");
                }
                else
                {
                    NoPlayersAvailable();
                    return;
                }                
            }
        } while (true);

        UpdateCurrentItem();
    }

    /// <summary>
    /// Same search as DoScrollRight in the opposite direction, wrapping from index 0 to the last
    /// pack.
    /// </summary>
    private void DoScrollLeft()
    {
        StoreManager storeMgr = AppManager.Instance.StoreManager;
        int startIndex = CurrentItemIndex;
        do
        {
            CurrentItemIndex--;
            if (CurrentItemIndex < 0)
            {
                CurrentItemIndex = packs.Items.Length - 1;
            }           

            if (storeMgr.IsPlayersAvailableForPack(packs.Items[CurrentItemIndex]) &&
                (string.IsNullOrEmpty(currentPackType) || packs.Items[CurrentItemIndex].SortCategory.Equals(currentPackType)))
            {
                break;
            }

            if (CurrentItemIndex == startIndex)
            {
                if (!string.IsNullOrEmpty(currentPackType))
                {
                    currentPackType = null;
                }
                else
                {
                    NoPlayersAvailable();
                    return;
                }
            }
        } while (true);

        UpdateCurrentItem();
    }

    private void OnFilterSelectionChanged(string item)
    {
        // The item's position in the popup picks the filter: 0 is All, and any other index n maps
        // to filters[n - 1], relying on the order built in Init.
        int index = FilterList.items.IndexOf(item);

        switch (index)
        {
            case 0:
                currentPackType = null;
                break;
            default:
                currentPackType = filters[index - 1];
                break;
        }

        StoreManager storeMgr = AppManager.Instance.StoreManager;
        // If the shown pack no longer qualifies under the new filter, move right to one that does.
        if (!storeMgr.IsPlayersAvailableForPack(packs.Items[CurrentItemIndex]) ||
            (!string.IsNullOrEmpty(currentPackType) && !packs.Items[CurrentItemIndex].SortCategory.Equals(currentPackType)))
        {
            DoScrollRight();
        }

        AppManager.Instance.GameSoundManager.PlayUIClick();

        UpdateCurrentItem();
    }

    private void NoPlayersAvailable()
    {        
        ShellManager.Instance.ShowNoPacksAvailablePopup();

        Close();
    }

    public void ScrollRightPressed()
    {
        DoScrollRight();
    }

    public void ScrollLeftPressed()
    {
        DoScrollLeft();
    }

    /// <summary>
    /// Returns an empty string once the stored sale end time has been reached, so the banner shows
    /// no countdown.
    /// </summary>
    private string GetTimeRemainingLabel()
    {
        string label = null;

        DateTime now = AppManager.Instance.StorageManager.CurrentDateTime();
        TimeSpan timeRemaining = _saleEndTime - now;

        if (timeRemaining > TimeSpan.Zero)
        {
            label = string.Format(Strings.GetString("SALE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel(timeRemaining));
        }
        else
        {
            label = string.Empty;
        }

        return label;
    }

    /// <summary>
    /// Runs each frame while the right banner is visible. It updates the countdown and, once no
    /// sale is active, re-runs UpdateCurrentItem so the banners follow the pack's sale state.
    /// </summary>
    public void Update()
    {
        if (saleRight != null && saleRight.activeSelf)
        {
            if (saleRightLabel != null)
            {
                saleRightLabel.text = GetTimeRemainingLabel();
            }

            if (AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow() == null)
            {
                UpdateCurrentItem();
            }
        }
    }
}
