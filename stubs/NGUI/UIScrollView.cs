// Stand-in for NGUI: UIScrollView, only its drag-finished notification (nothing here drags it, so the
// host or a test calls onDragFinished); leaves out scrolling, momentum and bounds.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;
}
