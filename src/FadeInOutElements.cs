using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades in or out elemnt based on alpha value
/// </summary>
public static class FadeInOutElements
{

    /// <summary>
    /// Sets the alpha value of all the children of any given gameobject
    /// </summary>
    /// <param name="obj">Target Object.</param>
    /// <param name="alpha">Alpha value range between 0 and 1.</param>
    public static void SetAlphaValue(Transform obj, float alpha)
    {
        //Adjust itself
        if (obj.GetComponent<MaskableGraphic>())
        {
            MaskableGraphic graph = obj.GetComponent<MaskableGraphic>();
            Color col = graph.color;
            col.a = alpha;
            graph.color = col;
        }
        else if (obj.GetComponent<MaterialManager>())
        {
            MaterialManager m = obj.GetComponent<MaterialManager>();
            Color col = m.Color;
            col.a = alpha;
            m.Color = col;
        }
        //Adjust all children recursively
        if (obj.childCount > 0)
        {
            for (int i = 0; i < obj.childCount; i++)
            {
                Transform child = obj.GetChild(i);
                SetAlphaValue(child, alpha);
            }
        }
    }
}
