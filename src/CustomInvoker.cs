/*
 * Raises OnCustomResize whenever Unity reports that this object's RectTransform dimensions
 * changed, running listeners wired in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class CustomInvoker : MonoBehaviour {

	[SerializeField]
	public CustomInvokerEvent OnCustomResize;

	void OnRectTransformDimensionsChange ()
	{
		this.OnCustomResize.Invoke ();
	}
}

[System.Serializable]
public class CustomInvokerEvent : UnityEvent {
}
