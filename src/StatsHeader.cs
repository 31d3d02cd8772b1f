/*
 * Stats section header that places a help marker at a set anchor and sends its tab buttons to the
 * shell manager. Init must run before Update, because Update uses the help item that Init creates.
 */
using UnityEngine;

public class StatsHeader : ShellHeader
{
	public Transform StatsAchievementsHeaderLocation;
	private GameObject helpItem;	//!< Help item

	public override void Init()
	{
		base.Init();
		this.helpItem = ShellManager.Instance.SetupHelpItem(this.StatsAchievementsHeaderLocation);
	}

	public void Update()
	{
		// Runs every frame. The help item is shown only when user data says achievement help is
		// needed and the achievements menu isn't already the active menu.
		bool playerNeedsAchievementHelp = AppManager.Instance.StorageManager.UserData.DoesUserNeedCollectAchievementsHelp();
		if (playerNeedsAchievementHelp == true)
		{
			if ( ShellManager.Instance.IsActiveMenuAchievementsMenu() == true )
			{
				this.helpItem.SetActive ( false );
			}
			else
			{
				this.helpItem.SetActive ( true );
			}
		}
		else
		{
			this.helpItem.SetActive ( false );
		}
	}

	/// <summary>
	/// Each tab handler forwards the press unchanged to the matching ShellManager call.
	/// </summary>
	private void GamesStatsPressed()
	{
		ShellManager.Instance.StatsGamesPressed();
	}

	private void TeamStatsPressed()
	{
		ShellManager.Instance.StatsTeamPressed();
	}

	private void StatsPitchersPressed()
	{
		ShellManager.Instance.StatsPitchersPressed();
	}

	private void StatsBattersPressed()
	{
		ShellManager.Instance.StatsBattersPressed();
	}

	private void StatsAchievementsPressed()
	{
		ShellManager.Instance.StatsAchievementsPressed();
	}
}
