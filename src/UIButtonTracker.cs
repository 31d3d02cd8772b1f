using UnityEngine;

/// <summary>
/// Kinds of button clicks. Each value is the number of seconds ShellManager.ProposeClick waits
/// after a click before it takes another click on a different button.
/// </summary>
public class UIButtonTracker : MonoBehaviour
{
	public enum eTYPE
	{
		eTYPE_QUICKCLICK = 1,
	}
}
