/*
 * Stores a PlayerData object as UTF-8 JSON in one file under Unity's persistent data path and
 * reads it back. Loading returns null when the file is missing or JsonUtility throws on its
 * contents, so callers must check for null.
 */
using System;
using System.IO;
using System.Text;

using UnityEngine;

public static class SaveSystem {
    private static string filePath = Application.persistentDataPath + "/playerdata.dat";

    public static void SaveData(PlayerData data) {
        string json = JsonUtility.ToJson(data);
        File.WriteAllText(filePath, json, Encoding.UTF8);
        Debug.Log("Data saved");
    }

    public static PlayerData LoadData() {
        if(File.Exists(filePath)) {
            string json = File.ReadAllText(filePath, Encoding.UTF8);
            try {
                return JsonUtility.FromJson<PlayerData>(json);
            } catch(ArgumentException) {
                Debug.LogWarning("Save file could not be read: " + filePath);
                return null;
            }
        } else {
            Debug.LogWarning("Save file not found in: " +  filePath);
            return null;
        }
    }
}
