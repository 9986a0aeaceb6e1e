/*
 * A parameterless UnityEvent made serializable so it can be assigned in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class SwipeManagerEvent : UnityEngine.Events.UnityEvent {

}
