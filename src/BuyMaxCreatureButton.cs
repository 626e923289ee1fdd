/*
 * A quick-buy button that picks the coin-bought creature with the most income per coin, shows how
 * many the player can afford, and buys one per click. UpdateIconAndCounter makes that choice and
 * refreshes the icon, price, counter and fill bar. It runs on start, on enable, every half second
 * from Update, and before and after each click. TryBuyHandler then checks region capacity, spends
 * the coins and spawns the creature.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyMaxCreatureButton : MonoBehaviour
{
    [SerializeField] private Text Counter;
    [SerializeField] private Text PriceLabel;
    [SerializeField] private Image Icon;
    [SerializeField] private Image PriceFill;

    /// <summary>
    /// Time of the last refresh, which Update uses to throttle refreshes.
    /// </summary>
    private float lastTimeChecked;
    private readonly Color enabledColor = Color.white;
    private readonly Color disabledColor = new Color(1,1,1,0.5f);

    private class CreatureBuyInfo
    {
        public long Price;
        public int Id;
        public CatDBItem DbItem;
    }
    
    void Start()
    {
        UpdateIconAndCounter();
    }

    private void OnEnable()
    {
        UpdateIconAndCounter();
    }

    /// <summary>
    /// The price grows by 6x per creature id and by 1.15x per copy already bought. Example: id 1
    /// with 2 bought gives 560 * 6 * 1.15 * 1.15, about 4443 after truncation.
    /// </summary>
    private long GetCoinsPriceForCat(int idCat, int countBought)
    {
        double price = 560d;
        for (var i = 0; i < idCat; i++)
        {
            price *= 6d;
        }

        for (var i = 0; i < countBought; i++)
        {
            price *= 1.15f;
        }

        return (long) price;
    }

    /// <summary>
    /// Adds the prices of successive copies until the running total is no longer affordable and
    /// returns how many fit, from 0 to 10.
    /// </summary>
    private int GetCountOfCatsToBuy(int idCat, int countBought)
    {
        double totalCost = 0;
        int count = 0;
        while (true)
        {
            totalCost += GetCoinsPriceForCat(idCat, countBought + count);
            // The cap is checked before affordability, so at count 10 the total already includes
            // an eleventh price, but the result is 10 anyway.
            if (count >= 10) return 10;

            if (!PlayerData.PlayerResourcesData.IsEnoughtMoneyForRemove(totalCost, TypeMoney.Coin))
            {
                return count;
            }
            count += 1;
        }
    }

    public void BuyClicked()
    {
        // The refresh also returns the current best choice, or null when not even one copy is
        // affordable, so a click only buys when one fits.
        var creature = UpdateIconAndCounter();
        if (creature == null)
        {
            return;
        }

        TryBuyHandler(creature);
        UpdateIconAndCounter();
    }

    private CreatureBuyInfo UpdateIconAndCounter()
    {
        lastTimeChecked = Time.time;
        var countOpenedCats = PlayerData.PlayerProgressData.GetCountOpenedCats();
        var allCatsInThisUniverse = CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse); 

        // The starting id is the opened count minus 4, clamped to 1 through universe size minus 1,
        // then minus one. Example: 10 opened cats in a universe of at least seven gives clamp 6,
        // so id 5.
        var idCat = Mathf.Clamp(countOpenedCats - 4, 1, allCatsInThisUniverse - 1) - 1;

        var catDbItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);
        var bestRating = 0f;
        var bestId = idCat;
        var countBought = 0;
        long bestPrice = 0;
        long price = 0;
        // Scans from the starting id down to 0 and keeps the highest income per coin; on a tie the
        // higher id, found first, wins.
        for (var i = idCat; i >= 0; i--)
        {
            var count = PlayerData.PlayerProgressData.GetCountOfBoughtCat(i, TypeMoney.Coin);
            price = GetCoinsPriceForCat(i, count);
            var dbItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, i);
            var income = dbItem.CoinPerSecond * UpgradeDB.GetBonusForCreature(i);
            var tempRating = income / price;
            // If no rating is above 0, the starting id is kept and bestPrice stays 0.
            if (tempRating > bestRating)
            {
                bestRating = tempRating;
                bestId = i;
                catDbItem = dbItem;
                countBought = count;
                bestPrice = price;
            }
        }

        PriceLabel.text = GameHelper.FormatPrice(bestPrice, true);
        var countToBuy = GetCountOfCatsToBuy(bestId, countBought);
        if (countToBuy > 0)
        {
            Icon.sprite = catDbItem.CatSprite;
            Icon.color = enabledColor;
            // Only a count of 10 reaches this branch as "9+".
            Counter.text = countToBuy > 9 ? "9+" : countToBuy.ToString();
            Counter.transform.parent.gameObject.SetActive(true);
            PriceFill.fillAmount = 0;
            return new CreatureBuyInfo {Id = bestId, Price = bestPrice, DbItem = catDbItem};
        }
        // The fill shows progress toward the chosen price as coins divided by price, clamped to
        // 0..1.
        PriceFill.fillAmount = Mathf.Clamp01((float)PlayerData.PlayerResourcesData.Coins / (float)bestPrice);
        Icon.sprite = catDbItem.CatSprite;
        Counter.transform.parent.gameObject.SetActive(false);
        Icon.color = disabledColor;
        return null;
    }

    private void Update()
    {
        // Refreshes at most every half second; a check at 3.2 s skips frames until Time.time
        // passes 3.7 s.
        if (lastTimeChecked >= Time.time - 0.5f)
        {
            return;
        }

        UpdateIconAndCounter();
    }

    private void TryBuyHandler(CreatureBuyInfo catInfo)
    {
        // Capsules count toward capacity only for region 0, on top of the creatures already in
        // that region. At the limit, outside the tutorial, a no-room popup opens instead of a
        // purchase.
        var count = catInfo.DbItem.IdRegion != 0 ? 0 : PlayerData.PlayerResourcesData.GetCountCapsules;
        count += PlayerData.PlayerResourcesData.GetCountCatsByRegion(catInfo.DbItem.IdRegion);
        if (count >= Constants.MaxNumberOfObjectsInRegion && !TutorialController.Instance.IsTutorialActive())
        {
            GuiController.Instance.OpenNoRoomPopup(catInfo.Id);
            return;
        }
        
        // Coins are removed first; bookkeeping, analytics, spawning and the region-full check
        // follow only if that succeeds.
        var resultBuy = PlayerData.PlayerResourcesData.RemoveMoney(catInfo.Price, TypeMoney.Coin);
        if (resultBuy)
        {
            PlayerData.PlayerProgressData.CatWasBought(catInfo.Id, TypeMoney.Coin);
            PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfBoughtCatsForCoins += 1;
            GuiController.Instance.MainGameWindow.RefreshAttentions();
            Analitics.TryBuyCat(TypeMoney.Coin, catInfo.Id, PlayerData.PlayerProgressData.GetCountOfBoughtCat(catInfo.Id, TypeMoney.Coin), true);
            GameController.Instance.CreateCat(catInfo.Id, CatsLifeZone.GetRandomVector2, true);
            GameController.Instance.StartShowLightings();
        }
        else
        {
            Analitics.TryBuyCat(TypeMoney.Coin, catInfo.Id, PlayerData.PlayerProgressData.GetCountOfBoughtCat(catInfo.Id, TypeMoney.Coin), false);
            return;
        }
        
        GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion();
    }
}
