/*
 * Plays a one-shot "expl" Spine animation at a given local position and scale, then hides it and
 * reports to its owner. Init must run first to cache the transform and renderer. Show restarts
 * track 0, turns the renderer on after 0.01s and schedules Reset at 0.5s. Reset disables the
 * renderer and invokes CloudShowedAction.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;

public class MergeCloudObjectScript : MonoBehaviour {

    public Action<MergeCloudObjectScript> CloudShowedAction;

    [SerializeField]
    private SkeletonAnimation skeletonAnimationOfDiamond;

    private MeshRenderer meshRenderer;
    private Transform myTransform;

    public void Init() {
        this.myTransform = this.transform;
        this.meshRenderer = this.skeletonAnimationOfDiamond.GetComponent<MeshRenderer>();
    }

    public void Show(Vector3 position, Vector3 scale) {
        this.myTransform.localPosition = position;
        this.myTransform.localScale = scale;
        this.skeletonAnimationOfDiamond.state.ClearTrack(0);
        this.skeletonAnimationOfDiamond.state.SetAnimation(0, "expl", false);
        DOVirtual.DelayedCall(0.01f, () => {
            this.meshRenderer.enabled = true;
        });
        // Reset comes at a fixed 0.5s whatever the animation's length, so the renderer turns off
        // then.
        DOVirtual.DelayedCall(0.5f, this.Reset);
    }

    private void Reset() {
        this.meshRenderer.enabled = false;
        if (this.CloudShowedAction != null) {
            this.CloudShowedAction(this);
        }
    }
}
