using UnityEngine;

/// <summary>
/// Menu with no behaviour of its own apart from ShellMenu.
/// </summary>
public class MainArea : ShellMenu
{
    // Use this for initialization
    void Start()
    {	
	}
	
	// Update is called once per frame
	void Update() 
    {	
	}
}
