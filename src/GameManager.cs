/*
 * Holds the scene's vehicle objects and performs game-level actions. It applies the chosen
 * steering mode to each vehicle that has an RCCCarControllerV2, loads the Game and Menu scenes,
 * sets the time scale and starts the concrete-casting cutscene. Initialize builds vehicleList and
 * applies the steering type from Managers.Data. The steering helpers iterate that list, so they
 * depend on Initialize having run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour, IManager 
{
	//Данные
    [SerializeField] private GameObject crane;
    [SerializeField] private GameObject excavator;
    [SerializeField] private GameObject concreteMixer;
    [SerializeField] private GameObject concretePump;
    [SerializeField] private GameObject truck;
    [SerializeField] private GameObject pileDriver;
    [SerializeField] private GameObject craneTower;
    [SerializeField] private Transform cameraFilmAnchor;
	[SerializeField] private Camera cameraFilm;
    [SerializeField] private Camera mainCamera;
    [SerializeField] private Transform playerAnchor;
    [SerializeField] private GUIController guiController;

    /// <summary>
    /// May include vehicles without an RCC controller; the steering helpers skip those.
    /// </summary>
    private List<GameObject> vehicleList;

	private void FillVehicleList()
	{
		vehicleList = new List<GameObject>();
		vehicleList.Add (truck);
		vehicleList.Add (concreteMixer);
		vehicleList.Add (concretePump);
		vehicleList.Add (crane);
		vehicleList.Add (excavator);
		vehicleList.Add (pileDriver);
        vehicleList.Add(craneTower);
	}

	private void UseAccelerometer(bool enable)
	{
		foreach (GameObject vehicle in vehicleList) 
		{
			var rccComponent = vehicle.GetComponent<RCCCarControllerV2> ();
			if (rccComponent != null) 
			{
				rccComponent.useAccelerometerForSteer = enable;
			}
		}
	}

	private void UseSteeringWheel(bool enable)
	{
		foreach (GameObject vehicle in vehicleList) 
		{
			var rccComponent = vehicle.GetComponent<RCCCarControllerV2> ();
			if (rccComponent != null) 
			{
				rccComponent.steeringWheelControl = enable;
			}
		}
	}

	/// <summary>
	/// "Accelerometer" turns only the accelerometer on and leaves the wheel flag unchanged.
	/// "Arrows" turns both off, and "Wheel" turns the wheel on and the accelerometer off. Any other
	/// string changes nothing.
	/// </summary>
	public void SetSteeringType(string param)
	{
		if (param == "Accelerometer") 
		{
            UseAccelerometer(true);		
		}
		if (param == "Arrows") 
		{
            UseAccelerometer (false);	
			UseSteeringWheel (false);
		}
		if (param == "Wheel") 
		{
			UseAccelerometer (false);
			UseSteeringWheel (true);
		}
    }

    public void Initialize()
	{
		FillVehicleList ();
        SetSteeringType(Managers.Data.steeringType);
	}

	public GameObject GetCraneTower
	{
		get
		{
			return craneTower;
		}
	}
	public GameObject GetConcretePump
		{
			get 
			{
				return concretePump;
			}
		}
	public GameObject GetCrane
	{
		get 
		{
			return crane;
		}
	}
	public GameObject GetPileDriver
	{
		get 
		{
			return pileDriver;
		}
	}
	public GameObject GetExcavator
	{
		get 
		{
			return excavator;
		}
	}
	public GameObject GetConcreteMixer
	{
		get 
		{
			return concreteMixer;
		}
	}
	public GameObject GetTruck
	{
		get 
		{
			return truck;
		}
	}

	
	/* Level management
     * Управление уровнями
     */
	public void MoveNextLevel()
	{
        Debug.Log("killer GameManager MoveNextLevel 下一关继续");
        MyAdvertisementManager.OnShowVideoAds();
        // The mission is advanced before the Game scene reloads.
        Managers.Missions.MoveNextLevel();
		SceneManager.LoadScene ("Game");
	}

	public void Restart()
	{
        Debug.Log("killer GameManager Restart");
        SceneManager.LoadScene("Game");
	}

	public void Menu()
	{
        SceneManager.LoadScene("Menu");
	}

    /* Time speed
     * Скорость времени
     */
    public void SetTimeSpeed(int value)
	{
		// Only whole numbers are accepted: 0 freezes time, 1 is normal speed and 2 doubles it.
		UnityEngine.Time.timeScale = value;
	}

    /* Showing a film
     * Кинематографическая заставка
     */
    public void ShowFilm()
    {
		// Controls are hidden first. The player is then moved to playerAnchor and stopped if still
		// moving, and the film camera replaces the main camera before FILM_START is sent.
		guiController.TurnOffControllers ();

        Managers.Player.player.transform.position = playerAnchor.position;
        Managers.Player.player.transform.rotation = playerAnchor.rotation;
        // The comparison is with exact zero, so any remaining velocity triggers StopPlayer.
        if (Vector3.Magnitude(Managers.Player.player.GetComponent<Rigidbody>().velocity) != 0)
        {
            Managers.Player.StopPlayer(2);
        }

        cameraFilm.transform.position = cameraFilmAnchor.position;
        cameraFilm.gameObject.SetActive(true);
		mainCamera.gameObject.SetActive (false);
		Messenger<string>.Broadcast("FILM_START", "ConcreteCasting", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void Start()
    {
        Debug.Log("killer GameManager Menu Start" );
        MyAdsManager.Instance.ShowMusicButton();
    }

    public void OnDestroy()
    {
        MyAdsManager.Instance.SetMusicButtonState(-1);
    }
}
