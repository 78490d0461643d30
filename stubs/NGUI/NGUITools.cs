// Stand-in for NGUI: NGUITools, the three helpers the game calls (AddChild, Destroy, UpdateWidgetCollider);
// leaves out the rest of the toolbox.
using UnityEngine;

public static class NGUITools
{
    /// A copy of the prefab under the parent, at the parent's origin with scale 1, on the parent's layer.
    /// The parent is a slot with children of its own (MainUI's Pet0..2), not a container the game
    /// fills, so its missing children are still created on lookup.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Transform t = go.transform;
        t.AttachLocal(parent.transform);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    /// Destroy (at the end of the frame); a GameObject leaves its parent at once, so a grid
    /// repositioned right after (FightUI's buff icons) no longer counts it.
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }

    /// Fits the object's BoxCollider2D to its widget's size (centred). Does nothing when either is missing.
    public static void UpdateWidgetCollider(GameObject go)
    {
        UIWidget[] widgets = go.GetComponents<UIWidget>();
        BoxCollider2D[] boxes = go.GetComponents<BoxCollider2D>();
        if (widgets.Length == 0 || boxes.Length == 0)
        {
            return;
        }
        boxes[0].size = new Vector2(widgets[0].width, widgets[0].height);
        boxes[0].center = Vector2.zero;
    }
}
