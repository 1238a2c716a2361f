/*
 * Runs the pile driver's controls each frame. In Drive mode only the track textures scroll and the
 * body stays under physics. In NonDrive mode the body freezes once nearly still, and the tower,
 * drill, tube and hook rope are moved from an input axis and scrollbars. The drill and tube limit
 * each other through the gap captured at start, and the drill lets the child Deformer deform only
 * while lowering inside the zone named by keyInCorrectZone. Every Apply method that moves a part
 * sets playHydraulicSound, which Update turns into a single Play or Stop call when the value
 * changes.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;


public class PileDriverController : MonoBehaviour
{

    #region variables

    public float vtest;

    [Header("VEHICLE COMPONENTS")]

    [SerializeField] private Transform arm;
    [SerializeField] private Transform tower;
    [SerializeField] private Transform drill;
    [SerializeField] private Material leftTrack;
    [SerializeField] private Material rightTrack;
    [SerializeField] private Transform hook;
    [SerializeField] private Transform trossAnchor;
    [SerializeField] private Transform tross;

    [SerializeField] private Transform drillTubeAnchor;
    [SerializeField] private Transform drillAnchor;
    [SerializeField] private Transform tube;
    [SerializeField] private Transform tubeAnchor;
    [SerializeField] private Transform tubeAnchorTower;

    [Header("VEHICLE SETTINGS")]
    [SerializeField] private float speedTower;
    [SerializeField] private float speedDrill;
    [SerializeField] private float speedRotDrill;
    [SerializeField] private float speedHook;
    [SerializeField] private float minDrillPosition;
    [SerializeField] private float maxDrillPosition;
    [SerializeField] private float maxTrosLength;
    [SerializeField] private float minTubePosition;
    [SerializeField] private float maxTubePosition;
    [SerializeField] private float speedRotTubing;
    [SerializeField] private float speedMovTubing;


    [Header("VEHICLE INPUT")]
    [SerializeField] private Scrollbar drillControls;
    [SerializeField] private Scrollbar tubeControls;
    [SerializeField] private Scrollbar hookCraneControl;

    [Header("AUDIO")]
    [SerializeField] private AudioSource hydraulicSound;

    [Header("KEYS")]
    [SerializeField] private string keyInCorrectZone;

    private bool playHydraulicSound;
    private bool currentHydraulicStatus;
    private Deformer deformer;
    private bool inCorrectZone;
    /// <summary>
    /// Tube height minus drill height at start; this gap is kept between them at all times.
    /// </summary>
    private float drillTubeOffset;

    private bool drillUnderTerrain;
    private bool currentDrillTerrainStatus;

    #endregion

    #region MONO

    void Start()
    {
        InitializeSettings();

        FindDeformer();

        Subscribing();
    }

    void OnDestroy()
    {
        Unsubscribing();
    }
    #endregion

    #region MESSENGER

    private void Subscribing()
    {
        Messenger<string>.AddListener("IN_CORRECT_ZONE", CorrectZoneHandler);
        Messenger<Transform, Transform>.AddListener("ATTACH_TRY", OnAttachTry);

    }

    private void Unsubscribing()
    {
        Messenger<string>.RemoveListener("IN_CORRECT_ZONE", CorrectZoneHandler);
        Messenger<Transform, Transform>.RemoveListener("ATTACH_TRY", OnAttachTry);
    }
    #endregion

    #region USER METHODS
    private void InitializeSettings()
    {
        currentDrillTerrainStatus = false;
        drillUnderTerrain = false;
        inCorrectZone = false;
        currentHydraulicStatus = false;
        // For example, a tube at 200 and a drill at 180 give 20, so the drill can rise to at most
        // 20 below the tube.
        drillTubeOffset = (tube.localPosition.y - drill.localPosition.y);
    }

    void CorrectZoneHandler(string message)
    {
        // Only the latest zone message counts: any key other than keyInCorrectZone clears the
        // flag.
        if (message == keyInCorrectZone)
        {
            inCorrectZone = true;
        }
        else
        {
            inCorrectZone = false;
        }
    }

    void OnAttachTry(Transform obj, Transform newParent)
    {
        // Reparents whatever pair is broadcast, whichever vehicle it comes from.
        obj.SetParent(newParent);
    }

    void Update()
    {
        // In Drive mode the operating controls are skipped. The hydraulic state is forced off so
        // the change check below starts cleanly when operation resumes.
        if(Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive)
        {
            ApplyTrackOffset();
            GetComponent<Rigidbody>().isKinematic = false;
            HydraulicSound(false);
            currentHydraulicStatus = false;
            return;                
        }
        

        // Below a speed of 0.3 the body becomes kinematic and holds still while parts move; above
        // that it keeps rolling until it slows.
        if (GetComponent<Rigidbody>().velocity.magnitude < 0.3f)
        {
            GetComponent<Rigidbody>().isKinematic = true;
        }
        // Cleared every frame and set again by any part that moves.
        playHydraulicSound = false;

        float movement = CrossPlatformInputManager.GetAxis("PileDriverHorizontal");

        // The tower cannot rotate while the drill is underground.
        if(drillUnderTerrain)
        {
            movement = 0f;
        }

        if (movement != 0f)
        {
            tower.eulerAngles += new Vector3(0f, speedTower * movement * Time.deltaTime, 0f);
            playHydraulicSound = true;
        }
        ApplyDrilling();
        ApplyHooking();
        ApplyTubing();

        // Play or Stop is called only on a change, so the clip is not restarted every frame.
        if ((currentHydraulicStatus != playHydraulicSound))
        {
            HydraulicSound(playHydraulicSound);
            currentHydraulicStatus = playHydraulicSound;
        }

        // Broadcast only when the underground state flips.
        if( currentDrillTerrainStatus != drillUnderTerrain)
        {
            currentDrillTerrainStatus = drillUnderTerrain;

            Messenger<bool>.Broadcast("DRILL_UNDER_TERRAIN", drillUnderTerrain, MessengerMode.DONT_REQUIRE_LISTENER);

        }
    }


    void ApplyHooking()
    {
       // The distance is signed: it is negative when the hook is above the rope anchor.
       float distance = Vector3.Distance(hook.transform.position, trossAnchor.transform.position);
       distance = (hook.transform.position.y > trossAnchor.transform.position.y) ? -distance : distance;


       // With the scrollbar at 0 the rope's Y scale grows until the distance reaches
       // maxTrosLength; at 1 it shrinks down to 7; values in between do nothing.
       if (hookCraneControl.value == 0 && distance < maxTrosLength)
       {
           tross.transform.localScale += speedHook * Vector3.up * Time.deltaTime;
           playHydraulicSound = true;
       }


       else if (hookCraneControl.value == 1 && distance > 7f)
        {
            tross.transform.localScale += speedHook * Vector3.down * Time.deltaTime;
            playHydraulicSound = true;
        }
       // Each frame the hook is snapped to the rope's first child.
       hook.transform.position = tross.GetChild(0).transform.position;
    
    }

    void ApplyDrilling()
    {
        // The drill stays drillTubeOffset below the tube and within maxDrillPosition. For example,
        // a tube at 190 with offset 20 and maxDrillPosition 300 gives a limit of 170.
        float maxPos = tube.localPosition.y - drillTubeOffset;

        maxPos = Mathf.Min(maxPos, maxDrillPosition) ;

        ApplyYTransform(drillControls, drill, minDrillPosition, maxPos, speedDrill,true);
        // The same scrollbar spins the drill whenever it sits at either end, even when the height
        // limit stops movement.
        ApplyYRotation(drillControls, drill, speedRotDrill);

        // A local height below 145 counts as underground.
        if (drill.localPosition.y < 145f)
        {
            drillUnderTerrain = true;
        }
        else
        {
            drillUnderTerrain = false;
        }    
    }

    void ApplyTubing()
    {
        // Mirrors ApplyDrilling: the tube stays at least drillTubeOffset above the drill and no
        // lower than minTubePosition.
        float minPos = drill.localPosition.y + drillTubeOffset;

        minPos = Mathf.Max(minTubePosition, minPos);

        ApplyYTransform(tubeControls, tube, minPos, maxTubePosition, speedMovTubing,false);
    }



    /// <summary>
    /// A value of 1 raises obj, 0 lowers it, and anything in between holds it. The limit is tested
    /// before the step, so obj can pass it by one frame's movement. With deformator set,
    /// deformation is allowed only while lowering inside the correct zone and is switched off
    /// otherwise.
    /// </summary>
    void ApplyYTransform(Scrollbar control,Transform obj,float minPos, float maxPos, float speedMovement, bool deformator)
    {
        float t = obj.localPosition.y;

        if (control.value == 1f && t < maxPos)
        {
            obj.transform.localPosition += (new Vector3(0f, speedMovement * Time.deltaTime, 0f));
            playHydraulicSound = true;           
            if (deformator) deformer.canDeform = false;
        }
        else if (control.value == 0f && t > minPos)
        {           
            obj.transform.localPosition -= (new Vector3(0f, speedMovement * Time.deltaTime, 0f));
            playHydraulicSound = true;

            if(deformator)
            {
                if(inCorrectZone)
                {
                    deformer.canDeform = true;
                }
                else
                {
                    deformer.canDeform = false;
                }
            }
        }
        else if (deformator)
        {
            deformer.canDeform = false;
        }

    }

    void ApplyYRotation(Scrollbar control, Transform obj, float speedRotation)
    {
        if (control.value == 1f)
        {
            obj.transform.localEulerAngles += (new Vector3(0f, speedRotation * Time.deltaTime, 0f));
            playHydraulicSound = true;
        }
        else if (control.value == 0f)
        {
            obj.transform.localEulerAngles -= (new Vector3(0f, speedRotation * Time.deltaTime, 0f));
            playHydraulicSound = true;
        }
    }

    void HydraulicSound(bool enable)
    {
        if (enable)
        {
            hydraulicSound.Play();
        }
        else
        {
            hydraulicSound.Stop();
        }
    }

    void ApplyTrackOffset()
    {

        float v = CrossPlatformInputManager.GetAxis("PileDriverMovingVertical");
        float h = CrossPlatformInputManager.GetAxis("PileDriverMovingHorizontal");

        // The tracks scroll by the body's speed, backward while reversing. The turn input h scrolls
        // them in opposite directions.
        if (v > 0 || (v == 0 && GetComponent<Rigidbody>().velocity.magnitude > 0.03f))
        {
            leftTrack.mainTextureOffset += new Vector2(0, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
            rightTrack.mainTextureOffset += new Vector2(0, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
        }
        else if (v < 0 || GetComponent<Rigidbody>().velocity.magnitude > 0.03f)
        {
            leftTrack.mainTextureOffset -= new Vector2(0, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
            rightTrack.mainTextureOffset -= new Vector2(0, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
        }

        leftTrack.mainTextureOffset -= new Vector2(0, h * 3 * Time.deltaTime);
        rightTrack.mainTextureOffset += new Vector2(0, h * 3 * Time.deltaTime);
    }

    void FindDeformer()
    {
        // Takes the first Deformer found on this object or its children.
        deformer = GetComponentInChildren<Deformer>();
    }

    #endregion
}
