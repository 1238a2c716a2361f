/*
 * Runs the level flow. On Initialize it reads the current level from Managers.Data, picks the
 * matching MultiMission and works through its Mission steps in order. Each ACTION_DONE message
 * whose key matches the active step adds to that step's progress. When progress reaches the step's
 * target, the step's finish objects are toggled and the next step is set up; after the last step
 * the level is won. missionIndex, thisMission and currentProgress are the shared state these
 * methods read and advance, while win, loss and crash all pause, switch music, open a panel and
 * start the delayed ShowAd coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour, IManager {

    [SerializeField]
    private GUIController guiController;
    [SerializeField]
    private TaskController taskController;
    [SerializeField]
    private MultiMission[] missions;

    private MultiMission thisMultiMission;
    private Mission thisMission;
    /// <summary>
    /// Position of the active step inside thisMultiMission; 0 is the first step.
    /// </summary>
    private int missionIndex;


    public int currentMission { get; private set; }
    public int maxMission { get; private set; }
    public MissionType currentMissionType { get; private set; }
    public int currentProgress { get; private set; }

    public enum MissionType
    {
        Excavator, Truck, CraneAuto, ConcreteMixer, TruckTrailer,
        PileDriver, CraneTower, ConcretePump
    }

    //--------- MESSENGER --------------
    void OnDestroy()
    {
        Messenger<string, int>.RemoveListener("ACTION_DONE", OnActionDone);
    }

    //--------- USER METHODS --------------
    public void Initialize()
    {
        // Paired with the removal in OnDestroy; no step gains progress until Initialize has run.
        Messenger<string, int>.AddListener("ACTION_DONE", OnActionDone);

        LoadCurrentMission();
        SetMission();
    }

    private void LoadCurrentMission()
    {
        missionIndex = 0;

        currentMission = Managers.Data.currentLevel;
        if (Debug.isDebugBuild && currentMission < 0)
        {
            Debug.Log("Current mission was not set");
            return;
        }

        maxMission = Managers.Data.maxLevel;

        // Levels are 1-based: level 3 selects missions[2], and play starts at that level's first
        // step.
        thisMultiMission = missions[currentMission - 1];
        thisMission = thisMultiMission.multiMission[missionIndex];


        // Started on level load as well as on win and loss.
        StartCoroutine("ShowAd");
    }

    private void SetMission()
    {
        Debug.Log("killer MissionManager SetMission  ");
        // Vehicle activation, mission text and interface setup run only for the first step, so the
        // vehicle and mission type come from step 0 and later steps keep them.
        if(missionIndex == 0)
        {
            currentMissionType = thisMission.missionType;

            ActivatePlayer();
            guiController.SetMissionText(-1);
            guiController.SetInterface();
        }

        // Progress restarts for every step, before that step's navigator and objects are set up.
        currentProgress = 0;
        taskController.Navigator(thisMission);
        ActivateMissionObjects();
    }

    private void ActivatePlayer()
    {
        switch(currentMissionType)
        {
            case MissionType.Excavator:
                Managers.Player.Activate(Managers.Game.GetExcavator);
                break;

            case MissionType.Truck:
                Managers.Player.Activate(Managers.Game.GetTruck);
                break;

            case MissionType.CraneAuto:
                Managers.Player.Activate(Managers.Game.GetCrane);
                break;

            case MissionType.ConcreteMixer:
                Managers.Player.Activate(Managers.Game.GetConcreteMixer);
                break;

            case MissionType.PileDriver:
                Managers.Player.Activate(Managers.Game.GetPileDriver);
                break;

            case MissionType.CraneTower:
                Managers.Player.Activate(Managers.Game.GetCraneTower);
                break;

            case MissionType.ConcretePump:
                Managers.Player.Activate(Managers.Game.GetConcretePump);
                break;
         }

        // The active vehicle is moved to the step's start transform, and only then are both camera
        // components re-initialized.
        Managers.Player.player.transform.position = thisMission.positionStart.position;
        Managers.Player.player.transform.rotation = thisMission.positionStart.rotation;

        Camera.main.GetComponent<RCCCarCamera>().Init();
        Camera.main.GetComponent<RCCCamManager>().Init();
    }

    public void CompleteMission()
    {
        Debug.Log(currentMission);
        // The rating message is requested only after levels 1, 3 and 5.
        if(currentMission == 1 || currentMission ==3 || currentMission ==5)
        {   
            TalroDor.VSRATE.RateUsManager.ShowRateUsMessage();
        }
        Managers.PauseManager.Pause();

        Managers.Audio.StopAllMusic();
        Managers.Audio.PLayWinMusic();

        guiController.ShowWinPanel();

        // A level is unlocked only when the highest unlocked one was just beaten and more levels
        // exist. With maxLevel 3 of 10, beating level 3 calls IncreaseMaxLevel, but beating level
        // 2 does not.
        if(Managers.Data.currentLevel == Managers.Data.maxLevel && Managers.Data.maxLevel < missions.Length)
                                     Managers.Data.IncreaseMaxLevel();

        StartCoroutine("ShowAd");
    }

    public void MoveNextLevel()
    {
        // maxLevel is read fresh from Managers.Data, so after CompleteMission has raised it the
        // level advances. With 10 missions, beating level 10 leaves max at 10 and the current
        // level is reset.
        if(currentMission < Managers.Data.maxLevel)
        {
            Managers.Data.IncreaseCurrentLevel();
        }
        else
        {
            Managers.Data.ResetCurrentLevel();
        }
    }

    public void LoseMission()
    {
        Managers.Audio.StopAllMusic();
        Managers.Audio.PlayFailMusic();

        Managers.PauseManager.Pause();

        guiController.ShowLosePanel();

        StartCoroutine("ShowAd");
    }

    public void ChangeMissionProgress(int param)
    {
        currentProgress += param;

        if (Debug.isDebugBuild)
            Debug.Log("Current Mission: " + (missionIndex + 1) + "/" + thisMultiMission.multiMission.Length +
                      "\nProgress: " + currentProgress + "/" + thisMission.progressToFinish);

        // A step finishes when the running total equals progressToFinish. For example, a target of
        // 5 with progress 3 and param 2 completes it.
        if (currentProgress == thisMission.progressToFinish)
        {
            // Runs while thisMission still refers to the finished step, so that step's own lists
            // are applied.
            DeactivateMissionObjects();

            // With 3 steps, finishing index 2 wins the level, while finishing index 0 or 1 moves
            // on to the next step.
            if (missionIndex == thisMultiMission.multiMission.Length - 1)
            {
                CompleteMission();
                return;
            }

            missionIndex++;
            thisMission = thisMultiMission.multiMission[missionIndex];
            SetMission();            
        }
    }

    private void OnActionDone(string key, int value)
    {
        // Reports whose key differs from the active step's key are ignored.
        if (thisMission.key == key)
        {
            ChangeMissionProgress(value);
        }
    }


    /// <summary>
    /// Runs at step start: objectsToActivate are turned on, then objectsToDeactivateStart are
    /// turned off. Null entries are skipped.
    /// </summary>
    private void ActivateMissionObjects()
    {
        int iterationCount = thisMission.objectsToActivate.Length;

        if (iterationCount > 0)
        {
            for (int i = 0; i < iterationCount; i++)
            {
                if (thisMission.objectsToActivate[i] != null)
                    thisMission.objectsToActivate[i].SetActive(true);
            }
        }

        iterationCount = thisMission.objectsToDeactivateStart.Length;

        if (iterationCount > 0)
        {
            for (int i = 0; i < iterationCount; i++)
            {
                if (thisMission.objectsToDeactivateStart[i] != null)
                    thisMission.objectsToDeactivateStart[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs at step end: objectsToDeactivate are turned off, then objectsToActivateFinish are
    /// turned on. Null entries are skipped.
    /// </summary>
    private void DeactivateMissionObjects()
    {
        int iterationCount = thisMission.objectsToDeactivate.Length;

        if (iterationCount > 0)
        {
            for (int i = 0; i < iterationCount; i++)
            {
                if (thisMission.objectsToDeactivate[i] != null)
                    thisMission.objectsToDeactivate[i].SetActive(false);
            }
        }

        iterationCount = thisMission.objectsToActivateFinish.Length;

        if (iterationCount > 0)
        {
            for (int i = 0; i < iterationCount; i++)
            {
                if (thisMission.objectsToActivateFinish[i] != null)
                    thisMission.objectsToActivateFinish[i].SetActive(true);
            }
        }
    }
    public void CagroCrashed()
    {
        StartCoroutine("CrashAndLose");
    }
    
    /// <summary>
    /// Shows the crash state for about one second of unscaled time, hides it, then takes the normal
    /// loss path through Managers.Missions.
    /// </summary>
    IEnumerator CrashAndLose()
    {
        guiController.SetCrash(true);

        for(float i=0; i<1; i+= Time.unscaledDeltaTime)
        {
            yield return null;
        }
        
        guiController.SetCrash(false);

        Managers.Missions.LoseMission();
    }
    IEnumerator ShowAd()
    {
        // Counts unscaled time, so a zero time scale does not hold it back; after about two
        // seconds it calls ShowNow on the shared instance.
        for (float i = 0f; i < 2f; i += Time.unscaledDeltaTime)
        {
            yield return null;
        }
        MIBEVO_Show.Instance.ShowNow();
    }
}
