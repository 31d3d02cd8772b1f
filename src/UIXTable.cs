using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Entries sit in columns laid side by side, each column a list of rows. Entries are children of an
/// internal pivot that moves to scroll. The entry of a column and row is centered at a local x of
/// column times columnWidth and a local y of minus row times rowHeight; the selected cell is the one
/// the pivot brings to the table's origin.
/// </summary>
[AddComponentMenu("Scripts/UI/UIXTable")]
public class UIXTable : MonoBehaviour
{
	public class TableItem
	{
		public Transform entryTransform; // Transform of item.
		public object entryId;			// Associated id object.

		public TableItem()
		{
		}
	}

	public float columnWidth = 100.0f;				// Width of every column.
	public float rowHeight = 100.0f;				// Height of every row.
	public float speedCoeff = 0.1f;					// Determines speed coefficient on free scrolling.

	private Transform pivot;						// Parent of all entries; it moves to scroll.
	private List<List<TableItem>> columns = new List<List<TableItem>>();	// Rows of each column.
	private int selectedColumn;						// Column of the selected cell.
	private int selectedRow;						// Row of the selected cell.
	private Vector2 lastTouch;						// Last screen touch point.

	private ScrollMode scrollMode;					// Current scroll mode.
	private float speedX;							// Current horizontal speed.
	private float speedY;							// Current vertical speed.

	public delegate void OnSelectionChange();
	public event OnSelectionChange SelectionChangeEvent;

	void Awake ()
	{
		Init();
	}

	/// <summary>
	/// Initialize this instance. Creates the pivot once, at the table's origin.
	/// </summary>
	public void Init()
	{
		if(pivot == null)
		{
			GameObject itemsPivot = new GameObject("Items");
			pivot = itemsPivot.transform;
			pivot.parent = transform;
			pivot.localPosition = Vector3.zero;
			pivot.localScale = Vector3.one;
			pivot.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Adds an empty column after the last one.
	/// </summary>
	/// <returns>Index of the new column.</returns>
	public int AddColumn()
	{
		columns.Add(new List<TableItem>());
		return columns.Count - 1;
	}

	/// <summary>
	/// Returns the number of columns.
	/// </summary>
	/// <returns>Columns count.</returns>
	public int GetColumnsCount()
	{
		return columns.Count;
	}

	/// <summary>
	/// Returns the number of rows of a column, 0 for a column that does not exist.
	/// </summary>
	/// <returns>Rows count.</returns>
	/// <param name="column">Column index.</param>
	public int GetRowCount(int column)
	{
		if(column >= 0 && column < columns.Count)
		{
			return columns[column].Count;
		}

		return 0;
	}

	/// <summary>
	/// Adds an item without id at the end of the first column.
	/// </summary>
	/// <returns>Row of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	public int AddItem(GameObject itemInstance)
	{
		return InsertItem(itemInstance, 0, GetRowCount(0), null);
	}

	/// <summary>
	/// Adds an item without id at the end of a column.
	/// </summary>
	/// <returns>Row of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	/// <param name="column">Column index.</param>
	public int AddItem(GameObject itemInstance, int column)
	{
		return InsertItem(itemInstance, column, GetRowCount(column), null);
	}

	/// <summary>
	/// Adds an item at the end of a column.
	/// </summary>
	/// <returns>Row of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	/// <param name="column">Column index.</param>
	/// <param name="itemId">Item id.</param>
	public int AddItem(GameObject itemInstance, int column, object itemId)
	{
		return InsertItem(itemInstance, column, GetRowCount(column), itemId);
	}

	/// <summary>
	/// Inserts an item without id at a row of a column.
	/// </summary>
	/// <returns>Row of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	/// <param name="column">Column index.</param>
	/// <param name="row">Row index.</param>
	public int InsertItem(GameObject itemInstance, int column, int row)
	{
		return InsertItem(itemInstance, column, row, null);
	}

	/// <summary>
	/// Inserts an item at a row of a column. The column must exist; rows past the end append.
	/// </summary>
	/// <returns>Row of the mounted element.</returns>
	/// <param name="itemInstance">Item instance.</param>
	/// <param name="column">Column index.</param>
	/// <param name="row">Row index.</param>
	/// <param name="itemId">Item identifier.</param>
	public int InsertItem(GameObject itemInstance, int column, int row, object itemId)
	{
		if(pivot == null)
		{
			Init();
		}

		List<TableItem> rows = columns[column];
		row = Mathf.Clamp(row, 0, rows.Count);

		// Create the table item structure
		TableItem item = new TableItem();
		item.entryTransform = itemInstance.transform;
		item.entryId = itemId;
		rows.Insert(row, item);

		// Mount the instance to the hierarchy, set to the desired scale.
		itemInstance.transform.parent = pivot;
		itemInstance.transform.localScale = new Vector3(1, 1, 1);
		itemInstance.transform.localRotation = Quaternion.identity;

		// The new entry and the ones below it move to their slots.
		for(int i = row; i < rows.Count; i++)
		{
			rows[i].entryTransform.localPosition = new Vector3(column * columnWidth, -i * rowHeight, 0);
		}

		return row;
	}

	/// <summary>
	/// Gets the selected column.
	/// </summary>
	/// <returns>Column index.</returns>
	public int GetSelectedColumn()
	{
		return selectedColumn;
	}

	/// <summary>
	/// Gets the selected column and row.
	/// </summary>
	/// <param name="column">Column index is returned through this.</param>
	/// <param name="row">Row index is returned through this.</param>
	public void GetSelection(ref int column, ref int row)
	{
		column = selectedColumn;
		row = selectedRow;
	}

	/// <summary>
	/// Gets the id of the selected item, null when no item sits in the selected cell.
	/// </summary>
	/// <returns>Item id object.</returns>
	public object GetSelectedItemId()
	{
		if(selectedRow < GetRowCount(selectedColumn))
		{
			return columns[selectedColumn][selectedRow].entryId;
		}

		return null;
	}

	/// <summary>
	/// Selects the first row of a column and scrolls to it with a glide.
	/// </summary>
	/// <param name="column">Column index.</param>
	public void SetSelection(int column)
	{
		SetSelection(column, 0, true);
	}

	/// <summary>
	/// Selects a cell and scrolls to it. A column that does not exist is ignored; the row is kept even
	/// when the column has no rows yet, so a selection can be restored before the rows are added.
	/// </summary>
	/// <param name="column">Column index.</param>
	/// <param name="row">Row index.</param>
	/// <param name="animate">If set to <c>true</c> the pivot glides to the cell, else it jumps.</param>
	public void SetSelection(int column, int row, bool animate)
	{
		if(column < 0 || column >= columns.Count) return;

		if(pivot == null)
		{
			Init();
		}

		selectedColumn = column;
		selectedRow = Mathf.Max(row, 0);

		Vector3 target = new Vector3(-selectedColumn * columnWidth, selectedRow * rowHeight, 0);
		if(animate)
		{
			SpringPosition potension = SpringPosition.Begin(pivot.gameObject, target, 13);
			potension.ignoreTimeScale = true;
		}
		else
		{
			StopSpring();
			pivot.localPosition = target;
		}

		// Notify selection change
		if(SelectionChangeEvent != null)
		{
			SelectionChangeEvent();
		}
	}

	/// <summary>
	/// Clear all items and columns. The selection goes back to the first cell, without raising
	/// SelectionChangeEvent.
	/// </summary>
	public void Clear()
	{
		foreach(List<TableItem> rows in columns)
		{
			foreach(TableItem item in rows)
			{
				if(item.entryTransform != null)
				{
					GameObject.Destroy(item.entryTransform.gameObject);
				}
			}
		}

		columns.Clear();
		selectedColumn = 0;
		selectedRow = 0;

		if(pivot != null)
		{
			StopSpring();
			pivot.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Raises the GUI events. On release the table selects the cell nearest to where the pivot would
	/// coast to.
	/// </summary>
	/// <param name="pressed">If set to <c>true</c> means button is held down.</param>
	public void OnPress(bool pressed)
	{
		if(pressed)
		{
			// Pressing cancels any momentum left from the previous drag.
			speedX = 0;
			speedY = 0;
			lastTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
		}
		else if(scrollMode != ScrollMode.None && columns.Count > 0)
		{
			Vector3 temp = pivot.localPosition;
			int column = selectedColumn;
			int row = selectedRow;
			if(scrollMode == ScrollMode.Horizontal)
			{
				column = Mathf.Clamp(Mathf.RoundToInt(-(temp.x + speedX * speedCoeff) / columnWidth), 0, columns.Count - 1);
			}
			else
			{
				row = Mathf.Clamp(Mathf.RoundToInt((temp.y + speedY * speedCoeff) / rowHeight), 0, Mathf.Max(GetRowCount(column) - 1, 0));
			}
			SetSelection(column, row, true);
		}

		scrollMode = ScrollMode.None;
	}

	/// <summary>
	/// Raises the GUI drag event. The first drag event picks the axis the table scrolls along.
	/// </summary>
	/// <param name="delta">Delta.</param>
	public void OnDrag(Vector2 delta)
	{
		Vector2 touch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastTouchPosition);
		Vector2 diff = touch - lastTouch;
		lastTouch = touch;

		speedX = Mathf.Lerp(speedX, diff.x / Time.fixedDeltaTime, 0.5f);
		speedY = Mathf.Lerp(speedY, diff.y / Time.fixedDeltaTime, 0.5f);

		Vector3 newPosition = pivot.localPosition;
		switch(scrollMode)
		{
			case ScrollMode.None:
			scrollMode = (Mathf.Abs(diff.x) > Mathf.Abs(diff.y)) ? ScrollMode.Horizontal : ScrollMode.Vertical;
			break;

			case ScrollMode.Horizontal:
			newPosition.x += diff.x;
			pivot.localPosition = newPosition;
			StopSpring();
			break;

			case ScrollMode.Vertical:
			newPosition.y += diff.y;
			pivot.localPosition = newPosition;
			StopSpring();
			break;
		}
	}

	/// <summary>
	/// Disables a running spring so it does not pull the pivot away from where it is put.
	/// </summary>
	private void StopSpring()
	{
		SpringPosition currentSpring = pivot.GetComponent<SpringPosition>();
		if(currentSpring != null)
		{
			currentSpring.enabled = false;
		}
	}

	private enum ScrollMode
	{
		None = 0,
		Horizontal,
		Vertical
	};
}
