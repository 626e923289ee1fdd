/*
 * A popup that shows a granted store item with its count, an icon scaled to its aspect ratio and a
 * spinning glow. On confirm or dismiss, it plays a cash sound and counts the number down to zero
 * while closing. SetGoods must run before the buttons. The tweens are killed on destroy because
 * the glow loops forever.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TakeDiamondGoodsPopup : ScaleGrowUpAnimationPopup {

    [Header("Settings of popup window")]
    [SerializeField] private Text countText;
    [SerializeField] private Image imageGoods;
    [SerializeField] private Transform glowImage;
    [SerializeField] private SoundName moneyCashSound;

    int count;
    string translatedText;

    Tweener tweenTaking;
    Tweener glowing;

    public void SetGoods(string id) {
        StoreItems.StoreItem goods = StoreItems.Get(id);
        count = goods.CountGoods;
        imageGoods.sprite = goods.Ico;
        Vector2 texSize = imageGoods.sprite.textureRect.size;
        // Width is set from the sprite's aspect ratio at the current height. A 200x100 texture at
        // height 80 gets width 160.
        imageGoods.rectTransform.sizeDelta = new Vector2(
            texSize.x / texSize.y * imageGoods.rectTransform.sizeDelta.y, 
            imageGoods.rectTransform.sizeDelta.y);
        // A single item gets a half-size icon, with the glow raised by 2 units and scaled down by
        // 1.5.
        if(count == 1) {
            imageGoods.rectTransform.sizeDelta /= 2f;
            glowImage.localPosition += Vector3.up * 2f;
            glowImage.localScale /= 1.5f;
        }

        // A count of 1 uses the singular key. Every other count, including 0, uses the plural key.
        translatedText = count != 1 ? "crystalls" : "crystall";
        translatedText = Dordevel.Localizator.Translate(translatedText);
        countText.text = string.Format("{0} {1}", count, translatedText);
        if(count == 0) {
            countText.gameObject.SetActive(false);
        }
        // One full turn every 3 seconds at constant speed, repeating forever until killed.
        glowing = glowImage.DOLocalRotate(new Vector3(0, 0, -360), 3, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        
    }

    protected override void OnPressYes() {
        base.OnPressYes();

        SoundController.Play2D(moneyCashSound);

        // Runs over half the close time, so with 0.25 seconds a count of 10 falls to 0 in 0.125
        // seconds. The {0:0} format rounds the fractional value.
        tweenTaking = DOVirtual.Float(1, 0, AnimTimeDisappear * 0.5f, (value) => {
            countText.text = string.Format("{0:0} {1}", count * value, translatedText);
        });
    }

    protected override void OnPressNo() {
        // Dismissing plays the same take animation as confirming.
        OnPressYes();
    }

    private void OnDestroy() {
        if(tweenTaking != null)
            tweenTaking.Kill();
        tweenTaking = null;

        if(glowing != null)
            glowing.Kill();
        glowing = null;
    }

}
