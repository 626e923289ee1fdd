/*
 * Applies one alpha and one sorting layer or order to every SpriteRenderer under this object.
 * Awake caches the renderers once, so sprites added later are not affected until the cache is
 * rebuilt.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteGroup : MonoBehaviour {

    private SpriteRenderer[] sprites;

    [SerializeField, Range(0, 1)]
    private float alpha = 1f;

    private void Awake() {
        this.sprites = this.GetComponentsInChildren<SpriteRenderer>();
    }

    private void SetNewAlpha(float alpha) {
        foreach (SpriteRenderer item in this.sprites) {
            // Reads the Alpha property, already clamped by its setter, rather than the parameter;
            // both callers pass that same value.
            item.color = item.color.SetAlpha(this.Alpha);
        }
    }

    public float Alpha {
        get {
            return this.alpha;
        }
        set {
            this.alpha = Mathf.Clamp01(value);
            this.SetNewAlpha(this.alpha);
        }
    }

    public void SetOrderLayerId(int layer) {
        foreach (SpriteRenderer item in this.sprites) {
            item.sortingLayerID = layer;
        }
    }

    /// <summary>
    /// With isAddOrder, the order offsets each sprite's existing value, so 5 added to 10 gives 15;
    /// otherwise every sprite gets order exactly.
    /// </summary>
    public void SetOrder(int order, bool isAddOrder = false) {
        foreach (SpriteRenderer item in this.sprites) {
            item.sortingOrder = !isAddOrder ? order : item.sortingOrder + order;
        }
    }

    private void OnValidate() {
        // Rebuilds the renderer cache first, since OnValidate can run in the editor before Awake
        // has filled it.
        this.Awake();
        this.SetNewAlpha(this.alpha);
    }
}
