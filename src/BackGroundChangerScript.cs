/*
 * Swaps the region background between two stacked images and can animate a zoom-and-fade
 * transition that also scales the game objects layer. StartChangeRegion picks the sprites and
 * builds a DOTween sequence. EndChange then restores full colour and unit scale, puts the above
 * image back on top and fires a one-shot event. Init must run first because both methods use the
 * cached transforms.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BackGroundChangerScript : MonoBehaviour
{
    [SerializeField] private Image backGroundAboveImage;
    [SerializeField] private Image backGroundUnderImage;
    [SerializeField] private Transform gameObjectsTransform;
    [SerializeField] private Ease easeAnimate;
    private Transform backGroundAboveTransfrom;
    private Transform backGroundUnderTransfrom;
    
    public event Action BackGroundChangedEvent;

    public void Init()
    {
        backGroundAboveTransfrom = backGroundAboveImage.transform;
        backGroundUnderTransfrom = backGroundUnderImage.transform;
    }

    public void StartChangeRegion(int idNewRegion, bool withAnim = false, float timeAnim = Constants.TimeOfChangingBackgrounds)
    {
        // Both sprites come from the current universe, and the source sprite uses
        // PlayerData.ActualRegion, so that value must still hold the old region when this runs.
        var fromBackGroundSprite = CatsAndUniversesDB.GetSpriteOfRegionInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, PlayerData.ActualRegion);
        var toBackGroundSprite = CatsAndUniversesDB.GetSpriteOfRegionInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, idNewRegion);

        backGroundAboveImage.sprite = fromBackGroundSprite;

        // Without animation only the above image is set, to the current region's sprite, and
        // EndChange is not called, so the event does not fire.
        if (!withAnim)
        {
            return;
        }
        
        backGroundUnderImage.sprite = toBackGroundSprite;
        
        // When the region is unchanged the tween is skipped and the change finishes at once, still
        // firing the event.
        if (PlayerData.ActualRegion == idNewRegion)
        {
            EndChange();
            return;
        }
        
        var seq = DOTween.Sequence().SetEase(easeAnimate);
        // Moving to a lower region zooms the current background and the game objects to 3x while
        // fading that background out, which reveals the target image beneath.
        if (idNewRegion < PlayerData.ActualRegion)
        {
            seq.Append(backGroundAboveTransfrom.DOScale(3, timeAnim));
            seq.Join(gameObjectsTransform.DOScale(3, timeAnim));
            seq.Join(backGroundAboveImage.DOFade(0, timeAnim));
        }
        else
        {
            // Moving to a higher region puts the old image behind and starts the target at 5x and
            // transparent. It then shrinks the target to 1x while fading it in and shrinks the
            // game objects to 0.1x.
            backGroundAboveTransfrom.SetAsFirstSibling();
            backGroundUnderImage.transform.localScale = Vector3.one * 5;
            backGroundUnderImage.color = backGroundAboveImage.color.SetAlpha(0);
            seq.Append(backGroundUnderTransfrom.DOScale(1, timeAnim));
            seq.Join(gameObjectsTransform.DOScale(0.1f, timeAnim));
            seq.Join(backGroundUnderImage.DOFade(1f, timeAnim));
        }

        seq.OnComplete(EndChange);
    }

    private void EndChange()
    {
        backGroundAboveTransfrom.SetAsLastSibling();
        backGroundAboveImage.sprite = backGroundUnderImage.sprite;
        backGroundUnderImage.color = backGroundAboveImage.color = Color.white;

        gameObjectsTransform.localScale = backGroundUnderTransfrom.localScale = backGroundAboveTransfrom.localScale = Vector3.one;
        
        BackGroundChangedEvent?.Invoke();
        // Listeners are dropped after each invocation, so callers must subscribe again before
        // every change.
        BackGroundChangedEvent = null;
    }
}
