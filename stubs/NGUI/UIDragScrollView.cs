// Stand-in for NGUI: UIDragScrollView; keeps the scroll view it belongs to; leaves out forwarding drags.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
