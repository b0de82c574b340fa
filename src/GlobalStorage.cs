/*
 * Keeps the saved star counts in one shared static instance and writes it as JSON to
 * missionStar.gd in the persistent data folder.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
[System.Serializable]
public class GlobalStorage 
{
    //需要存储的数据写在这
    public List<int> starNums;
    public static GlobalStorage current;
}



public static class SaveAndLoad
{
    //存储

    public static void Save()
    {
        File.WriteAllText(Application.persistentDataPath + "/missionStar.gd", JsonUtility.ToJson(GlobalStorage.current));
    }


    public static void Load()
    {

       // A missing file, or one that JsonUtility rejects with ArgumentException, falls through to
       // a fresh save with an empty starNums list, which overwrites the unreadable file.
       if (File.Exists(Application.persistentDataPath + "/missionStar.gd") ) {
            GlobalStorage loaded = null;
            try
            {
                loaded = JsonUtility.FromJson<GlobalStorage>(File.ReadAllText(Application.persistentDataPath + "/missionStar.gd"));
            }
            catch (System.ArgumentException)
            {
                loaded = null;
            }
            if (loaded != null)
            {
                GlobalStorage.current = loaded;
                return;
            }
        }

        GlobalStorage.current = new GlobalStorage();
        GlobalStorage.current.starNums = new List<int>();
        Save();

    }
}
