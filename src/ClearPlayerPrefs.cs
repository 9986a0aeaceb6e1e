/*
 * Ticking ClearAllPrefs, even in edit mode, deletes all PlayerPrefs on the next Update.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ClearPlayerPrefs : MonoBehaviour {

    /// <summary>
    /// Clears all playerPrefs
    /// </summary>

    public bool ClearAllPrefs;

    void Update()
    {
        if (ClearAllPrefs)
        {
            PlayerPrefs.DeleteAll();
            Debug.Log("ClearPlayerPrefs All Player Prefs deleted");
            // Reset so the deletion runs once per tick.
            ClearAllPrefs = false;
        }
    }
}
