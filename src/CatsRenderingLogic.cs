/*
 * Draws one cat as a stack of sprites and a text label whose sorting orders and z follow the cat's
 * height, so lower cats draw over higher ones. Init must run first, because it caches the
 * transform and the text's starting scale that FixedUpdate and LateUpdate read. FixedUpdate
 * detects vertical moves and calls ChangedPosition, which recomputes the orders and then raises
 * ChangedPositionEvent. LateUpdate rescales the label so it keeps a fixed world size. HideCat
 * fades the cat, and ShowCat snaps it back to full alpha; the VisibleLight setter plays a flash
 * sequence that OnDisable kills if it is still running.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class CatsRenderingLogic : MonoBehaviour {

    public event Action ChangedPositionEvent;

    [SerializeField]
    private SpriteRenderer catSprite;
    [SerializeField]
    private SpriteRenderer shadowSprite;
    [SerializeField]
    private SpriteRenderer hatSprite;
    [SerializeField]
    private SpriteRenderer lightSprite;
    [SerializeField]
    private MeshRenderer textMeshRenderer;

    private Transform myTransform;

    /// <summary>
    /// Starts at 0, so a cat that stays within 0.1 of y = 0 keeps its sorting orders until it moves
    /// beyond that band.
    /// </summary>
    private float lastYPosition;

    /// <summary>
    /// Holds the hat's sorting order from the last ChangedPosition.
    /// </summary>
    private int mainOrder;

    private TextMesh textMesh;
    private Transform textTransform;
    /// <summary>
    /// World scale the label must keep: twice its world scale at Init.
    /// </summary>
    private Vector3 baseLossyScaleText;

    private Sequence lightingSequence;

    private Vector3 baseScale;

    public void Init() {
        this.myTransform = transform;
        this.textMeshRenderer.sortingLayerID = this.catSprite.sortingLayerID;
        this.textMesh = this.textMeshRenderer.GetComponent<TextMesh>();
        this.textTransform = this.textMeshRenderer.transform;
        // Doubling here means the first LateUpdate doubles the label's world size, and every later
        // frame holds it there.
        this.baseLossyScaleText = this.textTransform.lossyScale*2f;
        this.baseScale = this.lightSprite.transform.localScale;
    }

    private void FixedUpdate() {
        // The 0.1 threshold skips small jitters; reordering happens only after the cat moves more
        // than 0.1 vertically from the last recorded height.
        if (Mathf.Abs(this.lastYPosition - this.myTransform.localPosition.y) > 0.1f) {
            this.lastYPosition = this.myTransform.localPosition.y;
            ChangedPosition();
        }
    }

    private void ChangedPosition() {
        // Orders fall as y rises, three units apart per 0.001 of height; for example, y = 1.5
        // gives shadow 18500, cat and text 18501, hat 18502 and light 18503.
        int shadowOrder = 20000 - Mathf.RoundToInt(this.lastYPosition*1000);
        this.shadowSprite.sortingOrder = shadowOrder++;
        this.catSprite.sortingOrder = this.textMeshRenderer.sortingOrder = shadowOrder++;
        this.hatSprite.sortingOrder = this.mainOrder = shadowOrder++;
        this.lightSprite.sortingOrder = shadowOrder;
        // Also sets z to y*100 rounded, so depth tracks height; y = 1.5 gives z = 150.
        this.myTransform.localPosition = this.myTransform.localPosition.SetZ(Mathf.RoundToInt(this.myTransform.localPosition.y*100f));
        if (this.ChangedPositionEvent != null) {
            this.ChangedPositionEvent();
        }
    }

    public void HideCat(float time, Action callback = null) {
        // Fades linearly from 1 to 0 over time on the cat, shadow, hat and text, leaving the light
        // sprite alone, then runs the optional callback once the tween completes.
        DOVirtual.Float(1f, 0f, time, value => {
            this.catSprite.color = this.catSprite.color.SetAlpha(value);
            this.shadowSprite.color = this.shadowSprite.color.SetAlpha(value);
            this.hatSprite.color = this.hatSprite.color.SetAlpha(value);

            this.textMesh.color = this.textMesh.color.SetAlpha(value);
        }).SetEase(Ease.Linear).OnComplete(() => {
            if (callback != null) {
                callback();
            }
        });
    }

    public void ShowCat() {
        // Sets alpha straight to 1, with no tween.
        this.catSprite.color = this.catSprite.color.SetAlpha(1);
        this.shadowSprite.color = this.shadowSprite.color.SetAlpha(1);
        this.hatSprite.color = this.hatSprite.color.SetAlpha(1);
        this.textMesh.color = this.textMesh.color.SetAlpha(1);

        //скрываем головной убор, что бы он не отвлекал внимания от лампочки
        this.VisibleHat = false;
    }

    public bool VisibleLight {
        set {
            this.lightSprite.enabled = value;
            // Setting false only disables the renderer, while setting true restarts the flash from
            // alpha 0 and the base scale.
            if (value) {
                this.lightSprite.color = this.lightSprite.color.SetAlpha(0);
                this.lightSprite.transform.localScale = this.baseScale;
                // Kills a flash still in progress so two sequences never drive the same sprite.
                this.lightingSequence?.Kill();
                this.lightingSequence = DOTween.Sequence();
                // Fades in over 0.3s, waits 0.2s, then fades out over 0.4s while the joined tweens
                // stretch the sprite to Y 3 and X 0.5.
                this.lightingSequence.Append(this.lightSprite.DOFade(1, 0.3f).SetEase(Ease.InOutQuint));
                this.lightingSequence.Append(this.lightSprite.DOFade(0, 0.4f).SetEase(Ease.InSine).SetDelay(0.2f));
                this.lightingSequence.Join(this.lightSprite.transform.DOScaleY(3f, 0.4f).SetEase(Ease.InSine));
                this.lightingSequence.Join(this.lightSprite.transform.DOScaleX(0.5f, 0.4f).SetEase(Ease.InSine));
                this.lightingSequence.OnComplete(() => {
                    // Hides the sprite and drops the reference, so OnDisable has nothing left to
                    // kill.
                    this.lightSprite.enabled = false;
                    this.lightingSequence = null;
                });
            }
        }
    }

    public bool VisibleShadow {
        set {
            this.shadowSprite.enabled = value;
        }
    }

    public bool VisibleHat {
        set {
            this.hatSprite.enabled = false;
        }
    }

    public Sprite HatSprite {
        set {
            this.hatSprite.sprite = value;
        }
    }

    public Sprite CatSprite {
        set {
            this.catSprite.sprite = value;
        }
    }

    public string LevelText {
        set {
            this.textMesh.text = value;
        }
    }

    public bool VisibleText {
        set {
            this.textMeshRenderer.enabled = value;
        }
    }

    private void LateUpdate() {
        if (this.textMeshRenderer.enabled) {
            // Multiplies each axis by target/current world scale; if a parent makes the lossy x 4
            // while the target is 2, local x is halved. A zero lossy axis would divide by zero.
            var textScaleX = this.baseLossyScaleText.x/this.textTransform.lossyScale.x;
            var textScaleY = this.baseLossyScaleText.y/this.textTransform.lossyScale.y;
            var textScaleZ = this.baseLossyScaleText.z/this.textTransform.lossyScale.z;
            this.textTransform.localScale = new Vector3(this.textTransform.localScale.x*textScaleX, this.textTransform.localScale.y*textScaleY, this.textTransform.localScale.z*textScaleZ);
        }
    }

    private void OnDisable() {
        if (this.lightingSequence != null) {
            this.lightingSequence.Kill();
            this.lightingSequence = null;
            this.lightSprite.enabled = false;
        }
    }
}
