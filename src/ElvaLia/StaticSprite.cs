using UnityEngine;

namespace ElvaLia
{
    /// <summary>
    /// The renderer of a sprite-sheet bullet; the sort order decides what draws on top.
    /// </summary>
    public class StaticSprite : MonoBehaviour
    {
        public int mSortOrder;
    }
}
