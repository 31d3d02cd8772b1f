/*
 * Builds a scrolling list menu of elite draft picks. Init must initialise the table before its
 * first Refresh. Refresh empties the table, scrolls it to the top, then adds a count row, a get
 * row and one row per displayable pick. Each row is instantiated from a prefab, configured, added
 * to the table and given the table's game object as its forward-events target.
 */
using UnityEngine;

public class EliteDraftPicksMenu : ShellMenu
{
	public GameObject eliteDraftCountItemPrefab;
	public GameObject eliteDraftGetItemPrefab;
	public GameObject eliteDraftItemPrefab;
	public GameObject eliteDraftHeaderPrefab;
	public UIVTable table;

	public GameObject helpItem;

	public override void Init()
	{
		base.Init();
		table.Init();
		Refresh();
	}

	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public override void Refresh()
	{
		table.Clear();
		table.SetScrollY(0);

		AddEliteDraftCountItem();

		// With fewer than one related consumable the get row sits right under the count row; with
		// one or more it drops below the pick list.
		if (AppManager.Instance.StorageManager.UserData.ConsumablesOwned.GetTotalNumberOfEliteDraftRelatedConsumables() < 1)
		{
			AddEliteDraftGetItem();
			AddEliteDraftItems();
		}
		else
		{
			AddEliteDraftItems();
			AddEliteDraftGetItem();
		}
	}

	void AddEliteDraftCountItem()
	{
		GameObject obj = (GameObject)GameObject.Instantiate(eliteDraftCountItemPrefab);
		if (obj != null)
		{
			EliteDraftCountItem item = obj.GetComponent<EliteDraftCountItem>();
			item.Set();
			table.AddItem(obj);
			SetForwardEventsTarget(obj, table.gameObject);
		}
	}

	void AddEliteDraftGetItem()
	{
		GameObject obj = (GameObject)GameObject.Instantiate(eliteDraftGetItemPrefab);
		if (obj != null)
		{
			table.AddItem(obj);
			SetForwardEventsTarget(obj, table.gameObject);
		}
	}


	void AddEliteDraftItems()
	{
		DraftPicks eliteDraftPicks = AppManager.Instance.StorageManager.Configuration.EliteDraftPicks;
		int MAX_SORT_INDEX = eliteDraftPicks.Items.Length;
		// Sort indices run from 1 up to the item count, so 5 items means indices 1 to 5 are looked
		// up; any index GetBySortIndex returns null for is skipped.
		for (int sortIndex = 1; sortIndex <= MAX_SORT_INDEX; sortIndex++)
		{
			DraftPick dp = eliteDraftPicks.GetBySortIndex(sortIndex);
			if (dp != null)
			{
				AddEliteDraftPickItem(dp);
			}
		}
	}

	void AddHeader(string title)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(eliteDraftHeaderPrefab);
		if (obj != null)
		{
			DraftPicksHeader item = obj.GetComponent<DraftPicksHeader>();
			item.Set(title);
			table.AddItem(obj);
			SetForwardEventsTarget(obj, table.gameObject);
		}	
	}

	void AddEliteDraftPickItem(DraftPick dp)
	{
		// Picks not eligible to display get no row at all.
		if (dp.EligibleToDisplay)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(eliteDraftItemPrefab);
			if (obj != null)
			{
				EliteDraftPickItem item = obj.GetComponent<EliteDraftPickItem>();
				item.Set(dp);
				table.AddItem(obj);
				SetForwardEventsTarget(obj, table.gameObject);
			}
		}
	}
}
