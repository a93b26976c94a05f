using UnityEngine;
using System.IO;

public class SaveManager : MonoBehaviour
{
    public const string SAVE_FILE_NAME = "lucharun";
    public const string SAVE_EXT_NAME = ".sav";

    private SaveDataManager m_saveDataMngr;

    private static SaveManager s_instance = null;

    /// <summary>
    /// The first instance becomes the shared one. A later instance still calls load, which reloads
    /// the file into the first instance's manager.
    /// </summary>
    private void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
            if (s_instance.m_saveDataMngr == null)
            {
                s_instance.m_saveDataMngr = new SaveDataManager();
            }
        }
        load();
    }

    /// <summary>
    /// FileMode.Create truncates any existing file, so the whole save data is written as JSON each
    /// time.
    /// </summary>
    public static void save()
    {
        using (StreamWriter writer = new StreamWriter(File.Open(s_instance.getSaveDataPath(), FileMode.Create)))
        {
            writer.Write(JsonUtility.ToJson(s_instance.m_saveDataMngr.getSaveData()));
        }
    }

    /// <summary>
    /// A missing, unreadable or unparsable file falls to the catch, which replaces the data with
    /// defaults; they are written out unless the file is there but could not be read, which is left
    /// as it is. FromJson returns null for empty text, so that case also gets defaults.
    /// </summary>
    public static void load()
    {
        try
        {
            using (StreamReader reader = new StreamReader(File.Open(s_instance.getSaveDataPath(), FileMode.Open)))
            {
                SaveData loadedData = JsonUtility.FromJson<SaveData>(reader.ReadToEnd());
                if (loadedData == null)
                {
                    loadedData = new SaveData();
                }
                s_instance.m_saveDataMngr.setSaveData(loadedData);
            }
        }
        catch (System.Exception e)
        {
            s_instance.m_saveDataMngr.setSaveData(new SaveData());
            if (e is FileNotFoundException || !(e is IOException || e is System.UnauthorizedAccessException))
                save();
        }
    }

    public string getSaveDataPath()
    {
        return Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME + SAVE_EXT_NAME);
    }

    /**
     * Returns this instance's save data manager.
     */
    public static SaveDataManager getSaveDataManager()
    {
        return s_instance.m_saveDataMngr;
    }
}
