/*
 * Holds the fixed list of levels with their medal times and handles moving between scenes. Awake
 * builds the list, records the level matching the loaded scene and registers the component with
 * Dependencies; OnLevelWasLoaded refreshes that record after each scene change. LoadLevel starts a
 * coroutine that hides the current view, may show an ad, then loads the target scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using fenladex;
using System;

[System.Serializable]
public class LevelData
{    
    public enum Medal
    {
        None,
        Bronze,
        Silver,
        Gold
    }

    /// <summary>
    /// Get short format, e.g. 'G'old or 'B'ronze
    /// </summary>
    /// <param name="medal"></param>
    /// <param name="shortFormat"></param>
    /// <returns></returns>
    public static string FormatMedal(Medal medal, bool shortFormat)
    {        
        if (shortFormat)
        {
            // The short form is the first letter of the enum name, so Gold gives "G" and None
            // gives "N".
            return medal.ToString().Substring(0, 1).ToUpper();
        }
        return medal.ToString();
    }

    public int LevelIndex;
    public string SceneName;    
    public float GoldTime = 30;
    public float SilverTime = 40;
    public float BronzeTime = 60;

	public LevelData()
	{
	    
	}   

    public Medal GetMedal(float time)
    {
        // Thresholds are checked best first; for Level_Stairs (gold 15, silver 25, bronze 40) a
        // time of 20 gives Silver and a time of 50 gives None.
        if (time <= GoldTime)
        {
            return Medal.Gold;
        }
        if (time <= SilverTime)
        {
            return Medal.Silver;
        }
        if (time <= BronzeTime)
        {
            return Medal.Bronze;
        }
        return Medal.None;
    }
}

public class LevelConfig : MonoBehaviour
{
    const float AdInterval = 125f; // ad every 2 minutes at most 
    public Color BronzeColor;
    public Color SilverColor;
    public Color GoldColor;
    public string CurrentLevelName;
    public List<LevelData> Levels;
    LevelData currentLevel;

    public GameObject LoadingScreenPrefab;
    LevelData nextLevel;

	// Use this for initialization
	void Awake ()
	{
        Levels = new List<LevelData>();

        // Tutorial level:
        AddLevel("Level_Tutorial", 30, 10, 8);

        // Second tutorial level:
        AddLevel("Level_Tutorial2", 30, 15, 10);        

        AddLevel("Level_Stairs", 40, 25, 15);
        AddLevel("Level_PrecisionWheeling", 40, 25, 15);
        AddLevel("Level_ManyStairs", 50, 40, 30);        
        AddLevel("Level_StoreEntrance", 35, 25, 15);
	    AddLevel("Level_Park",45,35,25);	    
	    AddLevel("Level_Slope",50,40,25);	    
	    AddLevel("Level_RoundStairs",55,45,35);	    
	    AddLevel("Level_ParkHill",65,55,45);	    
	    AddLevel("Level_Escalator",45,35,25);	    
	    AddLevel("Level_CurvyStairs",65,45,35);	    
	    AddLevel("Level_ObstacleCourse",50,40,30);	    
	    AddLevel("Level_ParkingGarage",55,45,35);	    
	    AddLevel("Level_Platform",45,35,25);	    
	    AddLevel("Level_Carousel",65,45,35);	    
	    AddLevel("Level_MovingPlatform",50,40,30);	    
	    AddLevel("Level_PlatformsIntro",55,45,35);	    
	    AddLevel("Level_ParkBridge",90,70,50);	    
	    AddLevel("Level_Slalom",80,60,40);	    
	    AddLevel("Level_Extreme",120,100,70);	    
	    
        // A scene absent from the list, such as the menu, leaves the current level null and
        // CurrentLevelName set to "none".
        SetCurrentLevel(getLevelByName(Application.loadedLevelName));
        Dependencies.Set<LevelConfig>(this);
        
	}

    /// <summary>
    /// Arguments run bronze, silver, gold, the reverse of the field order; LevelIndex is the list
    /// position, so indices follow insertion order starting at 0.
    /// </summary>
    LevelData AddLevel(string sceneName, float bronzeTime, float silverTime, float goldTime)
    {
        LevelData lvl = new LevelData();
        lvl.LevelIndex = Levels.Count;
        lvl.SceneName = sceneName;
        lvl.BronzeTime = bronzeTime;
        lvl.SilverTime = silverTime;
        lvl.GoldTime = goldTime;
        Levels.Add(lvl);

        return lvl;
    }

    void OnLevelWasLoaded(int level)
    {
        SetCurrentLevel(getLevelByName(Application.loadedLevelName));        
    }

    void SetCurrentLevel(LevelData level)
    {
        currentLevel = level;
        if (currentLevel != null)
        {
            CurrentLevelName = currentLevel.SceneName;
        }
        else
        {
            CurrentLevelName = "none";
        }
    }

    public void LoadMenu()
    {
        Application.LoadLevel("Menu");
    }

    public void LoadLevel(int index)
    {
        StartCoroutine(LoadLevelDo(index));
    }

    /// <summary>
    /// Starts 120 s in the past, so the time condition first passes about 5 s after this component
    /// is created.
    /// </summary>
    DateTime lastAdShownAt = DateTime.Now.AddMinutes(-2);
    IEnumerator LoadLevelDo(int index)
    {
        LevelData level = getLevelByIndex(index);
        if (level != null)
        {            
            nextLevel = level;

            // disable cameras
            foreach (Camera cam in Camera.allCameras)
            {
                cam.enabled = false;
            }

            // Show loading screen
            Instantiate(LoadingScreenPrefab);

            if (!Main.IsPremium)
            {
                // Ads need more than three completed levels, meaning at least four, and more than
                // AdInterval seconds since the last ad.
                bool hasCompletedMinLevels = Dependencies.Get<Persistent>().NumLevelsCompleted > 3;
                bool showAdBasedOnTime = (DateTime.Now-lastAdShownAt).TotalSeconds > AdInterval;
                Debug.Log("levels && time " + hasCompletedMinLevels + "," + showAdBasedOnTime);
                if (hasCompletedMinLevels && showAdBasedOnTime)
                {
                    // The timestamp is reset even when no ad is ready, so the next attempt waits
                    // another full interval.
                    lastAdShownAt = DateTime.Now;

                    Debug.Log("Advertisement.isReady() " + UnityEngine.Advertisements.Advertisement.isReady());

                    // Check if we're ready to serve an ad.
                    if (UnityEngine.Advertisements.Advertisement.isReady())
                    {
                        UnityEngine.Advertisements.Advertisement.Show();
                    }
                    // Holds the coroutine until a shown ad finishes, before loading continues.
                    while (UnityEngine.Advertisements.Advertisement.isShowing)
                    {
                        yield return null;
                    }
                }
            }
            // Two frames pass before loading, giving the instantiated loading screen a chance to
            // be drawn.
            yield return null;
            yield return null;

            // CurrentLevel points at the new level before its scene has finished loading.
            SetCurrentLevel(nextLevel);
            Application.LoadLevelAsync(nextLevel.SceneName);
        }
        else
        {
            Debug.LogWarning("Level not found!");
        }
    }

    /// <summary>
    /// Needs a current level; in the menu scene currentLevel is null.
    /// </summary>
    public void RestartLevel()
    {
        LoadLevel(currentLevel.LevelIndex);
    }

    public int NumLevels
    {
        get { return Levels.Count; }
    }

    public LevelData CurrentLevel
    {
        get { return currentLevel; }
    }

    /// <summary>
    /// Linear search by stored index; an unknown index returns null with a warning, and LoadLevelDo
    /// then logs its own warning.
    /// </summary>
    public LevelData getLevelByIndex(int index)
    {
        foreach (LevelData lvl in Levels)
        {
            if (lvl.LevelIndex == index)
            {
                return lvl;
            }
        }
        Debug.LogWarning("Level not found: " + index);
        return null;
    }

    public LevelData getLevelByName(string name)
    {
        foreach (LevelData lvl in Levels)
        {
            if (lvl.SceneName == name)
            {
                return lvl;
            }
        }
        // The menu scene is expected to be missing from the list, so only other names warn.
        if (name != "Menu")
        {
            Debug.LogWarning("Level not found: " + name);
        }
        return null;
    }
}
