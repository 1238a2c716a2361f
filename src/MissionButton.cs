/*
 * The first enable in a run creates the game controller and clears the first-in-game flag, while
 * later enables request an interstitial.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour {
  public static  int counter = 0;

	//events
	public void OnEnable() {
        Debug.Log("killer MissionButton OnEnable主页广告");

        if (!MyAdvertisementManager.isFirstInGame)
        {

            // With 10, the 0–9 random roll always passes, so the request is always made.
            MyAdvertisementManager.OnShowInnerAds(10);
        }
        else { 
 
            MyGameManagerController.GetInstance();
            MyAdvertisementManager.isFirstInGame = false;
        }



        if (counter == 0)
        {
            counter = counter + 1;
           
        }
    }

	public void OnDisable() {
       
			counter = 0;
      
	}
}
