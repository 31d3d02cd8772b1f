/*
 * Sets the header's title text, skipping an unassigned Title label.
 */
using UnityEngine;

public class StartGameHeader : MonoBehaviour
{
	public UILabel Title;
	
	public void Set(string title)
	{
		if(Title != null)
		{
			Title.text = title;
		}
	}
}
