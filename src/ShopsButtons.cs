/*
 * Sets which shop buttons are visible from player progress. When universe 0's level is 0, Awake
 * sets the buy-max buttons. The upgrade and cat shop buttons follow the opened-cat count and are
 * refreshed each time a new cat opens.
 */
using UnityEngine;

public class ShopsButtons : MonoBehaviour
{
    [SerializeField]
    private ButtonInLaboratory upgradeButton;
    [SerializeField]
    private ButtonInLaboratory catShopButton;

    [SerializeField]
    private GameObject buyMaxCreatureButton;
    [SerializeField]
    private GameObject buyMaxUpgradeButton;

    public void Awake()
    {
        if (PlayerData.PlayerProgressData.GetLevelUniverse(0) == 0)
        {
            // Visible once the second cat tutorial is passed or at least three cats are opened.
            buyMaxCreatureButton.gameObject.SetActive(
                PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(
                    (int)TypeTutorialScenario.SecondCatsTutorialIsPassed) ||
                PlayerData.PlayerProgressData.GetCountOpenedCats() >=3);

            buyMaxUpgradeButton.gameObject.SetActive(
                PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed((int)TypeTutorialScenario.SecondCatsTutorialIsPassed) ||
                PlayerData.PlayerProgressData.GetCountOpenedCats() >= 3);

            buyMaxUpgradeButton.gameObject.SetActive(true);
        }

        // Unsubscribed in OnDestroy, so the progress data keeps no reference to a destroyed
        // component.
        PlayerData.PlayerProgressData.OpenedNewCatEvent += RefreshAttentions;
        RefreshAttentions();
    }

    private void OnDestroy()
    {
        PlayerData.PlayerProgressData.OpenedNewCatEvent -= RefreshAttentions;
    }

    public void ShowCatsShopButton()
    {
        buyMaxCreatureButton.gameObject.SetActive(true);
        // Showing the button also credits 2000 coins before the other buttons are refreshed.
        PlayerData.PlayerResourcesData.AddMoney(2000, TypeMoney.Coin, true);
        RefreshAttentions();

    }

    public void RefreshAttentions()
    {
        // Both buttons appear once six or more cats are opened.
        catShopButton.gameObject.SetActive(PlayerData.PlayerProgressData.GetCountOpenedCats() >= 6);
        upgradeButton.gameObject.SetActive(PlayerData.PlayerProgressData.GetCountOpenedCats() >= 6);

    }
}
