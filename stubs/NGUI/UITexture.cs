// Stand-in for the UI toolkit's texture widget (UITexture): holds the material and texture the game sets.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Material material;
	private Texture mTexture;

	/// <summary>The drawn texture: the material's when there is one.</summary>
	public Texture mainTexture
	{
		get { return (material != null) ? material.mainTexture : mTexture; }
		set
		{
			mTexture = value;
			if (material != null)
				material.mainTexture = value;
		}
	}

	/// <summary>Widgets are sized by their scale: one unit a texture pixel.</summary>
	public void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null)
			transform.localScale = new Vector3(tex.width, tex.height, 1f);
	}
}
