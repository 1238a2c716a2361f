/*
 * Button that toggles the rating window and keeps its label matched to whether the window is
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TalroDor.VSRATE
{
    public class ButtonShowRatingWindows : MonoBehaviour
    {
        public Text text;

        // Update is called once per frame
        void Update ()
        {
            // The label is rewritten every frame, so it also follows visibility changes made
            // elsewhere.
            SetText ();
        }

        public void OnClicked ()
        {
            RateUsManager.ShowRateUs (!RateUsManager.RateUsIsVisible ());
        }

        void SetText ()
        {
            if (RateUsManager.RateUsIsVisible ())
            {
                text.text = "Hide Rating Windows";
            }
            else
            {
                text.text = "Show Rating Windows";
            }
        }
    }
}
