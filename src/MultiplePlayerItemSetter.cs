/*
 * Activates this object and hands ids, in order, to its child PlayerItem components.
 */
using UnityEngine;

public class MultiplePlayerItemSetter : MonoBehaviour {
	
	public MultiplePlayerItemSetter () {
	}

	public void Init (string[] ids)
	{
		gameObject.SetActive(true);
		
		PlayerItem[] menuItems = gameObject.GetComponentsInChildren<PlayerItem>();
		// Surplus items or ids are skipped, so 3 items and 5 ids set only 3.
		int count = menuItems.Length < ids.Length ? menuItems.Length : ids.Length;
		for(int i=0; i < count; i++)
		{
			menuItems[i].Set(ids[i]);
		}
	}
}
