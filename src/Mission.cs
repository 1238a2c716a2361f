using UnityEngine;
using System;

/// <summary>
/// Serializable so Unity can show and store missions in the inspector.
/// </summary>
[Serializable]
public class Mission
{
    // each mission has a different missionType
    // this will help in the check methods to find the right mission type
    public MissionManager.MissionType missionType;

    //where the user starts to play and where the mission is complete
    public Transform positionStart;
    public Transform positionFinish;
    public Transform checkpoints;

    public int progressToFinish;
    /// <summary>
    /// key and description are plain strings copied as set in the inspector.
    /// </summary>
    public string key;
    public string description;

    // this objects will be activated when the mission starts
    [Header("AT START")]
    public GameObject[] objectsToActivate;

    // this objects will be deactivated when the mission starts
    public GameObject[] objectsToDeactivateStart;

    // this objects will be activated when mission finishes
    [Header("AT FINISH")]
    public GameObject[] objectsToActivateFinish;

    // this objects will be deactivated when mission finishes
    public GameObject[] objectsToDeactivate;
}
