/*
 * Drives one tile in the 3D tile list: it shows the file's title, shows at most one of three
 * status badges based on the file's status, and starts fully transparent. TileListManager3D sets
 * TileData and TileListManager3D, then calls Init. Afterwards, Update watches the download manager
 * for this file's id and refreshes the badges when a download ends; focus and pause events also
 * refresh them. A click stores the file as the list's selection and then raises the details view.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile3DManager : MonoBehaviour
{
	public TileListManager3D TileListManager3D;
	public ManagedFile TileData;
	public GameObject Image;
	public GameObject Title;
	public GameObject Status;
	public GameObject StatusNew;
	public GameObject StatusReady;
	public GameObject StatusComing;
	/// <summary>
	/// Remembers whether a download for this tile's id was running last frame, so Update reacts
	/// only when it goes from running to stopped.
	/// </summary>
	private bool isDownloading = false;
	
	public void Init() {
		Title.GetComponent<Text>().text = TileData.title;
		UpdateStatus();
		SetAlphaValue(this.gameObject.transform, 0);
	}
	
	void Update() {
		if(isDownloading && !DownloadFileManager.IsDownloadingById(TileData.id)) {
			isDownloading = false;
			UpdateStatus();
		} else if(!isDownloading && DownloadFileManager.IsDownloadingById(TileData.id)) {
			isDownloading = true;
		}	
	}
	
	/// <summary>
	/// Shows at most one badge; any status other than Coming, New or Ready hides all three.
	/// </summary>
	public void UpdateStatus() {
		ManagedFile.Status status = TileData.GetStatus();
		if(status == ManagedFile.Status.Coming) {
			StatusNew.SetActive(false);
			StatusReady.SetActive(false);
			StatusComing.SetActive(true);
		} else if(status == ManagedFile.Status.New) {
			StatusComing.SetActive(false);
			StatusReady.SetActive(false);
			StatusNew.SetActive(true);
		} else if(status == ManagedFile.Status.Ready) {
			StatusNew.SetActive(false);
			StatusComing.SetActive(false);
			StatusReady.SetActive(true);
		} else {
			StatusNew.SetActive(false);
			StatusComing.SetActive(false);
			StatusReady.SetActive(false);
		}
	}
	
	public void OnLook() {
	}
	
	public void OnClick() {
		TileListManager3D.SelectedTile = TileData;
		MainController.OnViewDetailsInvoke();
	}
	
	/// <summary>
	/// Applies alpha to obj and then, depth-first, to every descendant. With alpha 0, an object
	/// that has a MeshRenderer only gets the renderer disabled and keeps its colour; an object
	/// without one gets its colour alpha set. A MaskableGraphic takes precedence over a
	/// MaterialManager on the same object.
	/// </summary>
	private void SetAlphaValue(Transform obj, float alpha) {
		MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();
		if(alpha == 0f && meshRenderer) {
			meshRenderer.enabled = false;
		} else {
			if(meshRenderer) {
				meshRenderer.enabled = true;			
			}
			if(obj.GetComponent<MaskableGraphic>()) {
				MaskableGraphic mg = obj.GetComponent<MaskableGraphic>();
				Color tempColor = mg.color;
				tempColor.a = alpha;
				mg.color = tempColor;
			} else if(obj.GetComponent<MaterialManager>()) {		
			    Color tempColor = obj.GetComponent<MaterialManager>().Color;
			    tempColor.a = alpha;
			    obj.GetComponent<MaterialManager>().Color = tempColor;
			}
		}
		
		if(obj.childCount > 0) {
			for (int childNo=0; childNo<obj.childCount; childNo++) {
				Transform child = obj.GetChild(childNo);
				SetAlphaValue(child, alpha);
			}
		}
	}
	
	private void OnApplicationFocus(bool focusStatus) {		
		UpdateStatus();
	}
	 
	private void OnApplicationPause(bool pauseStatus) {
		UpdateStatus();
	}
}
