/*
 * ContinueLoading switches to the "Preload" scene and then starts unloading assets that nothing
 * references.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PreloadGVR : MonoBehaviour {

    public void ContinueLoading() {
        SceneManager.LoadScene ("Preload");
        Resources.UnloadUnusedAssets();
    }

}
