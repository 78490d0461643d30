using UnityEngine;

namespace TelsaRen
{
    /// <summary>
    /// One request to BundleMgr: the asset name in a pack, and what to call once it is loaded.
    /// </summary>
    public class LoaderDataBass
    {
        public delegate void FinshLoadBundleCallBack(System.Object data);

        // The pack (bundle file) name, also the key of BundleMgr's counts and caches.
        public string packName;
        // The asset name in the pack.
        public string name;
        // Set by BundleMgr from the pack name.
        public string url;
        // Passed to AssetBundle.Load for every request; only some callers change it.
        public System.Type type = typeof(Object);
        // The loaded asset, set before callBack runs.
        public Object ob;
        // Set by BundleMgr to its own completion step.
        public FinshLoadBundleCallBack callBack;
    }

    public class LoadUIData : LoaderDataBass
    {
        public delegate void LoadUIObj(LoadUIData data);

        public LoadUIObj LoadUICallBack;
        // Whether BundleMgr frees the pack once a static object has loaded.
        public bool isDispose;
    }

    public class LoadIconData : LoaderDataBass
    {
        public delegate void LoadIconObj(LoadIconData data);

        public LoadIconObj LoadIconCallBack;
    }

    public class LoadCreatureData : LoaderDataBass
    {
        public delegate void FinshLoadObjectCalkBack(Object ob, LoadCreatureData data);

        public FinshLoadObjectCalkBack fun;
        // Where the requester places the object, read back in its callback.
        public Vector3 pos;
        // The emitter slot the object is for.
        public int paoIndex;
        public string Objectname;
        // Read by BundleMgr.FinshLoadPlayerCalkBack; nothing sets it.
        public WWW www;
    }

    public class LoadEffectData : LoadCreatureData
    {
    }

    public class LoaderOhterData : LoaderDataBass
    {
        public delegate void LoaderCallback(object data);

        public LoaderCallback loaderCallback;
    }

    /// <summary>
    /// A loaded object kept by BundleMgr, with the pack it came from.
    /// </summary>
    public class SaveCreatureData
    {
        public GameObject obj;
        public string bundleName;
    }
}
