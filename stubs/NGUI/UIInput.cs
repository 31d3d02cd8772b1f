// Stand-in for the UI toolkit's text input field (UIInput): holds the typed text, focus and keyboard type.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		EmailAddress,
	}

	public string text = "";
	public bool selected;
	public KeyboardType type = KeyboardType.Default;
}
