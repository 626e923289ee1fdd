/*
 * Fits a set of UI panels to a pixel rectangle of the screen by converting it into normalized
 * anchors. Refresh, which runs at Start, applies the rectangle to every panel and forces a canvas
 * update so the new anchors take effect at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelRelateToBannerController : MonoBehaviour {
    public static PanelRelateToBannerController Current;
    [SerializeField] private RectTransform[] panels;
    /// <summary>
    /// The rectangle spans the full width and starts bannerHeight pixels up from the bottom. Both
    /// branches set bannerHeight to zero, so it covers the whole screen.
    /// </summary>
    Rect GetNewSizePanel() {
        float x, y, w, h;
        float bannerHeight = 0;
        if (Application.isPlaying) bannerHeight = 0;

        x = 0;
        y = bannerHeight;
        w = Screen.width;
        h = Screen.height - bannerHeight;

        return new Rect(x, y, w, h);
    }

    int CalculateBannerHeight() {
        // The thresholds are in density-independent units, pixels divided by dpi/160. At 320 dpi a
        // 1280-pixel screen is 640 units, between 400 and 720, so the result is 50 × 2 = 100
        // pixels.
        if (Screen.height <= 720f * (Screen.dpi / 160f)) {
            if (Screen.height > 400f * (Screen.dpi / 160f))
                return Mathf.RoundToInt(50 * (Screen.dpi / 160f));

            if (Screen.height <= 400f * (Screen.dpi / 160f))
                return Mathf.RoundToInt(32 * (Screen.dpi / 160f));

        } else
            return Mathf.RoundToInt(90 * (Screen.dpi / 160f));
        return 0;
    }

    void Awake() {
        Current = this;
    }

    void Start() {
        Refresh();
    }

    public void Refresh() {
        CheckSize();
        Canvas.ForceUpdateCanvases();
    }

    void ApplyNewSize(Rect area, RectTransform panel) {
        // Divides by the screen size to get anchors from 0 to 1. A rectangle starting at y 100 on
        // a 1000-pixel-high screen gives anchorMin.y 0.1 and anchorMax.y 1.
        var min = area.position;
        var max = area.position + area.size;
        min.x = min.x / Screen.width;
        min.y = min.y / Screen.height;
        max.x = max.x / Screen.width;
        max.y = max.y / Screen.height;

        panel.anchorMin = min;
        panel.anchorMax = max;
    }

    void CheckSize() {
        var newArea = GetNewSizePanel();
        for (int i = 0; i < panels.Length; i++)
            ApplyNewSize(newArea, panels[i]);
    }
}
