/*
 * Displays one roster row for a player id. It shows the slot abbreviation, name and position, four
 * values that differ for batters and pitchers, a freshly created star rating, a prime or legend
 * icon and an asynchronously loaded portrait. Set stores the swap and info callbacks that the
 * row's buttons invoke with the stored id. It starts the portrait load when the row is active, and
 * OnEnable starts it otherwise. The row owns the portrait texture and destroys it when it is
 * replaced or when the row is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamRosterItem : MonoBehaviour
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

	public UILabel Info5Title;
	public UILabel Info5Value;

	public GameObject StarRatingPrefab;
	public Transform StarRatings;
	private GameObject starRatingInstance;

	public GameObject InfoButton;
	public GameObject SpecialIconRoot;
	public UISprite SpecialIconSprite;
	public UITexture PictureTexture;
	private Texture2D loadedTexture;
	private bool updateImageCoroutineRunning;
	/// <summary>
	/// Name of the image now on PictureTexture. UpdateImage compares it with the player's ImageName
	/// to avoid reloading.
	/// </summary>
	private string loadedImageName = string.Empty;
	
	private PlayerData _playerData;
	private string _playerID;
	private Action<string> _swapAction;
	private Action<string> _infoAction;
	public ControlStateController SwapInAnimationController;
	public ControlStateController SwapOutAnimationController;

	public void Set(string playerID, Action<string> swapAction, Action<string> infoAction, Action refreshAction)
	{
		_playerID = playerID;
		_swapAction = swapAction;
		_infoAction = infoAction;

		RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;
		PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
		_playerData = player;
		// The id must be found in PlayerDataList; a null player throws here.
		ERosterPositionType positionType = rosterData.GetPosition(player.ID);
		if (SlotLabel != null)
		{
			SlotLabel.localizedText.Id = RosterData.GetRosterPositionAbbreviation(positionType);
		}
		if (NameLabel != null)
		{
			String nameFormat = Zenmetor.Localization.Strings.GetString("{0} {1} ({2})");
			NameLabel.text = String.Format(nameFormat, player.Firstname.ToUpper(), player.Lastname.ToUpper(), PlayerPositions.Abbr (player.PlayerPosition));
		}
		if (player.IsBatter())
		{
			if (Info1Title != null && Info1Value != null)
			{
				Info1Title.text = Zenmetor.Localization.Strings.GetString("BAT");
				// Only the first letter of the handedness enum name is shown.
				Info1Value.text = player.Handedness.ToString().Substring(0,1);
			}
			if (Info2Title != null && Info2Value != null)
			{
				Info2Title.text = Zenmetor.Localization.Strings.GetString("HIT");
				Info2Value.text = player.HittingRating.ToString();
			}
			if (Info3Title != null && Info3Value != null)
			{
				Info3Title.text = Zenmetor.Localization.Strings.GetString("PWR");
				Info3Value.text = player.PowerRating.ToString();
			}
			if (Info4Title != null && Info4Value != null)
			{
				Info4Title.text = Zenmetor.Localization.Strings.GetString("SPD");
				Info4Value.text = player.SpeedRating.ToString();
			}
		}
		else
		{
			if (Info1Title != null && Info1Value != null)
			{
				Info1Title.text = Zenmetor.Localization.Strings.GetString("THR");
				Info1Value.text = player.Handedness.ToString().Substring(0,1);
			}
			if (Info2Title != null && Info2Value != null)
			{
				Info2Title.text = Zenmetor.Localization.Strings.GetString("ARM");
				Info2Value.text = player.ArmRating.ToString();
			}
			if (Info3Title != null && Info3Value != null)
			{
				Info3Title.text = Zenmetor.Localization.Strings.GetString("CTL");
				Info3Value.text = player.ControlRating.ToString();
			}
			if (Info4Title != null && Info4Value != null)
			{
				Info4Title.text = Zenmetor.Localization.Strings.GetString("STF");
				Info4Value.text = player.StuffRating.ToString();
			}
		}
		
		// Each call creates a new star rating object; the previous one is only hidden.
		ShowStarRating(player.OverallRating);

		// Coroutines cannot start on an inactive object, so in that case OnEnable starts the load
		// when the row becomes active.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(UpdateImage());
		}

		// Rows built without an info callback, such as the temporary swap copies in TeamMenu, hide
		// the info button.
		if (_infoAction != null)
		{
			InfoButton.SetActive(true);
		}
		else
		{
			InfoButton.SetActive(false);
		}
		
		if (SpecialIconRoot != null)
		{
			// Prime takes precedence over legend when both flags are set.
			if (player.PrimePlayer)
			{
				SpecialIconRoot.SetActive(true);
				if (SpecialIconSprite != null)
				{
					SpecialIconSprite.spriteName = "PrimePlayerIcon";
				}
			}
			else if (player.LegendPlayer)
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
	}

	private void OnEnable()
	{
		StartCoroutine(UpdateImage());
	}
	
	private void OnDestroy()
	{
		if (loadedTexture != null)
		{
			Destroy(loadedTexture);
		}
	}

	private IEnumerator UpdateImage()
	{
		if (_playerData != null && PictureTexture != null)
		{
			// Loads only when no image is recorded or the player's image name has changed;
			// otherwise the current texture stays.
			if (string.IsNullOrEmpty(loadedImageName) || !loadedImageName.Equals(_playerData.ImageName()))
			{
				// The old texture is hidden and destroyed first, so the row shows no picture until
				// the callback delivers the new one.
				if (loadedTexture != null)
				{
					PictureTexture.gameObject.SetActive(false);
					Destroy (loadedTexture);
					loadedImageName = null;
				}
				// Stops a load still running for a previous player; StopAllCoroutines also ends
				// every other coroutine on this row.
				if (updateImageCoroutineRunning)
				{
					StopAllCoroutines();
				}
				updateImageCoroutineRunning = true;
				// Waits for the loader, which delivers its result through ImageLoadCallback.
				yield return StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, ImageLoadCallback));
				updateImageCoroutineRunning = false;
			}
		}
	}
	
	private void ImageLoadCallback(Texture2D texture, string imageName)
	{
		if (loadedTexture != null)
		{
			Destroy (loadedTexture);
			loadedImageName = null;
		}
		// A texture whose name no longer matches the current player's image, such as one from a
		// load started before Set changed the player, is destroyed instead of shown.
		if (PictureTexture != null && imageName.Equals(_playerData.ImageName()))
		{
			if (texture != null)
			{
				loadedTexture = texture;
				PictureTexture.mainTexture = texture;
				PictureTexture.gameObject.SetActive(true);
				loadedImageName = _playerData.ImageName();
			}
		}
		else
		{
			Destroy(texture);
		}
	}

	private void ShowStarRating(float rating)
	{
		if (starRatingInstance != null)
		{
			starRatingInstance.SetActive(false);
		}
		
		starRatingInstance = (GameObject)Instantiate(StarRatingPrefab);
		// Local position, scale and rotation are reset after parenting so the stars sit exactly at
		// the StarRatings anchor.
		starRatingInstance.transform.parent = StarRatings;
		starRatingInstance.transform.localPosition = Vector3.zero;
		starRatingInstance.transform.localScale = Vector3.one;
		starRatingInstance.transform.localRotation = Quaternion.identity;

		if (starRatingInstance != null)
		{
			StarRating starRating = starRatingInstance.GetComponent<StarRating>();
			starRating.Set(rating);
		}
	}

	public void SwapAction()
	{
		
		// Use proposeclick to guarantee 1 swap button gets clicked
		if (!ShellManager.Instance.ProposeClick(gameObject.collider, 1))
		{
			return;
		}
	
		if (_swapAction != null)
		{
			// Invoke the action requested.
			_swapAction(_playerID);
			
		}
	}
	
	public void InfoAction()
	{
		if (_infoAction != null)
		{
			// Invoke the action requested.
			_infoAction(_playerID);
		}
	}
}
