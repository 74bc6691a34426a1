/*
 * Stores save data as one dictionary, written to PlayerPrefs as a single JSON string.
 * PlayerPrefsWrapper loads it at startup, first merging any base64 binary-encoded pairs, and
 * offers PlayerPrefs-like getters and setters that only touch memory until Save. Persistent adds
 * game-specific keys on top: level best times, the game start count, achievements and the audio
 * flags, which it copies into AudioSettings on load and back out on save.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using NiceTouch;
using fenladex;
using System;


/// <summary>
/// Wrapper for storing and loading state.
/// Interface is similar to PlayerPrefs, but it uses JSON/Binary and a single playerPrefs key,
/// Alsol it supports storing List<string>
/// </summary>
public class PlayerPrefsWrapper : MonoBehaviour
{
    protected Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();

    protected void Load()
    {
        // Binary pairs are read only when the key pref is non-empty; Save blanks it, so after one
        // save this branch is skipped.
        if (PlayerPrefs.HasKey("keys_base64") && PlayerPrefs.GetString("keys_base64") != string.Empty)
        {
            LoadBinary();
        }


        if (!PlayerPrefs.HasKey("JSON"))
        {
            Debug.Log("No JSON data found");
            return;
        }

        // A stored JSON string replaces the whole dictionary, including anything LoadBinary merged
        // just before.
        data = (Dictionary<string, System.Object>)Json.Deserialize(PlayerPrefs.GetString("JSON"));

        Debug.Log("DATA JSON: " + PlayerPrefs.GetString("JSON"));
        Debug.Log("DATA: " + List());
    }
    private void LoadBinary()
    {

        Debug.Log("LOAD:" + PlayerPrefs.GetString("keys_base64"));
        Debug.Log("LOAD:" + PlayerPrefs.GetString("values_base64"));

        // Load keys
        byte[] keyData = Convert.FromBase64String(PlayerPrefs.GetString("keys_base64"));

        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream memStream = new MemoryStream();
        memStream.Write(keyData, 0, keyData.Length);
        memStream.Position = 0;

        string[] keyObj = bf.Deserialize(memStream) as string[];
        

        // Load values
        byte[] valueData = Convert.FromBase64String(PlayerPrefs.GetString("values_base64"));

        bf = new BinaryFormatter();
        memStream = new MemoryStream();
        memStream.Write(valueData, 0, valueData.Length);
        memStream.Position = 0;

        object[] valObj = bf.Deserialize(memStream) as object[];

        // Keys and values are paired by position: keyObj[i] gets valObj[i].
        for (int i = 0; i < keyObj.Length; i++)
        {
            data[keyObj[i]] = valObj[i];
        }

        Debug.Log("DATA:" + List());
    }

    public void Save()
    {
        string s = Json.Serialize(data);
        PlayerPrefs.SetString("JSON", s);
        PlayerPrefs.SetString("keys_base64", string.Empty);
        PlayerPrefs.SetString("values_base64", string.Empty);
        PlayerPrefs.Save();
    }

    public string List()
    {
        string s = "\n";
        foreach (string key in data.Keys)
        {
            s += key + "=" + data[key] + "\n";
        }
        return s;
    }

    public void SetFloat(string id, float f)
    {
        data[id] = f;
    }
    public void SetInt(string id, int i)
    {
        data[id] = i;
    }
    public void SetString(string id, string s)
    {
        data[id] = s;
    }

    /// <summary>
    /// Getters throw for a missing id, so callers check HasKey first.
    /// </summary>
    public float GetFloat(string id)
    {
        // Convert accepts whatever numeric type is held, whether it is the float from SetFloat or
        // a number produced by the JSON reader.
        return (float)System.Convert.ToDouble(data[id]);
    }
    public int GetInt(string id)
    {
        return System.Convert.ToInt32(data[id]);
    }
    public string GetString(string id)
    {
        return (string)data[id];
    }
    public bool HasKey(string id)
    {
        return data.ContainsKey(id);
    }
}

public class Persistent : PlayerPrefsWrapper
{
    public int GameStarts
    {
        get
        {
            if (HasKey("GameStarts"))
            {
                return GetInt("GameStarts");
            }
            return 0;
        }
        set
        {
            SetInt("GameStarts", value);
        }
    }
    public float LastLevelTime { get; set; }
    public int NumLevelsCompleted
    {
        get
        {
            int nCompleted = 0;
            List<LevelData> levels = Dependencies.Get<LevelConfig>().Levels;
            foreach (LevelData lvl in levels)
            {
                float time = GetLevelTime(lvl.SceneName);
                // GetLevelTime returns -1 for a level never finished, so only stored positive
                // times count.
                if (time > 0)
                {
                    nCompleted++;
                }                
            }
            return nCompleted;
        }
    }

    public int LevelsCompletedWithMedal(LevelData.Medal medalReq)
    {
        int nCompleted = 0;
        List<LevelData> levels = Dependencies.Get<LevelConfig>().Levels;
        foreach (LevelData lvl in levels)
        {
            float time = GetLevelTime(lvl.SceneName);
            if (time > 0)
            {
                LevelData.Medal medal = lvl.GetMedal(time);
                // The enum order None, Bronze, Silver, Gold makes this count better medals too: a
                // Silver requirement counts Silver and Gold.
                if (medal >= medalReq)
                {
                    nCompleted ++;
                }
            }
        }
        return nCompleted;
    }

    public void Awake()
    {
        Dependencies.Set<Persistent>(this);
        Load();

        // Store sound settings also into unity:
        if (HasKey("sfx") && HasKey("music"))
        {
            // Audio flags are copied only when both keys exist; otherwise AudioSettings keeps its
            // current values.
            AudioSettings.SfxEnabled = GetInt("sfx") > 0;
            AudioSettings.MusicEnabled = GetInt("music") > 0;
        }
    }

    /// <summary>
    /// This hides rather than overrides the base Save, so the audio flags are written only when it
    /// is called through a Persistent reference, as AudioButton does.
    /// </summary>
    public void Save()
    {
        SetInt("sfx", AudioSettings.SfxEnabled ? 1 : 0);
        SetInt("music", AudioSettings.MusicEnabled ? 1 : 0);
        base.Save();
    }

    public string TransformToString(Transform t)
    {
        // Position x, y, z, then rotation quaternion x, y, z, w, each followed by a pipe.
        string s = t.position.x + "|" + t.position.y + "|" + t.position.z + "|" +
            t.rotation.x + "|" + t.rotation.y + "|" + t.rotation.z + "|" + t.rotation.w + "|";
        return s;
    }

    public List<string> GetAchievements()
    {
        if (!HasKey("achi"))
        {
            return new List<string>();
        }
        // Entries are stored joined with a trailing '&'; RemoveEmptyEntries drops the empty piece
        // after it, so ["a","b"] becomes "a&b&" and back.
        string[] data = GetString("achi").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
        List<string> list = new List<string>();
        list.AddRange(data);
        return list;
    }

    public void SetAchievements(List<string> data)
    {
        string list = string.Empty;
        foreach (string s in data)
        {
            list += s + "&";
        }
        Debug.Log("set: " + list);
        SetString("achi", list);
    }

    public bool IsRecord(string levelId, float time)
    {
        float prevTime = GetLevelTime(levelId);
        // A missing earlier time (-1) always counts as a record, and equalling the best time
        // counts too.
        return prevTime < 0 || time <= prevTime;
    }

    public float GetLevelTime(string levelId)
    {
        if (HasKey("l_" + levelId))
        {
            return GetFloat("l_" + levelId);
        }
        return -1;
    }

    public void SetLevelTime(float time, string levelId)
    {
        SetFloat("l_" + levelId, time);
    }

    public void clearSavedGame()
    {
        PlayerPrefs.DeleteAll();
        data.Clear();
        // After everything is wiped, Save writes back the current audio flags, so sound settings
        // survive a reset.
        Save();
    }

}
