/*
 * Fills a substitution dialog showing the current player and up to two substitutes, then runs the
 * caller's chosen action when a button is pressed. Setup looks up an optional batting boost, adds
 * its positive improvements to each shown rating, and tints those ratings and their captions. It
 * hides a substitute section when that substitute is null and labels the substitute buttons as
 * pinch hit or pinch run. The three button handlers use the callbacks Setup stored; each invokes
 * its callback if there is one and then closes the dialog.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogChangePinchHitterSelection : UIDialog
{
	public UILabel player;
	public UILabel sub1;
	public UILabel sub2;
	public UILabel playerBats;
	public UILabel playerHitting;
	public UILabel playerPower;
	public UILabel playerSpeed;
	public UILabel playerHittingLabel;	
	public UILabel playerPowerLabel;
	public UILabel playerSpeedLabel;
	public UILabel sub1Bats;
	public UILabel sub1Hitting;
	public UILabel sub1Power;
	public UILabel sub1Speed;
	public UILabel sub1HittingLabel;	
	public UILabel sub1PowerLabel;
	public UILabel sub1SpeedLabel;
	public UILabel sub2Bats;
	public UILabel sub2Hitting;
	public UILabel sub2Power;
	public UILabel sub2Speed;
	public UILabel sub2HittingLabel;	
	public UILabel sub2PowerLabel;
	public UILabel sub2SpeedLabel;
	public GameObject sub1Section;
	public GameObject sub2Section;
	public UILabel keepBatterLabel;
	public UILabel labelPinchHit1;
	public UILabel labelPinchHit2;
	
	private Action select1;
	private Action select2;
	private Action keepGoing;
	
	/// <summary>
	/// Tint applied to ratings raised by the boost and to their captions; the Color is converted
	/// implicitly to Color32.
	/// </summary>
	private Color32 colorBoostedRating = new Color(0.976f, 0.71f, 0.071f, 1);
	
	/// <summary>
	/// _player must be non-null, while either substitute may be null. bHitting picks the button
	/// text: true gives Pinch Hit, false gives Pinch Run. Any callback may be null, in which case
	/// the matching button only closes the dialog.
	/// </summary>
	public void Setup( PlayerData _player, PlayerData _sub1, PlayerData _sub2, string strBattingBoostID, Action _select1, Action _select2, Action _keepGoing, bool bHitting)
	{
		bool bUsingBoost = false;
		BattingBoost boost = null;
		
		// See if a Batting Boost is being used
		if (string.IsNullOrEmpty(strBattingBoostID) == false)
		{
			// A non-empty ID that matches no boost leaves bUsingBoost false, so ratings show
			// unboosted. Every later boost access checks bUsingBoost first, which keeps a null
			// boost from being read.
			boost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID(strBattingBoostID);
			// Make sure it was found
			if (boost != null)
			{
				bUsingBoost = true;
			}
		}
		
		
		
		// Update player1 display
		if(player) 			player.text = _player.Firstname + " " + _player.Lastname;
		// Shows the first character of the handedness enum name.
		if(playerBats) 		playerBats.text = _player.Handedness.ToString().Substring(0,1);
		
		// Colors for ratings shift if they are affected by boost
		if(playerHittingLabel != null && bUsingBoost == true && boost.HittingImprovement > 0) 		playerHittingLabel.color = colorBoostedRating;
		if(playerPowerLabel != null && bUsingBoost == true && boost.PowerImprovement > 0) 		playerPowerLabel.color = colorBoostedRating;
		if(playerSpeedLabel != null && bUsingBoost == true && boost.SpeedImprovement > 0) 		playerSpeedLabel.color = colorBoostedRating;
		
		// Potential Ratings are boosted
		int nRating;
		// Unity's implicit bool on the label skips this block when the reference is missing or
		// destroyed. Only positive improvements count: with a hitting rating of 70 and an
		// improvement of 5 the label reads 75 in the boost tint, while an improvement of 0 leaves
		// 70 in its existing color.
		if(playerHitting) 
		{
			nRating = _player.HittingRating;
			if (bUsingBoost == true && boost.HittingImprovement > 0) 
			{
				nRating += boost.HittingImprovement;
				playerHitting.color = colorBoostedRating;	
			}
			playerHitting.text = nRating.ToString();
		}
		
		if(playerPower) 
		{
			nRating = _player.PowerRating;
			if (bUsingBoost == true && boost.PowerImprovement > 0) 
			{
				nRating += boost.PowerImprovement;
				playerPower.color = colorBoostedRating;
			}
			playerPower.text = nRating.ToString();
		}
		
		if(playerSpeed) 
		{
			nRating = _player.SpeedRating;
			if (bUsingBoost == true && boost.SpeedImprovement > 0) 
			{
				nRating += boost.SpeedImprovement;
				playerSpeed.color = colorBoostedRating;
			}
			playerSpeed.text = nRating.ToString();
		}
		
		if(keepBatterLabel != null)
		{
			// The player's last name fills {0} in the localized template.
			string sTemplate = Strings.GetString("Keep {0}");
			keepBatterLabel.text = string.Format(sTemplate, _player.Lastname);
		}
		
		// Update section 1 display
		if(_sub1 != null)
		{
			// sub1Section must be assigned, since both branches call it directly; the section is
			// hidden when no first substitute is offered.
			sub1Section.SetActive(true);
			if(sub1) 			sub1.text = _sub1.Firstname + " " + _sub1.Lastname;
			if(sub1Bats) 		sub1Bats.text = _sub1.Handedness.ToString().Substring(0,1);
			// Colors for ratings shift if they are affected by boost
			if(sub1HittingLabel != null && bUsingBoost == true && boost.HittingImprovement > 0) 		sub1HittingLabel.color = colorBoostedRating;
			if(sub1PowerLabel != null && bUsingBoost == true && boost.PowerImprovement > 0) 		sub1PowerLabel.color = colorBoostedRating;
			if(sub1SpeedLabel != null && bUsingBoost == true && boost.SpeedImprovement > 0) 		sub1SpeedLabel.color = colorBoostedRating;
			// Potential Ratings are boosted
			if(sub1Hitting) 
			{
				// Same boost rule as for the current player: the improvement is added and the
				// label tinted only when the boost is in use and the improvement is positive.
				nRating = _sub1.HittingRating;
				if (bUsingBoost == true && boost.HittingImprovement > 0) 
				{
					nRating += boost.HittingImprovement;
					sub1Hitting.color = colorBoostedRating;	
				}
				sub1Hitting.text = nRating.ToString();
			}
			
			if(sub1Power) 
			{
				nRating = _sub1.PowerRating;
				if (bUsingBoost == true && boost.PowerImprovement > 0) 
				{
					nRating += boost.PowerImprovement;
					sub1Power.color = colorBoostedRating;
				}
				sub1Power.text = nRating.ToString();
			}
			
			if (sub1Speed) 
			{
				nRating = _sub1.SpeedRating;
				if (bUsingBoost == true && boost.SpeedImprovement > 0) 
				{
					nRating += boost.SpeedImprovement;
					sub1Speed.color = colorBoostedRating;
				}
				sub1Speed.text = nRating.ToString();
			}
			
			if (labelPinchHit1 != null)
			{
				if (bHitting)
				{
					labelPinchHit1.text = Strings.GetString("Pinch Hit");
				}
				else
				{
					labelPinchHit1.text = Strings.GetString("Pinch Run");
				}
			}
		}
		else sub1Section.SetActive(false);
		
		// Update section 2 display
		if(_sub2 != null)
		{
			// Mirrors the first substitute section; sub2Section must be assigned as well.
			sub2Section.SetActive(true);
			if(sub2) 			sub2.text = _sub2.Firstname + " " + _sub2.Lastname;
			if(sub2Bats) 		sub2Bats.text = _sub2.Handedness.ToString().Substring(0,1);
			// Colors for ratings shift if they are affected by boost
			if(sub2HittingLabel != null && bUsingBoost == true && boost.HittingImprovement > 0) 		sub2HittingLabel.color = colorBoostedRating;
			if(sub2PowerLabel != null && bUsingBoost == true && boost.PowerImprovement > 0) 		sub2PowerLabel.color = colorBoostedRating;
			if(sub2SpeedLabel != null && bUsingBoost == true && boost.SpeedImprovement > 0) 		sub2SpeedLabel.color = colorBoostedRating;
			// Potential Ratings are boosted
			if(sub2Hitting) 
			{
				nRating = _sub2.HittingRating;
				if (bUsingBoost == true && boost.HittingImprovement > 0) 
				{
					nRating += boost.HittingImprovement;
					sub2Hitting.color = colorBoostedRating;	
				}
				sub2Hitting.text = nRating.ToString();
			}
			
			if(sub2Power) 
			{
				nRating = _sub2.PowerRating;
				if (bUsingBoost == true && boost.PowerImprovement > 0) 
				{
					nRating += boost.PowerImprovement;
					sub2Power.color = colorBoostedRating;
				}
				sub2Power.text = nRating.ToString();
			}
			
			if(sub2Speed) 
			{
				nRating = _sub2.SpeedRating;
				if (bUsingBoost == true && boost.SpeedImprovement > 0) 
				{
					nRating += boost.SpeedImprovement;
					sub2Speed.color = colorBoostedRating;
				}
				sub2Speed.text = nRating.ToString();
			}
			
			if (labelPinchHit2 != null)
			{
				if (bHitting)
				{
					labelPinchHit2.text = Strings.GetString("Pinch Hit");
				}
				else
				{
					labelPinchHit2.text = Strings.GetString("Pinch Run");
				}
			}
		}
		else sub2Section.SetActive(false);
		
		// Store actions for button presses
		select1 = _select1;
		select2 = _select2;
		keepGoing = _keepGoing;
	}
	
	public void Select1()
	{
		// When the HUD rejects the click nothing runs and the dialog stays open; otherwise the
		// callback runs before Close.
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		
		if(select1 != null) select1();
		Close();
	}
		
	public void Select2()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		
		if(select2 != null) select2();
		Close();
	}
	
	public void KeepGoing()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		
		if(keepGoing != null) keepGoing();
		Close();
	}
}
