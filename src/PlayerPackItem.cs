/*
 * Lays out a player pack's slots: for each pack entry it shows either a player card or a
 * draft-pick card, depending on what the user already owns. An owned player is swapped for its
 * replacement when that replacement is unowned. If neither is available, the slot falls back to
 * the entry's draft pick and, when the replaced player's data is found, to a label naming them.
 * The pack name and the user-specific hard-currency price are set afterwards.
 */
using UnityEngine;
using Zenmetor.Localization;

public class PlayerPackItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel PriceHCLabel;
    
	public PlayerItem[] PlayerItems = null;
	public DraftPickNewItem[] DraftPickItems = null;
	public UILabel[] ReplaceDescriptionLabel = null;

	public void Set(PlayerPack playerPack)
    {
        Configuration config = AppManager.Instance.StorageManager.Configuration;
		UserData userData = AppManager.Instance.StorageManager.UserData;
     
		// Only slots present in both PlayerItems and the pack are filled, so 3 PlayerItems and 5
		// pack players fill 3 slots. DraftPickItems and ReplaceDescriptionLabel use the same
		// index, so they need at least that many entries.
		for (int i = 0, length = Mathf.Min(PlayerItems.Length, playerPack.Players.Length); i < length; i++)
		{
			// if user already owns the pack player
			if (userData.IsPlayerOwned(playerPack.Players[i].PlayerID))
			{
				// and no replacement is available
				if (string.IsNullOrEmpty(playerPack.Players[i].ReplacementPlayerID) || userData.IsPlayerOwned(playerPack.Players[i].ReplacementPlayerID))
				{			
					// This branch is reached when there is no replacement ID or the replacement is
					// owned too, so the slot cannot show any player.
					if (PlayerItems[i] != null)
						PlayerItems[i].gameObject.SetActive(false);

					// show the DraftPickItem
					if (DraftPickItems[i] != null)
					{
						DraftPickItems[i].gameObject.SetActive(true);
						DraftPickItems[i].Set(config.GetDraftPick(playerPack.Players[i].DraftPickID));
						// show that the player has been replaced
						if (ReplaceDescriptionLabel[i] != null)
						{
							PlayerData PlayerReplaced = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerPack.Players[i].PlayerID);
							
							if(PlayerReplaced!=null)
							{
								ReplaceDescriptionLabel[i].enabled = true;
								ReplaceDescriptionLabel[i].text = string.Format(Strings.GetString("You already have {0}. Replaced with Draft Pick."), PlayerReplaced.Lastname);
							}
							else
							{
								ReplaceDescriptionLabel[i].enabled = false;
							}
						}
					}
				}
				// a replacement is available
				else
				{
					// set the replacement FREE_AGENT
					if (PlayerItems[i] != null)
					{
						PlayerItems[i].gameObject.SetActive(true);
						PlayerItems[i].Set(playerPack.Players[i].ReplacementPlayerID);
					}
					// hide the DraftPickItem
					if (DraftPickItems[i] != null)
						DraftPickItems[i].gameObject.SetActive(false);
				}
			}
			// user doesn't own the player
			else
			{
				// set the FREE_AGENT
				if (PlayerItems[i] != null)
				{
					PlayerItems[i].gameObject.SetActive(true);
					PlayerItems[i].Set(playerPack.Players[i].PlayerID);
				}
				// hide the DraftPickItem
				if (DraftPickItems[i] != null)
					DraftPickItems[i].gameObject.SetActive(false);
			}
		}
		
        if (NameLabel != null)
            NameLabel.text = Strings.GetString(playerPack.Name);
		
		if (PriceHCLabel != null)
			PriceHCLabel.text = playerPack.GetHardCurrencyPriceForUser().ToString();
    }
}
