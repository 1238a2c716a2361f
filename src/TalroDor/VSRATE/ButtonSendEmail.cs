using UnityEngine;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// Button handler that calls RateUsManager.SendEmail when clicked.
    /// </summary>
    public class ButtonSendEmail : MonoBehaviour
    {
        public void OnClikedSendEmail ()
        {
            RateUsManager.SendEmail ();
        }

    }
}
