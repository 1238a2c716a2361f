using UnityEngine;

/// <summary>
/// Sits on the main camera beside RCCCarCamera. The default view leaves RCCCarCamera following the
/// vehicle; the work view turns it off and sets the camera at an offset from the active vehicle,
/// looking at it. Listens for the camera messages from Start until OnDestroy.
/// </summary>
public class CameraController : MonoBehaviour
{
    /// <summary>
    /// In the vehicle's own axes, so the work view keeps the same side of the vehicle however it
    /// faces.
    /// </summary>
    [SerializeField] private Vector3 offset;

    private bool workView = false;

    private void Start()
    {
        Messenger.AddListener("CAMERA_CLICKED", OnCameraClicked);
        Messenger.AddListener("ACTIVATE_DEFAULT_CAMERA", OnActivateDefaultCamera);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("CAMERA_CLICKED", OnCameraClicked);
        Messenger.RemoveListener("ACTIVATE_DEFAULT_CAMERA", OnActivateDefaultCamera);
    }

    /// <summary>
    /// Switches to the other view.
    /// </summary>
    public void ChangeView()
    {
        SetView(!workView);
    }

    private void OnCameraClicked()
    {
        SetView(true);
    }

    private void OnActivateDefaultCamera()
    {
        SetView(false);
    }

    private void SetView(bool work)
    {
        workView = work;
        // Read here and not in Start, because the first mission's interface may ask for the view
        // before this camera's Start has run.
        GetComponent<RCCCarCamera>().enabled = !workView;
        if (workView)
        {
            Transform vehicle = Managers.Player.player.transform;
            transform.position = vehicle.position + vehicle.rotation * offset;
            transform.LookAt(vehicle);
        }
    }
}
