/*
 * Shows a category tile's badges and cover from its ManagedFileCategory status, refreshing them on
 * Init and whenever the application gains or loses focus, pauses or resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile3DCategoryManager : MonoBehaviour {

    public TileListManager3D TileListManager3D;
    public int Idx;

    public ManagedFileCategory Category { get; set; }

    public GameObject Image;
    public GameObject Title;
    public GameObject Status;
    public GameObject StatusNew;
    public GameObject StatusReady;
    public GameObject Cover;

    /// <summary>
    /// Category must be assigned before Init, since UpdateStatus reads it straight away.
    /// </summary>
    public void Init ()
    {
        UpdateStatus();
    }

    public void UpdateStatus ()
    {
        // Default shows the cover with no badge, New and Ready each show their own badge without
        // the cover, and any other status shows neither badge nor cover.
        ManagedFile.Status status = Category.GetStatus();

        if(status == ManagedFile.Status.Default) {
            StatusNew.SetActive(false);
            StatusReady.SetActive(false);
            Cover.SetActive(true);
        }else 

        if(status == ManagedFile.Status.New) {
            StatusNew.SetActive(true);
            StatusReady.SetActive(false);
            Cover.SetActive(false);
        }else 

        if(status == ManagedFile.Status.Ready) {
            StatusNew.SetActive(false);
            StatusReady.SetActive(true);
            Cover.SetActive(false);
        }else

        {
            StatusNew.SetActive(false);
            StatusReady.SetActive(false);
            Cover.SetActive(false);
        }
    }

    public void OnLook()
    {
        
    }

    public void OnClick()
    {
        
    }

    private void OnApplicationFocus( bool focusStatus)
    {
        UpdateStatus();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        UpdateStatus();
    }
}
