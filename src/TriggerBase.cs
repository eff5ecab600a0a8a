using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of all triggers. OnHit runs IntentSequence in order, each item after its own Delay.
/// </summary>
public class TriggerBase : MonoBehaviour
{
    [Serializable]
    public class IntentSequenceItem
    {
        public IntentBase Intent;
        public float Delay;
    }

    [Tooltip("How many times the trigger may fire; 0 or less means no limit")]
    public int WorkCount;
    public List<IntentSequenceItem> IntentSequence = new List<IntentSequenceItem>();

    private int _hitCount;

    protected void OnHit()
    {
        if (WorkCount > 0 && _hitCount >= WorkCount) return;
        _hitCount++;
        RunFrom(0);
    }

    /// <summary>
    /// Items without delay apply at once; the first delayed one continues in a coroutine.
    /// </summary>
    private void RunFrom(int index)
    {
        while (index >= 0 && index < IntentSequence.Count)
        {
            if (IntentSequence[index].Delay > 0)
            {
                StartCoroutine(RunDelayed(index));
                return;
            }
            index = ApplyItem(index);
        }
    }

    private IEnumerator RunDelayed(int index)
    {
        yield return new WaitForSeconds(IntentSequence[index].Delay);
        RunFrom(ApplyItem(index));
    }

    /// <summary>
    /// Returns the index of the next item, or -1 to end the run.
    /// </summary>
    private int ApplyItem(int index)
    {
        var intent = IntentSequence[index].Intent;
        var jump = intent as IntentSequenceGoto;
        if (jump != null) return jump.IntentIndexGoto;
        if (intent is IntentSequenceInterrupt) return -1;
        intent.Apply();
        return index + 1;
    }
}
