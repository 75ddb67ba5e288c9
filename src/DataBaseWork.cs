/*
 * Saves and loads a DataBaseClass as JSON in data.json under Application.persistentDataPath,
 * creating the folder before each write. Loading gives null when no file exists yet, so callers
 * must handle a first run.
 */
using System.IO;
using UnityEngine;

public static class DataBaseWork
{
    static string FilePath()
    {
        return Path.Combine(Application.persistentDataPath, "data.json");
    }

    public static void SaveData(DataBaseClass dataBase)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath(), JsonUtility.ToJson(dataBase));
    }

    public static DataBaseClass GetData()
    {
        if (!File.Exists(FilePath()))
        {
            return null;
        }
        return JsonUtility.FromJson<DataBaseClass>(File.ReadAllText(FilePath()));
    }
}
