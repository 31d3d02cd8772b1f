/*
 * Fills a dialog shown after an upgrade purchase and offers the next level of the same upgrade.
 * Set reads the owned level from user data and the upgrade and its costs from configuration. It
 * writes the localized title and item text and shows the icon for the category. Below the maximum
 * level it shows either a hard-currency-only buy button or a hard and soft half-button pair; at
 * the maximum it shows only OK. The buy actions reuse the category stored by Set, so Set must run
 * before any button is pressed.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogUpgradePurchased : UIDialog
{
	public UILabel _title;
	public UILabel _youGot;
	public UILabel _itemInfo;

	public UILabel _buyAgainFullButton;
	public UILabel _buyAgainTwoHalfButtons;
	public UILabel _fullButtonHardCurrencyCost;
	public UILabel _halfButtonHardCurrencyCost;
	public UILabel _halfButtonSoftCurrencyCost;

	public GameObject IconBaseCoach;
	public GameObject IconCatcherArm;
	public GameObject IconHittingCoach;
	public GameObject IconPitchingCoach;
	public GameObject IconInfieldHands;
	public GameObject IconOutfieldHands;
	public GameObject IconOutfieldArms;
	public GameObject IconPitchCalling;
	public GameObject IconTrainer;


	public GameObject BuyNextHardOnlyButton;
	public GameObject BuyNextHardHalfButton;
	public GameObject BuyNextSoftHalfButton;
	public GameObject OKButton;
	public GameObject CancelButton;

	/// <summary>
	/// Written by Set and read by BuyAgainHardAction, BuyAgainSoftAction and OnPurchaseFinished to
	/// name the upgrade being bought again.
	/// </summary>
	public EUpgradeCategory category;
	
	public void Set(EUpgradeCategory category)
	{
		this.category = category;

		UpgradesOwned upgradesOwned = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
		Upgrades upgrades = AppManager.Instance.StorageManager.Configuration.Upgrades;
		Upgrade upgrade = upgrades.GetByCategory(category);

		// Level already owned, which includes the purchase this dialog reports; it is shown in the
		// text and is the base for choosing the next level.
		int currentLevel = upgradesOwned.GetUpgradeLevel(category);

		if (_title != null){
			_title.text = Strings.GetString("UPGRADE PURCHASED!");
		}
		
		if (_youGot != null){
			_youGot.text = Strings.GetString("You Got:");
		}

		if (_itemInfo != null){
			// Both the format and the upgrade name are localized, and the whole result is
			// uppercased, so a name "Trainer" at level 3 becomes "TRAINER \n LEVEL 3".
			string format = Strings.GetString("{0} \n Level {1}");
			_itemInfo.text = string.Format(format, Strings.GetString(upgrade.Name), currentLevel).ToUpper();
		}
		
		#region Icon Set

		// Every icon is hidden first so that only the one matching the category is visible; a
		// category the switch does not list leaves all icons hidden.
		if (IconBaseCoach != null){
			IconBaseCoach.SetActive(false);
		}
		if (IconCatcherArm != null){
			IconCatcherArm.SetActive(false);
		}
		if (IconHittingCoach != null){
			IconHittingCoach.SetActive(false);
		}
		if (IconPitchingCoach != null){
			IconPitchingCoach.SetActive(false);
		}
		if (IconInfieldHands != null){
			IconInfieldHands.SetActive(false);
		}
		if (IconOutfieldHands != null){
			IconOutfieldHands.SetActive(false);
		}
		if (IconOutfieldArms != null){
			IconOutfieldArms.SetActive(false);
		}
		if (IconPitchCalling != null){
			IconPitchCalling.SetActive(false);
		}
		if (IconTrainer != null){
			IconTrainer.SetActive(false);
		}
		
		switch( category )
		{
			case EUpgradeCategory.PitchingCoach:
				if (IconPitchingCoach != null){
					IconPitchingCoach.SetActive(true);
				}
				break;
				
			case EUpgradeCategory.HittingCoach:
				if (IconHittingCoach != null){
					IconHittingCoach.SetActive(true);
				}
				break;
				
			case EUpgradeCategory.BaseCoach:
				if (IconBaseCoach != null){
					IconBaseCoach.SetActive(true);
				}
				break;
				
			case EUpgradeCategory.Trainer:
				if (IconTrainer != null){
					IconTrainer.SetActive(true);
				}
				break;
				
			case EUpgradeCategory.PitchCalling:
				if (IconPitchCalling != null){
					IconPitchCalling.SetActive(true);
				}
				break;
				
			case EUpgradeCategory.CatcherArm:
				if (IconCatcherArm != null){
					IconCatcherArm.SetActive(true);
				}
				break;
				
			case EUpgradeCategory.InfieldHands:
				if (IconInfieldHands != null){
					IconInfieldHands.SetActive(true);
				}
				break;
				
			case EUpgradeCategory.OutfieldHands:
				if (IconOutfieldHands != null){
					IconOutfieldHands.SetActive(true);
				}
				break;
				
			case EUpgradeCategory.OutfieldArms:
				if (IconOutfieldArms != null){
					IconOutfieldArms.SetActive(true);
				}
				break;
				
			default:
				break;
		}

		#endregion
		
		if (CancelButton != null){
			CancelButton.SetActive(true);
		}
		
		int maxLevel = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetMaxLevel();
		// With a maximum of 5 and an owned level of 4, nextLevel is 5 and its cost is offered; at
		// an owned level of 5 the else branch shows only OK.
		if (currentLevel < maxLevel){
			int nextLevel = currentLevel + 1;
			UpgradeCost cost = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetByLevel(nextLevel);

			// A soft price above zero selects the two-half-button layout, otherwise the single
			// hard button; labels of the layout not shown are cleared so text from an earlier Set
			// does not linger.
			if (cost.SoftCurrencyPrice > 0){
				if (BuyNextHardOnlyButton != null){
					BuyNextHardOnlyButton.SetActive(false);
				}
				if (BuyNextHardHalfButton != null){
					BuyNextHardHalfButton.SetActive(true);
				}
				if (BuyNextSoftHalfButton != null){
					BuyNextSoftHalfButton.SetActive(true);
				}
				
				if (_buyAgainTwoHalfButtons != null){
					_buyAgainTwoHalfButtons.text = string.Format( Strings.GetString("Buy Level {0} Now!"), nextLevel );
				}
				if (_halfButtonHardCurrencyCost != null){
					// The hard price comes from GetHardCurrencyPriceForUser, while the soft price
					// is read directly from the cost entry.
					_halfButtonHardCurrencyCost.text = cost.GetHardCurrencyPriceForUser().ToString();
				}
				if (_halfButtonSoftCurrencyCost != null){
					_halfButtonSoftCurrencyCost.text = cost.SoftCurrencyPrice.ToString();
				}
				
				if (_buyAgainFullButton != null){
					_buyAgainFullButton.text = string.Empty;
				}
				if (_fullButtonHardCurrencyCost != null){
					_fullButtonHardCurrencyCost.text = string.Empty;
				}
				
			}
			else{
				if (BuyNextHardOnlyButton != null){
					BuyNextHardOnlyButton.SetActive(true);
				}
				if (BuyNextHardHalfButton != null){
					BuyNextHardHalfButton.SetActive(false);
				}
				if (BuyNextSoftHalfButton != null){
					BuyNextSoftHalfButton.SetActive(false);
				}
				
				if (_buyAgainFullButton != null){
					_buyAgainFullButton.text = string.Format( Strings.GetString("Buy Level {0} Now!"), nextLevel );
				}
				if (_fullButtonHardCurrencyCost != null){
					_fullButtonHardCurrencyCost.text = cost.GetHardCurrencyPriceForUser().ToString();
				}
				
				if (_buyAgainTwoHalfButtons != null){
					_buyAgainTwoHalfButtons.text = string.Empty;
				}
				if (_halfButtonHardCurrencyCost != null){
					_halfButtonHardCurrencyCost.text = string.Empty;
				}
				if (_halfButtonSoftCurrencyCost != null){
					_halfButtonSoftCurrencyCost.text = string.Empty;
				}
			}
			
			// OK stays hidden while another level can be bought; Cancel, activated earlier in
			// every case, is then the way to leave.
			if (OKButton != null){
				OKButton.SetActive(false);
			}
			
		}
		else{
			// At or above the maximum level nothing more can be bought, so all buy buttons are
			// hidden and OK becomes the exit.
			if (BuyNextHardOnlyButton != null){
				BuyNextHardOnlyButton.SetActive(false);
			}
			if (BuyNextHardHalfButton != null){
				BuyNextHardHalfButton.SetActive(false);
			}
			if (BuyNextSoftHalfButton != null){
				BuyNextSoftHalfButton.SetActive(false);
			}
			
			if (OKButton != null){
				OKButton.SetActive(true);
			}
			
			if (_buyAgainFullButton != null){
				_buyAgainFullButton.text = string.Empty;
			}
			if (_buyAgainTwoHalfButtons != null){
				_buyAgainTwoHalfButtons.text = string.Empty;
			}
			if (_halfButtonHardCurrencyCost != null){
				_halfButtonHardCurrencyCost.text = string.Empty;
			}
			if (_halfButtonSoftCurrencyCost != null){
				_halfButtonSoftCurrencyCost.text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Refreshes the shell menus before closing, so they show the new upgrade level.
	/// </summary>
	public void OKAction(){
		AppManager.Instance.GameSoundManager.PlayUISlide();
		ShellManager.Instance.RefreshMenusAfterUpgradePurchased();
		Close();
	}
	public void BuyAgainHardAction(){
		AppManager.Instance.StorageManager.PurchaseUpgrade(category, ECurrencyType.HARD, OnPurchaseFinished);
	}
	public void BuyAgainSoftAction(){
		AppManager.Instance.StorageManager.PurchaseUpgrade(category, ECurrencyType.SOFT, OnPurchaseFinished);
	}
	/// <summary>
	/// On success it opens a new dialog for the same category, which reads the raised level, and
	/// closes this one; on failure this dialog stays open unchanged.
	/// </summary>
	public void OnPurchaseFinished(bool success){
		if (success){
			ShellManager.Instance.ShowUpgradePurchasedDialog(category);
			Close();
		}
	}
	
}
