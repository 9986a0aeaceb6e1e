/*
 * Reports a click through CustomUnityAnalytics.LogLink using LinkLog, then opens the Link URL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DynamicWebLink : MonoBehaviour, IPointerClickHandler 
{
	public string Link;
	public string LinkLog;

	public void OnPointerClick(PointerEventData eventData)
	{
		CustomUnityAnalytics.LogLink(LinkLog);
		Application.OpenURL(Link);
	}
}
