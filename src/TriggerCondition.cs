/*
 * Polls its ConditionBase array each frame and fires the trigger hit once the count of met
 * conditions satisfies And, Or or Xor.
 */
using UnityEngine;

public class TriggerCondition : TriggerBase
{
	public enum CkeckWay
	{
		And,
		Or,
		Xor
	}
	public ConditionBase[] Conditions;
	public CkeckWay CheckWay;
	bool[] _conditionLine;
	bool _isConditionsMet;

	public void Awake()
	{
		// Conditions must already be assigned here, because the buffer is sized once from its
		// length.
		_conditionLine = new bool[Conditions.Length];
	}

	public void OnConditionsMet()
	{
		OnHit();
	}

	public void Update()
	{
		// Once the check passes, polling stops, so Update fires OnHit only once.
		if (_isConditionsMet)
			return;


		int onCnt = 0;
		for (int i = 0; i < Conditions.Length; i++)
		{
			_conditionLine[i] = Conditions[i].IsConditionMet;
			onCnt += (!_conditionLine[i] ? 0 : 1);

		}

		if (CheckWay == CkeckWay.And)
		{
			// With an empty array, And passes at once because 0 equals 0.
			_isConditionsMet = (onCnt == _conditionLine.Length);
		}
		else if (CheckWay == CkeckWay.Or)
		{
			_isConditionsMet = (onCnt > 0);
		}
		else if (CheckWay == CkeckWay.Xor)
		{
			// Xor means exactly one condition is met; with three conditions and two met, it fails.
			_isConditionsMet = (onCnt == 1);
		}

		if (_isConditionsMet)
		{
			OnHit();
		}
	}
}
