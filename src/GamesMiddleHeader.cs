using UnityEngine;

/// <summary>
/// This class is for the background that the middle section header goes into
/// The labels and buttons will be at the specific locations and the background will fit within that
/// to unify all of the icon's shell positions
/// </summary>
public class GamesMiddleHeader : MonoBehaviour 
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

};
