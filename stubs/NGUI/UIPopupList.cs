// Stand-in for the UI toolkit's drop-down list (UIPopupList): holds the items and the selection, and
// reports a change of selection to onSelectionChange and by message to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public List<string> items = new List<string>();
	public OnSelectionChange onSelectionChange;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	private string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (onSelectionChange != null)
				onSelectionChange(value);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
