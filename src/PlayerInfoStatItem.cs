/*
 * Writes a header and value pair into two labels, skipping whichever label is unassigned.
 */
using UnityEngine;

public class PlayerInfoStatItem : MonoBehaviour
{
	public UILabel Header;
	public UILabel Value;
	
	public void Set(string header, string value)
	{
		if (Header != null)
		{
			Header.text = header;
		}
		if (Value != null)
		{
			Value.text = value;
		}
	}
}
