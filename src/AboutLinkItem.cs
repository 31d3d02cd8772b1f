/*
 * Shows a line in the link colour and opens it as a URL when clicked.
 */
using UnityEngine;

public class AboutLinkItem : MonoBehaviour {

	public UILabel _line;
	string _strURL;

	public AboutLinkItem() 
	{
	}
	public void Set(string line)
	{
		if (_line != null) {
			_line.text = line;
			
			string strColor = "0x1E86FF";
			Color32 targetColor = UniformData.StringToColor( strColor ) ;
			
			_line.color = targetColor;
			
			// The shown text is kept as the URL that LinkClicked opens.
			_strURL = line;
		}
	}

	public void LinkClicked()
	{
		// Until Set runs with a label assigned, no URL is stored and clicks do nothing.
		if (_strURL != null) {
			Application.OpenURL( _strURL );
		}
	}
}
