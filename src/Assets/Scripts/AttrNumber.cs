/*
 * Holds a clamped numeric attribute: Recalculate rebuilds the current value from the base and a
 * list of number effects, while ModifyPermanently and permanent effects change the base itself.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AttrNumber {
	public AttrNumberType type;
	public double baseValue;
	public double roofLimit;
	public double floorLimit;
	public double currentValue;

    /// <summary>
    /// IsBaseValue returns this flag instead of comparing values; it is true only from Reset until
    /// the next modify or recalculate.
    /// </summary>
    private bool reseted = false;

	public virtual double GetCurrentValue ()
    {
        return currentValue;
    }

	public virtual void Reset ()
	{
        reseted = true;
        currentValue = baseValue;
    }

    public virtual bool IsBaseValue() 
    {
        return reseted;
    }

    /// <summary>
    /// Only the base is changed and clamped; currentValue stays as it is until the next
    /// Recalculate.
    /// </summary>
    public virtual void ModifyPermanently (EffectNumber effect) 
    {
        reseted = false;

        if (effect.type == EffectNumberType.SUM)
            baseValue += effect.value;

        if (effect.type == EffectNumberType.MULTIPLY)
            baseValue *= effect.value;

        if (baseValue > roofLimit)
            baseValue = roofLimit;

        if (baseValue < floorLimit)
            baseValue = floorLimit;
    }

	public virtual void Recalculate (System.Collections.Generic.List<EffectNumber> effects)
	{
        reseted = false;

		List<EffectNumber> sumEffects = new List<EffectNumber> ();
		List<EffectNumber> multEffects = new List<EffectNumber> ();
		
		// Any type other than SUM is treated as a multiplier.
		for (int i = 0; i < effects.Count; i++) {
			if (effects[i].type == EffectNumberType.SUM) {
				sumEffects.Add (effects [i]);
			} else {
				multEffects.Add (effects [i]);
			}
		}
		
		// Multipliers apply before sums whatever the list order: base 10 with SUM 5 and MULTIPLY 2
		// gives 10×2+5 = 25.
		currentValue = baseValue;

		foreach (EffectNumber effect in multEffects) {
			currentValue *= effect.value;

            // Permanent effects also fold into the unclamped base, so each later Recalculate
            // builds on them again.
            if (effect.permanent) {
                baseValue *= effect.value;
            }
		}
		
		foreach (EffectNumber effect in sumEffects) {

			currentValue += effect.value;

            if (effect.permanent) {
                baseValue += effect.value;
            }
		}

        if (currentValue > roofLimit)
            currentValue = roofLimit;

        if (currentValue < floorLimit)
            currentValue = floorLimit;
	}
}
