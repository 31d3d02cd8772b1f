/*
 * Edits the user's gameplan through six popup lists: five frequency settings offering Rare,
 * Average, Lots and Extreme, and a batting order choice. Init fills each popup with localized
 * labels and a parallel value list in the same order, so a list index maps a label to its enum
 * value in both directions. Refresh copies the stored gameplan into the popups while the
 * initialized flag is down, and any later selection change writes every field back and saves. When
 * the save callback runs, the network indicator is hidden and the last changed setting is reported
 * to ShellManager's daily challenge update.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamCustomizeMenu : ShellMenu 
{
	public UIPopupList ConsiderBuntingList;
	public UIPopupList ConsiderStealingList;
	public UIPopupList InfieldInList;
	public UIPopupList InfieldShiftsList;
	public UIPopupList IntentionalWalksList;
	public UIPopupList BattingOrderList;
	
	/// <summary>
	/// Each list runs parallel to its popup's items: entry i is the value behind label i.
	/// </summary>
	private List<Gameplan.EFrequency> considerBuntingValues;
	private List<Gameplan.EFrequency> considerStealingValues;
	private List<Gameplan.EFrequency> infieldInValues;
	private List<Gameplan.EFrequency> infieldShiftsValues;
	private List<Gameplan.EFrequency> intentionalWalksValues;
	private List<Gameplan.EBattingOrder> battingOrderValues;
	
	private Gameplan gameplan;
	/// <summary>
	/// True only once Refresh has assigned all selections, so the selections it assigns do not
	/// start a save.
	/// </summary>
	private bool initialized;
	/// <summary>
	/// Holds the requirement target of the last frequency field found changed. It is only
	/// overwritten and never cleared, so it keeps its value across saves.
	/// </summary>
	private Requirement.TargetType gameplanChange;
	public GameObject NetworkIndicator;

	public override void Init()
	{
		base.Init();
		// The gameplan is read again in Refresh, so edits always target the gameplan currently in
		// UserData.
		gameplan = AppManager.Instance.StorageManager.UserData.Gameplan;
		
		// Values
		considerBuntingValues = new List<Gameplan.EFrequency>();
		considerStealingValues = new List<Gameplan.EFrequency>();
		infieldInValues = new List<Gameplan.EFrequency>();
		infieldShiftsValues = new List<Gameplan.EFrequency>();
		intentionalWalksValues = new List<Gameplan.EFrequency>();
		battingOrderValues = new List<Gameplan.EBattingOrder>();

		// Lists
		ConsiderBuntingList.items.Clear();
		ConsiderStealingList.items.Clear();
		InfieldInList.items.Clear();
		InfieldShiftsList.items.Clear();
		IntentionalWalksList.items.Clear();
		BattingOrderList.items.Clear();
		
		// Each label is added together with its value, which keeps index i of the items list and
		// the value list in step.
		ConsiderBuntingList.items.Add(Zenmetor.Localization.Strings.GetString("Rare"));
		considerBuntingValues.Add(Gameplan.EFrequency.Rare);
		ConsiderBuntingList.items.Add(Zenmetor.Localization.Strings.GetString("Average"));
		considerBuntingValues.Add(Gameplan.EFrequency.Average);
		ConsiderBuntingList.items.Add(Zenmetor.Localization.Strings.GetString("Lots"));
		considerBuntingValues.Add(Gameplan.EFrequency.Lots);
		ConsiderBuntingList.items.Add(Zenmetor.Localization.Strings.GetString("Extreme"));
		considerBuntingValues.Add(Gameplan.EFrequency.Extreme);
		
		ConsiderStealingList.items.Add(Zenmetor.Localization.Strings.GetString("Rare"));
		considerStealingValues.Add(Gameplan.EFrequency.Rare);
		ConsiderStealingList.items.Add(Zenmetor.Localization.Strings.GetString("Average"));
		considerStealingValues.Add(Gameplan.EFrequency.Average);
		ConsiderStealingList.items.Add(Zenmetor.Localization.Strings.GetString("Lots"));
		considerStealingValues.Add(Gameplan.EFrequency.Lots);
		ConsiderStealingList.items.Add(Zenmetor.Localization.Strings.GetString("Extreme"));
		considerStealingValues.Add(Gameplan.EFrequency.Extreme);
		
		InfieldInList.items.Add(Zenmetor.Localization.Strings.GetString("Rare"));
		infieldInValues.Add(Gameplan.EFrequency.Rare);
		InfieldInList.items.Add(Zenmetor.Localization.Strings.GetString("Average"));
		infieldInValues.Add(Gameplan.EFrequency.Average);
		InfieldInList.items.Add(Zenmetor.Localization.Strings.GetString("Lots"));
		infieldInValues.Add(Gameplan.EFrequency.Lots);
		InfieldInList.items.Add(Zenmetor.Localization.Strings.GetString("Extreme"));
		infieldInValues.Add(Gameplan.EFrequency.Extreme);
		
		InfieldShiftsList.items.Add(Zenmetor.Localization.Strings.GetString("Rare"));
		infieldShiftsValues.Add(Gameplan.EFrequency.Rare);
		InfieldShiftsList.items.Add(Zenmetor.Localization.Strings.GetString("Average"));
		infieldShiftsValues.Add(Gameplan.EFrequency.Average);
		InfieldShiftsList.items.Add(Zenmetor.Localization.Strings.GetString("Lots"));
		infieldShiftsValues.Add(Gameplan.EFrequency.Lots);
		InfieldShiftsList.items.Add(Zenmetor.Localization.Strings.GetString("Extreme"));
		infieldShiftsValues.Add(Gameplan.EFrequency.Extreme);
		
		IntentionalWalksList.items.Add(Zenmetor.Localization.Strings.GetString("Rare"));
		intentionalWalksValues.Add(Gameplan.EFrequency.Rare);
		IntentionalWalksList.items.Add(Zenmetor.Localization.Strings.GetString("Average"));
		intentionalWalksValues.Add(Gameplan.EFrequency.Average);
		IntentionalWalksList.items.Add(Zenmetor.Localization.Strings.GetString("Lots"));
		intentionalWalksValues.Add(Gameplan.EFrequency.Lots);
		IntentionalWalksList.items.Add(Zenmetor.Localization.Strings.GetString("Extreme"));
		intentionalWalksValues.Add(Gameplan.EFrequency.Extreme);

		// Batting order offers only two options.
		BattingOrderList.items.Add(Zenmetor.Localization.Strings.GetString("Standard"));
		battingOrderValues.Add(Gameplan.EBattingOrder.Standard);
		BattingOrderList.items.Add(Zenmetor.Localization.Strings.GetString("VsLeftAndVsRight"));
		battingOrderValues.Add(Gameplan.EBattingOrder.VsLeftAndVsRight);
	}

	public override void OnEnter()
	{
		base.OnEnter();
		Refresh();
		NetworkIndicator.SetActive(false);
	}

	public override void Refresh()
	{
		base.Refresh();
		initialized = false;
		gameplan = AppManager.Instance.StorageManager.UserData.Gameplan;
		// The stored value's index in the value list picks the label, so a stored Average gives
		// index 1 and selects the second label. A stored value missing from the list gives IndexOf
		// -1, and indexing items with it throws.
		ConsiderBuntingList.selection = ConsiderBuntingList.items[considerBuntingValues.IndexOf(gameplan.ConsiderBunting)];
		ConsiderStealingList.selection = ConsiderStealingList.items[considerStealingValues.IndexOf(gameplan.ConsiderStealing)];
		InfieldInList.selection = InfieldInList.items[infieldInValues.IndexOf(gameplan.InfieldIn)];
		InfieldShiftsList.selection = InfieldShiftsList.items[infieldShiftsValues.IndexOf(gameplan.InfieldShifts)];
		IntentionalWalksList.selection = IntentionalWalksList.items[intentionalWalksValues.IndexOf(gameplan.IntentionalWalks)];
		BattingOrderList.selection = BattingOrderList.items[battingOrderValues.IndexOf(gameplan.BattingOrder)];
		// Set only after all six selections, so only changes made from here on trigger a save.
		initialized = true;
	}

	public override void OnExit ()
	{
		// Cleared on exit so selection events do nothing until the next Refresh.
		initialized = false;
		base.OnExit ();
	}

	/// <summary>
	/// Does nothing while initialized is false; otherwise it writes and saves the whole gameplan.
	/// </summary>
	public void OnSelectionChange()
	{
		if (!initialized)
		{
			return;
		}
		SavePressed();
	}
	
	private void SavePressed()
	{
		// Each frequency field is compared with the popup's selection, mapped back through
		// items.IndexOf, before being overwritten. A difference records that field's target. The
		// checks run in order, so the last changed field wins: changing both bunting and walks
		// leaves the walk target.
		if (FieldChanged(gameplan.ConsiderBunting, considerBuntingValues[ConsiderBuntingList.items.IndexOf(ConsiderBuntingList.selection)]))
		{
			gameplanChange = Requirement.TargetType.ChangeGameplanBuntingSetting;
		}
		gameplan.ConsiderBunting = considerBuntingValues[ConsiderBuntingList.items.IndexOf(ConsiderBuntingList.selection)];
		
		if (FieldChanged(gameplan.ConsiderStealing, considerStealingValues[ConsiderStealingList.items.IndexOf(ConsiderStealingList.selection)]))
		{
			gameplanChange = Requirement.TargetType.ChangeGameplanStealingSetting;
		}
		gameplan.ConsiderStealing = considerStealingValues[ConsiderStealingList.items.IndexOf(ConsiderStealingList.selection)];
		
		if (FieldChanged(gameplan.InfieldIn, infieldInValues[InfieldInList.items.IndexOf(InfieldInList.selection)]))
		{
			gameplanChange = Requirement.TargetType.ChangeGameplanInfieldInSetting;
		}
		gameplan.InfieldIn = infieldInValues[InfieldInList.items.IndexOf(InfieldInList.selection)];
		
		if (FieldChanged(gameplan.InfieldShifts, infieldShiftsValues[InfieldShiftsList.items.IndexOf(InfieldShiftsList.selection)]))
		{
			gameplanChange = Requirement.TargetType.ChangeGameplanInfieldShiftSetting;
		}
		gameplan.InfieldShifts = infieldShiftsValues[InfieldShiftsList.items.IndexOf(InfieldShiftsList.selection)];
		
		if (FieldChanged(gameplan.IntentionalWalks, intentionalWalksValues[IntentionalWalksList.items.IndexOf(IntentionalWalksList.selection)]))
		{
			gameplanChange = Requirement.TargetType.ChangeGameplanIntentionalWalkSetting;
		}
		gameplan.IntentionalWalks = intentionalWalksValues[IntentionalWalksList.items.IndexOf(IntentionalWalksList.selection)];
		
		// Batting order is written without a change check, so it never sets gameplanChange.
		gameplan.BattingOrder = battingOrderValues[BattingOrderList.items.IndexOf(BattingOrderList.selection)];
		
		// The indicator stays visible until SaveFinished runs.
		NetworkIndicator.SetActive(true);
		AppManager.Instance.StorageManager.SaveGameplanData(SaveFinished);
	}

	private bool FieldChanged(Gameplan.EFrequency item, Gameplan.EFrequency newValue)
	{
		return item != newValue;
	}

	/// <summary>
	/// gameplanChange is reported whether or not success is true.
	/// </summary>
	private void SaveFinished(bool success)
	{
		NetworkIndicator.SetActive(false);
		ShellManager.Instance.UpdateMetaDailyChallengeByTarget(gameplanChange);
	}
}
