using UnityEngine;


/// <summary>
/// Persistent item data.
/// </summary>
public class UIVTableItem : MonoBehaviour {

	/// <summary>
	/// Read by InsertItem when no height is given. Without this component, an entry gets
	/// defaultItemHeight and does not stick to the top.
	/// </summary>
	public bool StickToTop;
	public float Height = 100.0f;
}
