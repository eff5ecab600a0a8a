/*
 * Holds a pivot transform reference and has no behaviour.
 */
using UnityEngine;

public class Crate : MonoBehaviour
{
    public Transform Pivot;
}
