/*
 * Writes a header line into the label, coloured by the flag.
 */
using UnityEngine;

public class AboutHeaderItem : MonoBehaviour {

	public UILabel _line;

	public AboutHeaderItem() 
	{
	}
	public void Set(string line, bool bStandard)
	{
		if (_line != null) {
			_line.text = line;
			// Standard headers show white, others gray.
			if(bStandard)
				_line.color = Color.white;
			else
				_line.color = Color.gray;
		}
	}
}
