/*
 * Fills one chat row from a message: it picks a team uniform by sender, decides whether the sender
 * is the stored local user, shows only that side, writes the sender's capitalised initial and text
 * there, colours that side's helmet, and returns which side it used.
 */
using System;
using UnityEngine;

public class ChatItem : MonoBehaviour {
	/// <summary>
	/// Active only for the local user's messages; gameObjectOpponent always gets the opposite
	/// state.
	/// </summary>
	public GameObject gameObjectMe;
	public GameObject gameObjectOpponent;

	public UILabel myInitialLabel;
	public UILabel opponentInitialLabel;
	
	public UILabel myLineLabel;
	public UILabel opponentLineLabel;

	public UISprite myHelmetBill;
	public UISprite myHelmetBase;
	public UISprite opponentHelmetBill;
	public UISprite opponentHelmetBase;

	/// <summary>
	/// Any sender whose ID is not the visiting team's gets the home uniform, including an unknown
	/// ID. The nickname needs at least one character, since Substring(0, 1) throws otherwise; "sam"
	/// gives "S".
	/// </summary>
	public bool Set(string fromPlayerId, string fromPlayerNickname, string textBody)
	{
		UniformData uniformData;
        if (fromPlayerId == AppManager.Instance.ActiveGame.VisitingTeam.UserID) {
			uniformData = AppManager.Instance.ActiveGame.VisitingTeamUniform;
		} else {
			uniformData = AppManager.Instance.ActiveGame.HomeTeamUniform;
		}

		bool isMyMessage = false;
        if (fromPlayerId == AppManager.Instance.StorageManager.UserData.ID) {
			isMyMessage = true;
		} else {
			isMyMessage = false;
		}

		if (gameObjectMe != null) {
			gameObjectMe.SetActive(isMyMessage);
		}

		if (gameObjectOpponent != null) {
			gameObjectOpponent.SetActive(!isMyMessage);
		}

		if (isMyMessage) {
			if (myInitialLabel != null) {
                myInitialLabel.text = string.Empty + fromPlayerNickname.Substring(0, 1).ToUpper();
				myInitialLabel.color = uniformData.CapLogoColor32;
			}

			// Blanks the other side's text so nothing from an earlier Set on this item remains.
			if (opponentInitialLabel != null) {
				opponentInitialLabel.text = string.Empty;
			}

			if (myLineLabel != null) {
                myLineLabel.text = textBody;
			}

			if (opponentLineLabel != null) {
				opponentLineLabel.text = string.Empty;
			}

			if (myHelmetBase != null) {
				myHelmetBase.color = uniformData.CapGeneralColor32;
			}

			if (myHelmetBill != null) {
				myHelmetBill.color = uniformData.CapBrimColor32;
			}

		} else {
			if (opponentInitialLabel != null) {
                opponentInitialLabel.text = string.Empty + fromPlayerNickname.Substring(0, 1).ToUpper();
				opponentInitialLabel.color = uniformData.CapLogoColor32;
			}			
			
			if (myInitialLabel != null) {
				myInitialLabel.text = string.Empty;
			}

			if (opponentLineLabel != null) {
                opponentLineLabel.text = textBody;
			}

			if (myLineLabel != null) {
				myLineLabel.text = string.Empty;
			}

			if (opponentHelmetBase != null) {
				opponentHelmetBase.color = uniformData.CapGeneralColor32;
			}
			
			if (opponentHelmetBill != null) {
				opponentHelmetBill.color = uniformData.CapBrimColor32;
			}
		}
		
		// True means the row was laid out on the local user's side.
		return isMyMessage;
	}
}
