/*
 * Centres an icon-plus-label pair inside this object's rect, with the icon first and the label
 * right after it, and redoes the layout only when the label text changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPlacer : MonoBehaviour
{
    [SerializeField]
    private Text label;
    [SerializeField]
    private Image icon;

    private RectTransform labelRt;
    private RectTransform iconRt;
    private RectTransform parentRt;
    private string lastProcessedString;

    private void Update()
    {
        Set();
    }

    private void Set(bool force = false)
    {
        if (lastProcessedString != label.text || force)
        {
            if (labelRt == null)
            {
                labelRt = label.GetComponent<RectTransform>();
            }

            if (iconRt == null)
            {
                iconRt = icon.GetComponent<RectTransform>();
            }

            if (parentRt == null)
            {
                parentRt = GetComponent<RectTransform>();
            }

            lastProcessedString = label.text;

            float prefWitdh = label.preferredWidth;

            float resultWidth = prefWitdh + iconRt.sizeDelta.x;
            // With a parent 200 wide, a label that prefers 100 and an icon 40 wide, placeX =
            // (200-140)/2 = 30, so the icon sits at x 30 and the label at x 70.
            float placeX = (parentRt.sizeDelta.x - resultWidth) / 2;

            iconRt.anchoredPosition = new Vector2(placeX, 0f);
            labelRt.anchoredPosition = new Vector2(placeX + iconRt.sizeDelta.x, 0f);
        }
    }
}
