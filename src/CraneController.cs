/*
 * Drives a crane from UI controls each frame, but only while the player is not driving. Scrollbars
 * raise or lower the boom, extend or retract the telescopic arms, and pay out or reel in the
 * cable; a joystick axis turns the tower. Each movement sets playHydraulicSound, and Update starts
 * or stops the hydraulic audio only when that flag differs from the previous state. Retraction
 * limits for the arms come from their starting positions, recorded in Start. The hook is moved to
 * the cable's end after every cable step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class CraneController : MonoBehaviour 
{
    [SerializeField]
    Joystick towerControl;
    [SerializeField]
    Scrollbar holeCraneControl;
    [SerializeField]
    Scrollbar smallCraneControl;
    [SerializeField]
    Scrollbar hookCraneControl;
    [SerializeField]
    Transform holeCrane;
    [SerializeField]
    Transform[] telescopicArms;
    [SerializeField]
    Transform hook;
    [SerializeField]
    Transform trossAnchor;
    [SerializeField]
    Transform tross;
    [SerializeField]
    GameObject tower;
    [Header("SETTINGS")]
    [SerializeField]
    float speedOfVehicle = 10f;
    [SerializeField]
    float speedOfTelecsopic = 10f;
    [SerializeField]
    float speedOfLifting = 10f;
    [SerializeField]
    float maxLiftingLength = 70f;

    [SerializeField]
    float maxTrosLength = 15f;

    [Header("LIMITS")]
    [SerializeField]
    float[] maxTelescopicLength;
    [SerializeField]
    float minLiftingLength;
    /// <summary>
    /// Filled in Start from each arm's initial local X, so retraction stops once an arm is back at
    /// or past where it began. Its indexes match telescopicArms and maxTelescopicLength.
    /// </summary>
    float[] minTelescopicLength;

    ConfigurableJoint hookAnchor;

    [Header("AUDIO")]
    [SerializeField]
    AudioSource hydraulicSound;
    /// <summary>
    /// playHydraulicSound collects whether anything moved this frame. currentHydraulicStatus
    /// remembers what HydraulicSound was last told, so Play is not issued every frame.
    /// </summary>
    bool playHydraulicSound;
    bool currentHydraulicStatus;

    /// <summary>
    /// Signed cable length from the latest ApplyHooking call, negative when the hook is above the
    /// anchor.
    /// </summary>
    public float trossDist;

    void Start()
    {
        hookAnchor = hook.gameObject.GetComponent<ConfigurableJoint>();

        // maxTelescopicLength needs at least as many entries as telescopicArms, or ApplyTelescopic
        // indexes out of range.
        minTelescopicLength = new float[telescopicArms.Length];
        for (int i = 0; i < telescopicArms.Length; i++)
        {
            minTelescopicLength[i] = telescopicArms[i].transform.localPosition.x;
        }
    }

    void Update()
    {
        // In any drive regime the crane ignores input and its sound is forced off. Resetting
        // currentHydraulicStatus lets the sound start again once control returns.
        if(Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive)
        {
            HydraulicSound(false);
            currentHydraulicStatus = false;
            return;
        }

        // Cleared every frame so the sound stops on the first frame in which no control moves
        // anything.
        playHydraulicSound = false;

        ApplyLifting();
        ApplyTelescopic();
        ApplyHooking();

        if (towerControl.enabled)
        {
            float horizontalInput = CrossPlatformInputManager.GetAxis("CraneHorizontal");            

            if (horizontalInput != 0)
            {
                // Only yaw is kept; the X and Z Euler angles are written as zero. Example: a speed
                // of 10, full input of 1 and a 0.02 s frame turn the tower 0.2 degrees.
                tower.transform.eulerAngles = new Vector3(0, tower.transform.eulerAngles.y + speedOfVehicle * horizontalInput * Time.deltaTime, 0);

                playHydraulicSound = true;
            }
        }

        // Play restarts the clip, so the sound is touched only when the moving state changes, not
        // on every frame.
        if (currentHydraulicStatus != playHydraulicSound)
        {
            HydraulicSound(playHydraulicSound);
            currentHydraulicStatus = playHydraulicSound;
        }
    }

    void HookFollowTrossAnchor()
    {
        hook.transform.position = new Vector3(trossAnchor.transform.position.x, hook.transform.position.y, trossAnchor.transform.position.z);
    }

    /// <summary>
    /// Each scrollbar acts as a three-state switch: exactly 1 extends, exactly 0 retracts, and any
    /// value in between leaves the arms still. Each arm moves until it reaches its own limit. The
    /// check comes before the step, so an arm can end up to one frame's step beyond its limit.
    /// </summary>
    void ApplyTelescopic()
    {
        if (smallCraneControl.value == 1)
        {
            for (int i = 0; i < telescopicArms.Length; i++)
            {
                if (telescopicArms[i].transform.localPosition.x < maxTelescopicLength[i])
                {
                    telescopicArms[i].transform.localPosition += new Vector3(speedOfTelecsopic * Time.deltaTime, 0, 0);
                    playHydraulicSound = true;
                }
            }

        }
        else if (smallCraneControl.value == 0)
        {
            for (int i = 0; i < telescopicArms.Length; i++)
            {
                if (telescopicArms[i].transform.localPosition.x > minTelescopicLength[i])
                {
                    telescopicArms[i].transform.localPosition += new Vector3(-speedOfTelecsopic * Time.deltaTime, 0, 0);
                    playHydraulicSound = true;
                }
            }
        }
    }

    void ApplyLifting()
    {
        // Local Euler Z comes back between 0 and 360, so values above 180 are mapped to negative
        // angles. For example, 350 becomes -10, which lets it be compared with a negative
        // minLiftingLength.
        float angle = (holeCrane.transform.localEulerAngles.z > 180f) ? holeCrane.transform.localEulerAngles.z - 360 : holeCrane.transform.localEulerAngles.z;
        // maxLiftingLength is used as a limit in degrees on that signed Z angle.
        if (holeCraneControl.value == 1)
        {
            if (angle < maxLiftingLength)
            {
                holeCrane.Rotate(0f, 0f, speedOfLifting * Time.deltaTime);
                playHydraulicSound = true;
            }
        }
        else if (holeCraneControl.value == 0)
        {
            if (angle > minLiftingLength)
            {
                holeCrane.Rotate(0f, 0f, -speedOfLifting * Time.deltaTime);
                playHydraulicSound = true;
            }
        }
    }

    void ApplyHooking()
    {
        float trosLength = Vector3.Distance(hook.transform.position, trossAnchor.transform.position);
        // The distance is made negative when the hook is above the anchor, so a hook raised past
        // the anchor counts as below zero and reeling in stops.
        trosLength = hook.transform.position.y > trossAnchor.transform.position.y ? -trosLength : trosLength;
        trossDist = trosLength;

        // Here value 0 lengthens the cable by growing its Y scale by one unit per second, and
        // value 1 shortens it.
        if (hookCraneControl.value == 0)
        {
            if (trosLength < maxTrosLength)
            {
                tross.transform.localScale += Vector3.up * Time.deltaTime;
                playHydraulicSound = true;
            }
        }
        else if (hookCraneControl.value == 1)
        {
            if (trosLength > 0)
            {
                tross.transform.localScale += Vector3.down * Time.deltaTime;
                playHydraulicSound = true;
            }
        }

        // Runs every frame, even with no input, so the hook always sits on the first child of the
        // cable, which must exist, and follows the scaled cable end.
        hook.transform.position = tross.GetChild(0).transform.position;
    }

    void HydraulicSound(bool enable)
    {
        if(enable)
        {
            hydraulicSound.Play();
        }
        else
        {
            hydraulicSound.Stop();
        }
    }
}
