/*
 * Builds a vertical UI layout from XML-described text and image elements and keeps it stacked.
 * DynamicLayoutElement.Load reads one XML node into an element, downloading its image first.
 * DynamicLayoutManager.Init then instantiates a prefab for each element under the first target
 * panel and flags the layout as ready. Update starts the Cascade coroutine, which waits a frame
 * and positions elements top to bottom by height and margins. It then either resizes a single
 * target to fit or spreads the elements across several target panels, and it reruns periodically.
 * SetAlphaValue lets the content start invisible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine.UI;

public class DynamicLayoutElement
{
	/// <summary>
	/// Link variants carry a URL and a log name; Init treats them as their plain form when links
	/// are disabled.
	/// </summary>
	public enum Types {Text, Image, TextLink, ImageLink};

	public RectTransform RectTransform;
	public Types Type;

	public string Alignment;
	public float ImageWidth;
	public float MarginTop;
	public float MarginBottom;
	public int FontId;
	public int FontSize;
	public string FontWeight;
	public string FontColor;
	public string Text;
	public string Link;
	public string LinkColor;
	public string LinkLog;
	public string Image;
	public float SpacerHeight;

	public WWWFileImage ImageFile;
	public bool IsValid = true;

	public DynamicLayoutElement()
	{
	}

	public DynamicLayoutElement(Types Type, string Alignment, float ImageWidth, float MarginTop, float MarginBottom, 
			int FontSize, int FontId, string FontWeight, string FontColor, string Text, string Link, 
			string LinkColor, string LinkLog, string Image, float SpacerHeight)
	{
		this.Type = Type;
		this.Alignment = Alignment;
		this.ImageWidth = ImageWidth;
		this.MarginTop = MarginTop;
		this.MarginBottom = MarginBottom;
		this.FontId = FontId;
		this.FontSize = FontSize;
		this.FontWeight = FontWeight;
		this.FontColor = FontColor;
		this.Text = Text;
		this.Link = Link;
		this.LinkColor = LinkColor;
		this.LinkLog = LinkLog;
		this.Image = Image;
		this.SpacerHeight = SpacerHeight;
	}

	/// <summary>
	/// This coroutine expects the node to be named text-element or image-element, with every child
	/// it reads present and its numbers in invariant-culture format; any other node name leaves the
	/// fields at their defaults.
	/// </summary>
	public IEnumerator Load(XmlNode data, string baseUrl, string basePath, MonoBehaviour Mono)
	{
		if(data.Name == "text-element")
		{
			Alignment = data["alignment"].InnerText;
			FontId = int.Parse(data["font-id"].InnerText);
			FontSize = int.Parse(data["font-size"].InnerText);
			FontWeight = data["font-weight"].InnerText;
			FontColor = data["font-color"].InnerText;
			Text = data["text"].InnerText;
			Link = data["link"].InnerText;

			// A non-empty link turns the text into a pressable link, which also needs a pressed
			// colour and a log name.
			if(Link != string.Empty)
			{
				Type = Types.TextLink;
				LinkColor = data["link-pressed-color"].InnerText;
				LinkLog = data["link-log"].InnerText;
			}
			else
			{
				Type = Types.Text;
			}

			MarginTop = float.Parse(data["margin-top"].InnerText, CultureInfo.InvariantCulture);
			MarginBottom = float.Parse(data["margin-bottom"].InnerText, CultureInfo.InvariantCulture);
		}
		else if(data.Name == "image-element")
		{
			Image = data["image"].InnerText;
			ImageFile = new WWWFileImage();
			// Waits for the download to finish before reading the rest of the node, then copies
			// the file's validity onto the element.
			yield return ImageFile.DownloadToPersistentData(Image, baseUrl, basePath, Mono);
			IsValid = ImageFile.IsValid;
			ImageWidth = float.Parse(data["image-width"].InnerText, CultureInfo.InvariantCulture);
			Link = data["link"].InnerText;

			if(Link != string.Empty)
			{
				Type = Types.ImageLink;
				LinkLog = data["link-log"].InnerText;
			}
			else
			{
				Type = Types.Image;
			}

			MarginTop = float.Parse(data["margin-top"].InnerText, CultureInfo.InvariantCulture);
			MarginBottom = float.Parse(data["margin-bottom"].InnerText, CultureInfo.InvariantCulture);
		}

		yield return null;
	}
}

public class DynamicLayoutManager : MonoBehaviour
{
	public bool InitAsTransparent;
	public bool DisableLinks;
	public GameObject[] TargetGO;
	public GameObject[] Text;
	public GameObject Image;
	public GameObject[] TextLink;
	public GameObject ImageLink;

	/// <summary>
	/// The caller's list, kept by reference; Cascade walks it in order, so list order is display
	/// order from top to bottom.
	/// </summary>
	private List<DynamicLayoutElement> Elements;
	/// <summary>
	/// Set by Init so that the next Update runs the first cascade; Cascade clears it.
	/// </summary>
	private bool NeedsCascade;
	private int Counter;
	/// <summary>
	/// The number of frames to wait before a re-cascade: 30 for the first one, then raised to 600
	/// for every later one.
	/// </summary>
	private int ReCascadeCount = 30;
	private bool IsReady;
	/// <summary>
	/// A scratch value reused for every position and size written below.
	/// </summary>
	private Vector2 vector2 = Vector2.zero;
	private Color color;

	/// <summary>
	/// This coroutine uses FontId to index the Text or TextLink prefab arrays, so FontId must be in
	/// range for the element's kind. Every instance is parented to the first target, and Cascade
	/// moves them between panels later.
	/// </summary>
	public IEnumerator Init(List<DynamicLayoutElement> DElements, MonoBehaviour Mono)
	{
		Elements = DElements;

		foreach(DynamicLayoutElement Element in Elements)
		{
			if(Element.Type == DynamicLayoutElement.Types.Text ||
				(DisableLinks && Element.Type == DynamicLayoutElement.Types.TextLink))
			{
				GameObject go = Instantiate(Text[Element.FontId]);
	 			Text goText = go.GetComponent<Text>();
	 			goText.text = Element.Text;
				goText.fontSize = Element.FontSize;

				if(Element.Alignment == "center")
					goText.alignment = TextAnchor.UpperCenter;
				else if(Element.Alignment == "right")
					goText.alignment = TextAnchor.UpperRight;
				else
					goText.alignment = TextAnchor.UpperLeft;

				if(Element.FontWeight == "bold")
					goText.fontStyle = FontStyle.Bold;
				else
					goText.fontStyle = FontStyle.Normal;

				// An unparseable colour leaves the prefab colour unchanged, here and in the link branch.
				if(ColorUtility.TryParseHtmlString(Element.FontColor, out color))
	 				goText.color = color;

				go.transform.SetParent(TargetGO[0].transform, false);
				Element.RectTransform = go.GetComponent<RectTransform>();

				if(InitAsTransparent)
					SetAlphaValue(Element.RectTransform, 0.0f);
			}
			else if(Element.Type == DynamicLayoutElement.Types.TextLink && !DisableLinks)
			{
				GameObject go = Instantiate(TextLink[Element.FontId]);

				if(InitAsTransparent)
					SetAlphaValue(go.transform, 0.0f);

	 			Text goText = go.GetComponent<Text>();
	 			goText.text = Element.Text;
				goText.fontSize = Element.FontSize;

				if(Element.Alignment == "center")
					goText.alignment = TextAnchor.UpperCenter;
				else if(Element.Alignment == "right")
					goText.alignment = TextAnchor.UpperRight;
				else
					goText.alignment = TextAnchor.UpperLeft;

				if(Element.FontWeight == "bold")
					goText.fontStyle = FontStyle.Bold;
				else
					goText.fontStyle = FontStyle.Normal;

				if(ColorUtility.TryParseHtmlString(Element.FontColor, out color))
					goText.color = color;

				// Only the pressed colour differs; the other states stay white, so the Button tint
				// leaves the Text colour as it is.
				ColorUtility.TryParseHtmlString(Element.LinkColor, out color);

				ColorBlock cols = new ColorBlock();
				cols.normalColor = Color.white;
				cols.highlightedColor = Color.white;
				cols.disabledColor = Color.white;
				cols.pressedColor = color;
				cols.fadeDuration = 0.1f;
				cols.colorMultiplier = 1.0f;

				go.GetComponent<Button>().colors = cols;
				go.GetComponent<DynamicWebLink>().Link = Element.Link;
				go.GetComponent<DynamicWebLink>().LinkLog = Element.LinkLog;
				go.transform.SetParent(TargetGO[0].transform, false);
				Element.RectTransform = go.GetComponent<RectTransform>();

				if(InitAsTransparent)
					SetAlphaValue(Element.RectTransform, 0.0f);
			}
			else if(Element.Type == DynamicLayoutElement.Types.ImageLink && !DisableLinks)
			{
				GameObject go = Instantiate(ImageLink);

				if(InitAsTransparent)
					SetAlphaValue(go.transform, 0.0f);

				// Waits for the downloaded file to become a sprite before assigning it.
				yield return Element.ImageFile.LoadSprite(Mono, true);
				go.GetComponent<Image>().sprite = Element.ImageFile.LoadedSprite;
				// The image-width value is used as the fitter's aspect ratio, which is width over
				// height.
				go.GetComponent<AspectRatioFitter>().aspectRatio = Element.ImageWidth;
				go.GetComponent<DynamicWebLink>().Link = Element.Link;
				go.GetComponent<DynamicWebLink>().LinkLog = Element.LinkLog;
				go.transform.SetParent(TargetGO[0].transform, false);
				Element.RectTransform = go.GetComponent<RectTransform>();

				if(InitAsTransparent)
					SetAlphaValue(Element.RectTransform, 0.0f);
			}
			else if(Element.Type == DynamicLayoutElement.Types.Image ||
				(DisableLinks && Element.Type == DynamicLayoutElement.Types.ImageLink))
			{
				GameObject go = Instantiate(Image);

				if(InitAsTransparent)
					SetAlphaValue(go.transform, 0.0f);

				yield return Element.ImageFile.LoadSprite(Mono, true);
				go.GetComponent<Image>().sprite = Element.ImageFile.LoadedSprite;
				go.GetComponent<AspectRatioFitter>().aspectRatio = Element.ImageWidth;
				go.transform.SetParent(TargetGO[0].transform, false);
				Element.RectTransform = go.GetComponent<RectTransform>();

				if(InitAsTransparent)
					SetAlphaValue(Element.RectTransform, 0.0f);
			}
		}

		// Both flags hand control to Update: the first cascade runs on the next frame, and
		// periodic re-cascades begin.
		NeedsCascade = true;
		IsReady = true;

		yield return null;
	}

	private IEnumerator Cascade()
	{
		NeedsCascade = false;

		// Waits one frame so the newly parented elements have their layout sizes before sizeDelta
		// is read.
		yield return null;

		float height = 0;

		for(int i = 0; i < Elements.Count; i++)
		{
			// Stacks downward: two elements with MarginTop 10, height 50 and MarginBottom 5 land
			// at y -10 and -75, and the stack ends at 130.
			height += Elements[i].MarginTop;

			vector2.x = Elements[i].RectTransform.anchoredPosition.x;
			vector2.y = -height;
			Elements[i].RectTransform.anchoredPosition = vector2;

			height += Elements[i].RectTransform.sizeDelta.y + Elements[i].MarginBottom;
		}

		if(TargetGO.Length > 1)
		{
			// Gives each panel an even share of the total height; for example, 300 over three
			// panels gives 100.
			float heightLimit = height / TargetGO.Length;

			int panel = 0;
			height = 0;

			for(int i = 0; i < Elements.Count; i++)
			{
				Elements[i].RectTransform.SetParent(TargetGO[panel].transform, false);

				height += Elements[i].MarginTop;

				vector2.x = Elements[i].RectTransform.anchoredPosition.x;
				vector2.y = -height;
				Elements[i].RectTransform.anchoredPosition = vector2;

				height += Elements[i].RectTransform.sizeDelta.y + Elements[i].MarginBottom;

				// The element that crosses the limit stays on the current panel, and the next one
				// starts at the top of the next panel.
				if(height > heightLimit)
				{
					height = 0;
					panel++;
				}
			}

			if(InitAsTransparent)
			{
				for(int i = 0; i < TargetGO.Length; i++)
					SetAlphaValue(TargetGO[i].transform, 0.0f);
				// Once only: the content is faded in after this, and a re-cascade must not hide it again.
				InitAsTransparent = false;
			}
		}
		else
		{
			// With a single target, its height becomes the content height, and the horizontal
			// offsets saved before the resize are restored so only the vertical extent changes.
			RectTransform TargetTransform = TargetGO[0].GetComponent<RectTransform>();
			Vector2 offsetmax = TargetTransform.offsetMax;
			Vector2 offsetmin = TargetTransform.offsetMin;
			vector2.x = TargetTransform.anchoredPosition.x;
			vector2.y = height;
			TargetTransform.sizeDelta = vector2;
			vector2.x = offsetmin.x;
			vector2.y = TargetTransform.offsetMin.y;
			TargetTransform.offsetMin = vector2;
			vector2.x = offsetmax.x;
			vector2.y = TargetTransform.offsetMax.y;
			TargetTransform.offsetMax = vector2;
		}
	}

	private void Update()
	{
		if(NeedsCascade)
			StartCoroutine(Cascade());

		// re-cascade in case of resize, orientation, etc.
		if(IsReady)
		{
			// The first re-cascade comes on the 32nd Update after Init finishes, then one comes
			// every 601 frames.
			if(Counter > ReCascadeCount)
			{
				ReCascadeCount = 600;
				Counter = 0;
				StartCoroutine(Cascade());
			}

			Counter++;
		}
	}

	/// <summary>
	/// Changes only the alpha, keeping RGB, on this transform's graphic or MaterialManager, then
	/// does the same for every descendant, recursing depth first.
	/// </summary>
	public void SetAlphaValue(Transform obj, float alpha) 
	{ 
		if(obj.GetComponent<MaskableGraphic>())
		{
			MaskableGraphic comp = obj.GetComponent<MaskableGraphic>();
			Color newColor = comp.color;
			newColor.a = alpha;
			comp.color = newColor;
		}
		else if(obj.GetComponent<MaterialManager>())
		{
			MaterialManager comp = obj.GetComponent<MaterialManager>();
			Color newColor = comp.Color;
			newColor.a = alpha;
			comp.Color = newColor;
		}

		if(obj.childCount > 0)
		{
			for(int i = 0; i < obj.childCount; i++)
			{
				Transform child = obj.GetChild(i);
				SetAlphaValue(child, alpha);
			}
		}
	}
}
