/*
 * Passes press and drag events received on this object to a UIXTable, and also to that table's
 * ForwardDragEvents when it has one. When no table is assigned, the nearest one among the parents
 * is used.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Scripts/UI/Drag XTable")]
public class UIDragXTable : MonoBehaviour
{
    public UIXTable draggableTable;

    ForwardDragEvents forward;

    private void Start()
    {
        // The forwarder is looked up only for a table found here, so a table assigned beforehand
        // gets no forwarding.
        if (draggableTable == null)
        {
            draggableTable = NGUITools.FindInParents<UIXTable>(gameObject);
            if (draggableTable != null)
                forward = draggableTable.GetComponent<ForwardDragEvents>();
        }
    }

    private void OnPress(bool pressed)
    {
        // Events are dropped while this component is disabled, its object is inactive, or no table
        // exists.
        if (enabled && gameObject.activeSelf && draggableTable != null)
        {
            draggableTable.OnPress(pressed);
            if (forward != null)
                forward.OnPress(pressed);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (enabled && gameObject.activeSelf && draggableTable != null)
        {
            draggableTable.OnDrag(delta);
            if (forward != null)
                forward.OnDrag(delta);
        }
    }
}
