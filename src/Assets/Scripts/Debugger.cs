/*
 * Collects frame-stamped log lines in logs and echoes them to the Unity console when showDebug is
 * set; callers go through the static instance, which Start assigns, so logging needs Start to have
 * run.
 */
using UnityEngine;

[System.Serializable]
public class Debugger : MonoBehaviour {

    public bool showDebug;

    [System.NonSerialized]
    [HideInInspector]
    public static Debugger instance;

    public string logs;

    public virtual void Start ()
    { 
        instance = this;
    }

    public virtual void Log (string log)
    {
        string newLog = Time.frameCount + ": " + log;

        logs += newLog + "\n";

        if (showDebug)
            Debug.Log(newLog);
    }

    public virtual void Log (GameObject owner, string log)
    {
        string newLog = owner.name + ", " + Time.frameCount + ": " + log;
        
        logs += newLog + "\n";

        if (showDebug)
            Debug.Log(newLog);
    }
}
