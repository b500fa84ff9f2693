/*
 * Lists when an effect applies; recalculation of temporary number effects skips LEAVE.
 */
using UnityEngine;

[System.Serializable]
public enum ApplyMode {
	
	ENTRY,
	TICK,
	LEAVE,
	
}
