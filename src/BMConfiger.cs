/// <summary>
/// 资源包的总配置
/// </summary>
public class BMConfiger
{
    /// <summary>
    /// Initialized to compression on, one download thread and two retries, with no range checks on
    /// any value.
    /// </summary>
    public bool compress = true;
    public string bundleSuffix = "assetBundle";
    public bool deterministicBundle;
    public bool useCRC;
    public string buildOutputPath = string.Empty;
    public bool useCache = true;
    public int downloadThreadsCount = 1;
    public int downloadRetryTime = 2;
    public int bmVersion;
}
