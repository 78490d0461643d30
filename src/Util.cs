using System.IO;

/// <summary>
/// File helpers of the update check.
/// </summary>
public static class Util
{
    /// <summary>
    /// Writes obj as JSON with LitJson, which reads it back with JsonMapper.ToObject.
    /// </summary>
    public static void SaveObjectToJsonFile<T>(T obj, string path)
    {
        File.WriteAllText(path, LitJson.JsonMapper.ToJson(obj));
    }
}
