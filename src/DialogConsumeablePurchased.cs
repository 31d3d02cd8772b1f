/*
 * Confirms a collected reward or a bought boost. Set fills the title and quantity text and shows
 * the icon whose item name matches itemInfo. OKAction reports true to the stored callback, plays a
 * slide sound and closes.
 */
using System; 
using UnityEngine;
	
public class DialogConsumeablePurchased : UIDialog 
{
	public UILabel _title;
	public UILabel _youGot;
	public UILabel _itemInfo;
	public GameObject BonusGameIcon;
	public GameObject EnergyBarIcon;
	public GameObject IceWrapIcon;
	public GameObject FranchiseCoinIcon;
	
	Action<bool> _okAction;
	
	public void Set(string itemInfo, int iLevel, bool bRewardNotAPurchase, Action<bool> okAction)
	{
		if (_title != null)
		{
			if(bRewardNotAPurchase)
				_title.text = Zenmetor.Localization.Strings.GetString("REWARD COLLECTED");
			else
				_title.text = Zenmetor.Localization.Strings.GetString("BOOST PURCHASED!");
		}
        
		if (_youGot != null)
			_youGot.text = Zenmetor.Localization.Strings.GetString("You Got:");

		if (_itemInfo != null)
		{
			string msgTemplate = Zenmetor.Localization.Strings.GetString("{0}  Qty: {1}");
			// itemInfo is localized before formatting and the whole line is upper-cased; with
			// untranslated strings, Ice Wrap at level 3 shows as ICE WRAP  QTY: 3.
			_itemInfo.text = string.Format(msgTemplate, Zenmetor.Localization.Strings.GetString(itemInfo), iLevel).ToUpper();
		}
		// The icon choice compares the raw, unlocalized itemInfo by exact match, so a name that
		// matches none of the four leaves every icon hidden.
		bool bBonusGame = (itemInfo == "Bonus Game");
		bool bEnergyBar = (itemInfo == "Energy Bar");
		bool bIceWrap = (itemInfo == "Ice Wrap");
		bool bFranchiseCoin = (itemInfo == "Franchise Player Coin");
		
		if(BonusGameIcon != null)
			BonusGameIcon.SetActive(bBonusGame);
		
		if(EnergyBarIcon != null)
			EnergyBarIcon.SetActive(bEnergyBar);
		
		if(IceWrapIcon != null)
			IceWrapIcon.SetActive(bIceWrap);	

		if(FranchiseCoinIcon != null)
			FranchiseCoinIcon.SetActive(bFranchiseCoin);	
		
		_okAction = okAction;
	}
	
	public void OKAction()
	{
		if (_okAction != null)
			_okAction(true);
		AppManager.Instance.GameSoundManager.PlayUISlide();
		Close();
	}

}
