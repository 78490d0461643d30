// Stand-in for NGUI: UIScrollView, only its drag-finished notification, which the game sets and nothing
// here fires (nothing drags it); leaves out scrolling, momentum and bounds.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;
}
