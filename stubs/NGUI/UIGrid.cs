// Stand-in for NGUI: UIGrid; Reposition() lays the active children out in one row of cells;
// leaves out sorting, lines of several cells, animation and bounds.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    /// Active children in child order: the n-th goes to x = n * cellWidth; inactive children keep their place.
    public void Reposition()
    {
        Transform t = transform;
        int n = 0;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            float z = child.localPosition.z;
            child.localPosition = new Vector3(n * cellWidth, 0f, z);
            n++;
        }
    }
}
