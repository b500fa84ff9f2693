/*
 * Keeps this object 1.5 world units above the owner transform, moving it again every frame in
 * Update.
 */
using UnityEngine;

[System.Serializable]
public class UnitHP : MonoBehaviour {
	
	public Transform owner;
	public UnitAttributes attr;
	
	public virtual void Update () {
		transform.position = owner.transform.position;
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 1.5f, this.transform.position.z);
	}
	
}
