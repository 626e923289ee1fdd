/*
 * A popup shown when there is no room for a cat. It shows how many cats of that cat's region the
 * player holds and offers a magnet that acts on the region. SetCatId must run first, because it
 * stores the region that LaunchMagneto later uses. The magnet comes either from stock or, when
 * none are left, from watching a rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoRoomPopup : ScaleGrowUpAnimationPopup {

    [Header("Settings of popup window")]
    [SerializeField] private Image[] catImages;
    [SerializeField] private Text countText;
    [SerializeField] private Text countMagnetsText;
    [SerializeField] private GameObject[] magnetElements;

    private int region;

    public void SetCatId(int idCat) {
        // This assigns 3 rather than adding 3, so any current magnet count is replaced.
        if (PlayerData.PlayerProgressData.IsNeedAddMagnetsForNoRoom) {
            PlayerData.PlayerResourcesData.Magnets = 3;
        }
        CatDBItem cat = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);
        Sprite catSprite = cat.CatSprite;
        int countCats = cat.IdRegion == 0 ? PlayerData.PlayerResourcesData.GetCountCapsules : 0;//capsule counts only with 0 region
        countCats += PlayerData.PlayerResourcesData.GetCountCatsByRegion(cat.IdRegion);
        foreach(Image catImage in catImages)
            catImage.sprite = catSprite;
        region = cat.IdRegion;
        // With 2 capsules and 5 cats in region 0, the text reads "7/16". For another region, only
        // the cats count.
        countText.text = string.Format("{0}/16", countCats);
        countMagnetsText.text = PlayerData.PlayerResourcesData.Magnets.ToString();
        // The magnet UI shows if the player owns a magnet or a rewarded video is ready to earn
        // some.
        bool activeMagnetButton = PlayerData.PlayerResourcesData.Magnets > 0 || Dordevel.DordevelLocator.getPlugin().IsRewardedVideoLoaded;
        for (int i = 0; i < magnetElements.Length; i++) {
            magnetElements[i].SetActive(activeMagnetButton);
        }
    }

    public void PressMagnetoButton() {
        PressYes();
        // On the video path the reward adds 5, and LaunchMagneto then spends 1, so the player
        // keeps 4.
        if(PlayerData.PlayerResourcesData.Magnets <= 0) {
            GuiController.Instance.OpenMagnetForVideoPopup(() => {
                Dordevel.DordevelLocator.getPlugin().ShowRewardedVideoAd(() => {
                    PlayerData.PlayerResourcesData.Magnets += 5;
                    LaunchMagneto();
                });
            });
        } else {
            LaunchMagneto();
        }
        
    }

    void LaunchMagneto() {
        PlayerData.PlayerResourcesData.Magnets -= 1;
        // This expects a MagnetLauncher in the scene and uses the region saved by SetCatId.
        FindObjectOfType<MagnetLauncher>().Launch(region);
    }

}
