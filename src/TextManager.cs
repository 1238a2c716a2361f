/*
 * Returns the text list for the current mission, and hands out tutorial text only a limited number
 * of times.
 */
using UnityEngine;

[System.Serializable]
public class TextList
{
    public string[] textPart;
}

public class TextManager : MonoBehaviour, IManager
{
    [SerializeField]
    private TextList[] missionText;
    [SerializeField]
    private TextList[] tutorialText;

    public TextList GetMissionText ()
    {
        // currentMission counts from 1, so mission 1 reads index 0.
        return missionText[Managers.Missions.currentMission - 1];
    }

    public TextList GetTutorialText (int param)
    {
        // Returns null when this mission has no tutorial parts or firstRun has reached maxLevel;
        // otherwise each call increments firstRun.
        if (tutorialText[Managers.Missions.currentMission - 1].textPart.Length == 0 || Managers.Data.firstRun >= Managers.Data.maxLevel) return null;

        Managers.Data.IncreaseFirstRun ();

        return tutorialText[Managers.Missions.currentMission - 1];
    }

    public void Initialize ()
    {
    }
}
