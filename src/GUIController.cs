/*
 * Drives the in-game UI for vehicle controls, pause, win and lose panels, the loading screen and
 * mission text. Start resets local toggles, records which top-level control panels are active in
 * interfaceObjects, and subscribes to button messages. OnDestroy removes those same listeners.
 * SetInterface, SetDriveInterface, SetNonDriveInterface and SwitchRegime read Managers.Player's
 * mode and vehicle type, hide the other panels, and show one panel set. Pause, win and lose hide
 * the Image components under the tracked panels rather than deactivating the panels.
 * SetMissionText builds the slide list that ShowNextSlide then steps through one call at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour
{
	[Header ("VEHICLE INTERFACE")]
	[SerializeField] private GameObject driveController;
	[SerializeField] private GameObject concreteMixerRegime;
	[SerializeField] private GameObject craneRegime;
	[SerializeField] private GameObject excavatorRegime;
	[SerializeField] private GameObject excavatorControllers;
	[SerializeField] private GameObject pileDriverControllers;
	[SerializeField] private GameObject pileDriverRegime;
	[SerializeField] private GameObject concretePumpRegime;
	[SerializeField] private GameObject driveRegime;
    [SerializeField] private GameObject rccNonDriveRegimeButton;
    [SerializeField] private GameObject alterChangeRegime;
	[SerializeField] private GameObject craneTowerRegime;

	[Header ("GAME PROCESS")]
	[SerializeField] private GameObject staticInterface;
	[SerializeField] private GameObject nonStaticInterface;
	[SerializeField] private GameObject winPanel;
	[SerializeField] private GameObject losePanel;
	[SerializeField] private GameObject pausePanel;
	[SerializeField] private GameObject loadingPanel;
	[SerializeField] private GameObject currentLevel;
	[SerializeField] private GameObject cargoCrash;
	[SerializeField] private GameObject missionText;
	[SerializeField] private Text pauseDescription;
	[SerializeField] private GameObject gearbox;

    [Header("NON-DRIVE IMAGE")]
    [SerializeField] private Sprite excavatorNonDrive;
    [SerializeField] private Sprite craneNonDrive;
    [SerializeField] private Sprite concreteMixerNonDrive;
    [SerializeField] private Sprite pileDriverNonDriveDrill;
    [SerializeField] private Sprite pileDriverNonDriveHook;
    [SerializeField] private Sprite concretePumpNonDrive;
	[SerializeField] private Sprite craneTowerNonDrive;

    [Header ("DRIVE IMAGE")]
	[SerializeField] private Sprite excavatorDrive;
	[SerializeField] private Sprite craneDrive;
	[SerializeField] private Sprite concreteMixerDrive;
	[SerializeField] private Sprite pileDriverDrive;
	[SerializeField] private Sprite concretePumpDrive;
	[SerializeField] private Sprite craneTowerDrive;

	/// <summary>
	/// Maps each tracked control panel to a saved active flag. Its key set, filled once in Start,
	/// is what EnableImages hides and what EnableInterface hides or restores.
	/// </summary>
	private Dictionary<GameObject, bool> interfaceObjects;
	private TextList missionTextCurrent;
    private TextList tutorialTextCurrent;
    /// <summary>
    /// One-based number of the next slide ShowNextSlide will show; SetMissionText sets it to 1.
    /// </summary>
    private int currentSlide;
	/// <summary>
	/// Tutorial parts followed by mission parts, rebuilt on every SetMissionText call.
	/// </summary>
	private string[] fullMissionText;

	/// <summary>
	/// Toggle states sent with the concrete and hose button messages. Both start false, so the
	/// first click of each sends true.
	/// </summary>
	private bool concreteStatus = false;
	private bool concreteHoseStatus = false;
	private int indNonDriveRegime = 0;
    
    /* Turns off controllers when stepped out of a vehicle
     * Запрет интерфейса управления при выходе из техники
     */
	public void TurnOffControllers() 
	{
		staticInterface.SetActive(false);
		driveController.SetActive(false);
        rccNonDriveRegimeButton.SetActive(false);
    }
		
	private void Start () 
	{
        InitializeSettings();
        FillInterfaceObjects();
        Subscribe();
	}

	private void InitializeSettings()
   {
		concreteStatus = false;
		concreteHoseStatus = false;
		indNonDriveRegime = 0;
    }

	    /* Interface mission text
     * Интерфейс задания
     */
    public void ShowNextSlide()
    {
        // Slides are numbered from 1 and read at index currentSlide - 1. With 3 slides, the first
        // three calls show indices 0, 1 and 2, and the fourth call, with currentSlide 4, hides the
        // panel. An empty list hides it on the first call.
        if (currentSlide > fullMissionText.Length)
        {
            missionText.SetActive(false);
            return;
        }

        missionText.SetActive(true);
        missionText.GetComponentInChildren<Text>().text = fullMissionText[currentSlide - 1];
        currentSlide++;        
    }

    private void FillInterfaceObjects()
    {
        // Built in Start, so EnableImages and EnableInterface depend on Start having run.
        interfaceObjects = new Dictionary<GameObject, bool>();
        interfaceObjects.Add(staticInterface, staticInterface.activeSelf);
        interfaceObjects.Add(driveController, driveController.activeSelf);
        interfaceObjects.Add(driveRegime, driveRegime.activeSelf);
		// The excavator and pile-driver panels are stored with driveRegime's active flag as their
		// value; only EnableInterface reads these values.
		interfaceObjects.Add(excavatorControllers, driveRegime.activeSelf);
		interfaceObjects.Add(pileDriverControllers, driveRegime.activeSelf);
    }

    private void EnableImages(bool param)
    {
        GameObject[] keys = interfaceObjects.Keys.ToArray();

        for (int i = 0; i < keys.Length; i++)
        {
            // This overload includes the object's own Image and skips inactive children, so Images
            // under a panel that is hidden now keep their enabled state.
            Image[] images = keys[i].GetComponentsInChildren<Image>();
            for(int j = 0; j < images.Length; j++)
            {
                images[j].enabled = param;
            }            
        }
        ResetGearBox();
    }

    private void ResetGearBox()
    {
        // Deactivating and then reactivating the gearbox makes Unity call OnDisable and then
        // OnEnable on its components, so whatever they set up on enable runs again after the
        // images change.
        gearbox.SetActive(false);
        gearbox.SetActive(true);
    }

    private void RefreshInterfaceStatus()
    {
        GameObject[] keys = interfaceObjects.Keys.ToArray();
        foreach (GameObject currentObject in keys)
        {
            // This snapshot is what EnableInterface(true) later restores.
            interfaceObjects[currentObject] = currentObject.activeSelf;
        }
    }

    public void ShowCurrentLevel(int param)
    {
        // For example, param 5 shows "Level: 5".
        currentLevel.GetComponent<Text>().text = "Level: " + param;
    }

	// Switches on/off interface
    private void EnableInterface(bool param)
    {
        GameObject[] keys = interfaceObjects.Keys.ToArray();
        if (param)
        {
            foreach (GameObject currentObject in keys)
            {
                currentObject.SetActive(interfaceObjects[currentObject]);
            }
        }
        else
        {
            // Must run before the loop below. Once the objects are hidden, activeSelf is false for
            // all of them, and a later restore would keep them hidden.
            RefreshInterfaceStatus();
            foreach (GameObject currentObject in keys)
            {
                currentObject.SetActive(false);
            }
        }
    }

    private void RestartClicked()
    {
        Debug.Log("killer GUIControler RestartClicked");
        // The loading panel is shown before the game manager loads a scene.
        SetLoading();
        Managers.Game.Restart();
    }

    private void MenuClicked()
    {
        Debug.Log("killer GUIControler MenuClicked");
        SetLoading();
        Managers.Game.Menu();
    }

    private void NextLevelClicked()
    {
        SetLoading();
        Managers.Game.MoveNextLevel();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    /// <summary>
    /// Message names must match the broadcasters exactly, including "RESTAR_CLICKED" as spelled
    /// here. Unsubscribe removes the same five pairs.
    /// </summary>
    private void Subscribe()
    {
        Messenger.AddListener("PAUSE_CLICKED", PauseClicked);
        Messenger.AddListener("PLAY_CLICKED", PlayClicked);
        Messenger.AddListener("RESTAR_CLICKED", RestartClicked);
        Messenger.AddListener("MENU_CLICKED", MenuClicked);
        Messenger.AddListener("NEXT_LEVEL_CLICKED", NextLevelClicked);
    }

    private void Unsubscribe()
    {
        Messenger.RemoveListener("PAUSE_CLICKED", PauseClicked);
        Messenger.RemoveListener("PLAY_CLICKED", PlayClicked);
        Messenger.RemoveListener("RESTAR_CLICKED", RestartClicked);
        Messenger.RemoveListener("MENU_CLICKED", MenuClicked);
        Messenger.RemoveListener("NEXT_LEVEL_CLICKED", NextLevelClicked);
    }

    /* Interface PAUSE
     * Интерфейс ПАУЗА
    */
    private void PlayClicked()
    {
        // Images come back before play resumes, and the pause panel is hidden last.
        EnableImages(true);
        Managers.PauseManager.Play();
        pausePanel.SetActive(false);
    }

    private void PauseClicked()
    {
        Debug.Log("killer GUIControler PauseClicked");
        // Images under the tracked panels are hidden, not the panels themselves, so the panels'
        // active states are unchanged when play resumes.
        EnableImages(false);
        Managers.PauseManager.Pause();
        pausePanel.SetActive(true);
    }

    public void SetLoading()
    {
        loadingPanel.SetActive(true);
    }

    /* Non-drive regime interface
     * Интерфейс не-ездового режима
    */
    private void SetNonDriveInterface(int indexNonDrive)
    {
        // Drive-mode controls go off first, so only the non-drive panel of the current vehicle is
        // left.
        pileDriverControllers.SetActive(false);
        excavatorControllers.SetActive(false);
        driveRegime.SetActive(false);
        // Only the CraneTower case below changes this sprite, setting it to craneTowerDrive.
        Image imageNonDrive = rccNonDriveRegimeButton.GetComponent<Image>();
        switch (Managers.Player.currentType)
        {
            case VehicleType.ConcreteMixer:
                concreteMixerRegime.SetActive(true);
                break;
            case VehicleType.Excavator:
                excavatorRegime.SetActive(true);
                // Excavator, auto crane and pile driver broadcast CAMERA_CLICKED; the other types
                // do not.
                Messenger.Broadcast("CAMERA_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
                break;
            case VehicleType.CraneAuto:
                craneRegime.SetActive(true);
                Messenger.Broadcast("CAMERA_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
                break;
            case VehicleType.PileDriver:
                // indexNonDrive is used only for the pile driver, whose regime object holds one
                // child per mode; only that child is shown.
                NextNonDriveRegime(pileDriverRegime.transform, indexNonDrive);
                Messenger.Broadcast("CAMERA_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
                break;
            case VehicleType.ConcretePump:
                concretePumpRegime.SetActive(true);
                break;
            case VehicleType.CraneTower:
                imageNonDrive.sprite = craneTowerDrive;
                craneTowerRegime.SetActive(true);
                Camera.main.GetComponent<CameraController>().ChangeView();
                break;
            // Truck has no case here and ends up in this branch, which only logs.
            default:
                Debug.Log("No such vehicle type");
                break;
        }
    }

    /* Drive regime interface
     * Интерфейс ездового режима
    */
    private void VehicleInterfaceOff()
    {
        // Hides every vehicle panel and drive controller. SetDriveInterface calls this first, so
        // panels from a previous vehicle or mode do not stay on.
        pileDriverRegime.SetActive(false);
        concreteMixerRegime.SetActive(false);
        craneRegime.SetActive(false);
        excavatorRegime.SetActive(false);
        concretePumpRegime.SetActive(false);
        craneTowerRegime.SetActive(false);

        excavatorControllers.SetActive(false);
        pileDriverControllers.SetActive(false);
        driveRegime.SetActive(false);
    }

    public void SetInterface()
    {
        if (Managers.Player.driveRegime == PlayerManager.PlayerState.Drive)
        {
            SetDriveInterface();
        }
        else
        {
            // Non-drive mode always opens at regime index 0 here; SwitchRegime can pass another
            // index.
            SetNonDriveInterface(0);
        }
    }

    public void SetDriveInterface()
    {
        VehicleInterfaceOff();
        // Requires a child named "Image" under the button. The sprite changes only in the
        // CraneAuto case.
        Image image = rccNonDriveRegimeButton.transform.Find("Image").GetComponent<Image>();
        switch (Managers.Player.currentType)
        {
            // Truck, concrete mixer, pump and tower hide the non-drive button. Excavator, auto
            // crane and pile driver leave it as it was.
            case VehicleType.Truck:
                RCCNonDriveButton(false);
                driveRegime.SetActive(true);
                break;
            case VehicleType.ConcreteMixer:
                RCCNonDriveButton(false);
                driveRegime.SetActive(true);
                break;
            case VehicleType.Excavator:
                excavatorControllers.SetActive(true);
                break;
            case VehicleType.CraneAuto:
                driveRegime.SetActive(true);
                image.sprite = craneNonDrive;
                break;
            case VehicleType.PileDriver:
                pileDriverControllers.SetActive(true);
                break;
            case VehicleType.ConcretePump:
                RCCNonDriveButton(false);
                concretePumpRegime.SetActive(true);
                break;
            case VehicleType.CraneTower:
                RCCNonDriveButton(false);
                craneTowerRegime.SetActive(true);
                break;
        }
        // Sent for every vehicle type, after the panels are set.
        Messenger.Broadcast("ACTIVATE_DEFAULT_CAMERA", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void RCCNonDriveButton(bool enable)
    {
        rccNonDriveRegimeButton.SetActive(enable);
    }

    public void ActivateAltDriveButton()
    {
    }

    /// <summary>
    /// Shows only the child at indexChild under parentObject and makes sure the parent is active.
    /// An index out of range is logged, and GetChild still throws for it.
    /// </summary>
    public void NextNonDriveRegime(Transform parentObject, int indexChild)
    {
        int numChildren = parentObject.childCount;
        // Child indices run from 0 to childCount - 1, so an index equal to childCount is reported.
        if (indexChild >= numChildren)
        {
            Debug.Log("There is no child nubmer " + indexChild + " in " + parentObject);
        }
        for (int i = 0; i < numChildren; i++)
        {
            parentObject.GetChild(i).gameObject.SetActive(false);
        }
        // The parent is activated so the chosen child is also active in the hierarchy; otherwise
        // the child would stay invisible.
        parentObject.gameObject.SetActive(true);
        parentObject.GetChild(indexChild).gameObject.SetActive(true);
    }

    public void SwitchRegime(int indexNonDrive)
    {
        // An interstitial ad request comes first on every switch, in either direction.
        MyAdsManager.Instance.ShowRandomAds(eMyAdsTypes.Interstitial, VideoAdsContant.Interval_ControlSwitch, 4000);
        if (Managers.Player.driveRegime == PlayerManager.PlayerState.Drive)
        {
            // The player's mode changes first, then the interface is rebuilt for the new mode.
            Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.NonDrive);
            SetNonDriveInterface(indexNonDrive);
        }
        else
        {
            Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.Drive);
            SetDriveInterface();
        }
    }

    /* Win/Lose panel interface
     * Интерфейс панели выигрыша/проигрыша
    */
    public void ShowWinPanel()
    {
        Debug.Log("killer GUIControler ShowWinPanel结算");
        // Win and lose both request an inner ad, hide the control images, then show their panel.
        MyAdvertisementManager.OnShowInnerAds(10);
        EnableImages(false);
        winPanel.SetActive(true);
    }

    public void ShowLosePanel()
    {
        Debug.Log("killer GUIControler ShowLosePanel结算");
        MyAdvertisementManager.OnShowInnerAds(10);
        EnableImages(false);
        losePanel.SetActive(true);       
    }

    /* Cargo crash message
    * Оповещение о падении груза
    */
    public void SetCrash(bool param)
    {
        cargoCrash.SetActive(param);
    }

    public void SetMissionText(int tutorialNumber)
    {
        // Example: 2 tutorial parts and 3 mission parts give 5 slides. Indices 0–1 come from the
        // tutorial, and 2–4 come from the mission, read at i - 2.
        currentSlide = 1;
        tutorialTextCurrent = Managers.Text.GetTutorialText(tutorialNumber);
        missionTextCurrent = Managers.Text.GetMissionText();
        // A null tutorial or mission text counts as zero parts.
        int tutorialTextLength = tutorialTextCurrent == null ? 0 : tutorialTextCurrent.textPart.Length;
        int missionTextLength = missionTextCurrent == null ? 0 : missionTextCurrent.textPart.Length;
        fullMissionText = new string[tutorialTextLength + missionTextLength];
        for (int i = 0; i < tutorialTextLength; i++)
        {
            fullMissionText[i] = tutorialTextCurrent.textPart[i];
        }
        for (int i = tutorialTextLength; i < tutorialTextLength + missionTextLength; i++)
        {
            fullMissionText[i] = missionTextCurrent.textPart[i - tutorialTextLength];
        }

        pauseDescription.text = string.Empty;
        // The pause description joins the mission parts with no separator; a null mission adds none.
        for (int i = 0; i < missionTextLength; i++)
        {
            pauseDescription.text += missionTextCurrent.textPart[i];
        }
        // Shows slide 1 at once; later calls continue the sequence.
        ShowNextSlide();
    }

    /* Concrete button clicked
    * Кнопка подачи бетона
    */
    public void ConcreteButtonClicked()
    {
        // Flipped before the broadcast, so listeners get the new state.
        concreteStatus = !concreteStatus;
        Messenger<bool>.Broadcast("CONCRETE_BUTTON_CLICKED", concreteStatus, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /* Concrete hose button clicked
    * Кнопка перемещения шланга бетононасоса
    */
    public void ConcreteHoseButtonClicked()
    {
        // Same toggle pattern, for the pump hose.
        concreteHoseStatus = !concreteHoseStatus;
        Messenger<bool>.Broadcast("HOSE_BUTTON_CLICKED", concreteHoseStatus, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
