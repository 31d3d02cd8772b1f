/*
 * Header whose five private handlers each forward a team tab press to the matching ShellManager
 * method.
 */
using UnityEngine;

public class TeamHeader : ShellHeader
{
	private void BattersPressed()
	{
		ShellManager.Instance.TeamBattersPressed();
	}
	
	private void PitchersPressed()
	{
		ShellManager.Instance.TeamPitchersPressed();
	}
	
	private void CustomizePressed()
	{
		ShellManager.Instance.TeamCustomizePressed();
	}
	
	private void UpgradesPressed()
	{
		ShellManager.Instance.TeamUpgradesPressed();
	}

	private void UniformsPressed()
	{
		ShellManager.Instance.TeamUniformsPressed();
	}
}
