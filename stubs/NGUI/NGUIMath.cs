// Stand-in for the UI toolkit's NGUIMath helpers used by the game.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// World-space bounds of the widgets under trans. Widgets are sized by their scale here, so each is
	/// the unit square centred on its transform.
	/// </summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		Bounds b = new Bounds(trans.position, Vector3.zero);
		bool found = false;
		foreach (MonoBehaviour w in trans.GetComponentsInChildren<MonoBehaviour>())
		{
			if (!(w is UILabel || w is UISprite || w is UITexture)) continue;
			Vector3 min = w.transform.TransformPoint(new Vector3(-0.5f, -0.5f, 0f));
			Vector3 max = w.transform.TransformPoint(new Vector3(0.5f, 0.5f, 0f));
			if (!found)
				b = new Bounds(min, Vector3.zero);
			found = true;
			b.Encapsulate(min);
			b.Encapsulate(max);
		}
		return b;
	}
}
