/*
 * Names status effect duration kinds: INSTANT or limited by TIME.
 */
using UnityEngine;

[System.Serializable]
public enum StatusEffectDurationType {
	
	INSTANT,
	TIME,
	
}
