using System.Collections.Generic;

/// <summary>
/// 打bundle的一个单元
/// </summary>
public class BundleItemData
{
	public string GUID; //唯一标识符
	public string MD5;  //文件的MD5
	public string path; //构建出路径
}
/// <summary>
/// 资源包数据 ---含原始资源和依赖资源
/// </summary>
public class BundleData
{
	public string name=string.Empty;
	public bool sceneBundle;
	public int priority;
	/// <summary>
	/// Holds the items built into this bundle. Items it depends on go in the next list.
	/// </summary>
	public List<BundleItemData> includeBundleItemData = new List<BundleItemData>();
	public List<BundleItemData> dependBundleItemData = new List<BundleItemData>();
    /// <summary>
    /// Defaults to an empty string, so it is never null unless assigned.
    /// </summary>
    public string parent = string.Empty;
    public List<string> children = new List<string>();
}

public class BunldeVersionData
{
	public List<BunldeVersionItemData> bundlesItemData=new List<BunldeVersionItemData>();
}

public class BunldeVersionItemData
{
	public string Name;
	public string MD5;
  public int Size;
}

/// <summary>
/// A bundle the update check must fetch: its index in the server's list and in the local list
/// (-1 when the bundle is new).
/// </summary>
public class VersionCompareMark
{
    public int serverVersionIndex;
    public int localVersionIndex;
}
