using System;

[Serializable]
public struct RandomRangedValue
{
	public float Min;
	public float Max;

	public RandomRangedValue(float _min, float _max)
	{
		Min = _min;
		Max = _max;
	}

	/// <summary>
	/// A new draw on every read, between Min and Max inclusive.
	/// </summary>
	public float floatValue
	{
		get { return UnityEngine.Random.Range(Min, Max); }
	}
}
