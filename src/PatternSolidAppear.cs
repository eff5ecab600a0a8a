/*
 * Empty component class that declares no fields or methods.
 */
using Mechanic.Geometry;
using UnityEngine;

public class PatternSolidAppear : MonoBehaviour
{
}
