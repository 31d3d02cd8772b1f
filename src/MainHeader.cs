using UnityEngine;

/// <summary>
/// Tab header of the compete screens. TabIndex gives each tab's index, in the order of the header's
/// buttons; ShellMenu.headerIndex holds one of these values for the tab a menu opens on.
/// </summary>
public class MainHeader : ShellHeader
{
	public enum TabIndex
	{
		Prime,
		Leagues,
		Tournaments,
		Daily,
		Weekly,
		AllTime,
	}
}
