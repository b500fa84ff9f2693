/*
 * Tracks the status effects on a unit and keeps its attributes in step with them. Incoming effects
 * are merged by ID: stacked, added as a separate instance, or refreshed. Additions and removals
 * run as coroutines that wait a frame while the list is being iterated. After every change, all
 * temporary number and boolean effects are regathered and handed to UnitAttributes, one attribute
 * type at a time.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(UnitAttributes))]
public class StatusEffectsManager : MonoBehaviour {
	
	public List<StatusEffect> statusEffects;
	
	private UnitAttributes unitAttr;
	
	/// <summary>
	/// Set while the list is iterated or changed; add and remove coroutines wait a frame while it
	/// is set.
	/// </summary>
	private bool _lock;
	
	/// <summary>
	/// Replacing the list drops any entries set in the inspector.
	/// </summary>
	public virtual void Awake () {
		statusEffects = new List<StatusEffect>();
		unitAttr = GetComponent(typeof(UnitAttributes)) as UnitAttributes;
	}
	
	/// <summary>
	/// An add or remove started from OnFrame finds the lock set and defers, so the list is never
	/// changed during this foreach.
	/// </summary>
	public virtual void Update () {
		if (!_lock) {
			_lock = true;
			foreach (StatusEffect se in statusEffects) {
				se.OnFrame();
			}
			_lock = false;
		}
	}
	
	/// <summary>
	/// The flags are read from the existing instance, not newSE, and only the first entry with the
	/// same ID is checked. A stackable match stacks and newSE is dropped; an independent match gets
	/// newSE added beside it. Otherwise the match's duration is refreshed and newSE is dropped.
	/// </summary>
	public virtual void OnStatusEffectReceive (StatusEffect newSE) {
		var hasSE = HasStatusEffectByID(newSE.getID());
		if (hasSE != null) {
			if (hasSE.stackable) {
				hasSE.Stack();
			} else if (hasSE.independent) {
				StartCoroutine(AddStatusEffect(newSE));
			} else {
				hasSE.RefreshDuration();
			}
		} else {
			StartCoroutine(AddStatusEffect(newSE));
		}
	}
	
	/// <summary>
	/// When locked, this waits one frame and starts a fresh coroutine, which may wait again. Only
	/// the first reference-equal entry is removed; if none matches, attributes are still reapplied.
	/// </summary>
	public virtual IEnumerator RemoveStatusEffect (StatusEffect deadSE) {
		if (_lock) {
			yield return null;
			StartCoroutine(RemoveStatusEffect(deadSE));
		} else {
			_lock = true;
			for (var i = 0; i < statusEffects.Count; i++) {
				if (statusEffects[i] == deadSE) {
					Debugger.instance.Log(this.gameObject, "Removed " + deadSE);
					statusEffects[i].OnRemoveFromManager();
					statusEffects.RemoveAt(i);
					break;
				}
			}
			_lock = false;
			Debugger.instance.Log(this.gameObject, "Reapply - Leave SE");
			// Runs after unlocking, so attributes are recomputed without the removed effect.
			ReapplyTemporaryEffects();
		}
	}
	
	public virtual UnitAttributes GetUnitAttributes () {
		return unitAttr;
	}
	
	/// <summary>
	/// The effect is listed and attributes are reapplied before SetManager and OnEntry run, so its
	/// temporary effects already count when it enters.
	/// </summary>
	private IEnumerator AddStatusEffect (StatusEffect newSE) {
		if (_lock) {
			yield return null;
			StartCoroutine(AddStatusEffect(newSE));
		} else {
			_lock = true;
			Debugger.instance.Log(this.gameObject, "Added " + newSE);
			statusEffects.Add(newSE);
			_lock = false;
			Debugger.instance.Log(this.gameObject, "Reapply - Entry SE");
			ReapplyTemporaryEffects();
			newSE.SetManager(this);
			newSE.OnEntry();
		}
	}
	
	/// <summary>
	/// Number attributes are handled before boolean ones.
	/// </summary>
	public virtual void ReapplyTemporaryEffects () {
		ReapplyTemporaryEffectsNumber();
		ReapplyTemporaryEffectsBoolean();
	}
	
	/// <summary>
	/// One call is made per attribute type, even when the list is empty, so an attribute whose last
	/// effect was removed can reset. Permanent and LEAVE-mode effects are left out. For example, a
	/// MOVESPEED effect (value 1) goes out on the second pass. The list is cleared after each call,
	/// so the callee must not keep it.
	/// </summary>
	private void ReapplyTemporaryEffectsNumber () {
		var allEffects = new List<EffectNumber>();
		foreach (StatusEffect se in statusEffects) {
			var effects = se.GetEffectsNumber();
			foreach (EffectNumber effect in effects) {
				allEffects.Add(effect);
			}
		}
		
		var attrEffects = new List<EffectNumber>();
		for (var i = 0; i < Enum.GetValues(typeof(AttrNumberType)).Length; i++) {
			foreach (EffectNumber effect in allEffects) {
				if ((int)effect.targetAttr == i && !effect.permanent && effect.mode != ApplyMode.LEAVE) {
					attrEffects.Add(effect);
				}
			}
			unitAttr.RecalculateAttrNumber((AttrNumberType)i, attrEffects);
			attrEffects.Clear();
		}
	}
	
	/// <summary>
	/// Unlike numbers, no permanent or mode filter applies here.
	/// </summary>
	private void ReapplyTemporaryEffectsBoolean () {
		var allEffects = new List<EffectBoolean>();
		foreach (StatusEffect se in statusEffects) {
			var effects = se.GetEffectsBoolean();
			foreach (EffectBoolean effect in effects) {
				allEffects.Add(effect);
			}
		}
		
		var attrEffects = new List<EffectBoolean>();
		for (var i = 0; i < Enum.GetValues(typeof(AttrBooleanType)).Length; i++) {
			foreach (EffectBoolean effect in allEffects) {
				if ((int)effect.targetAttr == i) {
					attrEffects.Add(effect);
				}
			}
			unitAttr.RecalculateAttrBoolean((AttrBooleanType)i, attrEffects);
			attrEffects.Clear();
		}
	}
	
	/// <summary>
	/// Linear search returning the first entry with the ID, or null.
	/// </summary>
	private StatusEffect HasStatusEffectByID (int ID) {
		foreach (StatusEffect se in statusEffects) {
			if (se.getID() == ID) {
				return se;
			}
		}
		return null;
	}

}
