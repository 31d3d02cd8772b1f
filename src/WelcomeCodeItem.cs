/*
 * Set saves a callback, and ButtonAction runs it if one was given.
 */
using UnityEngine;

public class WelcomeCodeItem : MonoBehaviour
{
	private System.Action _action;
	
	public void Set( System.Action action )
	{
		_action = action;
	}
	
	public void ButtonAction()
	{
		if( _action != null )
		{
			_action.Invoke();
		}
	}
}
