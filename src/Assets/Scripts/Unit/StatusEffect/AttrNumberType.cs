/*
 * Lists numeric unit attributes, walked by integer value from zero during recalculation.
 */
using UnityEngine;

[System.Serializable]
public enum AttrNumberType {
	
	HEALTH,
	MOVESPEED,
	
}
