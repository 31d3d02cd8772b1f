// Stand-in for the UI toolkit's alpha tween (TweenAlpha): sets the alpha of the widgets on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		UILabel label = GetComponent<UILabel>();
		if (label != null)
			label.color = new Color(label.color.r, label.color.g, label.color.b, alpha);
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null)
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
}
