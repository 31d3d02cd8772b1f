// Stand-in for the UI toolkit's screen anchor (UIAnchor). There is no screen here, so placing the
// object against a screen side has nothing to do; the game calls Awake/Start directly.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public void Awake()
	{
	}

	public void Start()
	{
	}
}
