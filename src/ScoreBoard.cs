/*
 * Mirrors the active game's scoreboard onto labels and base markers every frame: team names and
 * scores, the inning or "Final", balls, strikes, outs and which bases are occupied. It reads
 * AppManager.Instance.ActiveGame fresh on each Update and holds no state of its own, so it shows
 * whatever the game holds on that frame.
 */
using Zenmetor.Localization;
using UnityEngine;

public class ScoreBoard : MonoBehaviour
{
	public UILabel VTeamName;
	public UILabel VTeamScore;
	
	public UILabel HTeamName;
	public UILabel HTeamScore;
	
	public UILabel Inning;
	public UILabel Balls;
	public UILabel Strikes;
	public UILabel Outs;
	
	public GameObject FirstBaseActive;
	public GameObject FirstBaseInactive;
	public GameObject SecondBaseActive;
	public GameObject SecondBaseInactive;
	public GameObject ThirdBaseActive;
	public GameObject ThirdBaseInactive;
	
	public GameObject TopInningIndicator;
	public GameObject BottomInningIndicator;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Fetched every frame, so a newly started game is picked up without rewiring.
		GameData activeGame = AppManager.Instance.ActiveGame;
		
		if (VTeamName != null)
		{
			VTeamName.text = activeGame.VisitingTeam.Name;
		}
		
		if (VTeamScore != null)
		{
			VTeamScore.text = activeGame.Scoreboard.VisitingTeamScore.ToString();
		}
		
		if (HTeamName != null)
		{
			HTeamName.text = activeGame.HomeTeam.Name;
		}
		
		if (HTeamScore != null)
		{
			HTeamScore.text = activeGame.Scoreboard.HomeTeamScore.ToString();
		}
		
		if (Inning != null)
		{
			if (! activeGame.Complete)
			{
				// Ordinalize turns the inning number into ordinal text.
				Inning.text = StringUtils.Ordinalize(activeGame.Scoreboard.Inning);
			} else {
				Inning.text = Zenmetor.Localization.Strings.GetString("Final");
			}
		}
		
		if (Balls != null)
		{
			Balls.text = activeGame.Scoreboard.Balls.ToString() ;
		}
		
		if (Strikes != null)
		{
			Strikes.text = activeGame.Scoreboard.Strikes.ToString() ;
		}
		
		if (!activeGame.Complete)
		{
			// Top and middle light the top indicator, bottom and end the bottom one; once the game
			// is complete, both are hidden.
			if (activeGame.Scoreboard.InningHalf == EInningHalf.Top || activeGame.Scoreboard.InningHalf == EInningHalf.Middle)
			{
				TopInningIndicator.SetActive(true);
				BottomInningIndicator.SetActive(false);
			} else {
				TopInningIndicator.SetActive(false);
				BottomInningIndicator.SetActive(true);
			}
		} else {
			TopInningIndicator.SetActive(false);
			BottomInningIndicator.SetActive(false);			
		}
		
		// Both scores are forced back to white every frame, so a colour set elsewhere lasts at
		// most one frame.
		VTeamScore.color = Color.white;
		HTeamScore.color = Color.white;
		
		if (Outs != null)
		{
			// Only 0 to 3 outs have text; any other count leaves the previous text in place.
			if (activeGame.Scoreboard.Outs == 0)
			{
				Outs.text = Zenmetor.Localization.Strings.GetString("No Outs");
			} else if (activeGame.Scoreboard.Outs == 1)
			{
				Outs.text = Zenmetor.Localization.Strings.GetString("1 Out");
			} else if (activeGame.Scoreboard.Outs == 2)
			{
				Outs.text = Zenmetor.Localization.Strings.GetString("2 Outs");  
			} else if (activeGame.Scoreboard.Outs == 3)
			{
				Outs.text = Zenmetor.Localization.Strings.GetString("3 Outs");  
			}
		}
		
		// Each base has an active and an inactive object, toggled opposite so one of them shows; a
		// pair with either side unassigned is skipped.
		if (FirstBaseActive != null && FirstBaseInactive != null)
		{
			// Bases are numbered 1 to 3 in the ManOnBase calls.
			if (activeGame.ManOnBase(1))
			{
				FirstBaseActive.SetActive(true);
				FirstBaseInactive.SetActive(false);
			} else {
				FirstBaseActive.SetActive(false);
				FirstBaseInactive.SetActive(true);
			}
		}
		
		if (SecondBaseActive != null && SecondBaseInactive != null)
		{
			if (activeGame.ManOnBase(2))
			{
				SecondBaseActive.SetActive(true);
				SecondBaseInactive.SetActive(false);
			} else {
				SecondBaseActive.SetActive(false);
				SecondBaseInactive.SetActive(true);
			}
		}
		
		if (ThirdBaseActive != null && ThirdBaseInactive != null)
		{
			if (activeGame.ManOnBase(3))
			{
				ThirdBaseActive.SetActive(true);
				ThirdBaseInactive.SetActive(false);
			} else {
				ThirdBaseActive.SetActive(false);
				ThirdBaseInactive.SetActive(true);
			}
		}
	}
}
