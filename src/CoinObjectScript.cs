/*
 * Shows a floating "+coins" label that rises and fades, then reports back so its owner can reuse
 * it. Init caches the parts once. Show sets the icon, text and colour, centres the label and
 * starts the sequence: it rises 100 units over 1s and fades out during the second half. When the
 * sequence finishes, Reset restores the alpha, position and hidden state, then invokes
 * CoinShowedAction with this instance.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CoinObjectScript : MonoBehaviour {

    /// <summary>
    /// Raised from Reset once a display finishes, passing this instance.
    /// </summary>
    public Action<CoinObjectScript> CoinShowedAction;

    [SerializeField]
    private GameObject coinInfoGameObject;
    [SerializeField]
    private Text coinsText;
    [SerializeField]
    private Sprite simpleCoinSprite;
    [SerializeField]
    private Sprite x2CoinsSprite;

    private CoinObjectInfoAlpha coinInfoAlpha;

    private Transform coinInfoTranform;

    private Image coinIcoImage;
    private RectTransform coinIcoRectTransform;
    private RectTransform coinLabelRectTransform;

    private Sequence showing;

    private float tempCoin;

    public void Init() {
        this.coinInfoTranform = this.coinInfoGameObject.transform;
        this.coinInfoAlpha = this.coinInfoGameObject.GetComponent<CoinObjectInfoAlpha>();
        this.coinIcoImage = this.coinInfoGameObject.GetComponentInChildren<Image>();
        this.coinIcoRectTransform = this.coinIcoImage.GetComponent<RectTransform>();
        this.coinLabelRectTransform = this.coinsText.GetComponent<RectTransform>();
    }

    public void Show(Vector3 position, float coins, bool isX2Effect) {
        this.coinIcoImage.sprite = isX2Effect ? this.x2CoinsSprite : this.simpleCoinSprite;
        this.transform.position = position;
        this.tempCoin = coins;
        this.coinInfoGameObject.SetActive(false);
        this.coinsText.text = string.Format("+{0}", GameHelper.FormatPrice(coins, true));
        // Green text marks the doubled reward; otherwise the text is white.
        this.coinsText.color = isX2Effect ? Color.green : Color.white;
        // Shifts the group so icon plus text sit centred; text 80 wide and icon 40 wide gives an x
        // offset of 20.
        this.coinInfoTranform.localPosition = new Vector3((this.coinsText.preferredWidth - this.coinIcoRectTransform.rect.width)/2f, 0f, 0f);
        this.coinInfoAlpha.Alpha = 1;

        //Show
        this.StartShowHowMuchCoins();
    }

    #region ShowHowMuchCoins

    /// <summary>
    /// Говорим игроку сколько иконок он получил.
    /// </summary>
    private void StartShowHowMuchCoins() {
        this.tempCoin = 0f;
        this.coinInfoGameObject.SetActive(true);
        if (this.showing != null) {
            // Kill(false) skips the old sequence's OnComplete, so an interrupted display neither
            // resets nor invokes CoinShowedAction.
            this.showing.Kill(false);
            this.showing = null;
        }
        this.showing = DOTween.Sequence();
        // Show has just zeroed the local y, so the label ends 100 units above its start.
        this.showing.Append(this.coinInfoTranform.DOLocalMoveY(this.coinInfoTranform.localPosition.y + 100f, 1f, false));
        // Joined with a 0.5s delay, the fade runs from 0.5s to 1s, alongside the second half of
        // the rise.
        this.showing.Join(DOVirtual.Float(1f, 0f, 0.5f, value => {
            this.coinInfoAlpha.Alpha = value;
        }).SetDelay(0.5f));
        this.showing.OnComplete(this.Reset);
    }

    private void Reset() {
        this.coinInfoAlpha.Alpha = 1;
        // Returns the group to the parent's origin, discarding the centring offset that Show
        // recomputes next time.
        this.coinInfoGameObject.transform.localPosition = Vector3.zero;
        this.coinInfoGameObject.SetActive(false);

        if (this.CoinShowedAction != null) {
            this.CoinShowedAction(this);
        }
    }

    #endregion
}
