/*
 * A base unit whose virtual OnStun hook receives each stun value update.
 */
using UnityEngine;

[System.Serializable]
public class Unit : MonoBehaviour {
	
	public virtual void OnStun (bool active) {
		
	}
	
}
