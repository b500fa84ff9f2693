/*
 * On start, numbers each Effect on this object and its children from 1 upward, in
 * GetComponentsInChildren order.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SendIDToChildrenEffects : MonoBehaviour {
	
	public virtual void Start ()
	{
		int index = 1;
        foreach (Effect child in GetComponentsInChildren(typeof(Effect)))
        {
            child.setID(index);
            index++;
        }
	}
}
