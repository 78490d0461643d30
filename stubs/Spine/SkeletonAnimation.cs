// Stand-in for Spine: spine-unity 2.x SkeletonRenderer and SkeletonAnimation (global namespace, with the project's
// mIsColor/mSortOrder) driving a blank AnimationState; leaves out the mesh, renderer, bone/skin setup and Reset.
using System;
using Spine;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
    /// Blank until set: the prefab's asset is missing art.
    public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
    [NonSerialized] public Skeleton skeleton = new Skeleton();
}

public class SkeletonAnimation : SkeletonRenderer
{
    public float timeScale = 1f;
    public bool loop;
    /// Project fields: whether the skeleton drives the material colour, and the renderer's sorting order.
    public bool mIsColor = true;
    public int mSortOrder;
    [NonSerialized] public Spine.AnimationState state;
    [SerializeField] string _animationName;

    public SkeletonAnimation()
    {
        state = new Spine.AnimationState(this);
    }

    /// The current entry of track 0; setting a new name plays it with `loop` (an empty one clears the track).
    public string AnimationName
    {
        get
        {
            TrackEntry entry = state.GetCurrent(0);
            return entry == null ? null : entry.animationName;
        }
        set
        {
            if (_animationName == value)
            {
                return;
            }
            _animationName = value;
            if (string.IsNullOrEmpty(value))
            {
                state.ClearTrack(0);
            }
            else
            {
                state.SetAnimation(0, value, loop);
            }
        }
    }

    void Awake()
    {
        // Instantiate copies every field, state included: the copy makes its own and starts the copied name.
        if (state.owner == this)
        {
            return;
        }
        state = new Spine.AnimationState(this);
        if (!string.IsNullOrEmpty(_animationName))
        {
            state.SetAnimation(0, _animationName, loop);
        }
    }

    void Update()
    {
        state.Update(Time.deltaTime * timeScale);
    }
}

namespace Spine.Unity
{
    // spine-unity 2.x keeps its types global; five game files still say `using Spine.Unity;`, which needs the
    // namespace to exist in this assembly.
    internal static class NamespaceMarker
    {
    }
}
