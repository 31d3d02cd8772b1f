/*
 * Shows a name by setting the assigned label's localized text id.
 */
using UnityEngine;

public class DebugUserItem : MonoBehaviour 
{
	public UILabel nameLabel;
	
	public void Set(string name)
	{
		if(nameLabel != null)
		{
			nameLabel.localizedText.Id = name;			
		}
	}
}
