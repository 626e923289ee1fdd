/*
 * Plays a diamond reward as a two-stage effect, a Spine "coin_jump" animation and then a rising,
 * fading info sprite with a shine burst, before reporting back to its owner. Init caches the parts
 * and the base scale once. Show places and orients the diamond, starts the jump and schedules
 * StartShowAniamtionDiamond 0.9s later. That method optionally credits the player's diamonds,
 * plays the sound and runs the tween sequence. Its completion calls Reset, which hides everything
 * and invokes DiamondShowedAction.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;

public class DiamondObjectScript : MonoBehaviour {

    public Action<DiamondObjectScript> DiamondShowedAction;

    [SerializeField]
    private SkeletonAnimation skeletonAnimationOfDiamond;

    [SerializeField]
    private Transform diamondBoneTransform;

    [SerializeField]
    private GameObject diamondInfoGameObject;
    [SerializeField]
    private Transform shineTransform;
    [SerializeField]
    private SoundName diamondSound;

    private MeshRenderer diamondMeshRenderer;
    private GameObject skeletonAnimationGameObject;
    private Transform diamondInfoTranform;
    private Transform myTransform;

    private SpriteGroup spriteGroup;

    private Vector3 baseScale;

    /// <summary>
    /// Amount captured in Show and credited 0.9s later, then zeroed.
    /// </summary>
    private ulong tempDianond;

    public void Init() {
        this.skeletonAnimationGameObject = this.skeletonAnimationOfDiamond.gameObject;
        this.diamondInfoTranform = this.diamondInfoGameObject.transform;
        this.spriteGroup = this.diamondInfoGameObject.GetComponent<SpriteGroup>();
        this.myTransform = this.transform;
        this.baseScale = this.myTransform.localScale;
        this.diamondMeshRenderer = this.skeletonAnimationOfDiamond.GetComponent<MeshRenderer>();
    }

    public void Show(Vector3 position, ulong diamonds, bool addToDiamonds) {
        this.tempDianond = diamonds;
        this.skeletonAnimationGameObject.SetActive(true);
        this.diamondInfoGameObject.SetActive(false);
        this.myTransform.position = position;
        // Restores the base scale first, so flips from the previous show do not accumulate.
        Vector3 localScale = this.baseScale;
        this.myTransform.localScale = localScale;
        if (!CatsLifeZone.IsPointInSafeZone(this.myTransform.localPosition)) {
            // Outside the safe zone, a diamond on the right (local x > 0) is mirrored and one on
            // the left is not; inside, the side is picked at random.
            localScale.x = localScale.x*(this.myTransform.localPosition.x > 0 ? -1f : 1f);
        } else {
            localScale.x = localScale.x*(UnityEngine.Random.value > 0.5f ? -1f : 1f);
        }
        this.myTransform.localScale = localScale;
        // Clearing track 1 before setting the non-looping "coin_jump" restarts the animation from
        // its first frame.
        this.skeletonAnimationOfDiamond.state.ClearTrack(1);
        this.skeletonAnimationOfDiamond.state.SetAnimation(1, "coin_jump", false);
        DOVirtual.DelayedCall(0.05f, () => {
            // The renderer, which Reset turned off, comes back 0.05s after the animation restarts.
            this.diamondMeshRenderer.enabled = true;
        });
        DOVirtual.DelayedCall(0.9f, () => {
            this.StartShowAniamtionDiamond(addToDiamonds);
        });
    }

    #region ShowAnimation

    private void StartShowAniamtionDiamond(bool addToDiamonds) {
        //Включаем анимацию супер иконки
        this.skeletonAnimationGameObject.SetActive(false);
        this.diamondInfoGameObject.SetActive(true);
        // The info sprite starts where the animated diamond's bone is at the 0.9s mark.
        this.diamondInfoTranform.position = this.diamondBoneTransform.position;
        if (addToDiamonds) {
            // Credits the player only when asked; the amount is still shown either way.
            PlayerData.PlayerResourcesData.AddMoney(this.tempDianond, TypeMoney.Diamond, true);
        }
        this.tempDianond = 0;
        SoundController.Play2D((string)this.diamondSound, 1);
        Sequence showingAnimation = DOTween.Sequence();
        // Rises 1 unit over 1s, while the shine grows to scale 6 in 0.25s and shrinks to 0.1 from
        // 0.25s to 0.5s as it turns 90 degrees.
        showingAnimation.Append(this.diamondInfoTranform.DOLocalMoveY(this.diamondInfoTranform.localPosition.y + 1f, 1f, false));
        showingAnimation.Join(this.shineTransform.DOScale(6f, 0.25f));
        showingAnimation.Join(this.shineTransform.DOLocalRotate(new Vector3(0, 0, 90), 0.5f, RotateMode.FastBeyond360));
        showingAnimation.Join(this.shineTransform.DOScale(0.1f, 0.25f).SetDelay(0.25f));
        // The group fades from 1 to 0 during the second half-second.
        showingAnimation.Join(DOVirtual.Float(1f, 0f, 0.5f, value => {
            this.spriteGroup.Alpha = value;
        }).SetDelay(0.5f));

        showingAnimation.OnComplete(this.Reset);
    }

    private void Reset() {
        this.spriteGroup.Alpha = 1f;
        this.skeletonAnimationGameObject.SetActive(false);
        this.diamondInfoGameObject.SetActive(false);
        this.diamondMeshRenderer.enabled = false;
        // Only the shine's rotation is reset; its scale stays at 0.1, from which the next grow
        // tween starts.
        this.shineTransform.localEulerAngles = Vector3.zero;
        if (this.DiamondShowedAction != null) {
            this.DiamondShowedAction(this);
        }
    }

    #endregion
}
