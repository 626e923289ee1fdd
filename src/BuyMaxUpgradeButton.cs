/*
 * Picks the creature-earn upgrade that gives the highest coins per second per coin of price, shows
 * it on a button, and buys it on click. UpdateIconAndCounter does both the scan and the UI
 * refresh. It returns purchase info only when the chosen upgrade is affordable. Start, OnEnable,
 * BuyClicked and Update call it, with Update doing so about every half second. TryBuyHandler
 * spends the coins, marks the upgrade bought, recalculates income and then refreshes the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class BuyMaxUpgradeButton : MonoBehaviour
{
    /// <summary>
    /// Snapshot of the chosen upgrade passed from the scan to TryBuyHandler; Id is the index in
    /// UpgradeDB.GetList(), not the creature id.
    /// </summary>
    private class UpgradeBuyInfo
    {
        public int Id;
        public float Price;
        public UpgradeDBItem DbItem;
    }
    
    [SerializeField]
    private Text PriceLabel;
    [SerializeField]
    private Text BonusLabel;
    [SerializeField] 
    private Text BonusLabel1;
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private Image PriceFill;


    /// <summary>
    /// Time.time of the last scan, used by Update to throttle re-scans.
    /// </summary>
    private float lastTimeChecked;

    private readonly Color enabledColor = Color.white;
    private readonly Color disabledColor = new Color(1, 1, 1, .5f);
    private readonly Color disabledTextColor = new Color(.7f, .7f, .7f, .5f);

    // Use this for initialization
    void Start()
    {
        UpdateIconAndCounter();
    }


    void OnEnable()
    {
        UpdateIconAndCounter();
    }

    public void BuyClicked()
    {
        // Re-scans first so the purchase uses current coins and bought state rather than what was
        // shown up to half a second ago; null means nothing is both best and affordable.
        var nextInfo = UpdateIconAndCounter();
        
        if(nextInfo == null)
            return;

        TryBuyHandler(nextInfo);
        UpdateIconAndCounter();
    }

    /// <summary>
    /// Only the single best-ratio upgrade is considered; if it is too expensive the method returns
    /// null even when a lower-ratio upgrade could be afforded.
    /// </summary>
    private UpgradeBuyInfo UpdateIconAndCounter()
    {
        lastTimeChecked = Time.time;
        
        var countOpenedCats = PlayerData.PlayerProgressData.GetCountOpenedCats();

        UpgradeDBItem bestDbItem = null;
        var bestUpgradeIndex = -1;

        // The strict comparison below means ties keep the earlier upgrade in list order, and a
        // ratio not above zero is never chosen.
        var maxRatio = 0f;//the bigger the better
        
        var upgrades = UpgradeDB.GetList();
        for (int i = 0; i < upgrades.Length; i++)
        {
            var up = upgrades[i];

            if(up.TypeOfUpgrade != UpgradeDBItem.Type.CreatureEarn)
                continue;
            
            var id = up.ConnectedWithCreature;

            // Creature ids at or past the opened-cat count belong to cats not yet unlocked.
            if(id >= countOpenedCats)
                continue;

            var count = PlayerData.PlayerResourcesData.GetCountCatsById(id);

            if (count == 0)
            {
                continue;
            }
            
            if (up.IsBuyed())
            {
                continue;
            }
            
            var catDbItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, up.ConnectedWithCreature);

            // Income of the creature with its current bonus plus this upgrade's bonus; e.g.
            // CoinPerSecond 10, current bonus 2, upgrade bonus 2 gives 40, and at price 400 the
            // ratio 0.1 beats a 1000-coin upgrade with the same income (0.04).
            var cps = catDbItem.CoinPerSecond
            * (UpgradeDB.GetBonusForCreature(id) + up.Bonus);

            if (cps / up.PriceInCoins > maxRatio)
            {
                maxRatio = cps / up.PriceInCoins;
                bestUpgradeIndex = i;
                bestDbItem = up;
            }
        }

        // With no candidate the icon and fill containers are hidden and the labels keep their last
        // text.
        Icon.transform.parent.gameObject.SetActive(bestDbItem != null);
        PriceFill.transform.parent.gameObject.SetActive(bestDbItem != null);

        if(bestDbItem != null)
        {
            PriceLabel.text = GameHelper.FormatPrice(bestDbItem.PriceInCoins);
            BonusLabel.text = $"x{bestDbItem.Bonus}";

            var catInfo = CatsAndUniversesDB.GetCatInfo(
                PlayerData.PlayerProgressData.GetActualUniverse,
                bestDbItem.ConnectedWithCreature);
            
            
            // Falls back to the cat's own sprite when the upgrade has no icon.
            if (bestDbItem.Icon == null)
            {
                Icon.sprite = catInfo.CatSprite;
            }
            else
            {
                Icon.sprite = bestDbItem.Icon;
            }
            
            if (PlayerData.PlayerResourcesData.Coins >= bestDbItem.PriceInCoins)
            {
                Icon.color = enabledColor;
                BonusLabel.color = enabledColor;
                BonusLabel1.color = enabledColor;
                // The fill shows progress toward the price only while unaffordable, so it is
                // emptied here.
                PriceFill.fillAmount = 0;
                
                return new UpgradeBuyInfo()
                {
                    Id = bestUpgradeIndex,
                    Price = bestDbItem.PriceInCoins,
                    DbItem = bestDbItem
                };
                
            }
            else
            {
                // Share of the price already held, e.g. 300 coins toward 1200 gives 0.25; clamped
                // to 0..1.
                PriceFill.fillAmount =
                    Mathf.Clamp01((float)PlayerData.PlayerResourcesData.Coins / bestDbItem.PriceInCoins);
                
                Icon.color = disabledColor;
                BonusLabel.color = disabledTextColor;
                BonusLabel1.color = disabledTextColor;
                return null;
            }
        }

        return null;
    }

    void Update()
    {
        if (lastTimeChecked < Time.time - .5f)
        {
            UpdateIconAndCounter();
        }
    }
   
    /// <summary>
    /// Does nothing if RemoveMoney reports failure; on success the upgrade is marked bought before
    /// income is recalculated and the animation runs.
    /// </summary>
    private void TryBuyHandler(UpgradeBuyInfo upgradeBuyInfo)
    {
        if (PlayerData.PlayerResourcesData.RemoveMoney(upgradeBuyInfo.Price, TypeMoney.Coin))
        {
            GuiController.Instance.MainGameWindow.RefreshAttentions();
            Analitics.TryBuyImprovement(upgradeBuyInfo.DbItem.GetKey(), 1, true);
            upgradeBuyInfo.DbItem.Buy();
            GameController.Instance.CalculateCoinsPerSecond();
            GameController.Instance.CatController.ShowUpgradeAnimationForCats(upgradeBuyInfo.DbItem);
            UpdateIconAndCounter();
        }
    }
}
