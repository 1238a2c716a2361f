/*
 * Holds the active vehicle and its mode. Activate enables the given object and reads its Vehicle
 * type. ConcretePump and CraneTower then start in NonDrive and every other type in Drive.
 * ChangeDriveRegime can switch the mode later and toggles the vehicle's audio child to match,
 * while StopPlayer and CalculateVelocity act on the player's Rigidbody.
 */
using UnityEngine;
using System.Collections;

public class PlayerManager : MonoBehaviour, IManager {

    public GameObject player;

    public VehicleType currentType { get; private set; }
    public PlayerState driveRegime { get; private set; }


    public enum PlayerState
    {
        Drive, NonDrive
    }

    public void Initialize()
    {
    }

    public void Activate(GameObject _player)
    {
        if (_player == null)
        {
            Debug.LogError("There is no reference on player in PlayerManager");
            return;
        }

        player = _player;

        if(!player.activeSelf)
        {
            player.SetActive(true);
        }

        SetVehicleType();

        if (currentType == VehicleType.ConcretePump ||
            currentType == VehicleType.CraneTower)
        {
            ChangeDriveRegime(PlayerState.NonDrive);
        }
        else
        {
            ChangeDriveRegime(PlayerState.Drive);
        }
    }

    public void ChangeDriveRegime(PlayerState state)
    {
        driveRegime = state;

        // The mode is stored before this lookup, so a vehicle without a child named "All Audio
        // Sources" still changes mode, just without the toggle.
        Transform controllers = player.transform.FindChild("All Audio Sources");

        if (controllers == null)
        {
            return;
        }
            

        if(driveRegime == PlayerState.Drive)
        {
            controllers.gameObject.SetActive(true);

        }
        else
        {
            controllers.gameObject.SetActive(false);

        }
    }

    public void SetVehicleType()
    {
        if (player == null)
        {
            Debug.Log("No player in selected");
            return;
        }

        currentType = player.GetComponent<Vehicle>().GetVehicleType;
    }

    public void StopPlayer(float time)
    {
        StartCoroutine(Stop(time));
    }

    /// <summary>
    /// Zeroes velocity every 0.02 seconds until time runs out, so a time of 0.1 gives about five
    /// resets. Without a Rigidbody it ends at once.
    /// </summary>
    IEnumerator Stop(float time)
    {
        float duration = 0.02f;
        float timerTime = time;
        Rigidbody rigid = player.GetComponent<Rigidbody>();

        if(rigid != null)
        { 
        while(timerTime > 0f)
        {
            timerTime -= duration;
            rigid.velocity = Vector3.zero;

                yield return new WaitForSeconds(duration);
            }
  
        }
    }

    public float CalculateVelocity()
    {
        Rigidbody rigid = player.GetComponent<Rigidbody>();
        if ( rigid != null)
        {
            return rigid.velocity.magnitude;
        }
        // Returns zero when the player has no Rigidbody.
        return 0f;
    }
}
