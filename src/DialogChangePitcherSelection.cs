/*
 * Fills a pitcher-change dialog with the current pitcher and up to two relief options, then runs
 * the caller's chosen callback on a button press. The current pitcher's arm, control and stuff
 * come from the simulation's fatigue functions, clamped to at least 1 and colored by their drop.
 * Substitutes show their stored ratings unchanged. Each substitute gets a three-slot endurance
 * display chosen from its position. A null substitute hides its section, and the button handlers
 * use the callbacks Setup stored.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogChangePitcherSelection : UIDialog
{
	public UILabel player;
	public UILabel playerStatus;
	
	public UILabel sub1;
	public UILabel sub2;
	
	public UILabel playerArm;
	public UILabel playerControl;
	public UILabel playerStuff;
	public UILabel playerThrows;
	public UILabel playerInnings;
	public UILabel playerRuns;
	public UITexture PlayerPhotoTexture;
	
	public UILabel sub1Throws;
	public UILabel sub1Arm;
	public UILabel sub1Control;
	public UILabel sub1Stuff;
	/// <summary>
	/// Each endurance slot has a full and an empty object; when both are assigned, Setup activates
	/// exactly one of each pair for a shown substitute.
	/// </summary>
	public GameObject sub1Endurance1Full;
	public GameObject sub1Endurance1Empty;
	public GameObject sub1Endurance2Full;
	public GameObject sub1Endurance2Empty;
	public GameObject sub1Endurance3Full;
	public GameObject sub1Ensurance3Empty;
	public UILabel sub2Throws;
	public UILabel sub2Arm;
	public UILabel sub2Control;
	public UILabel sub2Stuff;
	public GameObject sub2Endurance1Full;
	public GameObject sub2Endurance1Empty;
	public GameObject sub2Endurance2Full;
	public GameObject sub2Endurance2Empty;
	public GameObject sub2Endurance3Full;
	public GameObject sub2Ensurance3Empty;
	public GameObject sub1Section;
	public GameObject sub2Section;
	
	private Action select1;
	private Action select2;
	private Action keepGoing;

	/// <summary>
	/// _player and _teamData must be non-null, while either substitute may be null. _playerStatus
	/// is shown as given.
	/// </summary>
	public void Setup(PlayerData _player, TeamData _teamData, string _playerStatus, PlayerData _sub1, PlayerData _sub2, Action _select1, Action _select2, Action _keepGoing)
	{
		// Update pitcher display
		if(player) 	player.text = _player.Firstname + " " + _player.Lastname;
		if (playerStatus) playerStatus.text = _playerStatus;
		
		
		int nRatingActual;
		int nRatingModified;
		int nRatingDelta;
		
		
		
		if (playerArm)
		{
			nRatingActual = _player.ArmRating;
			nRatingModified = GameplayManager.Instance.baseballSim.GetModifiedArmRatingDueToCurrentPitcherFatigue(nRatingActual);
			// Floors the fatigue-adjusted value at 1 before display and before the delta is taken.
			if (nRatingModified < 1)
			{
				nRatingModified = 1;
			}
			playerArm.text = nRatingModified.ToString();
			
			// Delta 0 shows white, 1 or 2 yellow, and 3 or more red; a control rating of 50 shown
			// as 46 has a delta of 4 and turns red. Negative deltas also count as under 3 and show
			// yellow.
			nRatingDelta = nRatingActual - nRatingModified;
			if (nRatingDelta == 0) 
			{
				playerArm.color = Color.white;
			}
			else if (nRatingDelta < 3)
			{
				playerArm.color = Color.yellow;
			}
			else 
			{
				playerArm.color = Color.red;
			}
		}
		
		if (playerControl)
		{
			nRatingActual = _player.ControlRating;
			nRatingModified = GameplayManager.Instance.baseballSim.GetModifiedControlRatingDueToCurrentPitcherFatigue(nRatingActual);
			if (nRatingModified < 1)
			{
				nRatingModified = 1;
			}
			playerControl.text = nRatingModified.ToString();
			
			nRatingDelta = nRatingActual - nRatingModified;
			if (nRatingDelta == 0) 
			{
				playerControl.color = Color.white;
			}
			else if (nRatingDelta < 3)
			{
				playerControl.color = Color.yellow;
			}
			else 
			{
				playerControl.color = Color.red;
			}
		}
		
		if (playerStuff)
		{
			nRatingActual = _player.StuffRating;
			nRatingModified = GameplayManager.Instance.baseballSim.GetModifiedStuffRatingDueToCurrentPitcherFatigue(nRatingActual);
			if (nRatingModified < 1)
			{
				nRatingModified = 1;
			}
			playerStuff.text = nRatingModified.ToString();
			
			nRatingDelta = nRatingActual - nRatingModified;
			if (nRatingDelta == 0) 
			{
				playerStuff.color = Color.white;
			}
			else if (nRatingDelta < 3)
			{
				playerStuff.color = Color.yellow;
			}
			else 
			{
				playerStuff.color = Color.red;
			}
		}
		
		// Handedness is shown as the first character of its enum name, and runs allowed come from
		// the team's current-pitcher total.
		if(playerThrows) 		playerThrows.text = _player.Handedness.ToString().Substring(0,1);
		if(playerInnings) 		playerInnings.text = BaseballStatFormat.GetFormattedPlayerStat(_player.ID, EStats.InningsPitched, _teamData.PlayerStats);
		if(playerRuns) 			playerRuns.text = _teamData.CurrentPitcherRunsAllowed.ToString();
		
		if (PlayerPhotoTexture != null)
		{
			StartCoroutine(ImageLoader.LoadPlayerImage(_player, PlayerPhotoTexture));
		}
		
		
		
		// Update sub 1 display
		if(_sub1 != null)
		{
			// sub1Section is called directly in both branches, so it must be assigned.
			sub1Section.SetActive(true);
			if(sub1) 				sub1.text = _sub1.Firstname + " " + _sub1.Lastname;
			if(sub1Throws) 		sub1Throws.text = _sub1.Handedness.ToString().Substring(0,1);
			// Substitute ratings are the stored values, with no fatigue adjustment or coloring.
			if(sub1Arm) 				sub1Arm.text = _sub1.ArmRating.ToString();
			if(sub1Control) 		sub1Control.text = _sub1.ControlRating.ToString();
			if(sub1Stuff) 			sub1Stuff.text = _sub1.StuffRating.ToString();
			// Endurance slots fill by position: slot 1 is always full, slot 2 is full for
			// MiddleRelief or LongRelief, and slot 3 only for LongRelief. A LongRelief pitcher
			// shows three full slots, MiddleRelief two, and any other position one.
			if(sub1Endurance1Full != null)		sub1Endurance1Full.SetActive(true);
			if(sub1Endurance1Empty != null)		sub1Endurance1Empty.SetActive(false);
			if(sub1Endurance2Full != null)		sub1Endurance2Full.SetActive((_sub1.PlayerPosition == EPlayerPosition.MiddleRelief || _sub1.PlayerPosition == EPlayerPosition.LongRelief));
			if(sub1Endurance2Empty != null)		sub1Endurance2Empty.SetActive((_sub1.PlayerPosition != EPlayerPosition.MiddleRelief && _sub1.PlayerPosition != EPlayerPosition.LongRelief));
			if(sub1Endurance3Full != null)		sub1Endurance3Full.SetActive(_sub1.PlayerPosition == EPlayerPosition.LongRelief);
			if(sub1Ensurance3Empty != null)		sub1Ensurance3Empty.SetActive((_sub1.PlayerPosition != EPlayerPosition.LongRelief));
		}
		else sub1Section.SetActive(false);
		
		
		
		// Update sub 2 display
		if(_sub2 != null)
		{
			// Same layout as the first substitute; sub2Section must also be assigned.
			sub2Section.SetActive(true);
			if(sub2) 				sub2.text = _sub2.Firstname + " " + _sub2.Lastname;
			if(sub2Throws) 		sub2Throws.text = _sub2.Handedness.ToString().Substring(0,1);
			if(sub2Arm) 				sub2Arm.text = _sub2.ArmRating.ToString();
			if(sub2Control) 		sub2Control.text = _sub2.ControlRating.ToString();
			if(sub2Stuff) 			sub2Stuff.text = _sub2.StuffRating.ToString();
			if(sub2Endurance1Full != null)		sub2Endurance1Full.SetActive(true);
			if(sub2Endurance1Empty != null)		sub2Endurance1Empty.SetActive(false);
			if(sub2Endurance2Full != null)		sub2Endurance2Full.SetActive((_sub2.PlayerPosition == EPlayerPosition.MiddleRelief || _sub2.PlayerPosition == EPlayerPosition.LongRelief));
			if(sub2Endurance2Empty != null)		sub2Endurance2Empty.SetActive((_sub2.PlayerPosition != EPlayerPosition.MiddleRelief && _sub2.PlayerPosition != EPlayerPosition.LongRelief));
			if(sub2Endurance3Full != null)		sub2Endurance3Full.SetActive(_sub2.PlayerPosition == EPlayerPosition.LongRelief);
			if(sub2Ensurance3Empty != null)		sub2Ensurance3Empty.SetActive((_sub2.PlayerPosition != EPlayerPosition.LongRelief));
		}
		else sub2Section.SetActive(false);
		
		// Store actions for button presses
		select1 = _select1;
		select2 = _select2;
		keepGoing = _keepGoing;
	}
	
	public void Select1()
	{
		// A rejected click leaves the dialog open and runs nothing; an accepted one runs the
		// callback and then closes.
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
