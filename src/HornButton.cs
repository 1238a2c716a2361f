/*
 * Plays the horn while the button is held. Pointer down and up set a flag, and Update starts the
 * AudioSource whenever it is not playing while held, so the clip restarts if it ends. When the
 * button is not held, Update stops it every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq.Expressions;

public class HornButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
    private Button hornBtn;
    private AudioSource hornSound;
    private bool playSound;

    void OnEnable () 
	{
        playSound = false;
        hornSound = GetComponent<AudioSource>();
	}

    //привязана к кнопке клаксона
    public void OnPointerDown(PointerEventData eventData)
    {
        playSound = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        playSound = false;
    }

    void Update()
    {
        if (playSound)
        {
            if (!hornSound.isPlaying)
            {
                hornSound.Play();
            }
        }
        else
        {
            hornSound.Stop();
        }
    }
}
