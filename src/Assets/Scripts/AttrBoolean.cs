/*
 * Holds a boolean attribute with a base and a current value; Recalculate rebuilds the current
 * value from effects and logs it through the Debugger.
 */
using UnityEngine;

[System.Serializable]
public class AttrBoolean {
	public AttrBooleanType type;
	public bool baseValue;
	public bool currentValue;

	public virtual bool GetCurrentValue ()
    {
        return currentValue;
    }

	public virtual void Reset ()
	{
		currentValue = baseValue;
	}

    public virtual bool IsBaseValue () 
    {
        return currentValue == baseValue;
    }

	public virtual void Recalculate (System.Collections.Generic.List<EffectBoolean> effects)
	{
		currentValue = baseValue;

		// Any false effect forces false and stops; otherwise a non-empty list gives true and an
		// empty list keeps the base.
		foreach (EffectBoolean effect in effects) {
			if (effect.value == false) {
				currentValue = false;
				break;
			}
			currentValue = effect.value;
		}
		Debugger.instance.Log(type.ToString() + ", " + currentValue);
	}
}
