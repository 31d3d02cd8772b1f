// Stand-in for the UI toolkit's scroll bar (UIScrollBar): the game only holds a reference to it.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
}
