/*
 * Writes text into a short log line and multiplies its background's current height by the label's
 * relative height.
 */
using UnityEngine;

public class SmallLogEntry : MonoBehaviour
{
	public GameObject Background;
	public UILabel TextLabel;
	
	public void Setup(string text)
	{
		if (TextLabel != null) {
			TextLabel.text = text;
		}
		
		if (Background != null) {
			Vector3 scale = Background.transform.localScale;
			scale.y *= TextLabel.relativeSize.y;
			Background.transform.localScale = scale;
		}
	}
}
