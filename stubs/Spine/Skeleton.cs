// Stand-in for Spine: spine-csharp 2.x Skeleton, Bone, SkeletonData, Animation and SkeletonJson as blank data
// (missing art); leaves out bones, slots, skins, attachments, timelines and the JSON reader itself.
using System.Collections.Generic;
using System.IO;

namespace Spine
{
    /// A blank skeleton: it has no bones, so FindBone gives null.
    public class Skeleton
    {
        public Bone FindBone(string boneName)
        {
            return null;
        }

        public void SetToSetupPose()
        {
        }
    }

    public class Bone
    {
        public float WorldX { get; private set; }
        public float WorldY { get; private set; }
    }

    /// `animations` is internal in 2.x (the game reads it from its own assembly there), public here.
    public class SkeletonData
    {
        public List<Animation> animations = new List<Animation>();
    }

    public class Animation
    {
        public string name;
        public float Duration { get; }
    }

    /// Reads no skeleton: every read gives a blank SkeletonData (no animations, no bones).
    public class SkeletonJson
    {
        public SkeletonJson(params Atlas[] atlasArray)
        {
        }

        public float Scale { get; set; }

        public SkeletonData ReadSkeletonData(TextReader reader)
        {
            return new SkeletonData();
        }
    }
}
