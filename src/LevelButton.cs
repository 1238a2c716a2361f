/*
 * Click broadcasts LEVEL_BUTTON_CLICKED. The static counter is shared by all level buttons, so
 * only the first one enabled requests an ad, until any one of them is disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour 
{
    public void Click()
    {
        Messenger.Broadcast("LEVEL_BUTTON_CLICKED");
    }

    public static int counter = 0;
    public void OnEnable()
    {
        if (counter == 0)
        {
            Debug.Log("killer LevelButton OnEnable任务页广告");
            MyAdvertisementManager.OnShowInnerAds(10);
            counter++;
        }
    }
    public void OnDisable()
    {
        counter = 0;
    }
}
