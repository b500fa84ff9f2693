/*
 * Holds a unit's number and boolean attributes and mirrors their current values into plain fields.
 * The manager sends the active effects for each attribute type. An attribute already at its base
 * value with no effects is left alone. Otherwise it is recalculated, or reset when its effects are
 * gone, and the mirrored field is refreshed. Changes to stun are also passed to Unit.OnStun.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(Unit))]
[RequireComponent(typeof(StatusEffectsManager))]
public class UnitAttributes : MonoBehaviour {
	
	/// <summary>
	/// Lookups take the first entry of a type; a type with no entry makes its recalculation a
	/// no-op.
	/// </summary>
	public List<AttrNumber> numbers;
	public List<AttrBoolean> booleans;
	
	[Header("Primitives")]
	public double health;
	public double moveSpeed;
	public bool stun;
	
	private Unit unit;
	
	/// <summary>
	/// The unit must be fetched first, because updating the boolean primitives calls unit.OnStun.
	/// </summary>
	public virtual void Start () {
		unit = GetComponent(typeof(Unit)) as Unit;
		foreach (AttrNumber n in numbers) {
			n.Reset();
			UpdatePrimitiveNumber(n);
		}
		
		foreach (AttrBoolean b in booleans) {
			b.Reset();
			UpdatePrimitiveBoolean(b);
		}
	}

	private AttrNumber GetAttrNumber (AttrNumberType targetType) {
		foreach (AttrNumber attr in numbers) {
			if (attr.type == targetType) {
				return attr;
			}
		}
		return null;
	}
	
	private AttrBoolean GetAttrBoolean (AttrBooleanType targetType) {
		foreach (AttrBoolean attr in booleans) {
			if (attr.type == targetType) {
				return attr;
			}
		}
		return null;
	}

	public virtual void RecalculateAttrNumber (AttrNumberType type, List<EffectNumber> effectsNumber) {
		var attr = GetAttrNumber(type);
		if (attr == null) return;
		// Nothing changes, so the primitive is not pushed again.
		if (attr.IsBaseValue() && effectsNumber.Count == 0) return;
		if (effectsNumber.Count > 0) {
			attr.Recalculate(effectsNumber);
		} else {
			// The last effect was removed while the value differed from base.
			attr.Reset();
		}
		UpdatePrimitiveNumber(attr);
	}
	
	public virtual void RecalculateAttrBoolean (AttrBooleanType type, List<EffectBoolean> effectsBoolean) {
		var attr = GetAttrBoolean(type);
		if (attr == null) return;
		if (attr.IsBaseValue() && effectsBoolean.Count == 0) return;
		if (effectsBoolean.Count > 0) {
			attr.Recalculate(effectsBoolean);
		} else {
			attr.Reset();
		}
		UpdatePrimitiveBoolean(attr);
	}
	
	/// <summary>
	/// UpdatePrimitiveNumber is not called, so the mirrored field keeps its old value until
	/// something later pushes it.
	/// </summary>
	public virtual void ModifyNumberPermanently (EffectNumber effect) {
		var attr = GetAttrNumber(effect.targetAttr);
		if (attr == null) return;
		attr.ModifyPermanently(effect);
	}
		
	/// <summary>
	/// Types with no case here are not mirrored.
	/// </summary>
	private void UpdatePrimitiveNumber (AttrNumber attr) {
		switch (attr.type) {
			case AttrNumberType.HEALTH:
				this.health = attr.GetCurrentValue();
				break;
			case AttrNumberType.MOVESPEED:
				this.moveSpeed = attr.GetCurrentValue();
				break;
		}
	}
	
	private void UpdatePrimitiveBoolean (AttrBoolean attr) {
		switch (attr.type) {
			case AttrBooleanType.STUN:
				this.stun = attr.GetCurrentValue();
				unit.OnStun(stun);
				break;
		}
	}

}
