// Stand-in for the game engine's rendering types (UnityEngine): there is no screen here, so cameras, renderers,
// materials, textures and gizmos only hold what the game sets (a texture its size, not its pixels).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		/// <summary>Layers this camera draws, one bit a layer (all by default).</summary>
		public int cullingMask { get; set; } = -1;
		public float orthographicSize { get; set; } = 5f;
		/// <summary>A fixed portrait screen of 640 x 1136 pixels.</summary>
		public float pixelWidth => 640f;
		public float pixelHeight => 1136f;
		/// <summary>Orthographic mapping: the screen centre is the camera position, half the height is orthographicSize.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = orthographicSize / (pixelHeight / 2f);
			Vector3 c = transform != null ? transform.position : Vector3.zero;
			return new Vector3(c.x + (p.x - pixelWidth / 2f) * k, c.y + (p.y - pixelHeight / 2f) * k, c.z + p.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get; set; } = new Material[0];
	}
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class Shader : Object
	{
		/// <summary>A shader object of that name.</summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
	}

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public void SetPixels32(Color32[] colors) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public void Compress(bool highQuality) { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public bool useMipMap { get; set; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture { width = width, height = height };
		public static void ReleaseTemporary(RenderTexture temp) => Object.Destroy(temp);
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
