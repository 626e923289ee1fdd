/*
 * Top-bar readout for coins, diamonds, coins per second and universe level. It stays current
 * through PlayerData events subscribed in Awake and removed in OnDestroy. Money events are routed
 * by currency. A CPS change event flashes the CPS text green or red, while a repeating 0.5 s call
 * rewrites it without animation so the tap income added to it stays current.
 */
using DG.Tweening;
using GuiScripts;
using UnityEngine;
using UnityEngine.UI;

public class MoneyInformationPanel : MonoBehaviour
{
    [SerializeField]
    private TextCounter nowCoinsInfoText;

    [SerializeField]
    private Text coinsPerSecondInfoText;

    [SerializeField]
    private Text diamondsInfoText;

    [SerializeField]
    private GameObject universeInfoObject;

    [SerializeField]
    private Text universeInfoText;

    /// <summary>
    /// CPS at the last flash; starting at 0 means the first call from Awake flashes green when CPS
    /// is above zero.
    /// </summary>
    private float lastCps = 0;
    private Tween coinsPerSecondInfoTextTween;

    private void Awake()
    {
        PlayerData.PlayerResourcesData.CoinsPerSecondChangedEvent += RefreshCoinsPerSecond;
        PlayerData.PlayerResourcesData.AddMoneyEvent += MoneyChanged;
        PlayerData.PlayerResourcesData.RemoveMoneyEvent += MoneyChanged;

        PlayerData.PlayerProgressData.LevelUniverseUppedEvent += RefreshUniverseLevel;

        RefreshNowCoins();
        RefreshNowDiamonds();
        RefreshUniverseLevel();
        RefreshCoinsPerSecond();

        // Invoked by method name, so renaming RefreshCoinsPerSecondNoAnim silently stops the
        // repeat.
        InvokeRepeating("RefreshCoinsPerSecondNoAnim", 0.5f, 0.5f);
    }

    private void OnDestroy()
    {
        // Unsubscribing stops PlayerData events from calling into a destroyed panel.
        PlayerData.PlayerResourcesData.CoinsPerSecondChangedEvent -= RefreshCoinsPerSecond;
        PlayerData.PlayerResourcesData.AddMoneyEvent -= MoneyChanged;
        PlayerData.PlayerResourcesData.RemoveMoneyEvent -= MoneyChanged;

        PlayerData.PlayerProgressData.LevelUniverseUppedEvent -= RefreshUniverseLevel;
    }

    private void MoneyChanged(double countChanged, TypeMoney typeMoney)
    {
        // Currencies other than coins and diamonds are ignored.
        switch (typeMoney)
        {
            case TypeMoney.Coin:
                RefreshNowCoins();
                break;
            case TypeMoney.Diamond:
                RefreshNowDiamonds();
                break;
        }
    }

    private void RefreshNowCoins()
    {
        nowCoinsInfoText.SetValue(PlayerData.PlayerResourcesData.Coins);
    }

    private void RefreshNowDiamonds()
    {
        diamondsInfoText.text = $" {GameHelper.FormatPrice( PlayerData.PlayerResourcesData.Diamonds, false)}";
    }

    /// <summary>
    /// Only the animated path compares with lastCps; the no-anim path just rewrites the text and
    /// leaves the color as it is.
    /// </summary>
    private void RefreshCoinsPerSecondWithAnim(bool withAnim)
    {
        if (withAnim)
        {
            var cps = PlayerData.PlayerResourcesData.CoinsPerSecond;

            if (cps != lastCps)
            {
                if (coinsPerSecondInfoTextTween != null)
                {
                    // Killing the previous fade lets a quick second change restart it from the new
                    // color.
                    coinsPerSecondInfoTextTween.Kill();
                }

                coinsPerSecondInfoText.color = cps > lastCps ? Color.green : Color.red;
                if (cps < lastCps)
                {
                    // A drop in CPS is also counted in the LowCPSMerged statistic.
                    PlayerData.PlayerStatisticData.PlayerStatisticData.LowCPSMerged++;
                }
                coinsPerSecondInfoTextTween = coinsPerSecondInfoText.DOColor(Color.white, 1f).SetAutoKill();
                lastCps = cps;
            }
            else
            {
                coinsPerSecondInfoText.color = Color.white;
            }
        }

        // Shows CPS plus coins from taps in the last second, e.g. 120 + 30 shows 150, while the
        // color comparison uses CPS alone.
        coinsPerSecondInfoText.text = 
            GameHelper.FormatPrice(PlayerData.PlayerResourcesData.CoinsPerSecond + CatMoneyGeneratorLogic.CoinsAddedLastSecondFromTap );
    }

    private void RefreshCoinsPerSecond()
    {
        RefreshCoinsPerSecondWithAnim(true);
    }

    private void RefreshCoinsPerSecondNoAnim()
    {
        RefreshCoinsPerSecondWithAnim(false);
    }

    private void RefreshUniverseLevel()
    {
        var level = PlayerData.PlayerProgressData.GetLevelUniverse(PlayerData.PlayerProgressData.GetActualUniverse);
        
        // Hidden at level 0, while the text is still updated.
        universeInfoObject.SetActive( level != 0);
        universeInfoText.text = string.Format(Dordevel.Localizator.Translate("universe_level"), level);

    }
}
