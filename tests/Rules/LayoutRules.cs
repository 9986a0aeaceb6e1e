using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// DynamicLayoutManager spreading a page over several panels.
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
			small.AddComponent<Text>();
			tall.AddComponent<Text>();
			layout = Build.Go("Layout").AddComponent<DynamicLayoutManager>();
			layout.Text = new[] { small, tall };
			layout.TargetGO = new[] { Build.Ui("Left"), Build.Ui("Right") };
		});
		// heights 100, 300, 100, 100 with a top margin of 10 each: 640 in all, 320 per panel
		List<DynamicLayoutElement> elements = new[] { 0, 1, 0, 0 }.Select(font => new DynamicLayoutElement(
			DynamicLayoutElement.Types.Text, "left", 0, 10, 0, 20, font, "", "", "text", "", "", "", "", 0)).ToList();
		layout.StartCoroutine(layout.Init(elements, layout));
		Frames(5);

		Assert.Equal(new[] { "Left", "Left", "Right", "Right" }, elements.Select(e => e.RectTransform.parent.name));
		Assert.Equal(new[] { -10f, -120f, -10f, -120f }, elements.Select(e => e.RectTransform.anchoredPosition.y));
	}
}
