/*
 * Shows the current pitcher and batter names from the active game, and briefly fades in pitch
 * speed or home-run distance text. Update skips frames while loading, after three outs or once the
 * game is complete. It rewrites the names only when the gameplay manager asks for it.
 */
using Zenmetor.Localization;
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
	public UILabel BatterName;
	public UILabel PitcherName;
	public UILabel Speed;
	public GameObject PitchSpeed;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( GameplayManager.Instance.IsLoading() )
		{
			return;
		}
		
		if ( AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3 || AppManager.Instance.ActiveGame.Complete )
		{
			// We don't want to advance to next batter yet, the inning isn't over
			return;
		}
		
		TeamData pitchingTeam;
		string pitcher;
		
		// In the bottom or end half, the batter comes from the home team's order and the pitcher
		// is the visiting team's; in any other half it is the reverse, whatever the variable name
		// suggests.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Bottom ||
			AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End)
		{
			pitchingTeam = AppManager.Instance.ActiveGame.HomeTeam;
			pitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
		} else {
			pitchingTeam = AppManager.Instance.ActiveGame.VisitingTeam;
			pitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
		}
		
		// Names are rewritten only on frames the gameplay manager flags, not every frame.
		if (GameplayManager.Instance.ShouldPlayerBatterOrPlayerPitcherNameDisplaysBeUpdated())
		{
			if (PitcherName != null)
			{
				PlayerData pitcherData = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitcher);
				// Displays the first letter of the first name, a period, then the last name,
				// through a localized format.
				PitcherName.text = string.Format(Zenmetor.Localization.Strings.GetString("{0}. {1}"), pitcherData.Firstname[0], pitcherData.Lastname);
			}
			
			if (BatterName != null)
			{
				// NextBatterSlot indexes into the batting order to pick whoever bats next.
				PlayerData batterData = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitchingTeam.BattingOrder[pitchingTeam.NextBatterSlot]);
				BatterName.text = string.Format(Zenmetor.Localization.Strings.GetString("{0}. {1}"), batterData.Firstname[0], batterData.Lastname);
			}
		}
	}
	
	public void ShowSpeedInfo( float speed )
	{
		if (Speed != null)
		{
			string speedString = Zenmetor.Localization.Strings.GetString("{0} mph");
			// The speed is rounded to the nearest whole number, so 91.6 shows as 92.
			Speed.text = string.Format(speedString, Mathf.RoundToInt(speed));
			
			// Both objects get a 2-second alpha tween; ShowHRDistance below uses 6 seconds on the
			// label alone.
			UITweener.Begin<TweenAlpha>(Speed.gameObject, 2.0f);
			UITweener.Begin<TweenAlpha>(PitchSpeed.gameObject, 2.0f);
		}
	}
	
	public void ShowHRDistance (string str)
	{
		Speed.text = str;
		UITweener.Begin<TweenAlpha>(Speed.gameObject, 6.0f);
	}
}
