/*
 * Lays out one category card in the 2D list. The image's height follows its texture's aspect
 * ratio, the details area and the status and button overlays are pushed down below the image, and
 * a footer is kept under the details. Init caches the RectTransforms and base sizes, then enables
 * layout. OnRectTransformDimensionsChange reflows the image-dependent offsets when the rect
 * resizes, and Update repositions the footer every frame because the details height can change.
 * UpdateStatus maps the category's status to badges and to whether the card button can be pressed,
 * while OpenDetails and CloseDetails toggle isOpen and tell CategoryButton to open or close.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileCategoryManager : MonoBehaviour
{
	public ManagedFileCategory Category { get; set; }
	
	public CategoryButtonManager CategoryButton;
	public TileListManager TileListManager;
	public GameObject TileButton;
	public GameObject Image;
	public GameObject Details;
	public GameObject Title;
	public GameObject StatusHolder;
	public GameObject Status;
	public GameObject Footer;
	public GameObject StatusNew;
	public GameObject StatusReady;
	public GameObject DetailsTitle;
	
	/// <summary>
	/// Scratch buffer reused by every GetLocalCorners call; index 0 is bottom-left and index 2 is
	/// top-right, so corners[2] minus corners[0] gives width and height.
	/// </summary>
	private Vector3[] corners = new Vector3[4];
	/// <summary>
	/// Set only at the end of Init; until then GetHeight returns 0 and the layout methods do
	/// nothing, because the cached rects are still null.
	/// </summary>
	private bool isReady = false;
	private bool isOpen = false;
	private Vector2 BaseSize;
	private float ImageHeight;
	private float BaseImageWidth;
	private float BaseImageHeight;
	private float contentScrollHeight;
	private float footerHeight;
	private RectTransform myRect;
	private RectTransform DetailsRect;
	private RectTransform FooterRect;
	private RectTransform ImageRect;
	private RectTransform StatusRect;
	private RectTransform TileButtonRect;
	private Vector2 detailsStartSize;
	/// <summary>
	/// Shared scratch vector for offset writes; each use sets both x and y before assigning.
	/// </summary>
	private Vector2 vector2 = Vector2.zero;
	private Button DetailsButton;
	private ManagedFile.Status status;
	private ManagedFile.DownloadStatus downloadStatus;
	
	public float ContentScrollHeight { 
		get {
			return contentScrollHeight;
		}
		set {
			contentScrollHeight = value;
		}
	}

	/// <summary>
	/// Reports the image's current local height, which OnRectTransformDimensionsChange sizes from
	/// the texture's aspect ratio.
	/// </summary>
	public float GetHeight() {
		float height = 0f;
		if(isReady) {
			ImageRect.GetLocalCorners(corners);
			height = corners[2].y - corners[0].y;
		}
		return height;
	}

	public void Init() {
		myRect = GetComponent<RectTransform>();
		myRect.GetLocalCorners(corners);
		float width = corners[2].x - corners[0].x;
		float height = corners[2].y - corners[0].y;
		
		DetailsRect = Details.GetComponent<RectTransform>();
		FooterRect = Footer.GetComponent<RectTransform>();
		ImageRect = Image.GetComponent<RectTransform>();
		StatusRect = StatusHolder.GetComponent<RectTransform>();
		TileButtonRect = TileButton.GetComponent<RectTransform>();
		DetailsButton = TileButton.GetComponent<Button>();
		
		vector2.x = width;
		vector2.y = height;
		BaseSize = vector2;
		Image childImage = Image.transform.FindChild("Image").GetComponent<Image>();
		BaseImageWidth = childImage.mainTexture.width;
		BaseImageHeight = childImage.mainTexture.height;
		// Stores the details area's original bottom-minus-top offset, so its height is kept when
		// it is shifted below the image.
		detailsStartSize = DetailsRect.offsetMin - DetailsRect.offsetMax;
		
		FooterRect.GetLocalCorners(corners);
		footerHeight = corners[2].y - corners[0].y;
		
		// UpdateStatus needs DetailsButton, which is cached above. isReady is set afterwards, and
		// the layout method is then called by hand because it does nothing until isReady is true.
		UpdateStatus();
		isReady = true;
		OnRectTransformDimensionsChange();
	}
	
	private void OnRectTransformDimensionsChange() {
		if(isReady) {
			ImageRect.GetLocalCorners(corners);
			float ImageWidth = corners[2].x - corners[0].x;
			// Scales the texture's aspect ratio to the current width; for example, width 400 with
			// an 800x600 texture gives 300.
			ImageHeight = ImageWidth / BaseImageWidth * BaseImageHeight;
	    	vector2.x = ImageRect.offsetMin.x;
	    	// Moves the image's bottom edge to BaseSize.y minus ImageHeight. The details area,
	    	// status holder and card button then get a top offset of -ImageHeight and a bottom
	    	// offset shifted by the stored details size.
	    	vector2.y = BaseSize.y - ImageHeight;
	    	ImageRect.offsetMin = vector2;
	    	vector2.x = DetailsRect.offsetMax.x;
	    	vector2.y = -ImageHeight;
	    	DetailsRect.offsetMax = vector2;
	    	vector2.x = DetailsRect.offsetMax.x;
	    	vector2.y = -ImageHeight;
	    	StatusRect.offsetMax = vector2;
	    	TileButtonRect.offsetMax = vector2;
	    	vector2.x = DetailsRect.offsetMin.x;
	    	vector2.y = -ImageHeight + detailsStartSize.y;
	    	DetailsRect.offsetMin = vector2;
	    	vector2.x = DetailsRect.offsetMin.x;
	    	vector2.y = -ImageHeight + detailsStartSize.y;
	    	StatusRect.offsetMin = vector2;
	    	vector2.x = TileButtonRect.offsetMin.x;
	    	vector2.y = -ImageHeight + detailsStartSize.y;
	        TileButtonRect.offsetMin = vector2;
		}
	}
	
	void Update() {
		if(isReady) {
			DetailsRect.GetLocalCorners(corners);
			float DetailsHeight = corners[2].y - corners[0].y;
	    	vector2.x = FooterRect.offsetMax.x;
	    	// The footer's top sits under the image plus the details, and its bottom subtracts its
	    	// measured height; for example, base 500, image 300, details 120 and footer 40 give
	    	// offsets -420 and 40.
	    	vector2.y = -ImageHeight - DetailsHeight;
	    	FooterRect.offsetMax = vector2;
	    	vector2.x = FooterRect.offsetMin.x;
	    	vector2.y = BaseSize.y - ImageHeight - DetailsHeight - footerHeight;
	    	FooterRect.offsetMin = vector2;
		}
	}
	
	/// <summary>
	/// Coming disables the card button and hides both badges. New, Ready and Default enable the
	/// button and show the matching badge, or no badge for Default. Any other value leaves badges
	/// and button unchanged.
	/// </summary>
	public void UpdateStatus() {
		status = Category.GetStatus();
		if(status == ManagedFile.Status.Coming) {
			StatusNew.SetActive(false);
			StatusReady.SetActive(false);
			DetailsButton.interactable = false;
		} else if(status == ManagedFile.Status.New) {
			StatusReady.SetActive(false);
			StatusNew.SetActive(true);
			DetailsButton.interactable = true;
		} else if(status == ManagedFile.Status.Ready) {
			StatusNew.SetActive(false);
			StatusReady.SetActive(true);
			DetailsButton.interactable = true;
		} else if(status == ManagedFile.Status.Default) {
			StatusNew.SetActive(false);
			StatusReady.SetActive(false);
			DetailsButton.interactable = true;
		}
	}
	
	public void OpenDetails() {		
		if(!isOpen) {	
			// Logs the scene entry and records in PlayerPrefs that this category's details were
			// opened, then hides the card button.
			CustomUnityAnalytics.LogSceneEnter("Category " + Category.id, false);		
			PlayerPrefs.SetInt("File-" + Category.id + "-Details", 1);
			isOpen = !isOpen;
			TileButton.SetActive(false);
			CategoryButton.SetOpen();
		}
	}
	
	public void CloseDetails() {	
		if(isOpen) {	
			CustomUnityAnalytics.LogSceneEnter("Menu2D", false);	
			isOpen = !isOpen;
			// Closing disables the image's own button, restores the card button and refreshes the
			// badges before telling CategoryButton to close.
			Image.GetComponent<Button>().interactable = false;
			TileButton.SetActive(true);
			UpdateStatus();
			CategoryButton.SetClosed();
		}
	}
	
	public void OnOpenComplete() {	
		UpdateStatus();
	}
	
	public void OnCloseComplete() {	
	}
	
	private void OnApplicationFocus(bool focusStatus) {		
		UpdateStatus();
	}
	 
	private void OnApplicationPause(bool pauseStatus) {
		UpdateStatus();
	}
	
}
