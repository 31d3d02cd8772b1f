using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Entries are children of an internal pivot that moves to scroll. Each entry is centered at a
/// local y of minus the summed heights above it, plus half its own height.
/// </summary>
[AddComponentMenu("Scripts/UI/UIVTable")]
public class UIVTable : MonoBehaviour
{
	public class TableItem
	{
		public Transform entryTransform; // Transform of item.
		public object entryId;			// Associated id object.
		public bool collidersActive;	// Whether the colliders are set to active.
		public float height;			// Item's height.
		public bool stickToTop;			// If active, item holds on top until next sticky element takes place of it.

		public TableItem()
		{
		}
	}

	public Transform top;							// Empty that indicates the top of the component.
	public Transform bottom;						// Empty that indicates the bottom of the component.
	public Transform center;						// Empty that indicates the center of the component.
	public UIScrollBar scrollBar;					// UI scroll bar for vertical position.

	private Transform pivot;						// Equals to the transform component attached.
	private List<TableItem> items = new List<TableItem>();	// List holding references to the table items (including their instances).
	private Vector2 lastTouch;						// Last screen touch point.

	private ScrollMode scrollMode;					// Current scroll mode.
	private float speedX;							// Current horizontal speed.
	private float speedY;							// Current vertical speed.

	private float realTimeDelta;

	public float speedCoeff = 0.1f;					// Determines speed coefficient on free scrolling.
	public float defaultItemHeight = 100.0f;

	public delegate void OnSelectionChange();
	public event OnSelectionChange SelectionChangeEvent;

	private float topPosition;

	void Awake ()
	{
		Init();
	}

	/// <summary>
	/// Initialize this instance. Carry out all initialization tasks.
	/// </summary>	
	public void Init()
	{
		// Without a center marker, the component's own transform is used.
		if(center == null)
		{
			center = transform;
		}

		// The pivot is created only once. Calling Init again only moves it back to the top marker.
		if(pivot == null)
		{
			GameObject itemsPivot = new GameObject("Items");
			pivot = itemsPivot.transform;
			pivot.parent = transform;
		}
		
		if(pivot != null)
		{
			pivot.position = top.position;
			pivot.localScale = Vector3.one;
			pivot.localRotation = Quaternion.identity;
			// Records the pivot's resting local y. GetScrollY and SetScrollY measure scroll
			// relative to it, so scroll 0 is the top.
			topPosition = pivot.localPosition.y;
		}
	}

	/// <summary>
	/// Gets the overall height of the table.
	/// </summary>
	/// <returns>Overall height.</returns>
	private float GetOverallHeight()
	{
		float result = 0;
		for (int i = 0; i < items.Count; i++)
		{
			result += items[i].height;
		}
		return result;
	}

	/// <summary>
	/// Gets the current Y position of the item.
	/// </summary>
	/// <param name="index">Index of the table item.</param>
	/// <returns>Y position.</returns>
	private float GetItemY(int index)
	{
		// Returns the distance down from the pivot to the item's center. For example, with heights
		// 100, 60 and 80, index 2 gives 100 + 60 + 80/2 = 200.
		float result = 0;
		for (int i = 0; i < index; i++)
		{
			result += items[i].height;
		}

		result += items[index].height / 2;

		return result;
	}

	/// <summary>
	/// Gets the current Y position of the top item's vertice.
	/// </summary>
	/// <param name="index">Index of the table item.</param>
	/// <returns>Y position.</returns>
	private float GetItemTopY(int index)
	{
		float result = 0;
		for (int i = 0; i < index; i++)
		{
			result += items[i].height;
		}

		return result;
	}

	/// <summary>
	/// Gets the current Y position of the bottom item's vertice.
	/// </summary>
	/// <param name="index">Index of the table item.</param>
	/// <returns>Y position.</returns>
	private float GetItemBottomY(int index)
	{
		float result = 0;
		for (int i = 0; i < index; i++)
		{
			result += items[i].height;
		}
		
		result += items[index].height;
		
		return result;
	}

	/// <summary>
	/// Update item positions (reposition sticky items) and position bars.
	/// </summary>
	void LateUpdate ()
	{
		// This runs after Update, so pinning uses the pivot position after this frame's drag or
		// spring movement.
		RepositionStickyItems();
		UpdateScrollBars();	
	}

	/// <summary>
	/// Returns the number of items currently available.
	/// </summary>
	/// <returns>Items count.</returns>
	public int GetItemsCount()
	{
		return items.Count;
	}

	/// <summary>
	/// Prints item ids in Unity console.
	/// </summary>
	public void PrintItems()
	{
		for (int i = 0; i < items.Count; i++)
		{
			Debug.Log (items[i].entryId);
		}
	}

	/// <summary>
	/// Gets the item identifier by index.
	/// </summary>
	/// <returns>Item id object.</returns>
	/// <param name="index">Item index.</param>
	public object GetItemId(int index)
	{
		if(index >= 0 && index < items.Count)
		{
			return items[index].entryId;
		}
		
		return null;
	}

	/// <summary>
	/// Gets the item instance by item id.
	/// </summary>
	/// <returns>GameObject instance.</returns>
	/// <param name="itemId">Item identifier.</param>
	public GameObject GetItemInstance(object itemId)
	{
		int index = 0;
		if(Find(itemId, ref index))
		{
			return items[index].entryTransform.gameObject;
		}

		return null;
	}

	/// <summary>
	/// Replaces the item identifier.
	/// </summary>
	/// <param name="oldItemId">Old item identifier.</param>
	/// <param name="newItemId">New item identifier.</param>
	public void ReplaceItemId(object oldItemId, object newItemId)
	{
		int oldIndex = 0;

		if(Find(oldItemId, ref oldIndex))
		{
			items[oldIndex].entryId = newItemId;
		}
	}

	/// <summary>
	/// Swaps the item "id" with another.
	/// </summary>
	/// <param name="oldItemId">Old item identifier.</param>
	/// <param name="newItemId">New item identifier.</param>
	public void SwapItemId(object oldItemId, object newItemId)
	{
		int oldIndex = 0;
		if(Find(oldItemId, ref oldIndex))
		{
			int newIndex = 0;
			if(Find(newItemId, ref newIndex))
			{
				// Only the ids are exchanged. The instances and their positions stay where they
				// are. If either id is missing, nothing changes.
				items[newIndex].entryId = oldItemId;
				items[oldIndex].entryId = newItemId;
			}
		}
	}

	/// <summary>
	/// Gets the item instance by item index.
	/// </summary>
	/// <returns>GameObject instance.</returns>
	/// <param name="index">Item index.</param>
	public GameObject GetItemInstance(int index)
	{
		if(index >= 0 && index < items.Count)
		{
			return items[index].entryTransform.gameObject;
		}

		return null;
	}


	/// <summary>
	/// Tries to find item by its id. If found, the index is returned.
	/// </summary>
	/// <returns><c>true</c>, if item was found, <c>false</c> otherwise.</returns>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="index">Item index is returned through this.</param>
	public bool Find(object itemId, ref int index)
	{
		for(int i = 0; i < items.Count; i ++)
		{
			TableItem item = items[i];
			// Only the first entry whose id Equals itemId matches. Entries with a null id never
			// match, and index is left unchanged when nothing is found.
			if((item.entryId != null)&&(item.entryId.Equals(itemId)))
			{
				index = i;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Removes an item by its id.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	public void RemoveItem(object itemId)
	{
		int index = 0;
		if(Find(itemId, ref index))
		{
			RemoveItem(index);
		}
	}

	/// <summary>
	/// Removes an item by its index.
	/// </summary>
	/// <param name="index">Index.</param>
	public void RemoveItem(int index)
	{
		if(index < 0 || index >= items.Count) return;

		TableItem item = items[index];

		// Remove the GameObject
		GameObject.Destroy(item.entryTransform.gameObject);

		// Remove from items
		items.RemoveAt(index);

		RepositionAll();

		// Notify selection change
		if(SelectionChangeEvent != null)
		{
			SelectionChangeEvent();
		}
	}

	/// <summary>
	/// Removes an item specified by its id, but it keeps the item's instance.
	/// </summary>
	/// <returns>The item which was removed.</returns>
	/// <param name="itemId">Item identifier.</param>
	public GameObject RemoveItemKeepInstance(object itemId)
	{
		int index = 0;
		if(Find(itemId, ref index))
		{
			TableItem item = items[index];
			
			// Get the GameObject.
			GameObject instance = item.entryTransform.gameObject;			
			// The instance is detached from the pivot so it stops scrolling with the table. The
			// caller now owns it.
			instance.transform.parent = null;
			
			// Remove from items
			items.RemoveAt(index);
			
			RepositionAll();
			
			// Notify selection change
			if(SelectionChangeEvent != null)
			{
				SelectionChangeEvent();
			}

			return instance;
		}

		return null;
	}

	/// <summary>
	/// Repositions all items. Carries out a animated movement to the appropriate position.
	/// </summary>	
	protected void RepositionAll()
	{
		if(items.Count == 0) return;

		for(int i = 0; i < items.Count; i ++)
		{
			Transform selectedTransform = items[i].entryTransform;
			// The spring is only applied to active objects. Inactive ones are placed at their slot
			// directly.
			if(selectedTransform.gameObject.activeSelf)
			{
SpringPosition potension = SpringPosition.Begin(selectedTransform.gameObject, new Vector3(0, -GetItemY(i),0) , 13);
			    // With ignoreTimeScale set, the glide still runs when the game's time scale is
			    // zero.
			    potension.ignoreTimeScale=true;
			}
			else
			{
				selectedTransform.localPosition = new Vector3(0, -GetItemY(i), 0);
			}
		}
	}

	/// <summary>
	/// Repositions the sticky items.
	/// </summary>	
	protected void RepositionStickyItems()
	{
		if(items.Count == 0) return;

		Vector3 topPositionLocal = base.transform.InverseTransformPoint(top.position); 
		UIVTable.TableItem topmostItem = null;

		int pushIndex = -1;
		UIVTable.TableItem toPushItem = null;

		for(int i = 0; i < items.Count; i ++)
		{
			if(items[i].stickToTop)
			{
				// This is the item's top edge in the table's local space. It is above the top
				// marker once the item has scrolled past it.
				float itemPosition = pivot.localPosition.y - GetItemY(i) + items[i].height / 2;
				if(itemPosition > topPositionLocal.y)
				{
					// This keeps the last sticky item that has scrolled past the top. The loop
					// stops at the first sticky item still below the top marker.
					topmostItem = items[i];
				}
				else
				{
					pushIndex = i;
					toPushItem = items[i];
					break;
				}
			}
		}

		if(topmostItem != null)
		{
			// By default the pinned item sits with its top edge on the top marker.
			float topPosition = topPositionLocal.y - topmostItem.height / 2;
			if(toPushItem != null)
			{
				float itemTopY = GetItemY(pushIndex) - pivot.localPosition.y - toPushItem.height / 2;
				// This is the gap from the top marker down to the next sticky item's top edge.
				// When it is smaller than the pinned item's height, the pinned item is pushed up
				// so its bottom rests on that edge. For example, with a gap of 30 and a height of
				// 50, it rises by 20.
				if(topPositionLocal.y + itemTopY < topmostItem.height)
				{
					topPosition = -itemTopY + topmostItem.height / 2;
				}
			}
			
			Vector3 localPosition = topmostItem.entryTransform.localPosition;
			// The target is converted into pivot-local space, because entries are children of the
			// pivot.
			localPosition.y = topPosition - pivot.localPosition.y;
			topmostItem.entryTransform.localPosition = localPosition;
		}

		if(toPushItem != null)
		{
			// The next sticky item is put back at its normal slot, since an earlier frame may have
			// pinned it.
			toPushItem.entryTransform.localPosition = new Vector3(0, -GetItemY(pushIndex), 0);
		}
	}

	/// <summary>
	/// Adds an item to the list and animates properly. To be used on addition because is more convenient to use.
	/// </summary>
	/// <returns>Index of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	/// <param name="itemId">Item id.</param>
	public int AddItem(GameObject itemInstance, object itemId = null)
	{
		return InsertItem(itemInstance, items.Count, itemId);
	}

	/// <summary>
	/// Adds an item to the list and animates properly. Also forces to abide the specified item height.
	/// </summary>
	/// <returns>Index of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	/// <param name="itemId">Item id.</param>
	/// <param name="itemHeight">Item height.</param>
	public int AddItem(GameObject itemInstance, object itemId, int itemHeight, bool stickToTop)
	{
		return DoInsertItem(itemInstance, items.Count, itemId, itemHeight, stickToTop);
	}

	/// <summary>
	/// Inserts an item. Works just as AddItem, but allows insertion at a specific point of the table.
	/// </summary>
	/// <returns>Index of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	/// <param name="index">Index.</param>
	/// <param name="itemId">Item identifier.</param>
	public int InsertItem(GameObject itemInstance, int index, object itemId)
	{
		UIVTableItem item = itemInstance.GetComponent<UIVTableItem>();
		
		if(item != null)
		{
			return DoInsertItem(itemInstance, index, itemId, item.Height, item.StickToTop);
		}
		else
		{
			return DoInsertItem(itemInstance, index, itemId, defaultItemHeight, false);
		}
	}

	/// <summary>
	/// Inserts the item and also specifies if the item will be overriden to abide the specified height.
	/// </summary>
	/// <returns>Index of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	/// <param name="index">Index.</param>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="itemHeight">Item height.</param>
	public int InsertItem(GameObject itemInstance, int index, object itemId, int itemHeight, bool stickToTop)
	{
		return DoInsertItem(itemInstance, index, itemId, itemHeight, stickToTop);
	}

	/// <summary>
	/// Does the insert procedure.
	/// </summary>
	/// <returns>Index of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	/// <param name="index">Index.</param>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="itemHeight">Item height.</param>
	/// <param name="stickToTop">If set to <c>true</c> make the item float on top.</param>
	private int DoInsertItem(GameObject itemInstance, int index, object itemId, float itemHeight, bool stickToTop)
	{
		// Negative indices insert at the start, and indices past the end append. The returned
		// value is the index actually used.
		if(index < 0)
		{
			index = 0;
		}
		
		// Create the table item structure
		TableItem item 			= new TableItem();
		item.entryTransform 	= itemInstance.transform;
		item.entryId 			= itemId;
		item.collidersActive 	= true;
		item.height 			= itemHeight;
		item.stickToTop			= stickToTop;

		if(index >= items.Count)
		{
			index = items.Count;
			items.Add(item);
		}
		else
		{
			items.Insert(index, item);
		}
		
		// Mount the instance to the hierarchy, set to the desired position and scale.
		itemInstance.transform.parent = pivot;
		// The new instance is placed at its slot straight away, so only the entries below it glide
		// to make room.
		itemInstance.transform.localPosition = new Vector3(0, -GetItemY(index), 0);
		itemInstance.transform.localScale = new Vector3(1, 1, 1);
		itemInstance.transform.localRotation = Quaternion.identity;

		RepositionAll();

		// Notify selection change
		if(SelectionChangeEvent != null)
		{
			SelectionChangeEvent();
		}
		
		return index;
	}

	/// <summary>
	/// Raises the GUI events
	/// </summary>
	/// <param name="pressed">If set to <c>true</c> means button is held down.</param>
	public void OnPress(bool pressed)
	{
		if(pressed)
		{
			// Pressing cancels any momentum left from the previous drag.
			speedY = 0;
			lastTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);		
		}
		else
		{
			if(scrollMode == ScrollMode.Vertical)
			{
Vector3 temp = pivot.transform.localPosition;
// On release the list keeps moving by the last smoothed speed times speedCoeff. The target is then
// clamped to the limits and reached with a spring.
temp.y = pivot.transform.localPosition.y + speedY * speedCoeff;
				ClampScrollY(ref temp.y);
			    SpringPosition potension = SpringPosition.Begin(pivot.gameObject , temp , 13);
			    potension.ignoreTimeScale = true;
			}
		}

		scrollMode = ScrollMode.None;
	}

	/// <summary>
	/// Clamps the scroll (Y axis).
	/// </summary>
	/// <param name="y">Y offset.</param>
	private void ClampScrollY(ref float y)
	{
		Vector3 topPosition = top.position;
		Vector3 bottomPosition = bottom.position;
		
		Vector3 topPositionL = base.transform.InverseTransformPoint(topPosition); 
		Vector3 bottomPositionL = base.transform.InverseTransformPoint(bottomPosition);

		float overall = GetOverallHeight(); 
		
		// Here y is the pivot's local y and y - overall is the bottom of the content. For example,
		// with the top at 0, the bottom at -300 and 500 of content, y is kept within 0..200.
		if(y - overall > bottomPositionL.y)
		{
			y = bottomPositionL.y + overall;
		}

		// The top limit is checked last, so a list shorter than the view always rests at the top.
		if(y < topPositionL.y)
		{
			y = topPositionL.y;
		}	
	}

	/// <summary>
	/// Raises the GUI drag event.
	/// </summary>
	/// <param name="delta">Delta.</param>
	public void OnDrag(Vector2 delta)
	{
		Vector2 touch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
		Vector2 diff = touch - lastTouch;
		lastTouch = touch;

		// Each new speed is averaged half-and-half with the previous one, to smooth out jitter
		// between drag events.
		speedX = Mathf.Lerp(speedX, diff.x / Time.fixedDeltaTime, 0.5f);
		speedY = Mathf.Lerp(speedY, diff.y / Time.fixedDeltaTime, 0.5f);

		switch(scrollMode)
		{
			case ScrollMode.None:
			// The first drag event only enters vertical mode. Its movement is not applied to the
			// list.
			scrollMode = ScrollMode.Vertical;
			break;
			
			case ScrollMode.Vertical:
			Vector3 newPosition = pivot.localPosition;
			newPosition.y += diff.y;
			pivot.localPosition = newPosition;
			
			SpringPosition currentSpring = pivot.GetComponent<SpringPosition>();
			if(currentSpring != null)
			{
				// A running spring is disabled so it does not pull the pivot against the finger.
				currentSpring.enabled = false;
			}
			break;
		}
	}

	/// <summary>
	/// Clear all items.
	/// </summary>
	public void Clear()
	{
		foreach(TableItem item in items)
		{
			if(item == null) continue;
			
			if(item.entryTransform != null)
			{
				// Clear neither repositions the list nor raises SelectionChangeEvent.
				GameObject.Destroy(item.entryTransform.gameObject);
			}
		}

		items.Clear();
	}

	/// <summary>
	/// Updates the scroll bars.
	/// </summary>
	protected void UpdateScrollBars()
	{
		if(scrollBar != null)
		{
			if(items.Count > 0)
			{
			}
		}
	}

	/// <summary>
	/// Gets the scrolled Y offset.
	/// </summary>
	/// <returns>The y offset.</returns>
	public float GetScrollY()
	{
		// This is 0 at the top and grows as the content scrolls up.
		return pivot.localPosition.y - topPosition;
	}

	/// <summary>
	/// Sets the scrolled Y offset.
	/// </summary>
	/// <param name="y">The y offset.</param>
	public void SetScrollY(float y)
	{
		// Init runs here so the method works even if it is called before Awake.
		if(pivot == null)
			Init();

		SpringPosition currentSpring = pivot.GetComponent<SpringPosition>();
		if(currentSpring != null)
		{
			// A running spring would otherwise override the new position. The value is not
			// clamped.
			currentSpring.enabled = false;
		}

		Vector3 tempPosition = pivot.localPosition;
		tempPosition.y = y + topPosition;
		pivot.localPosition = tempPosition;	
	}

	/// <summary>
	/// Ensures that the specified item is in the visible bounds. Useful to scroll automatically to the point of interest.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	public void EnsureItemInBounds(object itemId)
	{
		int index = 0;
		if(Find(itemId, ref index))
		{
			float scrollY = GetScrollY();

			Vector3 top = pivot.InverseTransformPoint(this.top.position);
			Vector3 bottom = pivot.InverseTransformPoint(this.bottom.position);
			float topY = top.y;
			float bottomY = bottom.y;
			
			float itemTopY = GetItemTopY(index);
			float itemBottomY = GetItemBottomY(index);
			
			// Here -topY and -bottomY are the distances down from the pivot to the view's top and
			// bottom edges. The list scrolls just enough to align the item's top or bottom edge
			// with the matching view edge.
			if(itemTopY < -topY)
			{
				SetScrollY(scrollY + topY + itemTopY);
			}
			else if(itemBottomY > -bottomY)
			{
				SetScrollY(scrollY + itemBottomY + bottomY);
			}
		}
	}

	public void ScrollToTop()
	{
		SetScrollY(0);
	}

	public void ScrollToBottom()
	{
		Vector3 topPositionL = base.transform.InverseTransformPoint(top.position); 
		Vector3 bottomPositionL = base.transform.InverseTransformPoint(bottom.position);
		
		float overall = GetOverallHeight(); 
		// This matches the clamp's upper limit. For example, 500 + (-300) - 0 gives 200. A list
		// shorter than the view gives a negative value.
		SetScrollY(overall + bottomPositionL.y - topPositionL.y);
	}

	private enum ScrollMode
	{
		None = 0,
		Vertical
	};
}
