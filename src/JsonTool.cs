using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// 本地存档: one JSON file per type under persistentDataPath.
/// </summary>
public static class JsonTool
{
    static string GetPath<T>()
    {
        return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");
    }

    public static void Save<T>(T data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath<T>(), JsonMapper.ToJson(data));
    }

    /// <summary>
    /// The saved object, or a new one when nothing was saved yet.
    /// </summary>
    public static T Read<T>() where T : new()
    {
        string path = GetPath<T>();
        return File.Exists(path) ? JsonMapper.ToObject<T>(File.ReadAllText(path)) : new T();
    }
}
