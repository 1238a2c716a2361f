using UnityEngine;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// Button handler that calls RateUsManager.HideRateUsWindows when clicked.
    /// </summary>
    public class ButtonClose : MonoBehaviour
    {
        public void OnClickedClose ()
        {
            RateUsManager.HideRateUsWindows ();
        }
    }
}
