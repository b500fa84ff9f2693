/*
 * Base component for all effects, holding their apply mode and a numeric ID.
 */
using UnityEngine;

[System.Serializable]
public class Effect : MonoBehaviour {
	public ApplyMode mode;
    
    private int id;
    public virtual void setID (int id) { this.id = id; }
    public virtual int getID () { return id; }
}
