// Stand-in for the EasyTween UI tween package: a component that slides and resizes its RectTransform
// (and, where enabled, fades the UI graphics under it) between a closed and an opened state in the
// frame loop (scaled time) and raises an event at each end.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EasyTween : MonoBehaviour
{
    [Serializable]
    public class PositionAnim
    {
        public bool IsPositionEnabled;
        public bool HasStart;          // false: the anchored position at the first opening is taken as the start
        public Vector3 StartPos;
        public Vector3 EndPos;

        // end is the anchored position when opened; rect is the transform it moves (the tween's own).
        public void SetPosEnd(Vector3 end, RectTransform rect)
        {
            EndPos = end;
            IsPositionEnabled = true;
        }
    }

    [Serializable]
    public class SizeAnim
    {
        public bool IsSizeEnabled;
        public bool HasStart;          // false: the offsets at the first opening are taken as the start
        public Vector3 StartSizeMin, StartSizeMax;   // offsetMin / offsetMax when closed
        public Vector3 EndSizeMin, EndSizeMax;       // offsetMin / offsetMax when opened
    }

    [Serializable]
    public class Parts
    {
        public PositionAnim PositionPropetiesAnim = new PositionAnim();
        public SizeAnim SizePropetiesAnim = new SizeAnim();
        public bool IsFadeEnabled;     // the alpha of the graphics under the object, itself and inactive ones included: 0 closed, 1 opened
    }

    public Parts animationParts = new Parts();
    private const float Duration = 0.3f;          // seconds of scaled time for a full opening or closing
    public UnityEvent OpenEnd = new UnityEvent();
    public UnityEvent CloseEnd = new UnityEvent();

    private bool opened, running, hideOnClose, hidePending;
    private float t;                              // 0 = closed values, 1 = opened values

    public bool IsObjectOpened()
    {
        return opened;
    }

    /// <summary>
    /// Flips between closed and opened. Opening activates the object; an object that the opening had
    /// to activate is deactivated again when its closing ends (others stay active, their callers hide
    /// them).
    /// </summary>
    public void OpenCloseObjectAnimation()
    {
        opened = !opened;
        running = true;
        if (opened)
        {
            hidePending = false;
            RectTransform rect = GetComponent<RectTransform>();
            PositionAnim p = animationParts.PositionPropetiesAnim;
            SizeAnim s = animationParts.SizePropetiesAnim;
            if (p.IsPositionEnabled && !p.HasStart && rect != null)
            {
                p.StartPos = rect.anchoredPosition;
                p.HasStart = true;
            }
            if (s.IsSizeEnabled && !s.HasStart && rect != null)
            {
                s.StartSizeMin = rect.offsetMin;
                s.StartSizeMax = rect.offsetMax;
                s.HasStart = true;
            }
            if (!gameObject.activeSelf)
            {
                hideOnClose = true;
                gameObject.SetActive(true);
            }
        }
    }

    void Update()
    {
        if (!running)
            return;
        float step = Time.deltaTime / Duration;
        t = Mathf.Clamp01(t + (opened ? step : -step));

        RectTransform rect = GetComponent<RectTransform>();
        PositionAnim p = animationParts.PositionPropetiesAnim;
        SizeAnim s = animationParts.SizePropetiesAnim;
        if (rect != null && p.IsPositionEnabled)
            rect.anchoredPosition = Vector3.Lerp(p.StartPos, p.EndPos, t);
        if (rect != null && s.IsSizeEnabled)
        {
            rect.offsetMin = Vector3.Lerp(s.StartSizeMin, s.EndSizeMin, t);
            rect.offsetMax = Vector3.Lerp(s.StartSizeMax, s.EndSizeMax, t);
        }
        if (animationParts.IsFadeEnabled)
            foreach (Graphic g in GetComponentsInChildren<Graphic>(true))
                g.color = new Color(g.color.r, g.color.g, g.color.b, t);

        if (t == (opened ? 1f : 0f))
        {
            running = false;
            if (opened)
            {
                OpenEnd.Invoke();
            }
            else
            {
                // Deactivation waits for LateUpdate, so tweens on children that end this frame still finish.
                hidePending = hideOnClose;
                CloseEnd.Invoke();
            }
        }
    }

    void LateUpdate()
    {
        if (hidePending && !opened)
        {
            hidePending = hideOnClose = false;
            gameObject.SetActive(false);
        }
    }
}
