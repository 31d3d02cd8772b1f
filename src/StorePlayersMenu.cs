/*
 * Shell menu with empty lifecycle and Refresh overrides. Its three button handlers each only write
 * a debug log line.
 */
using UnityEngine;

public class StorePlayersMenu : ShellMenu
{
    public override void Init()
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnExit()
    {
    }

    public void PlayersPressed()
    {
        Debug.Log("PLAYERS PLAYERS");
    }

    public void UpgradessPressed()
    {
        Debug.Log("UPGRADES PLAYERS");
    }

    public void UniformsPressed()
    {
        Debug.Log("UNIFORMS PLAYERS");
    }
	
	public override void Refresh()
	{
	}
};
