using UnityEngine;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// Button handler that calls RateUsManager.OpenRateUsURL when clicked.
    /// </summary>
    public class ButtonRateUs : MonoBehaviour
    {
        public void OnClikedRateUs ()
        {
            RateUsManager.OpenRateUsURL ();
        }
    }
}
