// Stand-in for the UI toolkit's SpringPosition: instead of springing, the object jumps to the target
// local position on the spring's next Update, and the spring disables itself.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public bool ignoreTimeScale;

	/// <summary>Gets or adds the spring on go and starts it towards pos.</summary>
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
			sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		transform.localPosition = target;
		enabled = false;
	}
}
