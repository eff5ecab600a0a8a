using Alg;
using Mechanic;
using Mechanic.Controller;
using UnityEngine;

/// <summary>
/// Logic for deleting objects far away from the hero
/// </summary>
public class DestroyOnDistance : MonoBehaviour
{
    /// <summary>
    /// The first check runs 7 s after Start, then every 7 s.
    /// </summary>
    private static readonly float RepeatRate = 7f;
    /// <summary> This value must be shorter then the "far plane" option of th camera</summary>
    private static readonly float Distance = 35f;

    private HeroControllerBase _heroController;

    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        // With no GameProcessor, nothing is scheduled and the object is never removed by this
        // script.
        if (Singleton<GameProcessor>.Instance == null) return; //editor mode
        _heroController = Singleton<GameProcessor>.Instance.HeroController;
        InvokeRepeating("LongDistanceDie", RepeatRate, RepeatRate);
    }

    /// <summary>
    /// delete the object when it is far away.
    /// </summary>
    private void LongDistanceDie()
    {
        Vector3 lastHeroPosition = _heroController.GetLastAttachedPosition();

        //do not use absolute positions, because blocks could randomly flip over the X and Z axes
        if ((lastHeroPosition.x - Distance > gameObject.transform.position.x))
        {
            // Reached when the object's x is more than 35 below the hero's last attached x. For
            // example, a hero at x 100 removes objects below x 65; other axes are ignored.
            Destroy(gameObject);
            return;
        }
    }
}
