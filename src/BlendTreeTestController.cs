using UnityEngine;
using Mechanic.Geometry;
using Mechanic.Controller;

/// <summary>
/// Test helper that drives the Blend parameter from the inspector; animator speed runs from 1 at
/// blend 0 to 4 at blend 1.
/// </summary>
public class BlendTreeTestController : MonoBehaviour {

    [Range(0f, 1f)]
    public float blendRange;
    private Animator animator;
    // Use this for initialization
    private void Start ()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update () 
    {
        animator.speed = 1f + blendRange * 3f;
        animator.SetFloat("Blend", blendRange);
    }
}
