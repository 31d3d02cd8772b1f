/*
 * Manages the store header's four help hints and the Players subheader. Init creates each hint at
 * its anchor transform. Update then runs every frame and decides which hint to show, based on the
 * help the user still needs and the store menu that is active. The action handlers send the player
 * to shell menus. The three player sub-tab handlers also record the chosen index, which
 * UpdateSubheader uses to light one foreground. OnEnter resets that index to 0, and OnExit asks
 * for an interstitial tagged "store_close".
 */
using UnityEngine;
using Zenmetor.Localization;

public class StoreHeader : ShellHeader
{
    /// <summary>
    /// Anchor transforms where Init places the help hints, one for each of the four private hint
    /// objects below.
    /// </summary>
    public Transform StoreHeaderDraftPicksLocation;
    public Transform StoreHeaderFranchisePlayersLocation;
    public Transform StoreHeaderMysteryBoxLocation;
    public Transform StoreHeaderSubmenuDraftPicksLocation;
	
	/// <summary>
	/// Hint objects returned by ShellManager.SetupHelpItem. Update null-checks each one before use,
	/// so a missing hint is simply skipped.
	/// </summary>
	private GameObject helpItemDraftPicks;
	private GameObject helpItemFranchisePlayers;
	private GameObject helpItemMysteryBox;
	private GameObject helpItemSubmenuDraftPicks;
	
/// <summary>
/// Shown only while tab 0 is the active tab (see SetActiveTabIndex).
/// </summary>
public GameObject PlayersSubheader;
    public GameObject[] PlayersSubheaderForegrounds;
    /// <summary>
    /// Selected player sub-tab: 0 is Draft Picks, 1 is Free Agents and 2 is Elite Draft Picks. The
    /// value also indexes PlayersSubheaderForegrounds.
    /// </summary>
    private int currentPlayersSubheader;
	
	
    public override void Init()
    {
        base.Init();

		helpItemDraftPicks = ShellManager.Instance.SetupHelpItem(StoreHeaderDraftPicksLocation);
		helpItemFranchisePlayers = ShellManager.Instance.SetupHelpItem(StoreHeaderFranchisePlayersLocation);
		helpItemMysteryBox = ShellManager.Instance.SetupHelpItem(StoreHeaderMysteryBoxLocation);
		helpItemSubmenuDraftPicks = ShellManager.Instance.SetupHelpItem(StoreHeaderSubmenuDraftPicksLocation);
		
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // Every entry starts on sub-tab 0, whatever was picked on the last visit.
        currentPlayersSubheader = 0;
    }

    public override void OnExit()
    {
        base.OnExit();
		Debug.Log("MOPUB 3");
		AppManager.Instance.ShowInterstitial("store_close");
    }
	
	public void Update()
	{
		
		// Help needs are checked in the order draft, franchise, mystery box, and only the first
		// one still needed gets a hint. Every branch turns the other hints off, so at most one
		// hint is visible after each frame.
		bool userNeedsDraft = AppManager.Instance.StorageManager.UserData.DoesUserNeedDraftPickHelp();
		bool userNeedsMystery = AppManager.Instance.StorageManager.UserData.DoesUserNeedMysteryBoxHelp();
		bool userNeedsFranchise = AppManager.Instance.StorageManager.UserData.DoesUserNeedFranchisePlayerHelp();
		
		// only watch for these if the user still needs help
		if (userNeedsDraft)
		{
			// Draft store - Free Agents, Draft Picks, Elite Draft Picks
			if (ShellManager.Instance.IsActiveMenuDraftPicksMenu()
			|| ShellManager.Instance.IsActiveMenuFreeAgentsMenu()
			|| ShellManager.Instance.IsActiveMenuEliteDraftPicksMenu())
			{
				// Inside any of the three draft menus the top-level hint is hidden. The submenu
				// hint shows only in Free Agents or Elite, so with the Draft Picks menu open both
				// hints are off.
				if (helpItemDraftPicks != null)
					helpItemDraftPicks.SetActive(false);
				
				if (ShellManager.Instance.IsActiveMenuFreeAgentsMenu()
				|| ShellManager.Instance.IsActiveMenuEliteDraftPicksMenu())
				{
					if (helpItemSubmenuDraftPicks != null)
						helpItemSubmenuDraftPicks.SetActive(true);
				}
				else
				{
					if (helpItemSubmenuDraftPicks != null)
						helpItemSubmenuDraftPicks.SetActive(false);
				}
			}
			else // no menu, turn on the button
			{
				if (helpItemDraftPicks != null)
					helpItemDraftPicks.SetActive(true);
				
				if (helpItemSubmenuDraftPicks != null)
					helpItemSubmenuDraftPicks.SetActive(false);
			}
			
			if (helpItemFranchisePlayers != null)
				helpItemFranchisePlayers.SetActive(false);
			if (helpItemMysteryBox != null)
				helpItemMysteryBox.SetActive(false);
		}
		else if (userNeedsFranchise)
		{
			// Franchise store - Franchise Players
			
			if (ShellManager.Instance.IsActiveMenuFranchisePlayersMenu())
			{
				// The hint leads to the franchise menu, so it is hidden once that menu is active.
				if (helpItemFranchisePlayers != null)
					helpItemFranchisePlayers.SetActive(false);
			}
			else 
			{
				if (helpItemFranchisePlayers != null)
					helpItemFranchisePlayers.SetActive(true);
			}
			
			if (helpItemDraftPicks != null)
				helpItemDraftPicks.SetActive(false);

			if (helpItemSubmenuDraftPicks != null)
				helpItemSubmenuDraftPicks.SetActive(false);

			if (helpItemMysteryBox != null)
				helpItemMysteryBox.SetActive(false);
		
		}
		else if (userNeedsMystery)
		{
			// Consumables store - Consumables Top - Mystery Box Inventory
			
			if (ShellManager.Instance.IsActiveMenuConsumablesMenu())
			{
				// Same pattern as franchise: the hint is hidden once the consumables menu is
				// active.
				if (helpItemMysteryBox != null)
					helpItemMysteryBox.SetActive(false);
			}
	        else
			{
				if (helpItemMysteryBox != null)
					helpItemMysteryBox.SetActive(true);
			}

			if (helpItemDraftPicks != null)
				helpItemDraftPicks.SetActive(false);
				
			if (helpItemSubmenuDraftPicks != null)
				helpItemSubmenuDraftPicks.SetActive(false);
				
			if (helpItemFranchisePlayers != null)
				helpItemFranchisePlayers.SetActive(false);
		
		}
		else // user doesn't need any help, make sure all buttons are off
		{
			if (helpItemDraftPicks != null)
				helpItemDraftPicks.SetActive(false);
			if (helpItemFranchisePlayers != null)
				helpItemFranchisePlayers.SetActive(false);
			if (helpItemSubmenuDraftPicks != null)
				helpItemSubmenuDraftPicks.SetActive(false);
			if (helpItemMysteryBox != null)
				helpItemMysteryBox.SetActive(false);
		}
		    
		
    }
    
	
    private void PlayersAction()
    {
        // Reopens the sub-menu for the remembered index. Any value other than 0, 1 or 2 does
        // nothing.
        if (currentPlayersSubheader == 0)
        {
            ShellManager.Instance.DraftPicksPressed();
        }
        else if (currentPlayersSubheader == 1)
        {
            ShellManager.Instance.FreeAgentsPressed();
        }
        else if (currentPlayersSubheader == 2)
        {
            ShellManager.Instance.EliteDraftPicksPressed();
        }
    }

    private void DraftPicksAction()
    {
        ShellManager.Instance.DraftPicksPressed();
        // The index is stored after navigating and the highlight is redrawn. The three sub-tab
        // handlers use the same index mapping as PlayersAction.
        currentPlayersSubheader = 0;
        UpdateSubheader();
    }
    
    private void FreeAgentsAction()
    {
        ShellManager.Instance.FreeAgentsPressed();
        currentPlayersSubheader = 1;
        UpdateSubheader();
    }

    public void EliteDraftPicksAction()
    {
        ShellManager.Instance.EliteDraftPicksPressed();
        currentPlayersSubheader = 2;
        UpdateSubheader();
    }
    private void UpgradesAction()
    {
        ShellManager.Instance.StoreUpgradesPressed();
    }

    private void UniformsAction()
    {
        ShellManager.Instance.StoreUniformsPressed();
    }

    private void ConsumablesAction()
    {
        ShellManager.Instance.ConsumablesPressed();
    }

    private void FranchiseAction()
    {
        ShellManager.Instance.FranchisePressed();
    }

    public override void SetActiveTabIndex(int index)
    {
        base.SetActiveTabIndex(index);

        // Turn on or off the Players Subheader
        if (index == 0)
        {
            if (PlayersSubheader != null)
                PlayersSubheader.SetActive(true);

            // Redraws the highlight because currentPlayersSubheader may have changed while another
            // tab was shown.
            UpdateSubheader();
        }
        else
        {
            if (PlayersSubheader != null)
                PlayersSubheader.SetActive(false);
        }
    }

    private void UpdateSubheader()
    {
        foreach (GameObject subheaderForeground in PlayersSubheaderForegrounds)
        {
            subheaderForeground.SetActive(false);
        }
        // All foregrounds are hidden first, and only an in-range index is lit. For example, index
        // 2 with only two foregrounds lights none.
        if (currentPlayersSubheader >= 0 && currentPlayersSubheader < PlayersSubheaderForegrounds.Length)
        {
            PlayersSubheaderForegrounds[currentPlayersSubheader].SetActive(true);
        }
    }
};
