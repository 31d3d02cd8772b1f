/*
 * Header whose button handlers each forward to ShellManager to switch the leagues view: compete,
 * ring, player, gold or mystery-box leagues.
 */
using UnityEngine;

public class LeaguesSubheader : ShellHeader
{
	private void YourLeaguesPressed()
	{
		ShellManager.Instance.CompeteLeaguesPressed();
	}
	
	private void RingLeaguesPressed()
	{
		ShellManager.Instance.RingLeaguesPressed();
	}

	private void PlayerLeaguesPressed()
	{
		ShellManager.Instance.PlayerLeaguesPressed();
	}
	
	private void GoldLeaguesPressed()
	{
		ShellManager.Instance.GoldLeaguesPressed();
	}
		            
	private void MysteryBoxLeaguesPressed()
	{
		ShellManager.Instance.MysteryBoxLeaguesPressed();
	}
}
