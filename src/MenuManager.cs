/*
 * Drives the level-select menu. Start initializes the DataManager found on dataContainer, unlocks
 * the buttons for allowed levels, and attaches a MissionButton to the button named
 * FirstLocationButton. LoadGame records the chosen level in that data, saves it, shows the loading
 * panel and loads the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour 
{
    [SerializeField]
    GameObject[] levelButtons;
    [SerializeField]
    GameObject loadingMenu;
    [SerializeField]
    GameObject dataContainer;

    public static DataManager Data;
		
	public void Start () 
	{
        Data = dataContainer.GetComponent<DataManager>();
        // Initialize runs before UpdateAllowedLevels, which reads Data.maxLevel.
        Data.Initialize();
        UpdateAllowedLevels();
        Debug.Log("killer MenuManager Start");
        MyAdsManager.Instance.SetMusicButtonState(-1);


        // Finds the first active Button named FirstLocationButton; break ensures that only one
        // MissionButton is added even if the name repeats.
        Button[] lst = GameObject.FindObjectsOfType<Button>();
        for (int i = 0; i < lst.Length; i++)
        {
            if (lst[i].name == "FirstLocationButton")
            {
                lst[i].gameObject.AddComponent<MissionButton>();
                break;
            }
        }
	}
	public void CheckFirstRun() 
    {
	}

    public void LoadGame(int loadingLevel)
    {

        //NOTE set current level to loading level
        Data.currentLevel = loadingLevel;
        // Saving before LoadScene writes currentLevel to persistent data before this menu scene is
        // replaced.
        Data.Save();
        loadingMenu.SetActive(true);
        Debug.Log("killer GameManager LoadGame：" + loadingLevel);

        SceneManager.LoadScene("Game");
    }

    public void ChooseSteering(int indexSteeringType)
    {
    }
  
	private void UpdateAllowedLevels() 
    {
        LockAllLevels();

        // After everything is locked, the first maxLevel buttons are unlocked. For example,
        // maxLevel 3 unlocks indices 0 to 2 and leaves the rest locked. maxLevel must not exceed
        // levelButtons.Length.
        for (int i = 0; i < Data.maxLevel; i++) {			
            levelButtons[i].transform.FindChild("Text").GetComponent<Text>().enabled = true;
            levelButtons[i].transform.FindChild("ImageLock").GetComponent<Image>().enabled = false;
            Button outerButton = levelButtons[i].GetComponent<Button>();
            outerButton.enabled = true;
        }
    }

    /// <summary>
    /// A locked button hides its Text label, shows ImageLock and has its Button disabled.
    /// </summary>
    private void LockAllLevels() {
        for (int i = 0; i < levelButtons.Length; i++) {
            levelButtons[i].transform.FindChild("Text").GetComponent<Text>().enabled = false;
            levelButtons[i].transform.FindChild("ImageLock").GetComponent<Image>().enabled = true;
            Button outerButton = levelButtons[i].GetComponent<Button>();
            outerButton.enabled = false;
        }
	}
}
