/*
 * Shell menu whose lifecycle overrides and Refresh are empty; PlayPressed only writes a debug log.
 */
using UnityEngine;

public class StoreMenu : ShellMenu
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

    public void PlayPressed()
    {
        Debug.Log("STORE");
    }

	public override void Refresh()
	{
	}
};
