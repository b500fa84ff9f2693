/*
 * Names the SUM and MULTIPLY kinds of numeric effect.
 */
using UnityEngine;

[System.Serializable]
public enum EffectNumberType {
	
	SUM,
	MULTIPLY,
	
}
