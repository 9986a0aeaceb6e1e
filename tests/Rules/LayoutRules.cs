/*
 * Checks how DynamicLayoutManager spreads elements over two panels, and how DynamicLayoutElement
 * reads the decimal margins in its XML. The split test builds prefabs for a small text, a tall
 * text and a link, runs the layout's Init coroutine, and then reads each element's panel, position
 * and colour. The decimals test runs an element's Load by hand under a culture that writes
 * decimals with a comma.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// DynamicLayoutManager spreading a page over several panels; the numbers of a layout element.
public class LayoutRules : Harness
{
	[Fact]
	public void PanelSplit_TheElementPassingTheLimitStays_TheNextStartsTheNextPanelAtTheTop()
	{
		DynamicLayoutManager layout = null;
		Scene("Layout", () =>
		{
			GameObject small = Build.Ui("Small", Build.Prefabs(), true, 100, 100);
			GameObject tall = Build.Ui("Tall", Build.Prefabs(), true, 100, 300);
			GameObject link = Build.Ui("Link", Build.Prefabs(), true, 100, 100);
			small.AddComponent<Text>();
			tall.AddComponent<Text>();
			link.AddComponent<Text>().color = Color.green;
			link.AddComponent<Button>();
			link.AddComponent<DynamicWebLink>();
			layout = Build.Go("Layout").AddComponent<DynamicLayoutManager>();
			layout.Text = new[] { small, tall };
			layout.TextLink = new[] { link };
			layout.TargetGO = new[] { Build.Ui("Left"), Build.Ui("Right") };
			layout.InitAsTransparent = true;
		});
		// heights 100, 300, 100, 100 with a top margin of 10 each: 640 in all, 320 per panel; the third a link with no font colour
		List<DynamicLayoutElement> elements = new[] { 0, 1, 0, 0 }.Select((font, i) => new DynamicLayoutElement(
			i == 2 ? DynamicLayoutElement.Types.TextLink : DynamicLayoutElement.Types.Text, "left", 0, 10, 0, 20, font, "", "", "text", "", "", "", "", 0)).ToList();
		// Init runs as a coroutine on the layout itself and gives each element its RectTransform.
		layout.StartCoroutine(layout.Init(elements, layout));
		Frames(5);

		// Left: the first at -10 and the tall one at -(10+100+10) = -120; ending at 420 it passes
		// the 320 limit but stays. The third starts Right at -10 and the fourth sits at -120.
		Assert.Equal(new[] { "Left", "Left", "Right", "Right" }, elements.Select(e => e.RectTransform.parent.name));
		Assert.Equal(new[] { -10f, -120f, -10f, -120f }, elements.Select(e => e.RectTransform.anchoredPosition.y));
		// InitAsTransparent starts the texts at alpha 0.
		Assert.Equal(0f, elements[0].RectTransform.GetComponent<Text>().color.a);
		foreach(GameObject panel in layout.TargetGO) layout.SetAlphaValue(panel.transform, 1f);   // faded in
		Frames(40);   // past the re-cascade
		// Once faded in, the texts are white and the link keeps its prefab's green.
		Assert.Equal(new[] { Color.white, Color.white, Color.green, Color.white }, elements.Select(e => e.RectTransform.GetComponent<Text>().color));
	}

	[Fact]
	public void Decimals_AreReadWithADot_InAnyCulture()
	{
		CultureInfo.CurrentCulture = CommaCulture();
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<text-element><alignment/><font-id>0</font-id><font-size>20</font-size><font-weight/><font-color/><text>T</text><link/>"
			+ "<margin-top>12.5</margin-top><margin-bottom>0.5</margin-bottom></text-element>");
		DynamicLayoutElement element = new DynamicLayoutElement();
		IEnumerator load = element.Load(doc.DocumentElement, "", "", null);
		// Load is stepped through by hand to its end, with no frame loop needed.
		while(load.MoveNext()) { }
		// Read as 12.5 and 0.5 with a dot, even though the culture writes a comma.
		Assert.Equal((12.5f, 0.5f), (element.MarginTop, element.MarginBottom));
	}
}
