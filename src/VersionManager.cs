/*
 * Brings locally installed resource bundles up to the server's version at startup, when the
 * FileMgr config asks for an upgrade check. The local GameConfig is read first, the persistent
 * copy if one exists and otherwise the packaged one. Its resVersion is compared with the FileMgr
 * config's resVersion. On a mismatch, the server and local BundleVersion lists load side by side,
 * and whichever finishes second runs the comparison. Every new or changed bundle then downloads in
 * parallel, each success saving the file and the local list. UpdateCount, mFailCount and
 * TotalCount decide when ManagerState reaches VERSION_MANAGER_FINISH.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class VersionManager : MonoBehaviour {
	
	
	/// <summary>
	/// Assigned in Init, so it refers to whichever instance ran Init last.
	/// </summary>
	public static VersionManager Me;
	/// <summary>
	/// Each list stays null until its own coroutine parses it, and CompareConfigData runs only once
	/// both are set.
	/// </summary>
	public BunldeVersionData localVersionData;
	public BunldeVersionData serverVersionData;
	
	/// <summary>
	/// Changed bundles carry the index of the local entry to overwrite; newVersionData entries use
	/// -1 there and get appended.
	/// </summary>
	public List<VersionCompareMark> upgradeVersionData;
	public List<VersionCompareMark> newVersionData;	
	
	public ConfigDto localConfig;
	
	public string WRITE_PERSISTENT_LOCAL_CONFIG_PATH;
	public string WRITE_PERSISTENT_LOCAL_RES_VERSION_DATA_PATH;

	public string READ_PERSISTENT_LOCAL_CONFIG_PATH;
	public string READ_PERSISTENT_LOCAL_RES_VERSION_DATA_PATH;

	public string LOCAL_CONFIG_PATH;
	public string LOCAL_RES_VERSION_DATA_PATH;
	
	/// <summary>
	/// Sum of server Size values queued for download, against bytes actually written in
	/// compeletSize.
	/// </summary>
	public int upgradeSize = 0;
	public int compeletSize = 0;
	
	
	private bool mIsUpdate;
	/// <summary>
	/// Successful saves; mFailCount counts failed downloads, and their sum reaching TotalCount
	/// means every download has ended.
	/// </summary>
	private int mUpdateCount;
	private int mFailCount;
	private VersionManagerState mState;
	public WWW wwwRes;
	public bool IsUpdate
	{
		get{return mIsUpdate;}
		set{mIsUpdate = value;}
	}
	
	public VersionManagerState ManagerState
	{
		get{return mState;}
		set
		{
			mState = value;
			if(mState == VersionManagerState.VERSION_MANAGER_FINISH)
			{
			}
		}
	}
	public int UpdateCount
	{
		get{return mUpdateCount;}
		set{mUpdateCount = value;}
	}
	
	/// <summary>
	/// Example: 3 changed plus 2 new bundles gives 5, the target UpdateCount must reach for the new
	/// versions to be recorded.
	/// </summary>
	public int TotalCount
	{
		get
		{
			if(upgradeVersionData != null && newVersionData != null)
			{
				return upgradeVersionData.Count + newVersionData.Count;
			}
			return 0;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		Debug.Log("Start VersionManager");
		// Reset before Init so counting starts from zero.
		UpdateCount = 0;
		Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void Init()
	{
		Me = this;
		
		upgradeVersionData = new List<VersionCompareMark>();
		newVersionData = new List<VersionCompareMark>();
	 	
		WRITE_PERSISTENT_LOCAL_CONFIG_PATH = Application.persistentDataPath + "/AssetBundle/Config";
		WRITE_PERSISTENT_LOCAL_RES_VERSION_DATA_PATH = Application.persistentDataPath + "/AssetBundle";

		READ_PERSISTENT_LOCAL_CONFIG_PATH = "file://" + Application.persistentDataPath + "/AssetBundle/Config";
		READ_PERSISTENT_LOCAL_RES_VERSION_DATA_PATH = "file://" + Application.persistentDataPath + "/AssetBundle";

		LOCAL_CONFIG_PATH = "jar:file://"+ Application.dataPath + "!/assets/Android/AssetBundle/Config";
		LOCAL_RES_VERSION_DATA_PATH = "jar:file://"+ Application.dataPath + "!/assets/Android/AssetBundle";
				
		// With the check off, the state goes straight to FINISH and nothing is read or downloaded.
		if(AppUtility.Singleton<Model.FileMgr>.GetInstance().config.IsCheckUpgrade)
		{
			ManagerState = VersionManagerState.VERSION_MANAGER_DOWNLOAD_GAME_CONFIG;
			IsUpdate = true;
			// CreateDirectory on the Config folder also creates its parent, so the second call
			// only repeats it.
			if(!Directory.Exists(WRITE_PERSISTENT_LOCAL_CONFIG_PATH))
			{
				Directory.CreateDirectory(WRITE_PERSISTENT_LOCAL_CONFIG_PATH);
				Directory.CreateDirectory(WRITE_PERSISTENT_LOCAL_RES_VERSION_DATA_PATH);
			}
			LoadLocalConfigData();
		}
		else
		{
			ManagerState = VersionManagerState.VERSION_MANAGER_FINISH;
		}		
	}
	
	public void LoadLocalConfigData()
	{
		ManagerState = VersionManagerState.VERSION_MANAGER_COMPAER_GAME_CONFIG;
		StartCoroutine(WaitRun());
	}
		
	IEnumerator WaitRun()
	{
		string path = "";
		// A persistent copy exists once WriteConfigData has saved one, and it takes precedence
		// over the packaged file.
		if(File.Exists(WRITE_PERSISTENT_LOCAL_CONFIG_PATH + "/" + "GameConfig.txt"))
		{
			path = READ_PERSISTENT_LOCAL_CONFIG_PATH + "/" + "GameConfig.txt";
		}
		else
		{
			path = LOCAL_CONFIG_PATH + "/" + "GameConfig.txt";
		}
		Debug.Log("获取本地游戏配置文件:" + path);

		WWW www = new WWW(path);
		yield return www;
		// An unreadable config ends the process without comparing versions.
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Download LOCAL_CONFIG_PATH error :" + www.error);
			ManagerState = VersionManagerState.VERSION_MANAGER_FINISH;
		}
		else
		{
			string configJson = www.text;
			localConfig = LitJson.JsonMapper.ToObject<ConfigDto>(configJson);
			print(configJson);
			CheckVersion();
		}
	}
	
	public void CheckVersion()
	{
		Debug.Log("本地资源版本 : " + localConfig.resVersion);
		Debug.Log("服务器资源版本 : " + AppUtility.Singleton<Model.FileMgr>.GetInstance().config.resVersion);
		// Any inequality, older or newer, triggers the bundle comparison.
		if(AppUtility.Singleton<Model.FileMgr>.GetInstance().config.resVersion != localConfig.resVersion)
		{
			// Both coroutines run side by side and either may finish first; each checks whether
			// the other's data is already present.
			StartCoroutine(DownloadConfigData());
			StartCoroutine(GetLocalConfigData());
		}
		else
		{
			ManagerState = VersionManagerState.VERSION_MANAGER_FINISH;
		}
	}
	/// <summary>
	/// 当存在需要更新的资源时 本地写入最新的配置版本号
	/// </summary>
	public void WriteConfigData()
	{
		Debug.Log("更新版本code:" + localConfig.codeVersion + " 至 " + AppUtility.Singleton<Model.FileMgr>.GetInstance().config.codeVersion);
		Debug.Log("更新版本resource:" + localConfig.resVersion + " 至 " + AppUtility.Singleton<Model.FileMgr>.GetInstance().config.resVersion);
		localConfig.codeVersion = AppUtility.Singleton<Model.FileMgr>.GetInstance().config.codeVersion;
		localConfig.resVersion = AppUtility.Singleton<Model.FileMgr>.GetInstance().config.resVersion;
		Util.SaveObjectToJsonFile<ConfigDto>(localConfig, WRITE_PERSISTENT_LOCAL_CONFIG_PATH + "/" + "GameConfig.txt"); 
		ManagerState = VersionManagerState.VERSION_MANAGER_FINISH;
	}
	
	IEnumerator DownloadConfigData()
	{
		ManagerState = VersionManagerState.VERSION_MANAGER_DOWNLOAD_RES_CONFIG;
		string path = AppUtility.Singleton<Model.FileMgr>.GetInstance().config.serverConfigIp + "/" + 
					  AppUtility.Singleton<Model.FileMgr>.GetInstance().config.serverConfigPath + "/" + "BundleVersion.txt";
		
		WWW www = new WWW(path);
		yield return www;
		Debug.Log("获取服务器资源配置文件 : " + path);
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Download " + path + " error :" + www.error);
			ManagerState = VersionManagerState.VERSION_MANAGER_FINISH;
		}
		else
		{
			string configJson = www.text;
			
			serverVersionData = LitJson.JsonMapper.ToObject<BunldeVersionData>(configJson);
			// If local data is not yet loaded, GetLocalConfigData will run the comparison when it
			// finishes.
			if(localVersionData != null) 
			{
				CompareConfigData();
			}
		}
	}
	
	IEnumerator GetLocalConfigData()
	{
		string path = "";
		// The persistent list is the one SaveVersionConfig rewrites after each downloaded bundle.
		if(File.Exists(WRITE_PERSISTENT_LOCAL_CONFIG_PATH + "/" + "BundleVersion.txt"))
		{
			path = READ_PERSISTENT_LOCAL_CONFIG_PATH + "/" + "BundleVersion.txt";
		}
		else
		{
			path = LOCAL_CONFIG_PATH + "/" + "BundleVersion.txt";
		}
		WWW www = new WWW(path);
		yield return www;
		Debug.Log("获取本地资源配置文件 : " + path);
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Download " + LOCAL_CONFIG_PATH + "/" + "BundleVersion.txt" + " error :" + www.error);
		}
		else
		{
			string configJson = www.text;
			localVersionData = LitJson.JsonMapper.ToObject<BunldeVersionData>(configJson);

			if(serverVersionData != null) 
			{
				CompareConfigData();
			}
		}
	}

	/// <summary>
	/// Matches by Name, then MD5. Example: server [a md5 1, b md5 2, c], local [a md5 1, b md5 9].
	/// a gives -1 and is skipped, b gives 1 and is queued as an upgrade, c has no match and stays
	/// -2, so it is queued as new. With duplicate local names, the first match wins.
	/// </summary>
	public void CompareConfigData()
	{
		Debug.Log("开始比较资源配置文件 !");
		ManagerState = VersionManagerState.VERSION_MANAGER_COMPAER_RES_CONFIG;
		BunldeVersionItemData serverVersionItemData, localVersionItemData ;
		int localIndex = -2;//-2 not find -1 the same other change
		for(int i = 0; i < serverVersionData.bundlesItemData.Count; i++)
		{
			serverVersionItemData = serverVersionData.bundlesItemData[i];
			for(int j = 0; j < localVersionData.bundlesItemData.Count; j++)
			{
				localVersionItemData = localVersionData.bundlesItemData[j];
				if(serverVersionItemData.Name.Equals(localVersionItemData.Name))
				{
					if(serverVersionItemData.MD5.Equals(localVersionItemData.MD5))
					{
						localIndex = -1;
						break;
					}
					else
					{
						localIndex = j;
						break;
					}
				}
			}
			// The sentinel is restored to -2 after every server entry so the next one starts as
			// not found.
			if(localIndex == -1)
			{
				localIndex = -2;
				continue;
			}
			else if(localIndex == -2)
			{
				VersionCompareMark vcm = new VersionCompareMark();
				vcm.serverVersionIndex = i;
				vcm.localVersionIndex = -1;
				newVersionData.Add(vcm);
				upgradeSize += serverVersionItemData.Size;
			}
			else
			{
				VersionCompareMark vcm = new VersionCompareMark();
				vcm.serverVersionIndex = i;
				vcm.localVersionIndex = localIndex;
				upgradeVersionData.Add(vcm);
				upgradeSize += serverVersionItemData.Size;
				localIndex = -2;
			}
		}
		
		// Called directly, so downloading starts as soon as the lists are built.
		DownloadRes();
	}

	/// <summary>
	/// Starts every download at once; completion is tracked only through the shared counters.
	/// </summary>
	public void DownloadRes()
	{
		Debug.Log("更新资源:" + upgradeVersionData.Count);
		Debug.Log("新增资源:" + newVersionData.Count);
		int serverIndex = -1;
		for(int i = 0; i < upgradeVersionData.Count; i++)
		{
			// Indices come from CompareConfigData over the same server list, so this guard rejects
			// only out-of-range marks.
			if(upgradeVersionData[i].serverVersionIndex < serverVersionData.bundlesItemData.Count)
			{
				serverIndex = upgradeVersionData[i].serverVersionIndex;
			}
			else
			{
				Debug.LogError("DownloadRes upgrade data path index out of array:" + upgradeVersionData[i].serverVersionIndex);
				continue;
			}
			StartCoroutine(WaitDownloadRes(serverVersionData.bundlesItemData[serverIndex].Name, upgradeVersionData[i]));
		}
		for(int i = 0; i < newVersionData.Count; i++)
		{
			if(newVersionData[i].serverVersionIndex < serverVersionData.bundlesItemData.Count)
			{
				serverIndex = newVersionData[i].serverVersionIndex;				
			}
			else
			{
				Debug.LogError("DownloadRes new data path index out of array:" + newVersionData[i].serverVersionIndex);
				continue;
			}
			StartCoroutine(WaitDownloadRes(serverVersionData.bundlesItemData[serverIndex].Name, newVersionData[i]));
		}
		// With nothing to fetch, the state finishes without WriteConfigData, so the stored
		// resVersion stays unequal and the next start compares again.
		if(TotalCount == 0)
		{
			ManagerState = VersionManagerState.VERSION_MANAGER_FINISH;
		}
	}
	
	IEnumerator WaitDownloadRes(string fileName, VersionCompareMark markData)
	{
		// The bundle Name is appended to the server base, so a Name with folders resolves to a
		// subpath there.
		WWW www = new WWW(AppUtility.Singleton<Model.FileMgr>.GetInstance().config.serverConfigIp + "/" + fileName);
		yield return null;
		Debug.Log("正在下载:" + AppUtility.Singleton<Model.FileMgr>.GetInstance().config.serverConfigIp + "/" + fileName);
		while(!www.isDone)
		{
			yield return null;
		}
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Download server resource " + fileName + " error :" + www.error);
			// The new version is not recorded, so the next start fetches what failed.
			mFailCount ++;
			// Whichever download ends last sets FINISH when failures are among them.
			if(UpdateCount + mFailCount == TotalCount)
			{
				ManagerState = VersionManagerState.VERSION_MANAGER_FINISH;
			}
		}
		else
		{	
			string savePath = Application.persistentDataPath;
			// Example: "x/a.bundle" has one '/' and saves to persistentDataPath/x/a.bundle;
			// "Android/AssetBundle/a.bundle" has two, so only "a.bundle" is kept, under
			// /AssetBundle/.
			if(GetCharNumInStr('/',fileName) > 1)
			{
				int index = fileName.LastIndexOf('/');
				fileName = fileName.Substring(index + 1);
				savePath = savePath + "/AssetBundle/" + fileName;
			}
			else
			{
				savePath = savePath + "/" + fileName;
			}
			// Rejects Names whose ".." segments would resolve outside persistentDataPath.
			if(!IsPathUnderDir(Application.persistentDataPath, savePath))
			{
				Debug.LogError("Download server resource " + fileName + " error : save path out of persistent data path " + savePath);
				yield break;
			}
			Debug.Log("下载保存到:" + savePath);
			SaveBundle(www, savePath);
			SaveVersionConfig(markData);
		}
	}

	/// <summary>
	/// Both paths are made absolute first, and a separator is appended to the base so "/data" does
	/// not match "/data2/...".
	/// </summary>
	bool IsPathUnderDir(string baseDir, string path)
	{
		string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string fullPath = Path.GetFullPath(path);
		return fullPath.StartsWith(fullBase, System.StringComparison.Ordinal);
	}

	/// <summary>
	/// Counts '/' characters in fileName.
	/// </summary>
	int GetCharNumInStr(char c, string fileName)
	{
		int num = 0;
		for(int i = 0; i < fileName.Length; i ++)
		{
			if(fileName[i] == '/')
			{	
				num ++;
			}
		}
		return num;
	}

	/// <summary>
	/// Returns everything before the last '/', or null when there is none; save paths built from
	/// persistentDataPath always contain one.
	/// </summary>
	string GetDir(string path)
	{
		int index = path.LastIndexOf('/');
		if(index == -1)
		{
			return null;
		}
		string dir = path.Substring(0, index);
		
		return dir;
	}
	
	
	/// <summary>
	/// FileMode.Create truncates any existing bundle of the same name before writing.
	/// </summary>
	void SaveBundle(WWW data, string path)
	{
		Debug.Log("正在写入文件:" + path);
		string dir = GetDir(path);
		if(!Directory.Exists(dir))
		{
			Debug.Log("目录不存在，创建新目录:" + dir);
			Directory.CreateDirectory(dir);
		}
		
		FileStream fs = new FileStream(path,FileMode.Create);
        fs.Write(data.bytes, 0, data.bytes.Length);		
		fs.Flush();
		fs.Close();
		
		FileInfo fi = new FileInfo(path);
		if(fi.Length == 0)
		{
			Debug.LogError("this file write faild! " + path);
		}
		compeletSize += data.bytes.Length;
		UpdateCount ++;
		// Equality here implies no failures, so only a complete run records the new config
		// versions.
		if(UpdateCount == TotalCount)
		{
			WriteConfigData();
		}
		else if(UpdateCount + mFailCount == TotalCount)
		{
			ManagerState = VersionManagerState.VERSION_MANAGER_FINISH;
		}
		// Releases the WWW's downloaded data once it has been written and counted.
		data.Dispose();
		data = null;
	}
	
	/// <summary>
	/// Overwrites or appends the server entry and saves the list after each success, so a failed
	/// bundle keeps its old MD5 and is fetched again next start; appending never shifts the indices
	/// that upgrade marks point to.
	/// </summary>
	void SaveVersionConfig(VersionCompareMark markData)
	{
		if(markData.localVersionIndex != -1)
		{
			localVersionData.bundlesItemData[markData.localVersionIndex] = serverVersionData.bundlesItemData[markData.serverVersionIndex];
			
		}
		else
		{
			localVersionData.bundlesItemData.Add(serverVersionData.bundlesItemData[markData.serverVersionIndex]);
		}
		Debug.Log("修改本地资源配置文件:" + WRITE_PERSISTENT_LOCAL_CONFIG_PATH + "/BundleVersion.txt");		
		Util.SaveObjectToJsonFile<BunldeVersionData>(localVersionData, WRITE_PERSISTENT_LOCAL_CONFIG_PATH + "/" + "BundleVersion.txt");
		
	}
	
	public void ResetRes()
	{
		
	}
}
