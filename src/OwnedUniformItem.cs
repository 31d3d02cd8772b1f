/*
 * Shows whether an owned uniform entry is active by writing a fixed text to its status label, or
 * clearing that text otherwise.
 */
using UnityEngine;

public class OwnedUniformItem : MonoBehaviour
{
    public UILabel name;
    public UILabel activeLabel;
	
    private bool _active = false;

    public void Set(Uniform uniform, bool active)
    {
        _active = active;
        
        if (activeLabel != null)
        {      
            if (_active)
            {
                activeLabel.text = "Active";     
            }
            else
            {
                activeLabel.text = string.Empty;
            }
        }
    }
}
