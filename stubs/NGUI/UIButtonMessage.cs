// Stand-in for the UI toolkit's UIButtonMessage: when clicked, calls the named method on the target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = (target != null) ? target : gameObject;
		receiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}
