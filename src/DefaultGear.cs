/*
 * Resets the gear display to drive whenever this object is enabled or disabled. The D object,
 * image and button are switched on and the R ones off, so each enable and each disable leaves
 * drive showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefaultGear : MonoBehaviour 
{
    [SerializeField]
    GameObject gearD;
    [SerializeField]
    GameObject gearR;
    [SerializeField]
    Image gearDImage;
    [SerializeField]
    Image gearRImage;
    [SerializeField]
    Button gearDButton;
    [SerializeField]
    Button gearRButton;

    void OnEnable()
    {
        gearD.SetActive(true);        
        gearDImage.enabled = true;        
        gearDButton.enabled = true;

        gearR.SetActive(false);
        gearRButton.enabled = false;
        gearRImage.enabled = false;        
    }

    void OnDisable()
    {
        gearD.SetActive(true);
        gearDImage.enabled = true;
        gearDButton.enabled = true;

        gearR.SetActive(false);
        gearRButton.enabled = false;
        gearRImage.enabled = false;
    }
}
