/*
 * Samples the keyboard each frame into right (D or Right Arrow) and left (A or Left Arrow) flags
 * that Player reads.
 */
using UnityEngine;

[System.Serializable]
public class PlayerControls : MonoBehaviour {

    public bool right;
    public bool left;

    // Update is called once per frame
    public virtual void Update ()
	{
        right = Input.GetKey (KeyCode.D) || Input.GetKey (KeyCode.RightArrow);
        left = Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.LeftArrow);
    }
}
