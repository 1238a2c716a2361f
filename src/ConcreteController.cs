/*
 * Shows a concrete particle effect only while the player is in the correct zone. A
 * CONCRETE_LEVER_CLICKED message toggles the particles and starts the film only when correctZone
 * is true, which ReachCorrectZone sets.
 */
using UnityEngine;

public class ConcreteController : MonoBehaviour 
{
    [SerializeField]
    GameObject concreteParticle;

    [SerializeField]
    bool correctZone;

    void Start () 
    {
        Messenger<bool>.AddListener("CONCRETE_LEVER_CLICKED", EnableConcrete);
        correctZone = false;
	}

    private void OnDestroy()
    {
        Messenger<bool>.RemoveListener("CONCRETE_LEVER_CLICKED", EnableConcrete);
    }

    void EnableConcrete(bool param)
    {
        // Lever messages outside the zone are ignored, so the particle state stays as it was.
        if (correctZone)
        {
            concreteParticle.SetActive(param);
            Managers.Game.ShowFilm();
        }
    }
    
    public void ReachCorrectZone(bool param)
    {
        correctZone = param;
    }
}
