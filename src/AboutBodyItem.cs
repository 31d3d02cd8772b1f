/*
 * Writes a body text line into the assigned label, if any.
 */
using UnityEngine;

public class AboutBodyItem : MonoBehaviour {

	public UILabel _line;

	public AboutBodyItem() 
	{
	}
	public void Set(string line)
	{
		if (_line != null)
			_line.text = line;
	}
}
