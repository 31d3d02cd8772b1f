// Stand-in for the UI toolkit's draw panel (UIPanel): the game only finds and removes it; nothing is drawn here.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
