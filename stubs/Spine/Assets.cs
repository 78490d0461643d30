// Stand-in for Spine: spine-unity 2.x SkeletonDataAsset and the project's modified AtlasAsset (global namespace)
// as blank assets; leaves out the JSON/atlas files, scale, mixes and the reading of those files.
using Spine;
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject
{
    SkeletonData skeletonData;

    /// A blank SkeletonData (no animations), the same one on every call.
    public SkeletonData GetSkeletonData(bool quiet)
    {
        if (skeletonData == null)
        {
            skeletonData = new SkeletonData();
        }
        return skeletonData;
    }
}

public class AtlasAsset : ScriptableObject
{
    public Material[] materials;
    /// The project's public atlas; here its caller fills it (no .atlas file is read).
    public Atlas mAtlas;

    public Atlas GetAtlas()
    {
        if (mAtlas == null)
        {
            mAtlas = new Atlas();
        }
        return mAtlas;
    }
}
