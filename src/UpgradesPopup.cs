/*
 * A popup that lists buyable earnings upgrades for cats the player has opened and owns. It keeps
 * the list's scroll position between openings in a static field. Each list element raises
 * TryBuyEvent. The handler charges coins, applies the upgrade, refreshes all elements and closes
 * when nothing is left. If coins are short, it switches to the no-coins popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradesPopup : FallAnimationPopup {

    /// <summary>
    /// Static, so the scroll offset survives the popup being destroyed and reopened. Init reads it
    /// and Close writes it.
    /// </summary>
    static float lastYPositionOfScrollPanel;

    [Header("Settings of popup window")]
    [SerializeField] private Transform parentForUpgradeElems;
    [SerializeField] private GameObject upgradeElemPrefab;

    private List<UpgradeElem> shopElements;
    private RectTransform scrollPanel;

    protected override void Init() {
        base.Init();
        scrollPanel = parentForUpgradeElems.GetComponent<RectTransform>();
        scrollPanel.anchoredPosition = scrollPanel.anchoredPosition.SetY(lastYPositionOfScrollPanel);
        shopElements = new List<UpgradeElem>();
        ShowUpgradeElements(UpgradeDB.GetList());
    }

    private void ShowUpgradeElements(UpgradeDBItem[] upgrades) {
        int countOpenedCreature = PlayerData.PlayerProgressData.GetCountOpenedCats();
        for (int i = 0; i < upgrades.Length; i++) {
            // An upgrade is listed only if all of these hold: it is a CreatureEarn upgrade, its
            // creature index is below the opened count, the player owns at least one of that
            // creature, and it is not bought yet.
            if(upgrades[i].TypeOfUpgrade != UpgradeDBItem.Type.CreatureEarn)
                continue;
            if(upgrades[i].ConnectedWithCreature >= countOpenedCreature)
                continue;
            if(PlayerData.PlayerResourcesData.GetCountCatsById(upgrades[i].ConnectedWithCreature) == 0)
                continue;
            if(upgrades[i].IsBuyed())
                continue;

            UpgradeElem elem = Instantiate(upgradeElemPrefab, parentForUpgradeElems).GetComponent<UpgradeElem>();
            elem.transform.localScale = Vector3.one;
            elem.TryBuyEvent += TryBuyHandler;
            elem.Init(upgrades[i]);
            shopElements.Add(elem);
        }
    }

    void TryBuyHandler(UpgradeElem upgradeElem, TypeMoney typeMoney) {
        // The key is read before buying so the failure analytics call has it.
        string key = upgradeElem.GetUpgrade().GetKey();
        // The charge is always in coins at the element's coin price.
        if (PlayerData.PlayerResourcesData.RemoveMoney(upgradeElem.GetCoinsPrice, TypeMoney.Coin)) {
            GuiController.Instance.MainGameWindow.RefreshAttentions();
            upgradeElem.GetUpgrade().Buy();
            GameController.Instance.CatController.ShowUpgradeAnimationForCats(upgradeElem.GetUpgrade());
            for (int i = 0; i < shopElements.Count; i++) {
                shopElements[i].RefreshAfterBought();
            }
            GameController.Instance.CalculateCoinsPerSecond();
            int countUpgrades = 0;
            // Elements hide themselves after RefreshAfterBought. When no active element remains,
            // there is nothing left to buy and the popup closes.
            for (int i = 0; i < shopElements.Count; i++) {
                if (shopElements[i].gameObject.activeSelf) {
                    countUpgrades++;
                }
            }
            if (countUpgrades == 0) {
                Close();
            }
        } else {
            Analitics.TryBuyImprovement(key, 1, false);
            CallNoCoinsPopup();
        }

    }
    void FixedUpdate() {
        // Runs every physics step so each element's affordability follows the changing coin
        // balance.
        for (int i = 0; i < shopElements.Count; i++) {
            shopElements[i].RefreshAccess();
        }
    }

    void CallNoCoinsPopup() {
        // This popup closes first. Both answers of the no-coins popup then open the cats shop.
        Close();
        System.Action openShopAction = () => {
            GuiController.Instance.OpenCatsShopPopup();
        };
        BasePopup noCoinsPopup = GuiController.Instance.OpenNoCoinsPopup();
        noCoinsPopup.NoEvent += openShopAction;
        noCoinsPopup.YesEvent += openShopAction;
    }

    public override void Close() {
        base.Close();
        // The offset is saved after base.Close, so it is whatever the panel shows at that moment.
        lastYPositionOfScrollPanel = scrollPanel.anchoredPosition.y;
    }
}
