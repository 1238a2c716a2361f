/*
 * Shows a rating as a row of star images and announces the chosen rating through a static event.
 * Awake makes every star transparent, and OnClicked fills stars up to the clicked index by setting
 * their image alpha.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TalroDor.VSRATE
{
    public class StarsManager : MonoBehaviour
    {
        public delegate void OnNewratingEventHandler (int index);
        public static event OnNewratingEventHandler onNewratingEvent;

        public GameObject[] stars;

        void Awake ()
        {
            for (int i = 0; i < stars.Length; i++)
            {
                SetColorAlpha (stars [i], 0);
            }
        }

        public void OnClicked (int num)
        {
            // num is zero-based: with five stars and num 2, stars 0 to 2 become opaque and stars 3
            // and 4 transparent; num must be below stars.Length.
            for (int i = 0; i <= num; i++)
            {
                SetColorAlpha (stars [i], 1f);
            }
            for (int i = num + 1; i < stars.Length; i++)
            {
                SetColorAlpha (stars [i], 0f);
            }

            if (onNewratingEvent != null)
            {
                onNewratingEvent (num);
            }        
        }

        void SetColorAlpha (GameObject obj, float alpha)
        {
            Color color = obj.GetComponent<Image> ().color;
            color.a = alpha;
            obj.GetComponent<Image> ().color = color;
        }
    }
}
