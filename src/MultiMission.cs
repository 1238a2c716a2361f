/*
 * Holds one level's ordered steps for MissionManager.
 */
using UnityEngine;

public class MultiMission : MonoBehaviour {

    public Mission[] multiMission;
}
