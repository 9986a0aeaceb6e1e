/*
 * Drives one tile in a scrolling list. It places an image, a details panel, a status badge and a
 * footer below each other, and sizes the image to its texture's aspect ratio. The details can be
 * expanded and collapsed through EasyTween animations. Init must run once, after TileData and the
 * scene references are set; it caches rects and tween geometry, fills the texts and then enables
 * the layout pass in OnRectTransformDimensionsChange. Update moves the footer under the details
 * every frame and polls DownloadFileManager, which drives UpdateStatus and UpdateDownloadStatus.
 * The open and close methods flip isOpen, play the tweens and tell TileListManager to snap to or
 * release this tile.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Manager for the Tile Buttons
/// </summary>
public class TileManager : MonoBehaviour {
    //Inititial settings
    public TileListManager TileListManager;
    /// <summary>
    /// Supplies this tile's texts, status, download id and links; it must be assigned before Init,
    /// Update or any button handler runs.
    /// </summary>
    public ManagedFile TileData;

    public GameObject TileButton;
    public GameObject Image;
    public GameObject Title;
    public GameObject Details;
    public GameObject DetailsMask;
    public GameObject MoreDetails;
    public GameObject StatusHolder;
    public GameObject Status;
    public GameObject Footer;
    public int Idx;

    /// <summary>
    /// Badges; UpdateStatus leaves at most one of these three active.
    /// </summary>
    public GameObject StatusNew;
    public GameObject StatusReady;
    public GameObject StatusComing;

    //Details
    public GameObject DetailsTitle;
    public GameObject MoreDetailsTitle;
    public GameObject MoreDetailsDescription;
    public GameObject MoreDetailsSize;
    public GameObject MoreDetailsDuration;
    public GameObject MoreDetailsDownloading;
    /// <summary>
    /// Shows download progress; UpdateDownloadStatus keeps it at 0 except while downloading.
    /// </summary>
    public Image MoreDetailsDownloadingProgress;
    public GameObject MoreDetailsDownload;
    public GameObject MoreDetailsComing;
    public GameObject MoreDetailsQueued;
    public GameObject MoreDetailsCancel;
    public GameObject MoreDetailsRemove;
    public GameObject MoreDetailsPlay;
    /// <summary>
    /// BookNowPlay shows only when the file is Downloaded; BookNowDownload shows for Coming and
    /// NotDownloaded; neither shows while Queued or Downloading.
    /// </summary>
    public GameObject BookNowPlay;
    public GameObject BookNowDownload;
    public GameObject MoreDetailsShare;

    //Settings 
    private bool isReady;
    /// <summary>
    /// True while the details are expanded; it picks which tween endpoints the layout pass builds,
    /// and it makes Update refresh the download buttons every frame.
    /// </summary>
    public bool isOpen;
    /// <summary>
    /// Tile width and height captured once in Init; the vertical offsets below are all derived from
    /// BaseSize.y.
    /// </summary>
    private Vector2 BaseSize;
    /// <summary>
    /// Displayed image height, recomputed from the current image width and the texture's aspect
    /// ratio; details, status, tile button and footer are all placed below it.
    /// </summary>
    private float ImageHeight;
    /// <summary>
    /// Texture pixel size, used only as a width-to-height ratio.
    /// </summary>
    private float BaseImageWidth;
    private float BaseImageHeight;

    //Details
    private Vector2 detailsStartDiff;
    /// <summary>
    /// detailsStartDiff and detailsEndDiff hold the distance the authored details tween moves
    /// offsetMax and offsetMin (start minus end); the layout pass reapplies them around the current
    /// offsets so the tween keeps that travel after a resize.
    /// </summary>
    private Vector2 detailsEndDiff;
    /// <summary>
    /// Collapsed details height as offsetMin minus offsetMax, which comes out negative when both
    /// vertical anchors share a point.
    /// </summary>
    private Vector2 detailsStartSize;
    /// <summary>
    /// Expanded details height taken from the tween's end sizes, used when isOpen is true.
    /// </summary>
    private Vector2 detailsEndSize;
    private Vector2 moreDetailsStartDiff;
    private Vector2 moreDetailsEndDiff;
    private Vector2 moreDetailsStartSize;
    private Vector2 moreDetailsEndSize;
    /// <summary>
    /// Shared scratch value; every use sets both x and y before assigning it, so no component
    /// carries over between offsets.
    /// </summary>
    private Vector2 vector2 = Vector2.zero;
    private float detailsMaskHeight;

    private RectTransform ImageRectTrans;
    private float footerHeight;
    /// <summary>
    /// Reused GetLocalCorners buffer; index 0 is bottom-left and index 2 is top-right, so
    /// corners[2] minus corners[0] gives width and height. Each call overwrites it, so read the
    /// results before the next call.
    /// </summary>
    private Vector3[] corners = new Vector3[4];

    private RectTransform myRect;
    private RectTransform DetailsRect;
    private RectTransform MoreDetailsRect;
    private RectTransform FooterRect;
    private RectTransform FooterBGRect;
    private RectTransform ImageRect;
    private RectTransform StatusRect;
    private RectTransform TileButtonRect;

    private EasyTween DetailsEasyTween;
    private EasyTween DetailsTitleEasyTween;
    private EasyTween StatusEasyTween;
    private RectTransform DetailsRectTrans;
    private RectTransform DetailsMaskRectTrans;

    /// <summary>
    /// Gets the height of the Tile
    /// </summary>
    /// <returns>The height.</returns>
    public float GetHeight()
    {
        //The height of the tile button
        DetailsRect.GetLocalCorners(corners);
        // Store the details height now, because the footer call below overwrites the corners
        // buffer. DetailsRect and FooterBGRect are cached in Init, so Init must have run first.
        float diff = corners[2].y - corners[0].y;
        //The height of the footer
        FooterBGRect.GetLocalCorners(corners);
        float footerDiff = corners[2].y - corners[0].y;
        // Sum of the distance from the tile top down to the details top, the footer background's
        // local top edge, the details height and the footer background height. For example,
        // offsetMax.y -300, local top 30, details 120 and footer 60 give 300 + 30 + 120 + 60 =
        // 510.
        return -DetailsRect.offsetMax.y + corners[2].y + diff + footerDiff;

    }

    private ManagedFile.Status status;
    private ManagedFile.DownloadStatus downloadStatus;
    /// <summary>
    /// Last seen in-progress state from DownloadFileManager; while closed, Update refreshes only
    /// when this differs from the live value.
    /// </summary>
    private bool isDownloading;
	 
    /// <summary>
    /// Initialize the Tile
    /// </summary>
    public void Init()
    {
        //Adjust positions for Ipad
        if (MainController.IsIpad)
        {
            // On iPad UpdateDownloadStatus does not switch the share button on, so Remove and
            // Cancel are moved onto its position.
            var shareRect = MoreDetailsShare.GetComponent<RectTransform>();
            var removeRect = MoreDetailsRemove.GetComponent<RectTransform>();
            var cancelRect = MoreDetailsCancel.GetComponent<RectTransform>();

            removeRect.anchoredPosition = shareRect.anchoredPosition;
            cancelRect.anchoredPosition = shareRect.anchoredPosition;
        }

        //Setup Initial Settings
        myRect = GetComponent<RectTransform>();
        // Size of the tile as laid out at Init time; this becomes BaseSize.
        myRect.GetLocalCorners(corners);
        float width = corners[2].x - corners[0].x;
        float height = corners[2].y - corners[0].y;

        //Get Rects
        DetailsRect = Details.GetComponent<RectTransform>();
        FooterRect = Footer.GetComponent<RectTransform>();
        // FindChild searches only direct children by name, so the Footer needs a child called
        // "FooterBG"; if it is missing, Init fails.
        FooterBGRect = Footer.transform.FindChild("FooterBG").GetComponent<RectTransform>();

        ImageRect = Image.GetComponent<RectTransform>();
        StatusRect = StatusHolder.GetComponent<RectTransform>();
        TileButtonRect = TileButton.GetComponent<RectTransform>();

        //Get EasyTweens
        DetailsEasyTween = Details.GetComponent<EasyTween>();
        StatusEasyTween = StatusHolder.GetComponent<EasyTween>();

        //Setup the basesize
        vector2.x = width;
        vector2.y = height;
        BaseSize = vector2;

        //Setup The Base Image Size
        Image childImage = Image.transform.FindChild("Image").GetComponent<Image>();
        // Only the ratio of these two values matters, and they come from the texture's pixel size
        // rather than the laid-out size.
        BaseImageWidth = childImage.mainTexture.width;
        BaseImageHeight = childImage.mainTexture.height;

        //Details Settings
        detailsStartDiff = DetailsEasyTween.animationParts.SizePropetiesAnim.StartSizeMax - DetailsEasyTween.animationParts.SizePropetiesAnim.EndSizeMax;
        detailsEndDiff = DetailsEasyTween.animationParts.SizePropetiesAnim.StartSizeMin - DetailsEasyTween.animationParts.SizePropetiesAnim.EndSizeMin;
        // With both vertical anchors at one point this is minus the height: offsetMin.y -420 and
        // offsetMax.y -300 give -120, so the closed details end 120 below the image.
        detailsStartSize = DetailsRect.offsetMin - DetailsRect.offsetMax;
        detailsEndSize = DetailsEasyTween.animationParts.SizePropetiesAnim.EndSizeMin - DetailsEasyTween.animationParts.SizePropetiesAnim.EndSizeMax;

        //Footer Settings
        FooterRect.GetLocalCorners(corners);
        footerHeight = corners[2].y - corners[0].y;

        //Update
        InitDetails();
        UpdateStatus();
        UpdateDownloadStatus();

        //Tile is ready for initialization
        isReady = true;
        // Run the layout right away instead of waiting for a size change, so the tile is arranged
        // as soon as Init returns.
        OnRectTransformDimensionsChange();
    }

    //Needed for when rendered first time
    void OnRectTransformDimensionsChange()
    {
        //Update all the sizes data if all the sizes are valid
        if (isReady)
        {
            //Image Settings
            ImageRect.GetLocalCorners(corners);
            // This pass reads the rects, sizes and tweens cached in Init, and Unity can call it at
            // any time, so isReady keeps it from running before Init is done. Example: a 1024x512
            // texture shown 800 wide gives 800 / 1024 * 512 = 400.
            float imgWidth = corners[2].x - corners[0].x;
            ImageHeight = ((imgWidth / BaseImageWidth) * BaseImageHeight);

            vector2.x = ImageRect.offsetMin.x;
            vector2.y = BaseSize.y - ImageHeight;
            // Raise the image's bottom edge by BaseSize.y minus ImageHeight; a 600-tall tile with
            // a 400 image gives 200, which leaves the image ImageHeight tall at the top.
            ImageRect.offsetMin = vector2;

            //Details Align to Image
            vector2.x = DetailsRect.offsetMax.x;
            vector2.y = -ImageHeight;
            // The details top sits directly under the image.
            DetailsRect.offsetMax = vector2;

            //Status align to image
            vector2.x = DetailsRect.offsetMax.x;
            vector2.y = -ImageHeight;
            // Status copies the details' horizontal offset and shares its top edge, so the two
            // overlap exactly.
            StatusRect.offsetMax = vector2;

            //Details Animations
            if (isOpen)
            {
                //Details Animation open
                vector2.x = DetailsRect.offsetMin.x;
                // Open: the bottom edge sits at the expanded height below the image, and the tween
                // is rebuilt to end at the current offsets and start the recorded distance away.
                vector2.y = -ImageHeight + detailsEndSize.y;
                DetailsRect.offsetMin = vector2;
                DetailsEasyTween.animationParts.SizePropetiesAnim.StartSizeMax = DetailsRect.offsetMax + detailsStartDiff;
                DetailsEasyTween.animationParts.SizePropetiesAnim.EndSizeMax = DetailsRect.offsetMax;
                DetailsEasyTween.animationParts.SizePropetiesAnim.StartSizeMin = DetailsRect.offsetMin + detailsEndDiff;
                DetailsEasyTween.animationParts.SizePropetiesAnim.EndSizeMin = DetailsRect.offsetMin;

                //Status Animation Open
                vector2.x = DetailsRect.offsetMin.x;
                // The status badge gets the same bottom edge and the same tween endpoints as the
                // details, all taken from DetailsRect.
                vector2.y = -ImageHeight + detailsEndSize.y;
                StatusRect.offsetMin = vector2;
                StatusEasyTween.animationParts.SizePropetiesAnim.StartSizeMax = DetailsRect.offsetMax + detailsStartDiff;
                StatusEasyTween.animationParts.SizePropetiesAnim.EndSizeMax = DetailsRect.offsetMax;
                StatusEasyTween.animationParts.SizePropetiesAnim.StartSizeMin = DetailsRect.offsetMin + detailsEndDiff;
                StatusEasyTween.animationParts.SizePropetiesAnim.EndSizeMin = DetailsRect.offsetMin;
            }
            else
            {
                //Details Animation Closed
                vector2.x = DetailsRect.offsetMin.x;
                // Closed: the bottom edge uses the collapsed height, and the tween instead starts
                // at the current offsets and ends the recorded distance away.
                vector2.y = -ImageHeight + detailsStartSize.y;
                DetailsRect.offsetMin = vector2;
                DetailsEasyTween.animationParts.SizePropetiesAnim.StartSizeMax = DetailsRect.offsetMax;
                DetailsEasyTween.animationParts.SizePropetiesAnim.EndSizeMax = DetailsRect.offsetMax - detailsStartDiff;
                DetailsEasyTween.animationParts.SizePropetiesAnim.StartSizeMin = DetailsRect.offsetMin;
                DetailsEasyTween.animationParts.SizePropetiesAnim.EndSizeMin = DetailsRect.offsetMin - detailsEndDiff;

                //Status Animation Closed
                vector2.x = DetailsRect.offsetMin.x;
                vector2.y = -ImageHeight + detailsStartSize.y;
                StatusRect.offsetMin = vector2;
                StatusEasyTween.animationParts.SizePropetiesAnim.StartSizeMax = DetailsRect.offsetMax;
                StatusEasyTween.animationParts.SizePropetiesAnim.EndSizeMax = DetailsRect.offsetMax - detailsStartDiff;
                StatusEasyTween.animationParts.SizePropetiesAnim.StartSizeMin = DetailsRect.offsetMin;
                StatusEasyTween.animationParts.SizePropetiesAnim.EndSizeMin = DetailsRect.offsetMin - detailsEndDiff;
            }

            //Tile Button Align to Image
            vector2.x = TileButtonRect.offsetMin.x;
            // Only the tile button's bottom edge is moved, and it always goes to the collapsed
            // details bottom, in both states.
            vector2.y = -ImageHeight + detailsStartSize.y;
            TileButtonRect.offsetMin = vector2;
        }

    }

    /// <summary>
    /// Runs every frame without an isReady check, so it depends on Init having cached DetailsRect,
    /// FooterRect and the sizes.
    /// </summary>
    void Update()
    {
        //Align Footer for size
        DetailsRect.GetLocalCorners(corners);
        // The details height changes while its tween plays, so reading it each frame keeps the
        // footer attached during the animation.
        float diff = corners[2].y - corners[0].y;
        vector2.x = FooterRect.offsetMax.x;
        // The footer top goes right under the details; ImageHeight 400 and details 120 give
        // offsetMax.y -520.
        vector2.y = -ImageHeight - diff;
        FooterRect.offsetMax = vector2;

        vector2.x = FooterRect.offsetMin.x;
        // The bottom edge keeps the footer footerHeight tall: 600 - 400 - 120 - 60 = 20 for a 600
        // tile and a 60 footer.
        vector2.y = BaseSize.y - ImageHeight - diff - footerHeight;
        FooterRect.offsetMin = vector2;
		
		// While open, the buttons and progress fill are refreshed every frame, so the bar moves
		// during a download.
		if (isOpen)
			UpdateDownloadStatus ();

        //Force update when download completes
        if (!isOpen)
        {
            // While closed, nothing is refreshed unless the in-progress flag for this id changes
            // since the last check, in either direction; then the new value is stored and the
            // badge and buttons are refreshed once.
            if (isDownloading && !DownloadFileManager.IsDownloadingById(TileData.id))
            {
                isDownloading = false;
                UpdateStatus();
                UpdateDownloadStatus();
            }
            else if (!isDownloading && DownloadFileManager.IsDownloadingById(TileData.id))
            {
                isDownloading = true;
                UpdateStatus();
                UpdateDownloadStatus();
            }
        }

    }

    /// <summary>
    /// Initialize the Details
    /// </summary>
    public void InitDetails()
    {
        // The texts are set only here, so later changes to TileData show only if InitDetails runs
        // again.
        DetailsTitle.GetComponent<Text>().text = TileData.title;
        MoreDetailsTitle.GetComponent<Text>().text = TileData.titleDetail;
        MoreDetailsDescription.GetComponent<Text>().text = TileData.description;
        MoreDetailsSize.GetComponent<Text>().text = TileData.getSizeText();
        MoreDetailsDuration.GetComponent<Text>().text = TileData.getDurationText();
    }

    /// <summary>
    /// Open Tile Details
    /// </summary>
    public void OpenDetails()
    {
        // Ignored when already open, so repeated taps do no work.
        if (!isOpen)
        {
            //Analytics
            CustomUnityAnalytics.LogSceneEnter("Details " + TileData.logID, false);

            //Note the Details has been opened
            TileData.HasViewedDetails = true;
            isOpen = !isOpen;
            MoreDetails.SetActive(true);
            // OpenCloseObjectAnimation is called only after checking IsObjectOpened, so each panel
            // ends in the wanted state whatever state it started in.
            if (!Details.GetComponent<EasyTween>().IsObjectOpened())
                Details.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            if (!Title.GetComponent<EasyTween>().IsObjectOpened())
                Title.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            // The status badge goes the opposite way and is hidden while the details are open.
            if (Status.GetComponent<EasyTween>().IsObjectOpened())
                Status.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            if (!MoreDetails.GetComponent<EasyTween>().IsObjectOpened())
                MoreDetails.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            if (!Footer.transform.FindChild("FooterBG").GetComponent<EasyTween>().IsObjectOpened())
                Footer.transform.FindChild("FooterBG").GetComponent<EasyTween>().OpenCloseObjectAnimation();

            // Snap the list to this tile; CloseDetails releases it with SnapOff, and
            // OnCloseComplete calls SnapComplete.
            TileListManager.SnapTo(GetComponent<RectTransform>());
            Image.GetComponent<Button>().interactable = true;
            // While open, the image button accepts taps and the tile button is hidden;
            // CloseDetails reverses both.
            TileButton.SetActive(false);
        }
    }

    /// <summary>
    /// Close Details
    /// </summary>
    public void CloseDetails()
    {
        if (isOpen)
        {
            //Analytics
            CustomUnityAnalytics.LogSceneEnter("Menu2D", false);

            isOpen = !isOpen;
            // Mirror of OpenDetails: each tween is toggled only when it is not already closed, and
            // the status badge is reopened.
            if (Details.GetComponent<EasyTween>().IsObjectOpened())
                Details.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            if (Title.GetComponent<EasyTween>().IsObjectOpened())
                Title.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            if (!Status.GetComponent<EasyTween>().IsObjectOpened())
                Status.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            if (MoreDetails.GetComponent<EasyTween>().IsObjectOpened())
                MoreDetails.GetComponent<EasyTween>().OpenCloseObjectAnimation();

            if (Footer.transform.FindChild("FooterBG").GetComponent<EasyTween>().IsObjectOpened())
                Footer.transform.FindChild("FooterBG").GetComponent<EasyTween>().OpenCloseObjectAnimation();

            TileListManager.SnapOff();
            Image.GetComponent<Button>().interactable = false;
            TileButton.SetActive(true);
            UpdateStatus();
        }
    }

    public void OnOpenComplete()
    {
        
        UpdateStatus();
    }

    /// <summary>
    /// Collapses only the details tween and restores the two buttons; it skips analytics, snapping,
    /// the other tweens and the status refresh, and MoreDetails stays active.
    /// </summary>
    public void CloseDetailsSoft()
    {
        if (isOpen)
        {
            isOpen = !isOpen;
            if (DetailsEasyTween.IsObjectOpened())
                DetailsEasyTween.OpenCloseObjectAnimation();

            Image.GetComponent<Button>().interactable = false;
            TileButton.gameObject.SetActive(true);
        }
    }
    public void OnCloseComplete()
    {
        TileListManager.SnapComplete();
        // MoreDetails is deactivated only here, after closing; OpenDetails activates it before its
        // tweens start.
        MoreDetails.SetActive(false);
    }


    /// <summary>
    /// Update the Status of the Tile
    /// </summary>
    public void UpdateStatus()
    {
        status = TileData.GetStatus();

        // Each branch turns the other badges off before turning one on; any status other than
        // Coming, New or Ready hides all three.
        if (status == ManagedFile.Status.Coming)
        {
            StatusNew.SetActive(false);
            StatusReady.SetActive(false);
            StatusComing.SetActive(true);
        }
        else if (status == ManagedFile.Status.New)
        {
            StatusComing.SetActive(false);
            StatusReady.SetActive(false);
            StatusNew.SetActive(true);
        }
        else if (status == ManagedFile.Status.Ready)
        {
            StatusNew.SetActive(false);
            StatusComing.SetActive(false);
            StatusReady.SetActive(true);
        }
        else
        {
            StatusNew.SetActive(false);
            StatusComing.SetActive(false);
            StatusReady.SetActive(false);
        }

    }

    /// <summary>
    /// Update the Download Status of the Tile
    /// </summary>
    public void UpdateDownloadStatus()
    {
        // Each status shows one main action (Coming label, Download, Queued, Downloading or Play)
        // and hides the others; an unlisted status leaves every object unchanged. The share button
        // is switched on here, never off, and only when not on iPad.
        downloadStatus = TileData.GetDownloadStatus();

        if (downloadStatus == ManagedFile.DownloadStatus.Coming)
        {
            MoreDetailsDownload.SetActive(false);
            MoreDetailsQueued.SetActive(false);
            MoreDetailsDownloading.SetActive(false);
            MoreDetailsPlay.SetActive(false);
            BookNowPlay.SetActive(false);
            BookNowDownload.SetActive(true);
            MoreDetailsCancel.SetActive(false);
            MoreDetailsRemove.SetActive(false);
            MoreDetailsComing.SetActive(true);
            MoreDetailsComing.transform.FindChild("Text").GetComponent<Text>().text = "Coming " + TileData.coming;
            MoreDetailsDownloadingProgress.fillAmount = 0;

        }
        else if (downloadStatus == ManagedFile.DownloadStatus.NotDownloaded)
        {
            MoreDetailsComing.SetActive(false);
            MoreDetailsQueued.SetActive(false);
            MoreDetailsDownloading.SetActive(false);
            MoreDetailsPlay.SetActive(false);
            BookNowPlay.SetActive(false);
            BookNowDownload.SetActive(true);
            MoreDetailsCancel.SetActive(false);
            MoreDetailsRemove.SetActive(false);
            MoreDetailsDownload.SetActive(true);
            MoreDetailsDownloadingProgress.fillAmount = 0;
        }
        else if (downloadStatus == ManagedFile.DownloadStatus.Queued)
        {
            MoreDetailsComing.SetActive(false);
            MoreDetailsDownload.SetActive(false);
            MoreDetailsDownloading.SetActive(false);
            MoreDetailsPlay.SetActive(false);
            BookNowPlay.SetActive(false);
            BookNowDownload.SetActive(false);
            MoreDetailsRemove.SetActive(false);
            MoreDetailsQueued.SetActive(true);
            // Cancel is offered while queued or downloading; Remove is offered only when the file
            // is downloaded.
            MoreDetailsCancel.SetActive(true);
            MoreDetailsDownloadingProgress.fillAmount = 0;
        }
        else if (downloadStatus == ManagedFile.DownloadStatus.Downloading)
        {
            MoreDetailsComing.SetActive(false);
            MoreDetailsDownload.SetActive(false);
            MoreDetailsQueued.SetActive(false);
            MoreDetailsPlay.SetActive(false);
            BookNowPlay.SetActive(false);
            BookNowDownload.SetActive(false);
            MoreDetailsRemove.SetActive(false);
            MoreDetailsDownloading.SetActive(true);
            MoreDetailsCancel.SetActive(true);
            var progress = DownloadFileManager.GetDownloadProgress(TileData.id);
            // The clamp keeps at least 1% fill and caps it at full: 0 gives 0.01, 0.5 gives 0.5,
            // 1.2 gives 1.
            MoreDetailsDownloadingProgress.fillAmount = Mathf.Clamp(progress, 0.01f, 1f);

        }
        else if (downloadStatus == ManagedFile.DownloadStatus.Downloaded)
        {
            MoreDetailsComing.SetActive(false);
            MoreDetailsDownload.SetActive(false);
            MoreDetailsQueued.SetActive(false);
            MoreDetailsDownloading.SetActive(false);
            MoreDetailsCancel.SetActive(false);
            MoreDetailsPlay.SetActive(true);
            BookNowPlay.SetActive(true);
            BookNowDownload.SetActive(false);
            MoreDetailsRemove.SetActive(true);
            MoreDetailsDownloadingProgress.fillAmount = 0;
        }

		//Enable share button
		if (!MainController.IsIpad)
			MoreDetailsShare.SetActive(true);
    }

    /// <summary>
    /// Initialize a file download
    /// </summary>
    public void StartDownload()
    {
        // These handlers only pass TileData.id to DownloadFileManager; the buttons change later
        // through Update's polling or UpdateDownloadStatus.
        DownloadFileManager.DownloadFileCheckWifi(TileData.id);
    }
    /// <summary>
    /// Cancel a file download
    /// </summary>
    public void CancelDownload()
    {
        DownloadFileManager.CancelDownloadCheck(TileData.id);
    }
    /// <summary>
    /// Remove a file download
    /// </summary>
    public void RemoveFile()
    {
        DownloadFileManager.RemoveFileCheck(TileData.id);
    }

    /// <summary>
    /// Play a file download
    /// </summary>
    public void PlayFile()
    {
        TileData.HasWatchedVideo = true;
        MainController.OnPlayVideoInvoke(TileData);
    }

    /// <summary>
    /// Open book link
    /// </summary>
    public void BookNow()
    {
        CustomUnityAnalytics.LogLink("Book " + TileData.logID);
        Application.OpenURL(TileData.booklink);
    }


    /// <summary>
    /// Open a file share window
    /// </summary>
    public void ShareFile()
    {
        //Analytics
        CustomUnityAnalytics.LogShare(TileData.logID);

        //Open Android Sharing 
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        // Builds a plain-text ACTION_SEND intent with subject, title and body through Unity's Java
        // bridge and starts it from the current activity, so it needs the Android player.
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), TileData.shareTitle);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), TileData.shareTitle);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), TileData.shareText);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
        // shareUrl is only logged; it is not added to the intent.
        Debug.Log(TileData.shareTitle);
        Debug.Log(TileData.shareText);
        Debug.Log(TileData.shareUrl);

    }

    /// <summary>
    /// Every focus or pause change, in either direction, re-reads both statuses; like Update, this
    /// needs TileData to be set.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        UpdateStatus();
        UpdateDownloadStatus();
    }
    void OnApplicationPause(bool pauseStatus)
    {
        UpdateStatus();
        UpdateDownloadStatus();
    }
}
