/*
 * Shows the given title on the header label, if one is assigned.
 */
using UnityEngine;

public class TurnHeader : MonoBehaviour
{
	public UILabel Title;
	
	public void Set( string title )
	{
		if( Title != null )
		{
			Title.text = title;
		}
	}
}
