/*
 * Loads Unity asset bundles from local storage through WWW coroutines, keeps each loaded bundle
 * open, counts requests per bundle, and hands loaded objects back through each request's
 * callbacks. A public LoadX method sets the request's url and completion handler and passes it to
 * LoadBundle. LoadBundle queues the request for an already loaded bundle, parks it behind a
 * download in flight, or starts RealLoadBundle; finished downloads move requests to m_execQueue,
 * and Update then loads the named object and calls the handler. Most handlers cache GameObjects by
 * name in m_creautre, so later requests for that name return at once. UnloadBundle lowers a count,
 * and DisposeAssets or CleanCreature then unload bundles whose count has reached zero or below,
 * with the m_isLock flag deferring loads and disposals that arrive while it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using Common;


namespace TelsaRen
{
    /// <summary>
    /// Reached through Instance, which attaches it to the GameMain object; Awake calls Init, which
    /// creates every collection and picks the bundle root paths.
    /// </summary>
    class BundleMgr : MonoBehaviour
    {
        public delegate void FinshLoadBundleCalkBack(WWW www,System.Object data);

        /// <summary>
        /// Receives the finished WWW from LoadOtherFile; the WWW is disposed as soon as this
        /// callback returns.
        /// </summary>
        public delegate void LoadOtherFileCallBack(WWW www);

        static private BundleMgr instance;

        //已经被加载好的assetbundle
        private Dictionary<string, AssetBundle> m_loadedBundle;
        //被正在加载的assetbundle
        private Dictionary<string, AssetBundle> m_loadingBundle;

        /// <summary>
        /// Requests that reached LoadBundle while m_isLock was set; they are not counted yet, and
        /// ExitReadLock replays them, last one first.
        /// </summary>
        private List<LoaderDataBass> m_waitLoadingQueue;

        /// <summary>
        /// A plain bool set by EnterReadLock and EnterWriteLock and cleared by the matching Exit
        /// methods; while it is set, LoadBundle parks requests in m_waitLoadingQueue and
        /// DisposeAssets only raises m_needDisposs.
        /// </summary>
        private bool m_isLock = false;
        /// <summary>
        /// Raised when DisposeAssets is called while m_isLock is set; ExitWriteLock then runs the
        /// disposal and clears it.
        /// </summary>
        private bool m_needDisposs = false;

        //已经被下载好需要被对应回掉的资源队列
        private List<LoaderDataBass> m_execQueue = null;
        
        //当前在执行的下载对应回调列表
        private bool m_isExecQueue = true;

        //加载队列
        private List<LoaderDataBass> m_loadingQueue = null;

        /// <summary>
        /// Loaded GameObjects keyed by object name, each with the pack it came from; a later
        /// request for a cached name skips the bundle entirely and does not change m_bundleCount.
        /// </summary>
        private Dictionary<string, SaveCreatureData> m_creautre = null;

        /// <summary>
        /// Outstanding request count per pack: LoadBundle adds one per request, UnloadBundle
        /// subtracts one, and DisposeAssets unloads a loaded pack at zero or below. Example: two
        /// LoadCharcter calls for an uncached name in pack hero give 2, two UnloadBundle calls give
        /// 0, and the next DisposeAssets unloads hero.
        /// </summary>
        private Dictionary<string, int> m_bundleCount = null;

        /// <summary>
        /// Root URLs per kind of content; Init gives them all the same folder, and each LoadX
        /// method appends "/" + packName + ".assetBundle".
        /// </summary>
        public string CHARACTER_FILE_PATH;
        public string PLAYER_FILE_PATH;
        public string BULLET_FILE_PATH;
        public string SKILL_EFFECT_PATH;
        public string CITY_PATH;
        public string UI_PATH;
        public string STATIC_OBJECT_PATH;

        public static BundleMgr Instance
        {
            get
            {
                // Needs a GameObject named GameMain in the scene; without it Find returns null and
                // AddComponent throws a NullReferenceException.
                if (instance == null)
                {
                    GameObject _gameObject = GameObject.Find("GameMain");
                    instance = _gameObject.AddComponent<BundleMgr>();
                }

                return instance;
            }
        }

        private void Awake()
        {
            // Init runs here, so a component added by Instance to an active GameMain has its
            // collections ready as soon as AddComponent returns.
            this.Init();
        }

        /// <summary>
        /// Replaces every queue, cache and count and resets both flags, so calling it again forgets
        /// all tracked bundles without unloading them.
        /// </summary>
        public void Init()
        {
            m_loadedBundle = new Dictionary<string, AssetBundle>();
            m_loadingBundle = new Dictionary<string, AssetBundle>();

            m_creautre = new Dictionary<string, SaveCreatureData>();
            m_loadingQueue = new List<LoaderDataBass>();

            m_execQueue = new List<LoaderDataBass>();
            m_bundleCount = new Dictionary<string, int>();

            m_waitLoadingQueue = new List<LoaderDataBass>();

            m_isLock = false;
            m_needDisposs = false;
            m_isExecQueue = true;

            CHARACTER_FILE_PATH = "file://" + Application.persistentDataPath + "/AssetBundle";
            PLAYER_FILE_PATH = "file://" + Application.persistentDataPath + "/AssetBundle";
            BULLET_FILE_PATH = "file://" + Application.persistentDataPath + "/AssetBundle";
            SKILL_EFFECT_PATH = "file://" + Application.persistentDataPath + "/AssetBundle";
            CITY_PATH = "file://" + Application.persistentDataPath + "/AssetBundle";
            UI_PATH = "file://" + Application.persistentDataPath + "/AssetBundle";
            STATIC_OBJECT_PATH = "file://" + Application.persistentDataPath + "/AssetBundle";

            if (!Directory.Exists(Application.persistentDataPath + "/monster"))
            {
                CHARACTER_FILE_PATH = "jar:file://" + Application.dataPath + "!/assets/Android/AssetBundle";
                PLAYER_FILE_PATH = "jar:file://" + Application.dataPath + "!/assets/Android/AssetBundle";
                BULLET_FILE_PATH = "jar:file://" + Application.dataPath + "!/assets/Android/AssetBundle";
                SKILL_EFFECT_PATH = "jar:file://" + Application.dataPath + "!/assets/Android/AssetBundle";
                CITY_PATH = "jar:file://" + Application.dataPath + "!/assets/Android/AssetBundle";
                UI_PATH = "jar:file://" + Application.dataPath + "!/assets/Android/AssetBundle";
                STATIC_OBJECT_PATH = "jar:file://" + Application.dataPath + "!/assets/Android/AssetBundle";
            }
        }

        /// <summary>
        /// Unloads each loaded pack whose count is zero or below, then forgets its count and every
        /// cached object recorded as coming from it. If m_isLock is set, it only raises
        /// m_needDisposs, which ExitWriteLock acts on.
        /// </summary>
        public void DisposeAssets()
        {
            if (m_isLock)
            {
                m_needDisposs = true;
                return;
            }
            EnterReadLock();

            // Names are collected first and removed in a second loop because a Dictionary cannot
            // be changed while its Keys are being enumerated.
            List<string> _list = new List<string>();
            foreach (string packName in m_bundleCount.Keys)
            {
                // Packs that have a count but are not in m_loadedBundle, such as ones still
                // downloading or ones released by the city or static handlers, are skipped and
                // keep their count.
                if (m_bundleCount[packName] <= 0 && m_loadedBundle.ContainsKey(packName))
                {
                    // Unload(true) also destroys every object already loaded from this bundle,
                    // so the ones in m_creautre are dropped below.
                    m_loadedBundle[packName].Unload(true);
                    m_loadedBundle[packName] = null;
                    _list.Add(packName);
                }
            }

            for (int i = 0; i < _list.Count; i++)
            {
                string keyName = _list[i];
                m_loadedBundle.Remove(keyName);
                m_bundleCount.Remove(keyName);
                // Iterates over a copy of the keys so entries can be removed from m_creautre
                // inside the loop.
                foreach (string objName in new List<string>(m_creautre.Keys))
                {
                    if (m_creautre[objName].bundleName == keyName)
                    {
                        m_creautre.Remove(objName);
                    }
                }
            }

            // Clearing the flag also replays any LoadBundle calls that were parked meanwhile.
            ExitReadLock();
        }

        /// <summary>
        /// 加载出来的AssetBundle里所有的数据都可以直接丢到这个方法里来卸载 
        /// </summary>
        public void UnloadBundle(string packName, string objectName)
        {
            // Only lowers the count; nothing is unloaded until DisposeAssets runs. A pack with no
            // entry yet is entered at 0 rather than -1.
            if (m_bundleCount.ContainsKey(packName))
            {
                m_bundleCount[packName] = m_bundleCount[packName] - 1;
            }
            else
            {
                m_bundleCount.Add(packName, 0);
            }
        }

        /// <summary>
        /// Forces every pack that has a cached object to count zero, empties the object cache, runs
        /// DisposeAssets, then asks Unity to free unreferenced assets and to clear its download
        /// cache.
        /// </summary>
        public void CleanCreature()
        {
            foreach(SaveCreatureData _data in m_creautre.Values)
            {
                if (m_bundleCount.ContainsKey(_data.bundleName))
                {
                    m_bundleCount[_data.bundleName] = 0;
                }
            }

            // The cache is emptied before DisposeAssets, so its removal loop finds nothing left to
            // drop; the bundle unloads themselves wait for ExitWriteLock if m_isLock is set.
            m_creautre.Clear();
            DisposeAssets();

            Resources.UnloadUnusedAssets();
            Caching.CleanCache();

        }

        /// <summary>
        /// Counts the request, then routes it by the pack's state. Example for pack hero: the first
        /// request starts a download and waits in m_loadingQueue, a second one before the download
        /// ends also waits there, and a third after it ends goes straight to m_execQueue for the
        /// next Update.
        /// </summary>
        private void LoadBundle(LoaderDataBass data)
        {
            // The request is parked unchanged and runs through this method again from
            // ExitReadLock.
            if (m_isLock)
            {
                m_waitLoadingQueue.Add(data);
                return;
            }
            EnterWriteLock();
            if (m_bundleCount.ContainsKey(data.packName))
            {
                m_bundleCount[data.packName] = m_bundleCount[data.packName] + 1;
            }
            else
            {
                m_bundleCount.Add(data.packName, 1);
            }
            //packName用来标识下载，url用于访问网站下载
            if (m_loadedBundle.ContainsKey(data.packName))
            {
                m_execQueue.Add(data);
            }
            else if (m_loadingBundle.ContainsKey(data.packName))  //正在下载中
            {
                m_loadingQueue.Add(data);
            }
            else
            {
                m_loadingQueue.Add(data);
                // A null value marks the pack as in flight so later requests do not start a second
                // download.
                m_loadingBundle.Add(data.packName, null);
                // StartCoroutine runs RealLoadBundle up to its first yield before returning.
                StartCoroutine(RealLoadBundle(data));
            }
            ExitWriteLock();
        }

        /// <summary>
        /// Downloads one pack, stores the resulting AssetBundle in m_loadedBundle, clears its
        /// in-flight mark and moves waiting requests whose pack is now loaded into m_execQueue; on
        /// a WWW error it logs the url.
        /// </summary>
        private IEnumerator RealLoadBundle(LoaderDataBass data)
        {
            //下载
            WWW www = new WWW(data.url);

            // Yielding the WWW resumes the coroutine on a later frame once the request has
            // finished, with or without an error.
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                if (m_loadedBundle.ContainsKey(data.packName))
                {
                    print(data.packName);
                }
                m_loadedBundle.Add(data.packName, www.assetBundle);

                m_loadingBundle.Remove(data.packName);
                www.Dispose();
                www = null;

                MoveLoadingQueue();
            }
            else
            {
                EngineDebug.GetInstance().Error("Can ont load bundle " + data.url);
                www.Dispose();
            }
        }

        /// <summary>
        /// Walks back to front so RemoveAt(i) does not shift entries still to be visited; requests
        /// whose pack is still downloading stay in place.
        /// </summary>
        private void MoveLoadingQueue()
        {
            for (int i = m_loadingQueue.Count - 1; i >= 0; i--)
            {
                if (m_loadedBundle.ContainsKey(m_loadingQueue[i].packName))
                {
                    m_execQueue.Add(m_loadingQueue[i]);
                    m_loadingQueue.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Each frame, hands every request in m_execQueue to DoLoadObject, newest first. Requests
        /// appended during the loop, for example by a callback that asks for another object from an
        /// already loaded pack, sit past the index being walked down, so they run on the next
        /// frame.
        /// </summary>
        private void Update()
        {
            // m_execQueue is null until Init has run.
            if (m_execQueue == null)
            {
                return;
            }
            if (m_execQueue.Count > 0 && m_isExecQueue)
            {
                for (int i = m_execQueue.Count - 1; i >= 0; i--)
                {
                    DoLoadObject(m_execQueue[i]);
                    m_execQueue.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Loads the object by name and type from the pack's bundle into data.ob, then calls the
        /// request's completion handler. If the pack has left m_loadedBundle since the request was
        /// queued, nothing is loaded and the handler is not called.
        /// </summary>
        private void DoLoadObject(LoaderDataBass data)
        {
            if (m_loadedBundle.ContainsKey(data.packName))
            {
                data.ob = m_loadedBundle[data.packName].Load(data.name, data.type);

                data.callBack(data);
            }
        }

        /// <summary>
        /// Both Enter methods set the same flag; the Exit methods differ only in what they run
        /// after clearing it.
        /// </summary>
        private void EnterReadLock()
        {
            m_isLock = true;
        }

        /// <summary>
        /// Paired with DisposeAssets: clears the flag, then runs parked LoadBundle calls, each
        /// counted as it runs.
        /// </summary>
        private void ExitReadLock()
        {
            m_isLock = false;

            if (m_waitLoadingQueue.Count != 0)
            {
                print("ExitReadLock");
                // Walks back to front so removing index i never skips an entry.
                for (int i = m_waitLoadingQueue.Count - 1; i >= 0; i--)
                {
                    LoadBundle(m_waitLoadingQueue[i]);
                    m_waitLoadingQueue.RemoveAt(i);
                }
            }
        }

        private void EnterWriteLock()
        {
            m_isLock = true;
        }

        /// <summary>
        /// Paired with LoadBundle: clears the flag, then runs a DisposeAssets that was requested
        /// while it was set.
        /// </summary>
        private void ExitWriteLock()
        {
            m_isLock = false;

            if (m_needDisposs)
            {
                print("ExitWriteLock");
                DisposeAssets();
                m_needDisposs = false;
            }
        }

        /// <summary>
        /// A cached name returns at once through data.fun without touching the bundle or its count;
        /// otherwise the url is built from PLAYER_FILE_PATH and the load completes in
        /// FinshLoadBulletCalkBack, which caches the object under data.name.
        /// </summary>
        public void LoadPlayer(LoadCreatureData data)
        {
            if (m_creautre.ContainsKey(data.name))
            {
                data.fun(m_creautre[data.name].obj, data);
            }
            else
            {
                data.url = PLAYER_FILE_PATH + "/" + data.packName + ".assetBundle";
                data.callBack = new LoaderDataBass.FinshLoadBundleCallBack(this.FinshLoadBulletCalkBack);
                LoadBundle(data);

            }
        }

        public void FinshLoadPlayerCalkBack(System.Object data)
        {
            LoadCreatureData loadData = data as LoadCreatureData;

            if (loadData != null)
            {
                GameObject obj = null;
                if (m_creautre.ContainsKey(loadData.name))
                {
                    obj = m_creautre[loadData.name].obj;
               }
               else
                {
                    SaveCreatureData _save = new SaveCreatureData();
                    _save.obj = loadData.www.assetBundle.Load(loadData.name, typeof(GameObject)) as GameObject;
                    _save.bundleName = loadData.www.assetBundle.name;
                    obj = _save.obj;
                    m_creautre.Add(loadData.name, _save);
                }


                if (obj != null)
                {
                    loadData.fun(obj, loadData);
                }
                else
                {
                    EngineDebug.GetInstance().Error("FinshLoadPlayerCalkBack error object is null");
                }
            }
            else
            {
                EngineDebug.GetInstance().Error("FinshLoadPlayerCalkBack error data is null");
            }
        }

        /// <summary>
        /// Same cache-or-load path as LoadPlayer, using CHARACTER_FILE_PATH; for pack hero the url
        /// becomes CHARACTER_FILE_PATH/hero.assetBundle.
        /// </summary>
        public void LoadCharcter(LoadCreatureData data)
        {
            if (m_creautre.ContainsKey(data.name))
            {
                data.fun(m_creautre[data.name].obj, data);
            }
            else
            {
                data.url = CHARACTER_FILE_PATH + "/" + data.packName + ".assetBundle";
                data.callBack = new LoaderDataBass.FinshLoadBundleCallBack(this.FinshLoadCharcterCalkBack);
                LoadBundle(data);

            }
        }

        /// <summary>
        /// Keeps the first object loaded for a name: if two requests for the same uncached name
        /// were in flight, the second finds the cache entry and passes that first object on, not
        /// its own. The entry is added even when ob is not a GameObject, in which case it holds
        /// null.
        /// </summary>
        public void FinshLoadCharcterCalkBack(System.Object data)
        {
            LoadCreatureData loadData = data as LoadCreatureData;

            if (loadData != null)
            {
                GameObject obj = null;
                if (m_creautre.ContainsKey(loadData.name))
                {
                    obj = m_creautre[loadData.name].obj;
               }
               else
                {
                    SaveCreatureData _save = new SaveCreatureData();
                    _save.obj = loadData.ob as GameObject;
                    obj = _save.obj;
                    // Recording packName lets DisposeAssets drop this entry when the pack is
                    // unloaded.
                    _save.bundleName = loadData.packName;
                    m_creautre.Add(loadData.name, _save);
                }


                if (obj != null)
                {
                    loadData.fun(obj, loadData);
                }
                else
                {
                    EngineDebug.GetInstance().Error("FinshLoadCharcterCalkBack error object is null:" + loadData.name);
                }
            }
            else
            {
                EngineDebug.GetInstance().Error("FinshLoadCharcterCalkBack error data is null");
            }
        }


        public void LoadBullet(LoadCreatureData data)
        {
            // A pack named None is only logged; the request still goes on to the cache check and
            // load.
            if (data.packName == "None")
            {
                EngineDebug.GetInstance().Error("Can not load Bullet:" + data.name);
            }
            if (m_creautre.ContainsKey(data.name))
            {
                data.fun(m_creautre[data.name].obj, data);
            }
            else
            {
                data.url = BULLET_FILE_PATH + "/" + data.packName + ".assetBundle";
                data.callBack = new LoaderDataBass.FinshLoadBundleCallBack(this.FinshLoadBulletCalkBack);
                LoadBundle(data);


            }
        }

        /// <summary>
        /// Caches the object like the character handler, but passes loadData.ob, the object this
        /// request loaded, to data.fun rather than the cached one.
        /// </summary>
        public void FinshLoadBulletCalkBack(System.Object data)
        {
            LoadCreatureData loadData = data as LoadCreatureData;

            if (loadData != null)
            {
                GameObject obj = null;
                if (m_creautre.ContainsKey(loadData.name))
                {
                    obj = m_creautre[loadData.name].obj;
                }
                else
                {
                    SaveCreatureData _save = new SaveCreatureData();
                    _save.bundleName = loadData.packName;
                    _save.obj = loadData.ob as GameObject;
                    obj = _save.obj;
                    m_creautre.Add(loadData.name, _save);
                }


                if (obj != null)
                {
                    loadData.fun(loadData.ob, loadData);
                }
                else
                {
                    EngineDebug.GetInstance().Error(loadData.packName + " FinshLoadBulletCalkBack error object is null:" + loadData.name);
                }
            }
            else
            {
                EngineDebug.GetInstance().Error("FinshLoadBulletCalkBack error data is null");
            }
        }

        /// <summary>
        /// UI and icon requests skip the name cache and go through LoadBundle on every call, so
        /// each call adds one to the pack's count.
        /// </summary>
        public void LoadUI(LoadUIData data)
        {
            data.url = UI_PATH + "/" + data.packName + ".assetBundle";
            data.callBack = new LoaderDataBass.FinshLoadBundleCallBack(this.FinshLoadUICalkBack);
            LoadBundle(data);
        }

        public void LoadUIIcon(LoadIconData data)
        {
            data.url = UI_PATH + "/" + data.packName + ".assetBundle";
            data.callBack = new LoaderDataBass.FinshLoadBundleCallBack(this.FinshLoadIconCalkBack);
            LoadBundle(data);

        }

        public void FinshLoadIconCalkBack(System.Object data)
        {
            LoadIconData loadData = data as LoadIconData;

            if (loadData != null)
            {
                // The loaded object is available to the callback in loadData.ob.
                loadData.LoadIconCallBack(loadData);
            }
            else
            {
                EngineDebug.GetInstance().Error("FinshLoadIconCalkBack error data is null");
            }
        }

        public void FinshLoadUICalkBack(System.Object data)
        {
            LoadUIData loadData = data as LoadUIData;

            if (loadData != null)
            {
                loadData.LoadUICallBack(loadData);
            }
            else
            {
                EngineDebug.GetInstance().Error("FinshLoadBulletCalkBack error data is null");
            }
        }

		/// <summary>
		/// Same path as LoadBullet, using SKILL_EFFECT_PATH: a None pack is logged, a cached name
		/// returns at once, and other names load and complete in FinshLoadFightEffectCalkBack.
		/// </summary>
		public void LoadFightEffect(LoadEffectData data)
		{

            if(data.packName == "None")
            {
                EngineDebug.GetInstance().Error("Can not load Effect:" + data.name);
            }

			if (m_creautre.ContainsKey(data.name))
			{
				data.fun(m_creautre[data.name].obj, data);
			}
			else
			{
				data.url = SKILL_EFFECT_PATH + "/" + data.packName + ".assetBundle";
				data.callBack = new LoaderDataBass.FinshLoadBundleCallBack(this.FinshLoadFightEffectCalkBack);
				LoadBundle(data);


			}

		}

		/// <summary>
		/// Caches the first GameObject loaded for a name and passes the cached object, so requests
		/// for the same name all receive that instance.
		/// </summary>
		public void FinshLoadFightEffectCalkBack(System.Object data)
		{
			LoadEffectData loadData = data as LoadEffectData;

			if (loadData != null)
			{
				GameObject obj = null;
				if (m_creautre.ContainsKey(loadData.name))
				{
					obj = m_creautre[loadData.name].obj;
				}
				else
				{
					SaveCreatureData _save = new SaveCreatureData();
                    _save.bundleName = loadData.packName;
					_save.obj = loadData.ob as GameObject;
					obj = _save.obj;
					m_creautre.Add(loadData.name, _save);
				}


				if (obj != null)
				{
                    
					loadData.fun(obj, loadData);
				}
				else
				{
					EngineDebug.GetInstance().Error("FinshLoadFightEffectCalkBack error object is null:" + loadData.name);
				}
			}
			else
			{
				EngineDebug.GetInstance().Error("FinshLoadFightEffectCalkBack error data is null" + loadData.name);
			}
		}

        /// <summary>
        /// City requests skip the name cache and complete in FinshLoadCityCalkBack.
        /// </summary>
        public void LoadCity(LoadCreatureData data)
        {
            data.url = CITY_PATH + "/" + data.packName + ".assetBundle";
            data.callBack = new LoaderDataBass.FinshLoadBundleCallBack(this.FinshLoadCityCalkBack);
            LoadBundle(data);
        }

        public void FinshLoadCityCalkBack (System.Object data)
        {
            LoadCreatureData loadData = data as LoadCreatureData;
            //释放assetBundle包，对应城市，副本
            if (m_loadedBundle.ContainsKey(loadData.packName))
            {
                // Unload(false) releases the bundle but keeps objects already loaded from it,
                // including loadData.ob; the pack's count stays, DisposeAssets skips the pack
                // since it has left m_loadedBundle, and the next request downloads it again.
                m_loadedBundle[loadData.packName].Unload(false);
                m_loadedBundle.Remove(loadData.packName);
            }
           
            if (loadData != null)
            {
                loadData.fun(loadData.ob, loadData);
            }
            else
            {
                EngineDebug.GetInstance().Error("FinshLoadCityCalkBack error data is null");
            }
        }

        /// <summary>
        /// Uses STATIC_OBJECT_PATH and the same LoadUIData request type as LoadUI.
        /// </summary>
        public void LoadStatic(LoadUIData data)
        {
            data.url = STATIC_OBJECT_PATH + "/" + data.packName + ".assetBundle";
            data.callBack = new LoaderDataBass.FinshLoadBundleCallBack(this.FinshLoadStaticCalkBack);
            LoadBundle(data);
        }

        public void FinshLoadStaticCalkBack(System.Object data)
        {
            LoadUIData loadData = data as LoadUIData;
            //释放assetBundle包

            if (loadData.isDispose && m_loadedBundle.ContainsKey(loadData.packName))
            {
                m_loadedBundle[loadData.packName].Unload(false);
                m_loadedBundle.Remove(loadData.packName);
            }

            if (loadData != null)
            {
                loadData.LoadUICallBack(loadData);
            }
            else
            {
                EngineDebug.GetInstance().Error("FinshLoadStaticCalkBack error data is null");
            }
        }

        /// <summary>
        /// When the pack is already open, the object is loaded and delivered inside this call
        /// without going through LoadBundle, so m_bundleCount is not raised; otherwise the request
        /// follows the usual queued path.
        /// </summary>
        public void LoadOtherObject(LoaderDataBass data)
        {
            data.url = STATIC_OBJECT_PATH + "/" + data.packName + ".assetBundle";
            data.callBack = new LoaderDataBass.FinshLoadBundleCallBack(this.FinshLoadOtherObjectCallBack);

            if(m_loadedBundle.ContainsKey(data.packName))
            {
                this.DoLoadObject(data);
            }
            else
            {
                LoadBundle(data);
            }
            
        }

        public void FinshLoadOtherObjectCallBack(System.Object data)
        {
            // The request must be a LoaderOhterData; any other LoaderDataBass passed to
            // LoadOtherObject is only logged.
            LoaderOhterData loadData = data as LoaderOhterData;

            if (loadData != null)
            {
                loadData.loaderCallback(loadData);
            }
            else
            {
                EngineDebug.GetInstance().Error("LoadOtherObject error data is null");
            }
        }

        /// <summary>
        /// Fetches any URL with no caching, counting or queueing, and hands over the WWW itself
        /// rather than a loaded asset.
        /// </summary>
        public void LoadOtherFile(string path, LoadOtherFileCallBack callBack)
        {
            StartCoroutine(LoadOther(path, callBack));
        }

        private IEnumerator LoadOther(string path, LoadOtherFileCallBack callBack)
        {
            //下载
            WWW www = new WWW(path);

            yield return www;

            // The callback runs only on success, and the WWW is disposed right after it returns,
            // so the callback must copy out anything it needs.
            if (string.IsNullOrEmpty(www.error))
            {
                callBack(www);
            }
            else
            {
                EngineDebug.GetInstance().Error("Load other file " + path + " error:" + www.error);
            }

            www.Dispose();
            www = null;

        }
    }
}
