// Stand-in for Spine: the project's modified spine-csharp Atlas, AtlasPage and AtlasRegion as plain data
// (public mPages/mRegions, filled by their callers); leaves out the .atlas text reader, FindRegion and Dispose.
using System.Collections.Generic;

namespace Spine
{
    public class Atlas
    {
        public List<AtlasPage> mPages = new List<AtlasPage>();
        public List<AtlasRegion> mRegions = new List<AtlasRegion>();
    }

    public class AtlasPage
    {
        public object rendererObject;
        public int width;
        public int height;
    }

    /// A region of a page in pixels (x, y, width, height; rotate = stored sideways) and its UVs.
    public class AtlasRegion
    {
        public string name;
        public int x;
        public int y;
        public int width;
        public int height;
        public float u;
        public float v;
        public float u2;
        public float v2;
        public bool rotate;
    }
}
