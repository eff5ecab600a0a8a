/*
 * Maps the hero's animation states and speed onto Animator parameters. Start applies
 * InitialAnimationState. SetState sets one bool or trigger per state, and ChangeSpeed passes the
 * raw speed and a normalized blend. OnWokeUp passes the wake-up on to the stepper hero controller.
 */
using UnityEngine;
using Mechanic.Controller;

public class HeroAnimationController : MonoBehaviour {

    public enum HeroAnimationState
    {
        IdleSleep,
        Idle,
        Running,
        FallingDown,
        Jumping,
        Ending,
    }

    public Animator HeroAnimator;

    public int walkFrameRate = 30;
    public int walkFrameLenght = 29;

    public HeroAnimationState InitialAnimationState { get; set; }

    // Use this for initialization
    void Start () 
    {
        this.SetState(this.InitialAnimationState);
    }

    public void SetState(HeroAnimationState animState)
    {
        // Jumping matches no branch, so it leaves the animator unchanged; only the Idle branch
        // clears the running bool.
        if (animState == HeroAnimationState.Running) //running
        {
            HeroAnimator.SetBool("running", true);
        }
        else if (animState == HeroAnimationState.FallingDown) //falling down
        {
            HeroAnimator.SetBool("falling", true);
        }
        else if (animState == HeroAnimationState.IdleSleep) //sleeping
        {
            HeroAnimator.SetTrigger("sleeping");
        }
        else if (animState == HeroAnimationState.Idle) //idle
        {
            HeroAnimator.SetTrigger("idle");
            HeroAnimator.SetBool("running", false);
        }
        else if (animState == HeroAnimationState.Ending) //ending 
        {
            HeroAnimator.SetTrigger("endLevel");
        }
    }

    float runL = -1f;
    float runR = -1f;
    public void ChangeSpeed(float speed, float minSpeed, float maxSpeed)
    {
        HeroAnimator.SetFloat("speed", speed);
        // Example: speed 6 with a range of 4 to 8 gives a blend of 0.5; speeds outside the range
        // give values below 0 or above 1. maxSpeed must differ from minSpeed.
        float blend = (speed - minSpeed) / (maxSpeed - minSpeed);

        HeroAnimator.SetFloat("Blend", blend);
    }

    /// <summary>
    /// Expects the current hero controller to be a HeroControllerStepper.
    /// </summary>
    public void OnWokeUp()
    {
        (Alg.Singleton<GameProcessor>.Instance.HeroController as HeroControllerStepper).OnWokeUp();
    }

    public void RestartRunning()
    {
        HeroAnimator.SetTrigger("restartRunning");
    }

    // Update is called once per frame
    void Update () {
	
	}
}
