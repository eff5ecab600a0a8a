/*
 * Deactivates this object on Awake while the private flag keeps its default of true.
 */
using UnityEngine;

public class DebugCameras : MonoBehaviour
{
    bool isDisableOnRun = true;

    void Awake()
    {
        gameObject.SetActive(!isDisableOnRun);
    }
}
