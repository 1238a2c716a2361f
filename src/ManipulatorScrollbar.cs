/*
 * Gives a Scrollbar a spring-back value. While the pointer is held, value copies the scrollbar
 * each frame; on release or disable, both the handle and value snap back to the 0.5 centre.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ManipulatorScrollbar : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    
    public bool pressed = false;
    public float value = 0.5f;
    void Awake()
    {
        GetComponent<Scrollbar>().value = 0.5f;
        value = 0.5f;
        pressed = false;
    }
    void Update()
    {
        if (pressed)
        {
            // value only follows the scrollbar while pressed. Release sets it back to 0.5 with the
            // handle.
            value = GetComponent<Scrollbar>().value;
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
        GetComponent<Scrollbar>().value = 0.5f;
        value = 0.5f;
    }
    /// <summary>
    /// Resets here too, so a control disabled while held comes back centred and unpressed.
    /// </summary>
    void OnDisable()
    {
        pressed = false;
        GetComponent<Scrollbar>().value = 0.5f;
        value = 0.5f;
    }
}
