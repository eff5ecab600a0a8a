/*
 * Base pickup effect: optionally shrinks the object to a tenth of its size over half a second and
 * then destroys it, and spawns a pickup effect prefab.
 */
using Alg;
using DG.Tweening;
using UnityEngine;

public class PickableEffect : MonoBehaviour
{
    public LogChecker Log;
	public GameObject PrefabFxPickup;
    
	public bool DoPickupScaledown;

	public virtual void StartPickableEffect()
	{
		if (Log.Normal())
			Debug.Log(">>>>> StartPickableEffect");

        if (DoPickupScaledown)
			transform.DOScale(Vector3.one * 0.1f, 0.5f).OnComplete(() =>
			{
				Destroy(gameObject);
			});

		if (PrefabFxPickup)
		{
            Vector3 pos = transform.position;
            // The effect appears at the hero model when a GameProcessor exists, otherwise at this
            // object.
            if (GameProcessor.Instance != null)
            {
                pos = GameProcessor.Instance.HeroController.HeroModel.transform.position;
            }

			var fx = Instantiate(PrefabFxPickup, pos, Quaternion.identity);
			// Parenting to this object's parent keeps the effect alive after this object is
			// destroyed.
			fx.transform.parent = transform.parent;
		}
    }
}
