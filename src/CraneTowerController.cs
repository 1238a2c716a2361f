/*
 * Controls a tower crane: the tower turns on an input axis, and ArmInput settings drive the hook
 * base and the cable. Update turns the tower, moves the hook base and then applies the hydraulic
 * sound. FixedUpdate changes the cable length and moves the hook model onto the hook arm. Any
 * movement raises playHydraulicSound, and HydraulicSound clears it after each use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class CraneTowerController : MonoBehaviour 
{
	[Header("VEHICLE SETTINGS")]
	[SerializeField]
	float speedTower;	

	[Header("VEHICLE COMPONENTS")]
	[SerializeField]
	Transform tower;
	[SerializeField]
	Transform hookModel;
	[SerializeField]
	Transform tross;
	[SerializeField]
	Transform trossAnchor;
	[SerializeField]
	ArmInput hookBase;
	[SerializeField]
	ArmInput hook;

	[Header("AUDIO")]
	[SerializeField]
	AudioSource hydraulicSound;
	bool playHydraulicSound;
	bool currentHydraulicStatus;	

	void Start ()
	{
		InitializeSettings();
	}

	void InitializeSettings()
	{
		currentHydraulicStatus = false;
	}

	void Update () 
	{		
		// In a drive regime, Update skips the tower and hook base and stops the sound.
		if(Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive)
		{
			HydraulicSound(false);
			return;
		}

        Tower();

        HookBase();           

        HydraulicSound(playHydraulicSound);
    }

    void Tower()
    {
        float towerRotationAxis = CrossPlatformInputManager.GetAxis("CraneTowerHorizontal");
        ApplyYRotation(tower, towerRotationAxis, speedTower);
    }

    void UpdateHookModelPosition()
    {
        hookModel.position = hook.arm.position;
    }

    void FixedUpdate()
    {
		Hook();		
		UpdateHookModelPosition();
	}	

	void HookBase()
	{
		float axisValue = hookBase.input.value;
        // A slider at exactly 0.5 is neutral. Only an exact 1 or 0 moves the arm; other values
        // fall through both branches.
        if (axisValue == 0.5f) return;

        // Each enabled axis adds a unit vector. With X and Z both set, the arm moves diagonally at
        // about 1.41 times the speed of a single axis.
        Vector3 multiplier = Vector3.zero;
        if (hookBase.xMoveAxis)
            multiplier += Vector3.right;
        if (hookBase.yMoveAxis)
            multiplier += Vector3.up;
        if (hookBase.zMoveAxis)
            multiplier += Vector3.forward;

        // The arm's length is its distance from its parent's origin, signed by local Z. For
        // example, a local position of (0, 3, -4) gives 5, which becomes -5 because Z is negative.
        float armLength = Vector3.Magnitude(hookBase.arm.localPosition);
		testLength = armLength;
        armLength = hookBase.arm.localPosition.z >= 0 ? armLength : -armLength;

		// The limit is checked before the step, so the arm can overshoot by one frame's movement.
		if (axisValue == 1 && armLength < hookBase.maxLength)
		{
			hookBase.arm.localPosition += multiplier * hookBase.speed * Time.deltaTime;
		}
		else if (axisValue == 0 && armLength > hookBase.minLength)
		{
			hookBase.arm.localPosition -= multiplier * hookBase.speed * Time.deltaTime;
		}
    }

    void Hook()
    {        
        float axisValue = hook.input.value;
        if(axisValue == 0.5f) return;

        float trosLength = Vector3.Distance(hook.arm.position, trossAnchor.transform.position);
        // Negative when the hook model sits above the anchor, so reeling in stops at minLength.
        trosLength = hookModel.position.y > trossAnchor.transform.position.y ? -trosLength : trosLength;
        testLength = trosLength;

        // Value 0 pays out cable and 1 reels it in, the reverse of the hook base mapping.
        if (axisValue == 0)
        {
            if (trosLength < hook.maxLength)
            {
                tross.localScale += hook.speed * Vector3.up * Time.deltaTime;
                playHydraulicSound = true;
            }
        }
        else if (axisValue == 1)
        {
            if (trosLength > hook.minLength)
            {
                tross.localScale += hook.speed * Vector3.down * Time.deltaTime;
                playHydraulicSound = true;
            }
        }
    }

    void ApplyYRotation(Transform rotator, float input, float speed)
    {
        if (input != 0)
        {
            // Adds to the world Euler angles, changing only Y.
            rotator.eulerAngles += new Vector3(0, speed * input * Time.deltaTime, 0);
            playHydraulicSound = true;
        }
    }

    void HydraulicSound(bool enable)
    {
        if (enable)
        {
            // Play only on a change: calling it every frame would restart the clip.
            if (!currentHydraulicStatus) hydraulicSound.Play();
        }
        else
        {
            hydraulicSound.Stop();
        }
        currentHydraulicStatus = enable;

        // Clearing the flag means each frame's movement must set it again to keep the sound
        // playing.
        playHydraulicSound = false;
    }

    /// <summary>
    /// The last length computed by HookBase or Hook, whichever ran most recently.
    /// </summary>
    public float testLength;
}
