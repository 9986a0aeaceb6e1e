/*
 * Swaps a category button between its default and pressed images. While the category IsComing,
 * presses change nothing; while open, the pressed image stays.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CategoryButtonManager : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler {

	public TileCategoryManager TileCategoryManager;

	public GameObject DefaultImage;
	public GameObject PressedImage;
	private bool IsOpen;

	/// <summary>
	/// Open state keeps the pressed image, because the release and exit handlers skip restoring
	/// while IsOpen.
	/// </summary>
	public void SetOpen ()
	{
		this.IsOpen = true;
		this.DefaultImage.SetActive (false);
		this.PressedImage.SetActive (true);
	}

	public void SetClosed ()
	{
		this.IsOpen = false;
		this.DefaultImage.SetActive (true);
		this.PressedImage.SetActive (false);
	}


	public void OnPointerDown (PointerEventData eventData)
	{
		if (!this.TileCategoryManager.Category.IsComing ()) {
			this.DefaultImage.SetActive (false);
			this.PressedImage.SetActive (true);
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		// Release shows the default image again only for a closed, available category.
		if (!this.TileCategoryManager.Category.IsComing () && !this.IsOpen) {
			this.DefaultImage.SetActive (true);
			this.PressedImage.SetActive (false);
		}
	}

	/// <summary>
	/// Entering has no visual effect; only down, up and exit change the images.
	/// </summary>
	public void OnPointerEnter (PointerEventData eventData)
	{
	}

	public void OnPointerExit (PointerEventData eventData)
	{

		if (!this.TileCategoryManager.Category.IsComing () && !this.IsOpen) {
			this.DefaultImage.SetActive (true);
			this.PressedImage.SetActive (false);
		}
	}



}
