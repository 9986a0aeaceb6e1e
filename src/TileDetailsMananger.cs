/*
 * Fills a details panel for one file and keeps its action buttons in step with the file's download
 * state. Init copies the title, description, size and duration text, then runs
 * UpdateDownloadStatus. Update also calls it every frame, so the panel follows queueing, progress
 * and completion without any events. The button handlers pass the file id to DownloadFileManager,
 * or mark the file watched and ask MainController to play it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileDetailsMananger : MonoBehaviour
{
	public GameObject MoreDetailsTitle;
	public GameObject MoreDetailsDescription;
	public GameObject MoreDetailsSize;
	public GameObject MoreDetailsDuration;
	public GameObject MoreDetailsDownloading;
	public Image MoreDetailsDownloadingProgress;
	public GameObject MoreDetailsDownload;
	public GameObject MoreDetailsComing;
	public GameObject MoreDetailsQueued;
	public GameObject MoreDetailsCancel;
	public GameObject MoreDetailsRemove;
	public GameObject MoreDetailsShare;
	public GameObject MoreDetailsPlay;
	public ManagedFile TileData;
	
	public void Init(ManagedFile tileData) {
		TileData = tileData;
		MoreDetailsTitle.GetComponent<Text>().text = TileData.titleDetail;
		MoreDetailsDescription.GetComponent<Text>().text = TileData.description;
		MoreDetailsSize.GetComponent<Text>().text = TileData.getSizeText();
		MoreDetailsDuration.GetComponent<Text>().text = TileData.getDurationText();
		UpdateDownloadStatus();
	}
	
	/// <summary>
	/// Each branch shows exactly the controls for one state and resets the progress fill to 0,
	/// except while downloading. If the status matches no branch, the controls stay as they were.
	/// Share is hidden in every case.
	/// </summary>
	public void UpdateDownloadStatus() {
		ManagedFile.DownloadStatus status = TileData.GetDownloadStatus();
		
		if(status == ManagedFile.DownloadStatus.Coming) {
			MoreDetailsDownload.SetActive(false);
			MoreDetailsQueued.SetActive(false);
			MoreDetailsDownloading.SetActive(false);
			MoreDetailsCancel.SetActive(false);
			MoreDetailsRemove.SetActive(false);
			MoreDetailsComing.SetActive(true);
			MoreDetailsPlay.SetActive(false);
			// Appends the file's coming text to the label on the Coming control's child named
			// Text.
			MoreDetailsComing.transform.FindChild("Text").GetComponent<Text>().text = "Coming " + TileData.coming;
			MoreDetailsDownloadingProgress.fillAmount = 0f;
		} else if(status == ManagedFile.DownloadStatus.NotDownloaded) {
			MoreDetailsComing.SetActive(false);
			MoreDetailsQueued.SetActive(false);
			MoreDetailsDownloading.SetActive(false);
			MoreDetailsCancel.SetActive(false);
			MoreDetailsRemove.SetActive(false);
			MoreDetailsDownload.SetActive(true);
			MoreDetailsPlay.SetActive(false);
			MoreDetailsDownloadingProgress.fillAmount = 0f;
		} else if(status == ManagedFile.DownloadStatus.Queued) {
			MoreDetailsComing.SetActive(false);
			MoreDetailsDownload.SetActive(false);
			MoreDetailsDownloading.SetActive(false);
			MoreDetailsRemove.SetActive(false);
			MoreDetailsQueued.SetActive(true);
			MoreDetailsCancel.SetActive(true);
			MoreDetailsPlay.SetActive(false);
			MoreDetailsDownloadingProgress.fillAmount = 0f;
		} else if(status == ManagedFile.DownloadStatus.Downloading) {
			MoreDetailsComing.SetActive(false);
			MoreDetailsDownload.SetActive(false);
			MoreDetailsQueued.SetActive(false);
			MoreDetailsRemove.SetActive(false);
			MoreDetailsDownloading.SetActive(true);
			MoreDetailsCancel.SetActive(true);
			MoreDetailsPlay.SetActive(false);
			float dlProgress = DownloadFileManager.GetDownloadProgress(TileData.id);
			// Clamps so the bar shows a sliver as soon as a download starts: progress 0 shows
			// 0.01, 0.4 shows 0.4, and values above 1 show 1.
			MoreDetailsDownloadingProgress.fillAmount = Mathf.Clamp(dlProgress, 0.01f, 1f);
		} else if(status == ManagedFile.DownloadStatus.Downloaded || status == ManagedFile.DownloadStatus.Baked) {
			MoreDetailsComing.SetActive(false);
			MoreDetailsDownload.SetActive(false);
			MoreDetailsQueued.SetActive(false);
			MoreDetailsDownloading.SetActive(false);
			MoreDetailsCancel.SetActive(false);
			// Baked files can be played but not removed; only Downloaded shows Remove.
			MoreDetailsRemove.SetActive(status == ManagedFile.DownloadStatus.Downloaded);
			MoreDetailsPlay.SetActive(true);
			MoreDetailsDownloadingProgress.fillAmount = 0f;
		}
		MoreDetailsShare.SetActive(false);
	}
	
	public void StartDownload() {
		DownloadFileManager.DownloadFileCheckWifi(TileData.id);
	}
	
	public void CancelDownload() {
		DownloadFileManager.CancelDownloadCheck(TileData.id);
	}
	
	public void RemoveFile() {
		DownloadFileManager.RemoveFileCheck(TileData.id);
	}
	
	public void PlayFile() {
		// Marks the file as watched in PlayerPrefs before asking MainController to play it.
		PlayerPrefs.SetInt("File-" + TileData.id + "-Watched", 1);
		MainController.OnPlayVideoInvoke(TileData);
	}
	
	void Update() {
		UpdateDownloadStatus();
	}
	
	private void OnApplicationFocus(bool focusStatus) {		
		UpdateDownloadStatus();
	}
	 
	private void OnApplicationPause(bool pauseStatus) {
		UpdateDownloadStatus();
	}
}
