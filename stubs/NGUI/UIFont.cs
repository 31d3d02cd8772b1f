// Stand-in for the UI toolkit's font (UIFont): holds the font that replaces it (a localised font).
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
