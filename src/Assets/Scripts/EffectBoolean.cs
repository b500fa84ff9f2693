/*
 * Effect that sets one boolean attribute type to a given value.
 */
using UnityEngine;

[System.Serializable]
public class EffectBoolean : Effect {
	public AttrBooleanType targetAttr;
	public bool value;
}
