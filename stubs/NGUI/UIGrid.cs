// Stand-in for NGUI: UIGrid; Reposition() lays the active children out in one row (or column) of cells;
// leaves out sorting, lines of several cells, animation and bounds.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// Active children in child order: the n-th goes to x = n * cellWidth (Horizontal) or
    /// y = -n * cellHeight (Vertical); inactive children keep their place.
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
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(n * cellWidth, 0f, z)
                : new Vector3(0f, -n * cellHeight, z);
            n++;
        }
    }
}
