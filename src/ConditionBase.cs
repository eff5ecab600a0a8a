/*
 * Holds a public flag that derived components set and TriggerCondition reads.
 */
using UnityEngine;


public class ConditionBase : MonoBehaviour
{
	public bool IsConditionMet { get; set; }
}
