/*
 * Makes this object follow Inherit's position and rotation, copying its pose in both Update and
 * LateUpdate.
 */
using UnityEngine;

public class SteamVRRiftFix : MonoBehaviour {

    public GameObject Inherit;
    private Transform InheritTransform;
    private Transform myTransform;

    void Awake ()
    {
        myTransform = this.transform;
        if(Inherit != null)
        {
            InheritTransform = Inherit.transform;
        }
    }

	// Update is called once per frame
    void Update () 
	{
        if(Inherit != null)
        {
            myTransform.position = InheritTransform.position;
            myTransform.rotation = InheritTransform.rotation;
        }
	}

    /// <summary>
    /// LateUpdate runs after every Update, so a move of Inherit made by another script's Update in
    /// the same frame is still picked up.
    /// </summary>
    void LateUpdate () 
    {
        if(Inherit != null)
        {
            myTransform.position = Inherit.transform.position;
            myTransform.rotation = Inherit.transform.rotation;
        }
    }
}
