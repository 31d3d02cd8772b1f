// Stand-in for the UI toolkit's UIButtonMessage: holds the target and the method name the game sets; nothing
// clicks it here.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
}
