/*
 * Numeric effect that adds to or multiplies one attribute.
 */
using UnityEngine;

[System.Serializable]
public class EffectNumber : Effect {
    public EffectNumberType type;
	public AttrNumberType targetAttr;
	public double value;
    public bool permanent = false;

    private double baseValue;

	public virtual void Start ()
	{
		baseValue = value;
	}
	
	/// <summary>
	/// Grows by the value recorded in Start, not the current one: SUM 5 stacked twice gives 15.
	/// </summary>
	public virtual void StackValue ()
	{
		if (type == EffectNumberType.SUM)
			value += baseValue;
		
		if (type == EffectNumberType.MULTIPLY)
			value *= baseValue;
	}

    public override string ToString()
    {
        return gameObject.name;
    }
}
