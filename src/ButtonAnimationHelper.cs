/*
 * Restarts the Dust object by deactivating and then reactivating it.
 */
using UnityEngine;

public class ButtonAnimationHelper : MonoBehaviour
{
    public GameObject Dust;

    void ShowDust()
    {
        Dust.SetActive(false);
        Dust.SetActive(true);
    }
}
