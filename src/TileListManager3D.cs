/*
 * Builds the 3D tile grid in pages of eight and answers next and previous queries for the selected
 * file. CreateTiles loads each file's thumbnail sprite and 360 still texture, creates a tile under
 * a page object named p plus its index, and places it from anchor transforms when any are set, or
 * on a computed grid otherwise; only page 0 starts active. NextPage and PrevPage rely on those
 * page names. Tile3DManager.OnClick sets SelectedTile, and GetNextTile and GetPrevTile step from
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Position, rotation and scale bundle returned by the tile placement helpers.
/// </summary>
public struct Pose {
     public Vector3 position;
     public Quaternion rotation;
     public Vector3 scale;
     public Pose(Vector3 position, Quaternion rotation, Vector3 scale) {
    	this.position = position;
        this.rotation = rotation;
        this.scale = scale;
     }
}


public class TileListManager3D : MonoBehaviour
{
	public GameObject[] TileAnchorsEven;
	public GameObject[] TileAnchorsOdd;
	public GameObject[] TileAnchorsOddSingle;
	public GameObject[] TileAnchorsEvenSingle;
	public GameObject Tile;
	public GameObject BaseCanvas;	
	private ManagedFile selectedTile;
	private int currentPage = 0;
	public int TotalPages = 0;
	private List<GameObject> tiles = new List<GameObject>();
	private int tilesPerPage = 8;

	public ManagedFile SelectedTile { 
		get{ return selectedTile; } 
		set{ selectedTile = value; }
	}

	public IEnumerator CreateTiles() {
		int tileTotal = MainController.Files.Length;
		// Rounds up so a partial last page still counts; for example, 19 files give 3 pages
		// holding 8, 8 and 3.
		TotalPages = (int)Mathf.Ceil((float)tileTotal / tilesPerPage);
		int counter = 0;
		ManagedFile[] files = MainController.Files;
		for(int page = 0; page < TotalPages; page++) {
			GameObject pageGO = new GameObject("p" + page);
			pageGO.transform.SetParent(BaseCanvas.transform, false);
			if(page != 0) {
				pageGO.SetActive(false);
			}
			int tilesInPage = Mathf.Min((tileTotal - page * tilesPerPage), tilesPerPage);
			for(int j = 0; j < tilesInPage; j++) {
				ManagedFile file = new ManagedFile(files[counter]);
				yield return file.thumbImage.LoadSprite(this, true);
				yield return file.still360Image.LoadTexture(this);
				GameObject newTile = Instantiate(Tile);
				Tile3DManager NewTile3DManager = newTile.GetComponent<Tile3DManager>();
				NewTile3DManager.TileData = file;
				newTile.transform.SetParent(pageGO.transform, false);
				// Anchored placement uses anchor j on every page, so TileAnchorsEven needs at
				// least as many entries as the fullest page has tiles.
				if(TileAnchorsEven != null && TileAnchorsEven.Length > 0) {
					Pose tilePosition = GetTilePositionAnchored(j, tilesInPage);
					// The anchor's pose is in world space.
					newTile.transform.position = tilePosition.position;
					newTile.transform.rotation = tilePosition.rotation;
					newTile.transform.localScale = tilePosition.scale;
				} else {
					// Only the position of the dynamic pose is applied, in the page's local space.
					Pose tilePosition = GetTilePositionDynamic(j, tilesInPage);
					newTile.transform.localPosition = tilePosition.position;
				}
				NewTile3DManager.TileListManager3D = this;
				NewTile3DManager.Image.GetComponent<Image>().sprite = file.thumbImage.LoadedSprite;
				newTile.SetActive(true);
				NewTile3DManager.Init();
				tiles.Add(newTile);
				counter++;
			}
		}
	}
	
	public void UpdateTilesStatus() {
		for(int i = 0; i < tiles.Count; i++) {
			tiles[i].GetComponent<Tile3DManager>().UpdateStatus();
		}
	}
	
	/// <summary>
	/// Centres a grid of rows 0.95 high and columns 1.3 wide on the page origin. Example, total 6
	/// and i 4: three per row, row 1 of 2, three tiles in that row, and a centre of x -1.3 and y
	/// 0.95. That gives x = 1*1.3 - 1.3 = 0 and y = -0.95 + 0.95 = 0.
	/// </summary>
	private Pose GetTilePositionDynamic(int i, int total) {
		Vector3 position = Vector3.zero;
		float rowHeight = 0.95f;
		float columnWidth = 1.3f;
		int maxTilesPerRow;
		// Five or six tiles use rows of three; every other count uses rows of four.
		if(total == 5 || total == 6) {
			maxTilesPerRow = 3;
		} else {
			maxTilesPerRow = 4;
		}
		int row = (int)Mathf.Floor(i / maxTilesPerRow);
		int rowCount = (int)Mathf.Ceil((float)total / maxTilesPerRow);
		// The last row may be short, and its own tile count is used to centre it horizontally.
		int numTilesPerRow = Mathf.Min(maxTilesPerRow, total - row * maxTilesPerRow);
		Vector3 center = Vector3.zero;
		center.x = (-numTilesPerRow / 2f) * columnWidth + columnWidth / 2f;
		center.y = (rowCount / 2f) * rowHeight;
		position.x = (i % maxTilesPerRow) * columnWidth + center.x;
		position.y = -Mathf.Floor(i / maxTilesPerRow) * rowHeight + center.y; 
		return new Pose(position, Quaternion.identity, Vector3.zero);
	}
	
	private Pose GetTilePositionAnchored(int i, int total) {
		Debug.Log(i + ":" + total);
		return new Pose(TileAnchorsEven[i].transform.position, TileAnchorsEven[i].transform.rotation, TileAnchorsEven[i].transform.localScale);
	}
	
	/// <summary>
	/// Wraps around and enables only the current page by its name lookup; with no pages, does nothing.
	/// </summary>
	public void NextPage() {
		if(TotalPages == 0) return;
		currentPage++;
		if(currentPage >= TotalPages ) {
			currentPage = 0;
		}
		for(int i = 0; i < TotalPages; i++) {
			BaseCanvas.transform.Find("p" + i).gameObject.SetActive(false);
		}
		BaseCanvas.transform.Find("p" + currentPage).gameObject.SetActive(true);
	}
	
	public void PrevPage() {
		if(TotalPages == 0) return;
		currentPage--;
		if(currentPage < 0) {
			currentPage = TotalPages - 1;
		}
		for(int i = 0; i < TotalPages; i++) {
			BaseCanvas.transform.Find("p" + i).gameObject.SetActive(false);
		}
		BaseCanvas.transform.Find("p" + currentPage).gameObject.SetActive(true);
	}
	
	public ManagedFile GetNextTile() {
		int total = tiles.Count;
		// Wraps by the tile count, so idx 7 of 8 gives 0; SelectedTile must be set first.
		int next = (SelectedTile.idx + 1) % total;
		return GetTileDataByIdx(next);
	}
	
	public ManagedFile GetPrevTile() {
		int total = tiles.Count;
		int prev;
		// Index 0 wraps to the last tile.
		if(SelectedTile.idx == 0) {
			prev = total-1;
		} else {
			prev = (SelectedTile.idx -1)%total;
		}
		return GetTileDataByIdx(prev);
	}
	
	/// <summary>
	/// Searches tiles in order for the file's idx and returns null when no tile matches.
	/// </summary>
	private ManagedFile GetTileDataByIdx(int idx) {
		for(int i=0; i<MainController.Files.Length; i++) {	
			if(tiles[i].GetComponent<Tile3DManager>().TileData.idx == idx) {
				return tiles[i].GetComponent<Tile3DManager>().TileData;
			}
		}
		return null;
	}

}
