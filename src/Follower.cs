/*
 * Each frame eases this object toward the target's position plus an offset; velocity persists
 * between frames for SmoothDamp.
 */
using UnityEngine;

public class Follower : MonoBehaviour {

    public Transform Target;
    public Vector3 targetOffset;
    public float smoothTime = 0.3f;
    private Vector3 velocity = Vector3.zero;


    private void Update()
    {
        if (Target == null)
            return;
        transform.position = Vector3.SmoothDamp(transform.position, Target.position + targetOffset, ref velocity, smoothTime);
    }


}
