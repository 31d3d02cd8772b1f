/*
 * An empty component whose Set takes no input and does nothing.
 */
using UnityEngine;

public class AboutMLBPA : MonoBehaviour {

	public AboutMLBPA() 
	{
	}
	public void Set()
	{
	}
}
