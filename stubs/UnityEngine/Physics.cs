// Stand-in for the game engine's physics types (UnityEngine): no physics runs here. Bodies follow their Transform,
// raycasts hit nothing, colliders only hold what the game sets.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public static class Physics
	{
		public static Vector3 gravity => new Vector3(0f, -9.81f, 0f);
		/// <summary>There is no collision world: never a hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { }
	}

	public struct RaycastHit
	{
		public Transform transform => collider != null ? collider.transform : null;
		public Collider collider { get; internal set; }
	}

	public class Collision
	{
		public ContactPoint[] contacts { get; } = new ContactPoint[0];
	}

	public struct ContactPoint
	{
		public Collider otherCollider { get; internal set; }
	}

	public static class LayerMask
	{
		/// <summary>No layers are defined here: -1, as for an unknown name.</summary>
		public static int NameToLayer(string layerName) => -1;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	/// <summary>A body that nothing simulates: its position and rotation are its Transform's; the rest holds what is set.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void MovePosition(Vector3 position) => transform.position = position;
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;
		public void AddTorque(Vector3 torque, ForceMode mode) { }
	}
}
