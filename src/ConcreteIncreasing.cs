/*
 * When the ConcreteCasting film starts, raises this object's height and then advances the current
 * mission by one. A FILM_START listener starts the Grow coroutine, which waits 2.5 seconds and
 * adds 0.01 to the Y scale every 0.1 seconds until the scale passes goalValue. It then waits one
 * more second and reports progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConcreteIncreasing : MonoBehaviour 
{
    [SerializeField]
    Transform objectTransform;
    [SerializeField]
    float goalValue;

    void Start()
    {
        objectTransform = transform;

        Messenger<string>.AddListener("FILM_START", StartGrowing);
    }

    private void OnDestroy()
    {
        Messenger<string>.RemoveListener("FILM_START", StartGrowing);
    }

    void StartGrowing(string param)
    {
        if (param == "ConcreteCasting")
        {
            StartCoroutine("Grow");
        }
    }

    IEnumerator Grow()
    {
        yield return new WaitForSeconds(2.5f);

        // Example: growing from a Y scale of 0.5 to a goal of 1.0 takes about 50 steps, so roughly
        // five seconds. The loop runs while Y is at most the goal, so the scale ends just above
        // goalValue.
        while (objectTransform.localScale.y <= goalValue)
        {
            objectTransform.localScale += 0.01f * Vector3.up;
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1f);
                
        Managers.Missions.ChangeMissionProgress(1);
    }
}
