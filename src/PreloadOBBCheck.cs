/*
 * CheckOBB switches to the "PreloadCB" scene and then starts unloading assets that nothing
 * references.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PreloadOBBCheck : MonoBehaviour {

    public void CheckOBB() {
        SceneManager.LoadScene ("PreloadCB");
        Resources.UnloadUnusedAssets();
    }

}
