/*
 * Shows how many creatures remain to open in the latest opened region, as a sprite from numbers.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LockedRegionPopup : FallAnimationPopup
{
    #region InspectorFields

    [Header("Settings of popup window")]

    [SerializeField] 
    private Image numberImage;

    [SerializeField] 
    private Sprite[] numbers;
    #endregion
    protected override void Init()
    {
        base.Init();
        int region = PlayerData.PlayerProgressData.GetCountOpenedRegions - 1;
        // Example with 5 cats per region and 3 opened: 5 - 3 + 1 = 3, so numbers[2] is shown.
        int remaining = Constants.CatsInEachRegion - PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(region) + 1;
        numberImage.sprite = numbers[remaining - 1];
    }
}
