// Stand-in for NGUI: UIToggle; keeps its value; leaves out groups, the check mark and change events.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    bool mValue;

    public bool value
    {
        get { return mValue; }
        set { mValue = value; }
    }
}
