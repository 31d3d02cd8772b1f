/*
 * Populates one player card from stored data: roster slot, name, four batting or pitching stat
 * pairs, star rating, free-agent prices, roster placement and a prime or legend icon. Set looks
 * the player up and drives all of it, then starts the photo load. UpdateImage asks ImageLoader for
 * the picture, and ImageLoader answers through ImageLoadCallback; OnEnable reruns UpdateImage.
 * loadedTexture and loadedImageName track the one texture this card holds, which is destroyed when
 * it is replaced, when a stale result arrives or when the card is destroyed.
 */
using Zenmetor.Localization;
using System;
using System.Collections;
using UnityEngine;

public class PlayerItem : MonoBehaviour
{
	public UILabel SlotLabel;
	public UILabel NameLabel;
	
	public UILabel Info1Title;
	public UILabel Info1Value;
	
	public UILabel Info2Title;
	public UILabel Info2Value;
	
	public UILabel Info3Title;
	public UILabel Info3Value;
	
	public UILabel Info4Title;
	public UILabel Info4Value;
	
	public GameObject StarRatingPrefab;
	public Transform StarRatings;
	
	public StarRating StarRatingItem;
	
	public GameObject PlayerPlacedRoot;
	public UILabel PlayerPlacedLabel;

	public UILabel PitchTypesLabel;

	public GameObject SpecialIconRoot;
	public UISprite SpecialIconSprite;
	
	public UITexture PlayerPhoto;
	
	/// <summary>
	/// A texture handed to this card by the loader, which the card destroys itself.
	/// </summary>
	Texture2D loadedTexture;
	
	public UILabel HardCurrencyPrice;
	public UILabel SoftCurrencyPrice;
	
	public GameObject HardCurrencyButton;
	public GameObject SoftCurrencyButton;
	
	private PlayerData playerData;
	private GameObject starRatingInstance;
	
	/// <summary>
	/// The image name the held texture belongs to; null or empty forces the next UpdateImage to
	/// reload.
	/// </summary>
	private string loadedImageName = string.Empty;
	/// <summary>
	/// True while a load is being awaited, so that a newer UpdateImage stops it before starting its
	/// own.
	/// </summary>
	private bool updateImageCoroutineRunning = false;
	
	public void Set( string playerID )
	{
		playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
		
		// An unknown ID returns here and leaves the previous player's text on screen. playerData
		// is now null, so later image updates do nothing.
		if (playerData == null)
		{
			return;
		}
	
		RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;
		ERosterPositionType position = rosterData.GetPosition(playerData.ID);
		
		// Show player's rostered position regardless of where in the roster or out (inactive)
		if ( SlotLabel != null )
		{
			// Players on the roster or in the inactive list get their position abbreviation;
			// anyone else gets the literal id "FA".
			if ( AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Contains(playerID) ||
					rosterData.Contains(playerID))
			{
				SlotLabel.localizedText.Id = RosterData.GetRosterPositionAbbreviation(position);
			} else {
				SlotLabel.localizedText.Id = "FA";
			}
		}
		
		if ( NameLabel != null )
		{
			// The format takes the upper-cased first and last names plus the position
			// abbreviation; a missing name part becomes an empty string.
			string format = Zenmetor.Localization.Strings.GetString("{0} {1} ({2})");
			
			try
			{
				NameLabel.text = string.Format(format, !string.IsNullOrEmpty(playerData.Firstname) ? playerData.Firstname.ToUpper() : string.Empty,
				                               !string.IsNullOrEmpty(playerData.Lastname) ? playerData.Lastname.ToUpper() : string.Empty,
				                               PlayerPositions.Abbr(playerData.PlayerPosition));
			}
			catch (Exception e)
			{
				// Any formatting error is swallowed, so the label keeps whatever text it had.
				e.ToString();
			}
		}
		
		// Batter stats get shown if position is (P)layer (I)NFIELD (O)UTFIELD (B)ATTER but not (P)ITCHER
		if ( playerData.IsBatter() )
		{
			// A Title/Value pair is written only when both labels exist; if either is missing,
			// neither changes.
			if ( Info1Title != null && Info1Value != null )
			{
				Info1Title.text = Zenmetor.Localization.Strings.GetString("BAT");
				// Keeps only the first letter of the handedness enum's name.
				Info1Value.text = playerData.Handedness.ToString().Substring(0,1);
			}
			
			if ( Info2Title != null && Info2Value != null )
			{
				Info2Title.text = Zenmetor.Localization.Strings.GetString("HIT");
				Info2Value.text = playerData.HittingRating.ToString();
			}
			
			if ( Info3Title != null && Info3Value != null )
			{
				Info3Title.text = Zenmetor.Localization.Strings.GetString("PWR");
				Info3Value.text = playerData.PowerRating.ToString();
			}
			
			if ( Info4Title != null && Info4Value != null )
			{
				Info4Title.text = Zenmetor.Localization.Strings.GetString("SPD");
				Info4Value.text = playerData.SpeedRating.ToString();
			}
			
			if (PitchTypesLabel != null)
			{
				// Batters have no pitch list, so the label is cleared rather than left from a
				// previous pitcher.
				PitchTypesLabel.text = string.Empty;
			}
		}
		else
		{
			if ( Info1Title != null && Info1Value != null )
			{
				// The pitcher branch uses throwing, arm, control and stuff labels, and fills in
				// the pitch types.
				Info1Title.text = Zenmetor.Localization.Strings.GetString("THR");
				Info1Value.text = playerData.Handedness.ToString().Substring(0,1);
			}
				
			if ( Info2Title != null && Info2Value != null )
			{
				Info2Title.text = Zenmetor.Localization.Strings.GetString("ARM");
				Info2Value.text = playerData.ArmRating.ToString();
			}
			
			if ( Info3Title != null && Info3Value != null )
			{
				Info3Title.text = Zenmetor.Localization.Strings.GetString("CTL");
				Info3Value.text = playerData.ControlRating.ToString();
			}
			
			if ( Info4Title != null && Info4Value != null )
			{
				Info4Title.text = Zenmetor.Localization.Strings.GetString("STF");
				Info4Value.text = playerData.StuffRating.ToString();
			}
			
			if (PitchTypesLabel != null)
			{
				PitchTypesLabel.text = StringUtils.GetPitchTypes(playerData.PitchTypes);
			}
		}
		
		ShowStarRating( playerData.OverallRating );
		
		// A null cost leaves both price labels and buttons exactly as they were.
		FreeAgentCost cost = AppManager.Instance.StoreManager.GetFreeAgentCost(playerData);

		if (cost != null)
		{
			if (HardCurrencyPrice != null)
			{
				HardCurrencyPrice.text = cost.HardCurrencyPrice.ToString();
				
				if (HardCurrencyButton != null)
				{
					// A zero price hides that currency's button, so a player priced 0 gold and 500
					// cash shows only the cash button.
					if (cost.HardCurrencyPrice == 0)
					{
						HardCurrencyButton.SetActive(false);
					} else {
						HardCurrencyButton.SetActive(true);
					}
				}
			}
			
			if (SoftCurrencyPrice != null)
			{
				SoftCurrencyPrice.text = cost.SoftCurrencyPrice.ToString();
				
				if (SoftCurrencyButton != null)
				{
					if (cost.SoftCurrencyPrice == 0)
					{
						SoftCurrencyButton.SetActive(false);
					} else {
						SoftCurrencyButton.SetActive(true);
					}
				}
			}
		}
		
		if (PlayerPlacedLabel != null)
		{
			// Placement is read again here; any value other than Inactive counts as placed.
			ERosterPositionType rosterPosition = AppManager.Instance.StorageManager.UserData.RosterData.GetPosition(playerID);
			
			// PlayerPlacedRoot is shown for rostered players and hidden for inactive ones.
			if (rosterPosition != ERosterPositionType.Inactive)
			{
				// The abbreviation goes through a localized "{0}" format before it is displayed.
				PlayerPlacedLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0}"), RosterData.GetRosterPositionAbbreviation(rosterPosition));
				
				if (PlayerPlacedRoot != null)
				{
					PlayerPlacedRoot.SetActive(true);
				}
			} else {
				PlayerPlacedLabel.text = string.Empty;
				
				if (PlayerPlacedRoot != null)
				{
					PlayerPlacedRoot.SetActive(false);
				}
			}
		}
		
		// Show player is prime or legend special icon
		if ( SpecialIconRoot != null )
		{
			// Prime is checked first, so a player flagged both prime and legend shows the prime
			// icon.
			if (playerData.PrimePlayer)
			{
				SpecialIconRoot.SetActive(true);
				if (SpecialIconSprite != null)
				{
					SpecialIconSprite.spriteName = "PrimePlayerIcon";
				}
			}
			else if (playerData.LegendPlayer)
			{
				SpecialIconRoot.SetActive(true);
				if (SpecialIconSprite != null)
				{
					SpecialIconSprite.spriteName = "LegendsPlayerIcon";
				}
			}
			else
			{
				SpecialIconRoot.SetActive(false);
			}
		}
		
		// Coroutines cannot start on an inactive object; in that case OnEnable starts the load
		// once the card is activated.
		if(this.gameObject.activeInHierarchy)
			StartCoroutine(UpdateImage());
	}
	
	void OnEnable()
	{
		StartCoroutine(UpdateImage());
	}
	
	void OnDestroy()
	{
		// destroy any image we've loaded
		if(loadedTexture != null)
		{
			Destroy(loadedTexture);
		}
	}
	
	/// <summary>
	/// Reloads only when no image is recorded or the player's image name has changed. It hides the
	/// photo, waits one frame, clears and frees the old texture, stops any earlier load and then
	/// waits for the new one.
	/// </summary>
	private IEnumerator UpdateImage()
	{
		if(playerData != null && PlayerPhoto != null)
		{
			// only update the image when we need to, otherwise we reset the seasonal offset
			if(string.IsNullOrEmpty(loadedImageName) || !loadedImageName.Equals(playerData.ImageName()))
			{
				PlayerPhoto.gameObject.SetActive(false);
				
				yield return null;
				
				PlayerPhoto.mainTexture = null;
				
				if(loadedTexture != null)
				{
					Destroy(loadedTexture);
					loadedImageName = null;
				}
				
				if (updateImageCoroutineRunning)
				{
					// This stops every coroutine started on this component, including an earlier
					// load that is still waiting.
					StopAllCoroutines();
				}
				
				updateImageCoroutineRunning = true;
				
				yield return StartCoroutine(ImageLoader.LoadPlayerImage(playerData, ImageLoadCallback));
				
				updateImageCoroutineRunning = false; 
			}
		}
	}
	
	/// <summary>
	/// Frees any held texture first, then keeps the new one only if its name still matches the
	/// current player's image. A null texture for a matching name leaves the photo hidden.
	/// </summary>
	private void ImageLoadCallback(Texture2D texture, string imageName)
	{
		if(loadedTexture != null)
		{
			Destroy(loadedTexture);
			loadedImageName = null;
		}
		
		if(PlayerPhoto != null && imageName.Equals(playerData.ImageName()))
		{
			if(texture != null)
			{
				loadedTexture = texture;
				
				PlayerPhoto.mainTexture = texture;
				PlayerPhoto.gameObject.SetActive(true);
				loadedImageName = playerData.ImageName();
			}
		}
		else // image has come back too late or for some reason current player has changed
		{
			// The player changed while loading, so this result belongs to no one and is destroyed.
			Destroy(texture);
		}
	}
	
	/// <summary>
	/// Creates the prefab under StarRatings once, when no StarRating is assigned, and reuses it
	/// after that.
	/// </summary>
	private void ShowStarRating(float rating)
	{
		if (starRatingInstance != null)
		{
			// Keeps the created instance visible.
			starRatingInstance.SetActive(true);
		}
		
		if (StarRatingItem == null && StarRatingPrefab != null)
        {
            starRatingInstance = Instantiate(StarRatingPrefab) as GameObject;
            starRatingInstance.transform.parent = StarRatings;
            // Setting parent keeps the world placement, so the local transform is reset to sit at
            // the parent's origin at unit scale.
            starRatingInstance.transform.localPosition = Vector3.zero;
            starRatingInstance.transform.localScale = Vector3.one;
            starRatingInstance.transform.localRotation = Quaternion.identity;
			
            StarRatingItem = starRatingInstance.GetComponent<StarRating>();
        }
		
		if (StarRatingItem != null)
		{
			StarRatingItem.Set( rating );
		}
	}
}
