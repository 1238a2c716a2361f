/*
 * Click broadcasts MENU_CLICKED with no listener required; the shared static counter becomes 1 on
 * enable and 0 on disable.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

    public static int counter;	

    public void Click() {
        Messenger.Broadcast("MENU_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void OnEnable() {
        if (counter == 0) {
            counter++;
        }
    }	

    public void OnDisable() {
        counter = 0;
    }
}
