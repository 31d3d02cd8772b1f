/*
 * Holds a label that Set fills with a loading message; the call does nothing when no label is
 * assigned.
 */
using UnityEngine;

public class LoadingStatus : MonoBehaviour
{
	public UILabel LoadingStatusLabel;
	
	public void Set(string text)
	{
		if(LoadingStatusLabel != null) LoadingStatusLabel.text = text;
	}
}
