using UnityEngine;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// Shows and hides the rate-us window of the scene it is in. The rate button opens this app's
    /// store page, the e-mail button a mail to the address set here.
    /// </summary>
    public class RateUsManager : MonoBehaviour
    {
        [SerializeField] private GameObject rateUsWindow;
        [SerializeField] private string email;

        /// <summary>
        /// Set in Awake, so the static calls reach the window of the loaded scene.
        /// </summary>
        private static RateUsManager instance;

        void Awake ()
        {
            instance = this;
        }

        public static void ShowRateUsMessage ()
        {
            ShowRateUs (true);
        }

        public static void HideRateUsWindows ()
        {
            ShowRateUs (false);
        }

        public static void ShowRateUs (bool show)
        {
            instance.rateUsWindow.SetActive (show);
        }

        public static bool RateUsIsVisible ()
        {
            return instance.rateUsWindow.activeSelf;
        }

        public static void OpenRateUsURL ()
        {
            // Store page for this app, keyed by its bundle identifier.
            Application.OpenURL ("market://details?id=" + Application.bundleIdentifier);
        }

        public static void SendEmail ()
        {
            Application.OpenURL ("mailto:" + instance.email);
        }
    }
}
