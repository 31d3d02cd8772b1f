// Stand-in for the UI toolkit's atlas sprite widget (UISprite): holds the sprite name and colour the game sets.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
	public string spriteName;

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	/// <summary>
	/// Would size the widget to its sprite's pixels; there is no atlas here, so the scale stays.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}
