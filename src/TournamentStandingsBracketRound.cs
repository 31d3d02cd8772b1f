/*
 * Draws one bracket round: two badges, each a helmet and an initial tinted from uniform colors,
 * lines marking who advances, and the last game's score. Set puts the local user on the left and
 * the round's opponent on the right. SetOpponentHatInUserHatSlot instead puts an earlier round's
 * opponent on the left and shows no advance lines and no score.
 */
using UnityEngine;


public class TournamentStandingsBracketRound : MonoBehaviour 
{
	public UILabel UserInitialLabel;
	public UISprite UserHelmetBase;
	public UISprite UserHelmetBill;
	public UISprite UserHelmetTop;

	public UILabel OpponentInitialLabel;
	public UISprite OpponentHelmetBase;
	public UISprite OpponentHelmetBill;
	public UISprite OpponentHelmetTop;

	public GameObject UserAdvanceToNextRoundLine;
	public GameObject OpponentAdvanceToNextRoundLine;

	public UILabel RoundScoreLabel;

	public void Set(BracketTournamentRoundData btrd)
	{
		// User
		if (UserInitialLabel != null)
		{
			// Uses the first character of the name in upper case, so the name must have at least
			// one character or Substring throws.
			UserInitialLabel.text = AppManager.Instance.StorageManager.UserData.Name.Substring(0,1).ToUpper();

			// A null light color falls back to a fixed string; the dark helmet color below does
			// the same with its own fallback.
			Color leftUniformLightColor = UniformData.StringToColor(AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryLightColor != null ? AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryLightColor : "0xffffff");
			UserInitialLabel.color = leftUniformLightColor;
		}
		
		// All three helmet pieces must be assigned before any is tinted, and they share one color.
		if (UserHelmetBase != null && UserHelmetBill != null && UserHelmetTop != null)
		{
			Color leftUniformDarkColor = UniformData.StringToColor(AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryDarkColor != null ? AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryDarkColor : "0x000000");
			UserHelmetBase.color = leftUniformDarkColor;
			UserHelmetBill.color = leftUniformDarkColor;
			UserHelmetTop.color = leftUniformDarkColor;
		}

		// Opponent
		if (OpponentInitialLabel != null)
		{
			OpponentInitialLabel.text = btrd.OpponentName.Substring(0,1).ToUpper();

			Color rightUniformLightColor = UniformData.StringToColor(btrd.OpponentUniform.PrimaryLightColor != null ? btrd.OpponentUniform.PrimaryLightColor : "0xffffff");
			OpponentInitialLabel.color = rightUniformLightColor;
		}
		
		if (OpponentHelmetBase != null && OpponentHelmetBill != null && OpponentHelmetTop != null)
		{
			Color rightUniformDarkColor = UniformData.StringToColor(btrd.OpponentUniform.PrimaryDarkColor != null ? btrd.OpponentUniform.PrimaryDarkColor : "0x000000");
			OpponentHelmetBase.color = rightUniformDarkColor;
			OpponentHelmetBill.color = rightUniformDarkColor;
			OpponentHelmetTop.color = rightUniformDarkColor;
		}
		
		// AdvancedLines
		if (UserAdvanceToNextRoundLine != null)
		{
			// The lines follow the round's record: any win shows the user's line and any loss
			// shows the opponent's, so both can show at once.
			UserAdvanceToNextRoundLine.SetActive(btrd.Wins > 0);
		}

		if (OpponentAdvanceToNextRoundLine != null)
		{
			OpponentAdvanceToNextRoundLine.SetActive(btrd.Losses > 0);
		}

		// Round Score
		if (RoundScoreLabel != null)
		{
			// A 0 - 0 result counts as no game and clears the label; scores of 14 and 7 would show
			// "14 - 7" through the localized format.
			if (btrd.FinalScoreUserMostRecentGame != 0 || btrd.FinalScoreOpponentMostRecentGame != 0)
			{
				RoundScoreLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} - {1}"), btrd.FinalScoreUserMostRecentGame, btrd.FinalScoreOpponentMostRecentGame);
			}
			else
			{
				RoundScoreLabel.text = string.Empty;
			}
		}
	}

	public void SetOpponentHatInUserHatSlot(BracketTournamentRoundData btrdOpponentEarlierRound, BracketTournamentRoundData btrd)
	{
		// User
		if (UserInitialLabel != null)
		{
			// The left badge takes the earlier round's opponent name and uniform in place of the
			// local user's.
			UserInitialLabel.text = btrdOpponentEarlierRound.OpponentName.Substring(0,1).ToUpper();
			
			Color leftUniformLightColor = UniformData.StringToColor(btrdOpponentEarlierRound.OpponentUniform.PrimaryLightColor != null ? btrdOpponentEarlierRound.OpponentUniform.PrimaryLightColor : "0xffffff");
			UserInitialLabel.color = leftUniformLightColor;
		}
		
		if (UserHelmetBase != null && UserHelmetBill != null && UserHelmetTop != null)
		{
			Color leftUniformDarkColor = UniformData.StringToColor(btrdOpponentEarlierRound.OpponentUniform.PrimaryDarkColor != null ? btrdOpponentEarlierRound.OpponentUniform.PrimaryDarkColor : "0x000000");
			UserHelmetBase.color = leftUniformDarkColor;
			UserHelmetBill.color = leftUniformDarkColor;
			UserHelmetTop.color = leftUniformDarkColor;
		}
		
		// Opponent
		if (OpponentInitialLabel != null)
		{
			OpponentInitialLabel.text = btrd.OpponentName.Substring(0,1).ToUpper();
			
			Color rightUniformLightColor = UniformData.StringToColor(btrd.OpponentUniform.PrimaryLightColor != null ? btrd.OpponentUniform.PrimaryLightColor : "0xffffff");
			OpponentInitialLabel.color = rightUniformLightColor;
		}
		
		if (OpponentHelmetBase != null && OpponentHelmetBill != null && OpponentHelmetTop != null)
		{
			Color rightUniformDarkColor = UniformData.StringToColor(btrd.OpponentUniform.PrimaryDarkColor != null ? btrd.OpponentUniform.PrimaryDarkColor : "0x000000");
			OpponentHelmetBase.color = rightUniformDarkColor;
			OpponentHelmetBill.color = rightUniformDarkColor;
			OpponentHelmetTop.color = rightUniformDarkColor;
		}
		
		// AdvancedLines
		if (UserAdvanceToNextRoundLine != null)
		{
			// In this mode both advance lines are hidden and the score is cleared regardless of
			// the round data.
			UserAdvanceToNextRoundLine.SetActive(false);
		}
		
		if (OpponentAdvanceToNextRoundLine != null)
		{
			OpponentAdvanceToNextRoundLine.SetActive(false);
		}
		
		// Round Score
		if (RoundScoreLabel != null)
		{
			RoundScoreLabel.text = string.Empty;
		}
	}
}
