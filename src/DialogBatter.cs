/*
 * Fills a batter info dialog from a player record, batting-order slot and roster position,
 * skipping any label left unassigned, and closes through the base dialog.
 */
using System;
using UnityEngine;

public class DialogBatter : UIDialog {
	public UILabel FirstName;
	public UILabel LastName;
	public UILabel Nickname;
	public UILabel Handedness;
	public UILabel Order;
	public UILabel Position;
	public UILabel Hitting;
	public UILabel Power;
	public UILabel Speed;
	public UISlider HittingProgressBar;
	public UISlider PowerProgressBar;
	public UISlider SpeedProgressBar;
	public void Setup (PlayerData player, int iBattingOrderSlot, ERosterPositionType rosterPosition, Action okAction) {
		// The caller's action is added to the base OnClose event, so it runs when the dialog
		// closes, such as through OKAction.
		base.OnClose += okAction;
		if (this.FirstName != null) {
			// This label gets the full name, first and last.
			this.FirstName.text = player.Firstname + " " + player.Lastname;
		}
		if (this.LastName != null) {
			this.LastName.text = player.Lastname;
		}
		if (this.Nickname != null) {
			if (player.Nickname != string.Empty) {
				this.Nickname.text = "\"" + player.Nickname + "\"";
			} else {
				this.Nickname.text = string.Empty;
			}
		}
		if (this.Handedness != null) {
			// Only the first letter of the handedness enum name is shown.
			this.Handedness.text = player.Handedness.ToString().Substring(0, 1);
		}
		if (this.Order != null) {
			this.Order.text = iBattingOrderSlot.ToString() + ".";
		}
		if (this.Position != null) {
			// Positions ordered after CL in the enum show a blank space instead of an
			// abbreviation.
			if (rosterPosition <= ERosterPositionType.CL) {
				this.Position.text = RosterData.GetRosterPositionAbbreviation(rosterPosition);
			} else {
				this.Position.text = " ";
			}
		}
		if (this.Hitting != null) {
			this.Hitting.text = player.HittingRating.ToString();
			// Dividing by 9 maps the rating onto the slider, so 9 fills it and 3 gives about 0.33.
			this.HittingProgressBar.sliderValue = (float)player.HittingRating / 9f;
		}
		if (this.Power != null) {
			this.Power.text = player.PowerRating.ToString();
			this.PowerProgressBar.sliderValue = (float)player.PowerRating / 9f;
		}
		if (this.Speed != null) {
			this.Speed.text = player.SpeedRating.ToString();
			this.SpeedProgressBar.sliderValue = (float)player.SpeedRating / 9f;
		}
	}
	public void OKAction () {
		Close();
	}
}
