using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's saved values, written as JSON to a file under persistentDataPath and read back
/// when a new SaveManager starts. Whole numbers come back as long and fractions as double.
/// </summary>
public class SaveManager
{
    public static SaveManager Instance = new SaveManager();

    public Dictionary<string, object> SaveData;

    string path;

    public SaveManager()
    {
        path = Path.Combine(Application.persistentDataPath, "save.json");
        SaveData = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
    }

    public object GetValue(string key, object defaultValue)
    {
        object value;
        return SaveData.TryGetValue(key, out value) ? value : defaultValue;
    }

    public void SetValue(string key, object value)
    {
        SaveData[key] = value;
    }

    public void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(path, JsonConvert.SerializeObject(SaveData));
    }
}
