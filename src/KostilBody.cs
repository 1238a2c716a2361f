/*
 * A coroutine started on enable damps sudden velocity changes of SelfRigidbody and caps its yaw
 * spin; SelfRigidbody must be assigned before enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class KostilBody : MonoBehaviour
{
    public Rigidbody SelfRigidbody;
    public bool isTrailer;
    public Rigidbody carRigidbody;
    private Vector3 currentVel;
    public Vector3 curentVelosVector3 = new Vector3();
    public Vector3 oldVelosVector3 = new Vector3();
    public float RangeLimitChange = 0.5f;
    public float downChange = 0.9f;
    public float angularChange = 0.1f;
    public bool isBot = true;

    private void OnEnable()
    {
        currentVel = SelfRigidbody.velocity;
        StartCoroutine(UpdateVelocity());
    }

    System.Collections.IEnumerator UpdateVelocity()
    {
        while (true)
        {
            curentVelosVector3 = SelfRigidbody.velocity;

            yield return new WaitForFixedUpdate();

            // Compares the velocity sampled before the physics-step wait with the one stored at
            // the end of the last pass. With RangeLimitChange 0.5 and downChange 0.9, a jump of
            // 0.7 sets velocity to old × 0.9, and a jump of 1.0 or more sets it to old × 0.81.
            float distanceDelta = Vector3.Distance(oldVelosVector3, curentVelosVector3);
            if (distanceDelta > RangeLimitChange)
            {
                if (distanceDelta < RangeLimitChange * 2)
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange, oldVelosVector3.y * downChange, oldVelosVector3.z * downChange);
                }
                else
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange * downChange, oldVelosVector3.y * downChange * downChange, oldVelosVector3.z * downChange * downChange);
                }
            }
            // oldVelosVector3 starts at zero, so on the first pass a body moving faster than
            // RangeLimitChange is set to zero velocity.
            oldVelosVector3 = SelfRigidbody.velocity;
            
            // Yaw rate is clamped to ±angularChange, 0.1 by default.
            if (SelfRigidbody.angularVelocity.y > angularChange)
            {
                SelfRigidbody.angularVelocity = new Vector3(SelfRigidbody.angularVelocity.x, angularChange, SelfRigidbody.angularVelocity.z);
            }
            if(SelfRigidbody.angularVelocity.y < -angularChange)
            {
                SelfRigidbody.angularVelocity = new Vector3(SelfRigidbody.angularVelocity.x, -angularChange, SelfRigidbody.angularVelocity.z);
            }
            // With two waits per pass, the checks run on every second physics step.
            yield return new WaitForFixedUpdate();
        }
    }
}
