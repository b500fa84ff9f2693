/*
 * Moves the object along x at the unit's move speed while PlayerControls reports a direction, and
 * skips all of this while stunned. T and Y send the two assigned status effects to a
 * StatusEffectsManager on the same object.
 */
using UnityEngine;

[RequireComponent (typeof (PlayerControls))]
[RequireComponent (typeof (UnitAttributes))]
[System.Serializable]
public class Player : MonoBehaviour {

	private PlayerControls controls;
	private UnitAttributes attr;

    public StatusEffect se;
    public StatusEffect se2;

    public virtual void Start ()
    {
		controls = (PlayerControls)GetComponent(typeof(PlayerControls));
		attr = (UnitAttributes)GetComponent(typeof(UnitAttributes));
    }
    
    // Update is called once per frame
    public virtual void Update () 
	{
		if (attr.stun)
			return;

		if (controls.right) {
			Vector3 position = transform.position;
			// Speed is scaled by deltaTime so it is in units per second; holding both directions
			// cancels out, since right is added and left then subtracted.
			position.x = (float)(transform.position.x + attr.moveSpeed * Time.deltaTime);
			transform.position = position;
		}
		
		if (controls.left) {
			Vector3 position = transform.position;
			position.x = (float)(transform.position.x - attr.moveSpeed * Time.deltaTime);
			transform.position = position;
		}

		if (Input.GetKeyDown (KeyCode.T))
			Tests();

		if (Input.GetKeyDown (KeyCode.Y))
			Tests2();
    }

    public virtual void Tests ()
    {
		((StatusEffectsManager)GetComponent(typeof(StatusEffectsManager))).OnStatusEffectReceive(se);
    }

    public virtual void Tests2 ()
    {
		((StatusEffectsManager)GetComponent(typeof(StatusEffectsManager))).OnStatusEffectReceive(se2);
    }
}
