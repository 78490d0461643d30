/// <summary>
/// 资源打包状态
/// </summary>
public class BundleBuildState
{
	public string bundleName=string.Empty; //AB包的名字
	/// <summary>
	/// -1 marks version, size and change time as not yet recorded.
	/// </summary>
	public int version = -1; //AB包的版本
	public long size = -1; //AB包的文件大小
	public uint crc;
	public long changeTime = -1; //最后一次修改时间
	public string[] lastBuildDependencies; //上一次依赖关系
}
