/*
 * Turns a Scrollbar into a one-shot lever. Start sets the handle to 1.0 and arms it, and Update
 * broadcasts CONCRETE_LEVER_CLICKED with true when the value first drops below 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeverConcrete : MonoBehaviour {

    [SerializeField]
    float leverValueCurrent;
    [SerializeField]
    Scrollbar lever;
    [SerializeField]
    bool firstPush;


	void Start () {
        lever = GetComponent<Scrollbar>();
        lever.value = 1.0f;
        leverValueCurrent = lever.value;
        firstPush = true;
                
	}
    void Update() {
        float val = lever.value;
        // Unchanged frames stop here; leverValueCurrent is copied from this same scrollbar value,
        // so exact float equality holds.
        if (val == leverValueCurrent) return;
        // A change back to 0.5 or above re-arms firstPush, so the next push below 0.5 fires again.
        if(lever.value < 0.5f && firstPush) {
            Messenger<bool>.Broadcast("CONCRETE_LEVER_CLICKED", true, MessengerMode.DONT_REQUIRE_LISTENER);
            firstPush = false;
            leverValueCurrent = val;
        } else {
            firstPush = val >= 0.5f;
            leverValueCurrent = val;
        }
    }
	
	
}
