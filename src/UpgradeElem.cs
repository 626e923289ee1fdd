/*
 * Shop entry for one upgrade. Init hides the element if the upgrade is already bought; otherwise
 * it fills in the icon, localized title, coin price and income text. RefreshAccess enables the
 * coin button only when the player can afford the price. A click raises TryBuyEvent with the coin
 * type, leaving the purchase itself to the subscriber.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class UpgradeElem : MonoBehaviour
{
    public const float BasePrice = 560;
    public const float BaseBoughtCoef = 1.15f;
    public const float IdCatPriceFacor = 2.8f;
    private const float InflationDiamondPrice = 10f;

    public Action<UpgradeElem, TypeMoney> TryBuyEvent;

    [SerializeField] private Image catImage;
    [SerializeField] private Text catNameText;
    [SerializeField] private Text catInfoText;
    [SerializeField] private GameObject buyForCoinButton;
    [SerializeField] private Text coinPriceText;
    [SerializeField] private CanvasGroup moneyCanvasGroup;

    private UpgradeDBItem upgrade;

    public void Init(UpgradeDBItem upgrade)
    {
        // Returns before storing the upgrade, so an already bought item is simply hidden and any
        // previously stored upgrade stays.
        if (upgrade.IsBuyed())
        {
            gameObject.SetActive(false);
            return;
        }

        this.upgrade = upgrade;
        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, upgrade.ConnectedWithCreature);
        // Upgrades without their own icon fall back to the linked cat's sprite.
        if (upgrade.Icon == null) catImage.sprite = catInfo.CatSprite;
        else catImage.sprite = upgrade.Icon;

        catNameText.text = string.Format(Localizator.Translate(this.upgrade.Title), this.upgrade.Bonus, Localizator.Translate(catInfo.Name));
        coinPriceText.text = GameHelper.FormatPrice(upgrade.PriceInCoins);
        // The shown income is CoinPerSecond times Bonus times the creature bonus, for example 2 ×
        // 2 × 3 gives 12.
        catInfoText.text = string.Format(Localizator.Translate("plus_coins"), GameHelper.FormatPrice(catInfo.CoinPerSecond * upgrade.Bonus * UpgradeDB.GetBonusForCreature(upgrade.ConnectedWithCreature)), Localizator.Translate(catInfo.Name));
        RefreshAccess();
    }

    /// <summary>
    /// Re-running Init hides the element once the upgrade reports bought, then refreshes the shop
    /// attention markers.
    /// </summary>
    public void RefreshAfterBought()
    {
        Init(upgrade);
        GuiController.Instance.MainGameWindow.GetShopsButtons.RefreshAttentions();
    }

    public void RefreshAccess()
    {
        var haveMoney = PlayerData.PlayerResourcesData.IsEnoughtMoneyForRemove(upgrade.PriceInCoins, TypeMoney.Coin);
        // Unaffordable items stay visible but are dimmed to half alpha and ignore clicks.
        moneyCanvasGroup.blocksRaycasts = moneyCanvasGroup.interactable = haveMoney;
        moneyCanvasGroup.alpha = haveMoney ? 1f : 0.5f;
    }

    public float GetCoinsPrice
    {
        get { return upgrade.PriceInCoins; }
    }

    public void BuyForCoins()
    {
        if (TryBuyEvent != null) TryBuyEvent(this, TypeMoney.Coin);
    }

    public UpgradeDBItem GetUpgrade()
    {
        return upgrade;
    }

    public GameObject GetBuyForCoinsButton()
    {
        return buyForCoinButton;
    }
}
