/*
 * Builds a scrollable list of position-based draft picks in sort order, under a header.
 * Consecutive picks that are on sale and not owned are wrapped between a sale top bracket and a
 * bottom bracket showing the sale end. Refresh clears and rebuilds the table from configuration on
 * every call, and Init prepares the table once before the first Refresh. Each pick's buy, open and
 * info callbacks only close the dialog. If a sale was active at the last rebuild, Update rebuilds
 * the list once that sale ends.
 */
using UnityEngine;
using System;

using Zenmetor.Localization;



public class DialogPositionDrafts : UIDialog
{
    public UILabel labelTitle;
    public GameObject cancelButton;
    public UIVTable table;
    public GameObject draftPicksHeaderPrefab;
    public GameObject positionDraftItemPrefab;    

    public GameObject saleTopBracketPrefab;
    public GameObject saleBottomBracketPrefab;

    DraftPick _draftPickToBuy;

    /// <summary>
    /// True when any sale was active at the last Refresh; only then does Update poll for the sale's
    /// end.
    /// </summary>
    private bool _bSaleCurrent = false;

    public void Init()
    {
        table.Init();
        
        Refresh();
    }

    public void Refresh()
    {
        table.Clear();
        table.SetScrollY(0);
        DraftPicks ps = AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks;
        // Pick count; sort indices are read from 1 up to this value, and indices with no pick are
        // skipped.
        int dps = ps.Items.Length;


        if (labelTitle != null)
        {
            labelTitle.text = Strings.GetString("DRAFT BY POSITION");
        }

        if (cancelButton != null)
        {
            cancelButton.SetActive(true);
        }


        if (0 < dps)
        {
            AddDraftPickHeader(Strings.GetString("AVAILABLE POSITIONS"));
        }

        int i;
        DraftPick pick;

        // Brackets open only when the active sale covers draft picks. bShowBegin and bShowBottom
        // then alternate, tracking whether a bracket is closed or open.
        ItemSale currentItemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        bool bShowBegin = false;
        bool bShowBottom = false;
        _bSaleCurrent = false;
        if (currentItemSale != null)
        {
            _bSaleCurrent = true;
            if (currentItemSale.DraftPick == true)
            {
                bShowBegin = true;
            }
        }
        // AVAILABLE POSITIONS
        for( i = 1; i <= dps; ++i )
        {
            // Example, where yes means on sale and unowned: picks no, yes, yes, no, yes give p1,
            // top, p2, p3, bottom, p4, top, p5, bottom. Brackets are decided before the display
            // check in AddPositionalDraftPickItem, so a pick that is not shown can still open or
            // close one.
            pick = ps.GetBySortIndex( i );

            if( pick != null )
			{
                if (bShowBegin==true)
                {
                    if( pick.IsCurrentlyOnSale() && AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(pick)==0 )
                    {
                        // show sale top item before the item
                        AddSaleTopBracket(string.Format(Strings.GetString("DRAFT PICK SALE! UP TO {0}% OFF!"), currentItemSale.MaxPercentOff));
                        bShowBegin = false;
                        bShowBottom = true;
                    }
                }
                else if (bShowBottom==true)
                {
                    if (!pick.IsCurrentlyOnSale() || AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(pick)>0 )
                    {
                        // show sale bottom item before this item
                        AddSaleBottomBracket(currentItemSale.SaleEndDate);
                        bShowBegin = true;
                        bShowBottom = false;
                    }
                }

                AddPositionalDraftPickItem( pick );
			}
        }

        // A bracket still open after the last pick is closed at the end of the list.
        if (bShowBottom == true)
        {
            // show sale bottom item before further item
            AddSaleBottomBracket(currentItemSale.SaleEndDate);
            bShowBottom = false;
        }
    }

    private void AddDraftPickHeader(string title)
    {
        GameObject newItem = (GameObject)GameObject.Instantiate(draftPicksHeaderPrefab);
        
        if (newItem != null)
        {
            table.AddItem(newItem, null);

            DraftPicksHeader dph = newItem.GetComponent<DraftPicksHeader>();
            dph.Set(title);

            SetForwardEventsTarget(newItem, table.gameObject);
        }
    }

    /// <summary>
    /// Adds nothing for a pick that isn't eligible to display. Unlike headers and brackets, the
    /// item is configured before it is added to the table.
    /// </summary>
    private void AddPositionalDraftPickItem(DraftPick dp)
    {
        if (dp.EligibleToDisplay == true)
        {
            GameObject newItem = (GameObject)GameObject.Instantiate(positionDraftItemPrefab);

            if (newItem != null)
            {
                PositionDraftItem pdi = newItem.GetComponent<PositionDraftItem>();
                pdi.Set(dp, OnDraftPickBuy, OnDraftPickOpen, OnDraftPickInfo);

                table.AddItem(newItem, null);

                SetForwardEventsTarget(newItem, table.gameObject);
            }
        }
    }

    private void AddSaleTopBracket(string strText)
    {
        GameObject newItem = (GameObject)GameObject.Instantiate(saleTopBracketPrefab);

        if (newItem != null)
        {
            table.AddItem(newItem, null);

            SaleTopItem sti = newItem.GetComponent<SaleTopItem>();
            sti.Set(strText);

            SetForwardEventsTarget(newItem, table.gameObject);
        }
    }

    private void AddSaleBottomBracket(DateTime saleEndDateTime)
    {
        GameObject newItem = (GameObject)GameObject.Instantiate(saleBottomBracketPrefab);

        if (newItem != null)
        {
            table.AddItem(newItem, null);

            SaleBottomItem sbi = newItem.GetComponent<SaleBottomItem>();
            sbi.Set(saleEndDateTime);

            SetForwardEventsTarget(newItem, table.gameObject);
        }
    }

    public void CancelAction()
    {
        AppManager.Instance.GameSoundManager.PlayUISlide();

        Close();
    }

    void OnDraftPickInfo( DraftPick dp )
    {
        Close();
    }

    void OnDraftPickBuy( DraftPick dp )
    {
        Close();
    }

    void OnDraftPickOpen( DraftPick dp )
    {
        Close();
    }

    public void Update()
    {
        if( !_bSaleCurrent )
        {
            return;
        }
        // Refresh sets _bSaleCurrent to false when no sale is active, so the rebuild after a sale
        // ends happens only once.
        if( AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow() == null)
        {
            Refresh();
        }
    }
}
