/*
 * Keeps the callback passed to Set and runs it on ButtonAction when non-null.
 */
using UnityEngine;
using System;

public class GamesMenuHeader : MonoBehaviour 
{
	private System.Action _action;
	
	public void Set(System.Action action)
	{
		_action = action;
	}
	public void	ButtonAction()
	{
		if(_action != null)
		{
			_action();
		}
	}
}
