/*
 * Keeps progress and settings in PlayerPrefs. Initialize loads the saved values if a FirstRun key
 * exists; otherwise it fills in defaults and writes them. Each setter changes one field, then
 * saves all four values at once.
 */
using UnityEngine;

public class DataManager : MonoBehaviour, IManager 
{
    public int firstRun;
    public int currentLevel;
    public int maxLevel;
    public string steeringType;

    public void Initialize()
    {
        if (PlayerPrefs.HasKey("FirstRun"))
        {
            Load();
        }
        else
        {
            Create();
            Save();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("FirstRun", firstRun);
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        PlayerPrefs.SetInt("MaxLevel", maxLevel);
        PlayerPrefs.SetString("SteeringType", steeringType);
        PlayerPrefs.Save();
    }

    public void Load()
    {
        // These fallbacks apply only if a key is missing: maxLevel falls back to 1, currentLevel
        // to 0 and steeringType to an empty string.
        firstRun = PlayerPrefs.GetInt("FirstRun", 0);
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        maxLevel = PlayerPrefs.GetInt("MaxLevel", 1);
        steeringType = PlayerPrefs.GetString("SteeringType");
    }

    public void IncreaseMaxLevel()
    {
        maxLevel++;
        Save();
    }

    public void IncreaseFirstRun()
    {
        // firstRun is set to the current maxLevel rather than being incremented.
        firstRun = maxLevel;
        Save();
    }

    public void IncreaseCurrentLevel()
    {
        currentLevel++;
        Save();
    }

    public void ResetCurrentLevel()
    {
        currentLevel = 1;
        Save();
    }

    public void SetSteeringType(string param)
    {
        steeringType = param;
        Save();
    }

    void Create()
    {
        Debug.Log("Called Create from Data Manager");
        firstRun = 0;
        currentLevel = 1;
        // Debug builds start with 30 levels unlocked, release builds with 1.
        maxLevel = Debug.isDebugBuild ? 30 : 1;
        steeringType = "Arrows";
    }

    [ContextMenu("Clear prefs")]
    public void Clear()
    {
        // Deletes every PlayerPrefs key, not only these four. The next Initialize then finds no
        // FirstRun key and recreates the defaults.
        PlayerPrefs.DeleteAll();
    }
}
