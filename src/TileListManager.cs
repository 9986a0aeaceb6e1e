/*
 * Builds and lays out the vertical 2D tile list and snaps the scroll content to an opened tile.
 * CreateTiles is a coroutine that loads each file's large thumbnail before creating its tile,
 * stacks the tiles downward, and then sets isReady. From then on, Update restacks every tile each
 * frame from the tiles' current heights and sizes the content. While a snap target exists, Update
 * also moves the content to that tile and places the back button. SnapTo, SnapOff and SnapComplete
 * are the open, closing and closed steps; during closing the target is kept as prevSnapTarget, so
 * the back button stays in place until SnapComplete hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TileListManager : MonoBehaviour
{
	public GameObject Tile;
	public GameObject TileBackButton;
	public RectTransform ScrollRect;
	public RectTransform ScrollMask;
	public RectTransform BaseCanvas;
	private SceneManager2D SceneManager2D;
	
	/// <summary>
	/// Parallel arrays indexed like MainController.Files and filled by CreateTiles.
	/// </summary>
	private GameObject[] tiles;
	private RectTransform[] tilesRectTransform;
	private TileManager[] tilesTileManager;
	private RectTransform snapTarget;
	private TileManager snapTargetTileManager;
	private RectTransform prevSnapTarget;
	private TileManager prevSnapTargetTileManager;
	/// <summary>
	/// Chosen once in SnapTo: content far from the target eases toward it each frame, while content
	/// already within 10 units jumps to it.
	/// </summary>
	private bool snapRequiresEasing = false;
	
	private RectTransform TileBackButtonRectTransform;
	
	private ScrollRect ScrollMaskRect;
	private EasyTween TileBackButtonEasyTween;
	private bool isReady = false;
	/// <summary>
	/// Easing gain: each frame moves deltaTime divided by snapDivider of the remaining gap.
	/// </summary>
	private float snapDivider = 0.14f;
	/// <summary>
	/// Upper bound on the frame time used for easing, so a long frame moves at most 0.03/0.14,
	/// about 21%, of the gap and never overshoots.
	/// </summary>
	private float maxDeltaTime = 0.03f;
	private float MarginBottom = 0f;
    private Vector3[] corners = new Vector3[4];
    private Vector2 vector2 = Vector2.zero;
	
	void Start() {
		SceneManager2D = GetComponent<SceneManager2D>();   	
    	ScrollMaskRect = ScrollMask.GetComponent<ScrollRect>();    	
    	TileBackButtonEasyTween = TileBackButton.GetComponent<EasyTween>();
   	}
    
    void Update() {
    	if(isReady) {
    		float tilesHeight = 0f;	
    		float lastTileHeight = 0f;	    
			// Tiles sit at 0, -h0, -(h0+h1) and so on. tilesHeight ends as minus the total height,
			// and the last tile's height is kept for snap padding.
			for(int i=0; i<tiles.Length; i++) {
				vector2.x = tilesRectTransform[i].anchoredPosition.x;
				vector2.y = tilesHeight;
				tilesRectTransform[i].anchoredPosition = vector2;
				tiles[i].SetActive(true);
				tilesHeight -= tilesTileManager[i].GetHeight();
				lastTileHeight = tilesTileManager[i].GetHeight();
			}
			
	    	vector2.x = ScrollRect.sizeDelta.x;
	    	vector2.y = -tilesHeight + MarginBottom;
	    	ScrollRect.sizeDelta = vector2;
			
			float heightDiff = 0;
			
	    	// The content below the target's top is the content height plus the target's negative
	    	// y. When that is shorter than the mask, the content gets extra height equal to the
	    	// mask height minus the last tile's height, so the target can reach the mask's top.
	    	// Example: mask 800, content 2000, target at -1600 and last tile 300 give 400 < 800,
	    	// so the content becomes 2500.
	    	if(snapTarget != null) {
	    		// Calculate snapping position
	    		heightDiff = GetScrollMaskHeight() - lastTileHeight;
	    		
	    		// Check if adding heightDiff is needed
	    		if(GetScrollHeight() + GetTargetTop(snapTarget) < GetScrollMaskHeight()) {
					vector2.x = ScrollRect.sizeDelta.x;
					vector2.y = -tilesHeight + heightDiff + MarginBottom;
					ScrollRect.sizeDelta = vector2; // add height diff to scroll content
		    	} else {
					vector2.x = ScrollRect.sizeDelta.x;
					vector2.y = -tilesHeight + MarginBottom;
					ScrollRect.sizeDelta = vector2;
		    	}
		    	
	    		if(snapRequiresEasing) {
	    			float target = -GetTargetTop(snapTarget); // snap target y pos
		     		float current = GetScrollTop(); // current content y pos
		     		float difference = target - current; // gap between current and target
		     		float scaled = difference / snapDivider; // easing style, to not reach target rather quickly
		     		// Clamping deltaTime caps the step per frame; for example, a gap of 100 at
		     		// 0.016s moves about 11.4, and at 0.03s or longer about 21.4.
		     		float deltaTime = Mathf.Clamp(Time.deltaTime, 0f, maxDeltaTime);
		     		float result = current + scaled * deltaTime;
					vector2.x = ScrollRect.anchoredPosition.x;
		     		vector2.y = result;
		     		ScrollRect.anchoredPosition = vector2;
	    		} else {
					vector2.x = ScrollRect.anchoredPosition.x;
					vector2.y = -GetTargetTop(snapTarget);
					ScrollRect.anchoredPosition = vector2;
	    		}
		     	
		     	// Calculate Back Button Position
		     	float height = snapTargetTileManager.GetHeight();
		     	// The top offset is the target's bottom (its y minus its height). The bottom
		     	// offset is content height plus target y minus mask height, less 50; for example,
		     	// content 2500, target -1600 and mask 800 give 50.
		     	float anchoredPositionUp = GetTargetTop(snapTarget) - height;
		     	float anchoredPositionDown = GetScrollHeight() + GetTargetTop(snapTarget) - GetScrollMaskHeight();
		     	vector2.x = TileBackButtonRectTransform.offsetMax.x;
		     	vector2.y = anchoredPositionUp;
		     	TileBackButtonRectTransform.offsetMax = vector2;
		     	vector2.x = TileBackButtonRectTransform.offsetMin.x;
		     	vector2.y = anchoredPositionDown - 50f;
		     	TileBackButtonRectTransform.offsetMin = vector2;
	    	} else if(prevSnapTarget != null) {
		     	// Calculate Back Button Position
		     	float height = prevSnapTargetTileManager.GetHeight();
		     	// Same placement for the tile being closed, so the back button follows it until
		     	// SnapComplete clears prevSnapTarget.
		     	float anchoredPositionUp = GetTargetTop(prevSnapTarget) - height;
		     	float anchoredPositionDown = GetScrollHeight() + GetTargetTop(prevSnapTarget) - GetScrollMaskHeight();
		     	vector2.x = TileBackButtonRectTransform.offsetMax.x;
		     	vector2.y = anchoredPositionUp;
		     	TileBackButtonRectTransform.offsetMax = vector2;
		     	vector2.x = TileBackButtonRectTransform.offsetMin.x;
		     	vector2.y = anchoredPositionDown - 50f;
		     	TileBackButtonRectTransform.offsetMin = vector2;
	    	}
    	}  
	}
	
    public IEnumerator CreateTiles() {
		TileBackButtonRectTransform = TileBackButton.GetComponent<RectTransform>();
		
		float tilesHeight = 0f;	    
		tiles = new GameObject[MainController.Files.Length];
		tilesRectTransform = new RectTransform[MainController.Files.Length];	
		tilesTileManager = new TileManager[MainController.Files.Length];
        for(int i=0; i<MainController.Files.Length; i++) {    	    	
        	ManagedFile file = new ManagedFile(MainController.Files[i]);
        	// Waits until this file's large thumbnail sprite is loaded, so tiles are created one
        	// after another in file order.
        	yield return file.thumbLargeImage.LoadSprite(this, true);
            GameObject newTile = Instantiate(Tile);
            RectTransform NewTileTransform = newTile.GetComponent<RectTransform>();
            TileManager NewTileManager = newTile.GetComponent<TileManager>();
            NewTileManager.Idx = file.idx;
            NewTileManager.TileData = file;
            newTile.transform.SetParent(ScrollRect, false);
			vector2.x = NewTileTransform.anchoredPosition.x;
			vector2.y = tilesHeight;
			NewTileTransform.anchoredPosition = vector2;
			NewTileManager.TileListManager = this;
			newTile.transform.FindChild("ImageMask").FindChild("Image").GetComponent<Image>().sprite = file.thumbLargeImage.LoadedSprite;
			newTile.SetActive(true);
            NewTileManager.Init();
            // Heights come from each tile's Init, so Init must run before the next tile is
            // positioned.
            tilesHeight -= NewTileManager.GetHeight();
            tiles[i] = newTile;
            tilesRectTransform[i] = NewTileTransform;
            tilesTileManager[i] = NewTileManager;
        }

		vector2.x = ScrollRect.sizeDelta.x;
		vector2.y = -tilesHeight - MarginBottom;
		ScrollRect.sizeDelta = vector2;
        
		// Makes the back button the last sibling, so it renders over siblings created earlier.
		TileBackButton.transform.SetAsLastSibling();
		
		// Layout in Update starts only now, after every array slot is filled.
		isReady = true;
    	yield return null;
	}
	
	/// <summary>
	/// Softly closes every open tile except the one being opened.
	/// </summary>
	public void CloseOpenTiles(TileManager opening) {
		for(int i=0; i<tiles.Length; i++) {
			TileManager tm = tiles[i].GetComponent<TileManager>();
			if(tm.isOpen && tm != opening) {
				tm.CloseDetailsSoft();
			}
		}
	}
	
	public void CloseOpenTilesComplete() {
	}
	
	/// <summary>
	/// While snapped, the back action closes the tile, and vertical scrolling is disabled so the
	/// user cannot drag away from the target.
	/// </summary>
	public void SnapTo(RectTransform target)  {
		SceneManager2D.CurrentBackAction = SceneManager2D.CurrentBackActions.CloseTile;
	    snapTarget = target;
	    snapTargetTileManager = snapTarget.GetComponent<TileManager>();	    
	    ScrollMaskRect.vertical = false;
	    TileBackButton.SetActive(true);
	    TileBackButtonEasyTween.OpenCloseObjectAnimation();
	    snapRequiresEasing = Mathf.Abs(GetScrollTop() + GetTargetTop(snapTarget)) > 10f;
   	}
   	
   	/// <summary>
   	/// Expects a current snap target. It becomes prevSnapTarget so the back button keeps following
   	/// it while closing, and scrolling is turned back on.
   	/// </summary>
   	public void SnapOff() {
   		SceneManager2D.CurrentBackAction = SceneManager2D.CurrentBackActions.None;
   		TileBackButtonEasyTween.OpenCloseObjectAnimation();
   		prevSnapTarget = snapTarget;
   		prevSnapTargetTileManager = prevSnapTarget.GetComponent<TileManager>();
   		snapTarget = null;
   		snapTargetTileManager = null;
   		ScrollMaskRect.vertical = true;
   	}
   	
   	/// <summary>
   	/// Ends the close sequence by dropping the previous target and hiding the back button.
   	/// </summary>
   	public void SnapComplete() {
   		prevSnapTarget = null;
   		prevSnapTargetTileManager = null;
   		TileBackButton.SetActive(false);
   	}
   	
   	public bool IsTileOpen() {
   		return snapTarget != null;
   	}
   	
   	public void CloseCurrentTile() {
   		if(snapTarget != null) {
   			TileManager tilemanager = snapTarget.GetComponent<TileManager>();
   			tilemanager.CloseDetails();
   		}
   	}
   	
   	private float GetScrollTop() {
   		return ScrollRect.anchoredPosition.y;
   	}
   	
   	private float GetTargetTop(RectTransform t) {
   		return t.anchoredPosition.y;
   	}
   	
   	private float GetScrollHeight() {
   		return ScrollRect.sizeDelta.y;
   	}
   	
   	/// <summary>
   	/// Measured from local corners, so it is the mask rect's own height.
   	/// </summary>
   	private float GetScrollMaskHeight() {
    	ScrollMask.GetLocalCorners(corners);
   		return corners[2].y - corners[0].y;
   	}
   	
   	private float GetTargetIdx(RectTransform t) {
   		return t.GetComponent<TileManager>().Idx;
   	}

}
