/*
 * Moves a trigger-sphere marker along a mission's route and keeps an arrow pointing at it.
 * Navigator places the marker on checkpoint 0, or on the finish if there are no checkpoints. Each
 * CHECKPOINT_ENTERED message then moves it to the checkpoint whose index follows the entered one,
 * falling back to the finish when none has that index. correct_zone tells whether the player is
 * inside the sphere or navigation is off. Entering the sphere hides the arrow and leaving shows it
 * again.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SphereCollider))]
public class TaskController : MonoBehaviour
{
    public Transform arrow;
    public bool correct_zone = false;
    public float radiuses = 0;
	
    private int nextCheckpointIndex = -1;
    
    private int ID = 0;
    private int currentMission;
    private Vector3 startPosition = new Vector3();
    private Transform finishPosition;
    private Checkpoint[] checkpoints;
    private Vector3 tmpVect3 = new Vector3();

    public void SetNewTarget(Transform target) {
        transform.position = target.position;
    }

    IEnumerator CrUpdateArrow()
    {
        // The loop runs only while radiuses is nonzero, so with radiuses at 0 the arrow is never
        // turned.
        while (radiuses != 0)
        {
            arrow.LookAt(transform);
            tmpVect3 = arrow.eulerAngles;
            // Pitch is overwritten after LookAt while the aimed yaw is kept: 60 degrees when the
            // main camera is above the arrow, 100 otherwise.
            tmpVect3.x = Camera.main.transform.position.y > arrow.position.y ? 60 : 100;
            arrow.eulerAngles = tmpVect3;
            
            yield return null;
        }
    }

    void Start() {
        Messenger<int>.AddListener("CHECKPOINT_ENTERED", OnCheckpointEnter);
    }

    public void OnDestroy() {
        Messenger<int>.RemoveListener("CHECKPOINT_ENTERED", OnCheckpointEnter);
    }

    void OnCheckpointEnter(int checkpointIndex) {  
       
        // For example, entering checkpoint 2 targets index 3; if no checkpoint carries 3,
        // FindNextCheckpoint sends the marker to the finish.
        nextCheckpointIndex = checkpointIndex + 1;
        FindNextCheckpoint();
    }

    void FindNextCheckpoint() {
        // Indices are matched by value, not by array position, so the child order of checkpoints
        // does not matter.
        for (int i = 0; i < checkpoints.Length; ++i) {
            if (checkpoints[i].checkpointIndex == nextCheckpointIndex) {
                transform.position = checkpoints[i].transform.position;
                return;
            }
        }
        transform.position = finishPosition.position;
    }

    public void Navigator(Mission currentMission) {
        if (currentMission.positionFinish == null) {
            Activate(false);
            return;
        }
        Activate(true);
        checkpoints = currentMission.checkpoints.GetComponentsInChildren<Checkpoint>();
        finishPosition = currentMission.positionFinish;
        // Starts at index 0, so the first target is the checkpoint numbered 0, not the first one
        // found.
        nextCheckpointIndex = 0;
        
        if (checkpoints != null && checkpoints.Length > 0) {
            FindNextCheckpoint();
        }
        else {
            transform.position = finishPosition.position;
        }
        StartCoroutine(CrUpdateArrow());
    }

    public void Navigate(Transform finishPosition) {
       
    }

    public void Navigatef(Transform targetPosition)
    {
        if (targetPosition != null)
        {
            Activate(true);
            transform.position = targetPosition.position;
            StartCoroutine(CrUpdateArrow());
        }
        else
        {
            Activate(false);
        }
    }

    private void Activate(bool enable) {
        gameObject.SetActive(enable);
        GetComponent<SphereCollider>().enabled = enable;
        arrow.gameObject.SetActive(enable);
        // correct_zone is the inverse of enable, so while navigation is off it reads true.
        // Deactivating the object also stops its coroutines, ending the arrow loop.
        correct_zone = !enable;
    }

    public void ActivateOld(Vector3 start, Vector3 finish)
    {
        StartCoroutine(CrUpdateArrow());
        // With no radius, the zone counts as reached at once, and the coroutine started above ends
        // at its first check.
        if (radiuses == 0)
        {
            GetComponent<SphereCollider>().enabled = false;
            correct_zone = true;
            if (arrow != null) arrow.gameObject.SetActive(false);
        }
        else
        {
            transform.position = finish;
            GetComponent<SphereCollider>().enabled = true;
            GetComponent<SphereCollider>().radius = radiuses;
            arrow.gameObject.SetActive(true);
            correct_zone = false;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Only colliders tagged Player change the zone state.
        if (col.tag != "Player") return;

        correct_zone = true;
        arrow.gameObject.SetActive(false);
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag !="Player") return;

        correct_zone = false;
        arrow.gameObject.SetActive(true);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawSphere(transform.position, radiuses);
    }
}
