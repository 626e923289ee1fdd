/*
 * Sets one alpha on a coin icon and its text, clamped to 0..1, and leaves their RGB as it is.
 * Because of ExecuteInEditMode and OnValidate, moving the inspector slider applies the value in
 * the editor as well.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CoinObjectInfoAlpha : MonoBehaviour {
    [SerializeField]
    private Image coinIco;

    [SerializeField]
    private Text text;

    [SerializeField, Range(0, 1)]
    private float alpha = 1f;

    public float Alpha {
        get {
            return this.alpha;
        }
        set {
            // Out-of-range values are clamped, so 1.3 becomes 1 and -0.2 becomes 0.
            this.alpha = Mathf.Clamp01(value);
            this.SetNewAlpha(this.alpha);
        }
    }

    private void SetNewAlpha(float alpha) {
        Color colorIco = this.coinIco.color;
        Color colorText = this.text.color;
        colorIco.a = alpha;
        this.coinIco.color = colorIco;
        colorText.a = alpha;
        this.text.color = colorText;
    }

    /// <summary>
    /// Runs when the value is edited in the inspector, so the preview matches the serialized alpha.
    /// </summary>
    private void OnValidate() {
        this.SetNewAlpha(this.alpha);
    }
}
