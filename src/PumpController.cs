/*
 * Drives a concrete pump's boom from player input and messages, but only while the player is in
 * the non-drive regime. FixedUpdate settles the body, turns the tower from an input axis, bends
 * each boom section from its own slider within angle limits, and lowers or retracts the hose. Each
 * of these moves raises playHydraulicSound, and Update turns that flag into starting or stopping
 * the audio. Start subscribes to collision and button messages, and OnDestroy removes those
 * listeners.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Settings for one boom section driven by its own slider. The angle limits, speed and can-move
/// flags are read by ApplyCurving.
/// </summary>
[System.Serializable]
public class ArmInput
{
    public Transform arm;
    public Transform parent;
    /// <summary>
    /// Read each physics step: a value of exactly 1 drives the section up, exactly 0 drives it
    /// down, and any value in between holds it still.
    /// </summary>
    public Scrollbar input;
    /// <summary>
    /// Only one rotation axis is used; if several flags are set, z wins over y and y wins over x.
    /// </summary>
    public bool xRotAxis;
    public bool yRotAxis;
    public bool zRotAxis;
    public float minAngle;
    public float maxAngle;
    public bool xMoveAxis;
    public bool yMoveAxis;
    public bool zMoveAxis;
    public float minLength;
    public float maxLength;
    public float speed;
    /// <summary>
    /// Cleared by a collision message while the slider sits at that end, and set again when the
    /// collision finishes.
    /// </summary>
    public bool canMoveUp;
    public bool canMoveDown;
}

public class PumpController : MonoBehaviour
{
    public Vector3 vtest;
    public float angleTest;

    [SerializeField, Header ("VEHICLE COMPONENTS")]
    private Transform tower;
    [SerializeField]
    private GameObject concreteSpray;
    [SerializeField]
    private Transform concreteHose;
    [SerializeField]
    private Transform hoseEnd;

    [SerializeField, Header ("VEHICLE SETTINGS")]
    private float speedTower;
    [SerializeField]
    private float speedHose;
    [SerializeField]
    private ArmInput[] armsInputs;
    [SerializeField]
    private LayerMask objectOnConcreteLayer;

    [SerializeField, Header ("AUDIO")]
    private AudioSource hydraulicSound;
    /// <summary>
    /// Shared request flag: any movement in the physics step sets it, a reverted boom step clears
    /// it, and Update consumes it and resets it.
    /// </summary>
    private bool playHydraulicSound;
    private bool currentHydraulicStatus;

    private bool canMove;
    private List<Transform> arms;
    private float[] currentInput;
    private Quaternion defaultHoseRotation;
    private Quaternion defaultDown;
    private bool hoseLiftDown;
    private bool concreteClicked;

    private void Subscribing ()
    {
        Messenger<GameObject>.AddListener ("COLLISION_DETECTED", OnCollisionDetected);
        Messenger<GameObject>.AddListener ("COLLISION_FINISHED", OnCollisionFinished);
        Messenger<bool>.AddListener ("HOSE_BUTTON_CLICKED", OnHoseButtonClicked);
        Messenger<bool>.AddListener ("CONCRETE_BUTTON_CLICKED", OnConcreteButtonClicked);
    }

    private void Unsubscribing ()
    {
        Messenger<GameObject>.RemoveListener ("COLLISION_DETECTED", OnCollisionDetected);
        Messenger<GameObject>.RemoveListener ("COLLISION_FINISHED", OnCollisionFinished);
        Messenger<bool>.RemoveListener ("HOSE_BUTTON_CLICKED", OnHoseButtonClicked);
        Messenger<bool>.RemoveListener ("CONCRETE_BUTTON_CLICKED", OnConcreteButtonClicked);
    }

    private void OnDestroy ()
    {
        Unsubscribing ();
    }

    //INITIALIZATION
    private void Start ()
    {
        Subscribing ();
        InitializeSettings ();

        currentHydraulicStatus = false;
    }

    private void InitializeSettings ()
    {
        concreteClicked = false;
        defaultHoseRotation = concreteHose.localRotation;
        defaultDown = Quaternion.Euler (Vector3.forward);

        foreach (var a in armsInputs)
        {
            a.canMoveUp = true;
            a.canMoveDown = true;
        }
    }

    //UPDATE
    private void Update ()
    {
        // Outside the non-drive regime, the body is left to physics, the hydraulic sound is
        // stopped and no input is read.
        if (Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive)
        {
            GetComponent<Rigidbody> ().isKinematic = false;
            HydraulicSound (false);
            return;
        }

        HydraulicSound (playHydraulicSound);
        playHydraulicSound = false;
    }

    //FIXEDUPDATE
    private void FixedUpdate ()
    {
        if (Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive)
        {
            GetComponent<Rigidbody> ().isKinematic = false;
            HydraulicSound (false);
            return;
        }

        // Settles the body first: below a speed of 0.3 it is made kinematic, so it is frozen while
        // the boom moves.
        StopMoving ();
        Tower ();
        Arm ();
        Hose ();
    }

    //MOVEMENTS
    private void Hose ()
    {
        if (hoseLiftDown)
        {
            // Slerping by speedHose times the frame time each step approaches the fixed target
            // rotation gradually instead of snapping to it.
            concreteHose.rotation = Quaternion.Slerp (concreteHose.rotation, Quaternion.Euler (Vector3.down), speedHose * Time.deltaTime);
            if (concreteClicked)
            {
                RaycastHit hit = new RaycastHit ();

                // Concrete is poured only with the hose lowered and the concrete button on; the
                // ray reaches 50 units down, and the hit object gets a Pour message that it need
                // not handle.
                if (Physics.Raycast (hoseEnd.position, Vector3.down, out hit, 50, objectOnConcreteLayer))
                {
                    if (Debug.isDebugBuild) Debug.DrawRay (hoseEnd.position, 10 * Vector3.down, Color.red);

                    hit.transform.gameObject.SendMessage ("Pour", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else
        {
            concreteHose.localRotation = Quaternion.Slerp (concreteHose.localRotation, defaultHoseRotation, speedHose * Time.deltaTime);
        }
    }

    private ArmInput FindArm (GameObject arm)
    {
        foreach (var a in armsInputs)
        {
            if (a.arm == arm.transform) return a;
        }

        return null;
    }

    //COLLISION
    private void OnCollisionDetected (GameObject obj)
    {
        ArmInput arm = FindArm (obj);

        // Only the direction the slider is pushing at contact is blocked, so the section can still
        // back away; a slider value between the ends blocks nothing.
        if (arm.input.value == 1) arm.canMoveUp = false;
        if (arm.input.value == 0) arm.canMoveDown = false;
    }

    private void OnCollisionFinished (GameObject obj)
    {
        ArmInput arm = FindArm (obj);

        arm.canMoveUp = true;
        arm.canMoveDown = true;
    }

    //VEHICLES MOVEMENT
    private void Tower ()
    {
        float input = CrossPlatformInputManager.GetAxis ("ConcretePumpHorizontal");
        ApplyRotation (tower, input, speedTower);
    }

    private void Arm ()
    {
        foreach (var a in armsInputs)
        {
            float input = a.input.value;
            ApplyCurving (a.arm, input, a.speed, a.xRotAxis, a.yRotAxis, a.zRotAxis, a.minAngle, a.maxAngle, a);
        }
    }


    private void ApplyRotation (Transform rotator, float input, float speed)
    {
        if (input != 0)
        {
            // Spins about the world y axis; for example, speedTower 30, input 0.5 and a 0.02 step
            // turn the tower 0.3 degrees.
            rotator.eulerAngles += new Vector3 (0, speed * input * Time.deltaTime, 0);
            playHydraulicSound = true;
        }
    }

    private float ApplyCurving (Transform rotator, float input, float speed, bool xAxis, bool yAxis, bool zAxis, float minAngle, float maxAngle, ArmInput armInput)
    {
        Vector3 v = Vector3.zero;
        float s = speed;

        if (xAxis) v = Vector3.right;
        if (yAxis) v = Vector3.up;
        if (zAxis) v = Vector3.forward;

        // Up keeps the positive speed and down negates it; a blocked direction zeroes the speed
        // but still flags the sound, and an in-between slider just zeroes it.
        if (input == 1)
        {
            playHydraulicSound = true;
            if (!armInput.canMoveUp) s = 0;
        }

        else if (input == 0)
        {
            s = -s;
            playHydraulicSound = true;
            if (!armInput.canMoveDown) s = 0;
        }
        else
        {
            s = 0;
        }

        s *= Time.deltaTime;
        Vector3 localSavedAngle = rotator.localEulerAngles;
        // The step is applied first and checked afterwards, so a move that would leave the range
        // is undone in the same call.
        rotator.Rotate (v, s);

        // Signed tilt of the section from its parent's up: Vector3.Angle gives 0 to 180 degrees,
        // and DirectionAngle negates it when the section's up points against the parent's
        // right-cross-up direction.
        float currentAngle = DirectionAngle (armInput.parent.up, rotator.up, Vector3.Cross (armInput.parent.right, armInput.parent.up));

        // With limits of -30 and 60, a step reaching 61 degrees is rotated back; clearing the
        // shared flag here also drops a request set earlier in this step, unless a later section
        // sets it again.
        if (currentAngle < minAngle || currentAngle > maxAngle)
        {
            playHydraulicSound = false;
            rotator.Rotate (v, -1 * s);
        }

        return input;
    }

    private float DirectionAngle (Vector3 from, Vector3 to, Vector3 direction)
    {
        float angle = Vector3.Angle (from, to);
        if (Vector3.Dot (to, direction) < 0)
            angle *= -1;

        return angle;
    }

    private void StopMoving ()
    {
        if (GetComponent<Rigidbody> ().velocity.magnitude < 0.3f)
        {
            GetComponent<Rigidbody> ().isKinematic = true;
        }
    }

    private void HydraulicSound (bool enable)
    {
        // Play or Stop is called only when the wanted state changes, so the clip is not restarted
        // every frame.
        if (currentHydraulicStatus != enable)
        {
            if (enable)
            {
                hydraulicSound.Play ();
            }
            else
            {
                hydraulicSound.Stop ();
            }

            currentHydraulicStatus = enable;
        }
    }

    private void OnHoseButtonClicked (bool status)
    {
        hoseLiftDown = status;
    }

    private void OnConcreteButtonClicked (bool status)
    {
        concreteSpray.SetActive (status);
        concreteClicked = status;
    }

}
