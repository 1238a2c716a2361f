/*
 * Controls which of five menu panels are shown; Initialize shows only the start menu and hides the
 * other four.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    [SerializeField]
    private GameObject startMenu;
    [SerializeField]
    private GameObject steeringMenu;
    [SerializeField]
    private GameObject missionsMenu;
    [SerializeField]
    private GameObject levelsMenu;
    [SerializeField]
    private GameObject loadingMenu;

    public void Initialize ()
    {
        startMenu.SetActive (true);
        steeringMenu.SetActive (false);
        missionsMenu.SetActive (false);
        levelsMenu.SetActive (false);
        loadingMenu.SetActive (false);
    }

    /// <summary>
    /// Hides every panel, including the start menu, so none of the five stays visible.
    /// </summary>
    public void ChooseSteering ()
    {
        startMenu.SetActive (false);
        steeringMenu.SetActive (false);
        missionsMenu.SetActive (false);
        levelsMenu.SetActive (false);
        loadingMenu.SetActive (false);
    }
}
