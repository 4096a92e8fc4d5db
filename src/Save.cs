/*
 * Persists unlock progress as pretty-printed JSON in Application.persistentDataPath. LoadPlaneJson
 * returns the stored Data when the file exists; otherwise it builds defaults, writes them and
 * returns them, so the first load creates the file.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Security.Cryptography;

public class Data
{
    public bool[] level_lock_data;
    public bool[] plane_lock_data;
    public int cur_plane;
}

public class Save
{
    public static string save_path = "Plane_Data.json";
    public static void SavePlaneJson(Data data)
    {
        string filePath = Path.Combine(Application.persistentDataPath, save_path);
        string dataAsJson = JsonUtility.ToJson(data, true);
        // Overwrites the whole file on each save.
        File.WriteAllText(filePath, dataAsJson);  //写入
    }

    public static Data LoadPlaneJson()
    {
        string filePath = Path.Combine(Application.persistentDataPath, save_path);

        if (File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            Data data = JsonUtility.FromJson<Data>(dataAsJson);
            Debug.Log(data);
            return data;
        }
        else
        {
            Debug.LogError("Save file not found in  " + filePath);
        }
        // Defaults: ten level entries and six plane entries, each with only index 0 true, and
        // cur_plane 0.
        Data d = new Data();
        d.level_lock_data = new bool[10];
        d.level_lock_data[0] = true;
        for (int i = 1; i < d.level_lock_data.Length; i++)
        {
            d.level_lock_data[i] = false;
        }
        d.plane_lock_data = new bool[6];
        d.plane_lock_data[0] = true;
        for (int i = 1; i < d.plane_lock_data.Length; i++)
        {
            d.plane_lock_data[i] = false;
        }
        Debug.Log(d);
        d.cur_plane = 0;
        SavePlaneJson(d);
        return d;
    }
}
