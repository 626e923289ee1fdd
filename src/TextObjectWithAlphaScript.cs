/*
 * Wraps a UI Text so its alpha can be set as a clamped 0..1 value, and its content and colour can
 * be changed while the alpha stays as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextObjectWithAlphaScript : MonoBehaviour {
    [SerializeField]
    private Text text;

    [SerializeField, Range(0, 1)]
    private float alpha = 1f;

    public float Alpha {
        get {
            return this.alpha;
        }
        set {
            this.alpha = Mathf.Clamp01(value);
            this.SetNewAlpha(this.alpha);
        }
    }

    private void SetNewAlpha(float alpha) {
        Color color = this.text.color;
        color.a = alpha;
        this.text.color = color;
    }

    /// <summary>
    /// Runs in the editor on inspector edits, so the text previews the serialized alpha.
    /// </summary>
    private void OnValidate() {
        this.SetNewAlpha(this.alpha);
    }

    public void SetText(string newText) {
        this.text.text = newText;
    }

    public void SetColor(Color newColor) {
        // Keeps the current alpha: opaque red passed while alpha is 0.4 becomes red at 0.4.
        newColor.a = this.text.color.a;
        this.text.color = newColor;
    }
}
