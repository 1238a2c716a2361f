/*
 * Per-object data that a cargo carries: a key string, a movable flag, and which of six cargo
 * shapes it is.
 */
using UnityEngine;

public class CargoSettings : MonoBehaviour
{
    public string key;
    public bool canMove;
    public CargoType cargoType;

    public enum CargoType
    {
        Panel,
        Pile,
        Floor,
        PanelVertical,
        Tube,
        TubeSmall
    }
}
