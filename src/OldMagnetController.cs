/*
 * Drives a magnet effect that draws cats and capsules into a spinning hole and, in a reverse step,
 * throws cats back out. The Set methods reparent the given objects under a rotating magnet
 * transform. Each Start method builds a DOTween sequence that tweens these objects. When the
 * sequence completes, it puts the cats (and, after the magnet step, the capsules) back under their
 * former parent and raises StepMagnetProcessEvent. While the magnet runs, LateUpdate spins that
 * transform at the tweened speed. Both Start methods read the zone lists without a null check, so
 * the lists must be set first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class OldMagnetController : MonoBehaviour {

    public event Action StepMagnetProcessEvent;

    [SerializeField] private float speed = 10f;
    /// <summary>
    /// LateUpdate scales this by speed and divides it by ten. At speed 5 the magnet turns -180
    /// degrees a second about z.
    /// </summary>
    private Vector3 fullRotatedAngle = new Vector3(0f, 0f, -360f);
    [SerializeField] private Transform magnetParent;
    [SerializeField] private SkeletonAnimation skeletonAnimationHole;
    [SerializeField] private SoundName magnetSound;
    private Transform catsParent;
    private List<Cat> catsInMagnetZone;
    private Transform capsulesParent;
    private List<Capsule> capsulesInMagnetZone;
    private Sequence magnetProcess;
    private bool magnetActivated = false;

    public void Init() {
        // Moves the hole animation and the magnet transform to the zone center each time the zone
        // is recalculated. Every Init call adds another such handler.
        CatsLifeZone.LifeZoneCalculatedEvent += () => {
            skeletonAnimationHole.transform.localPosition = magnetParent.localPosition = CatsLifeZone.GetCenterOfZone;
        };
    }

    /// <summary>
    /// Remembers only the first cat's parent, and later every cat is restored under that one
    /// transform. An empty list leaves the previously remembered parent in place.
    /// </summary>
    public void SetCatsInMagnetZone(List<Cat> cats) {
        catsInMagnetZone = cats;
        if (cats.Count > 0)
            catsParent = cats[0].transform.parent;
        for (int i = 0; i < catsInMagnetZone.Count; i++)
            catsInMagnetZone[i].transform.SetParent(magnetParent);
    }

    public void SetCapsulesInMagnetZone(List<Capsule> capsules) {
        capsulesInMagnetZone = capsules;
        if (capsules.Count > 0)
            capsulesParent = capsules[0].transform.parent;
        for (int i = 0; i < capsulesInMagnetZone.Count; i++)
            capsulesInMagnetZone[i].transform.SetParent(magnetParent);
    }

    private void ResetCats() {
        for (int i = 0; i < catsInMagnetZone.Count; i++)
            catsInMagnetZone[i].transform.SetParent(catsParent);
        // Clearing the list means the cats must be set again before the next Start call.
        catsInMagnetZone = null;
    }

    /// <summary>
    /// Unlike ResetCats, this keeps the list reference after restoring the parents.
    /// </summary>
    private void ResetCapsules() {
        for (int i = 0; i < capsulesInMagnetZone.Count; i++)
            capsulesInMagnetZone[i].transform.SetParent(capsulesParent);
    }

    public void StartMagnetProcess() {
        SoundController.Play2D(magnetSound);
        magnetActivated = true;
        skeletonAnimationHole.gameObject.SetActive(true);
        skeletonAnimationHole.state.ClearTracks();
        skeletonAnimationHole.state.SetAnimation(0, "hole", false);
        // The sequence runs a 0.3 s spin-up, a 0.6 s pull and a 0.3 s spin-down, 1.2 s in all.
        // Objects are told to hide over 0.9 s, the spin-up plus the pull.
        float spinDuration = 0.3f;
        float delay = 0.6f;
        // On completion the spin stops, every object returns to its former parent, and listeners
        // learn that this step has finished.
        magnetProcess = DOTween.Sequence().OnComplete(() => {
            magnetActivated = false;
            ResetCats();
            ResetCapsules();
            if (StepMagnetProcessEvent != null)
                StepMagnetProcessEvent();
        });
        magnetProcess.Append(DOVirtual.Float(0f, 5f, spinDuration, value => { speed = value; }));
        // An empty delayed call gives the pull phase its length. The moves and scales below are
        // joined to it, so they start with the pull rather than with the spin-up.
        magnetProcess.Append(DOVirtual.DelayedCall(delay, () => { }));
        for (int i = 0; i < catsInMagnetZone.Count; i++) {
            catsInMagnetZone[i].HideCat(spinDuration + delay);
            // Moving to local zero pulls each object into the spinning center, and scaling to a
            // tenth shrinks it there.
            magnetProcess.Join(catsInMagnetZone[i].transform.DOLocalMove(Vector3.zero, delay));
            magnetProcess.Join(catsInMagnetZone[i].transform.DOScale(Vector3.one * 0.1f, delay));
        }
        for (int i = 0; i < capsulesInMagnetZone.Count; i++) {
            capsulesInMagnetZone[i].HideCapsule(spinDuration + delay);
            magnetProcess.Join(capsulesInMagnetZone[i].transform.DOLocalMove(Vector3.zero, delay));
            magnetProcess.Join(capsulesInMagnetZone[i].transform.DOScale(Vector3.one * 0.1f, delay));
        }
        magnetProcess.Append(DOVirtual.Float(5f, 0f, spinDuration, value => { speed = value; }));
    }

    /// <summary>
    /// Leaves magnetActivated unset, so LateUpdate spins nothing during this reverse step.
    /// </summary>
    public void StartAntiMagnetProcess() {
        skeletonAnimationHole.gameObject.SetActive(false);
        magnetProcess = DOTween.Sequence().OnComplete(() => {
            ResetCats();
            if (StepMagnetProcessEvent != null)
                StepMagnetProcessEvent();
        });
        magnetProcess.Append(DOVirtual.DelayedCall(0.3f, () => { }));
        for (int i = 0; i < catsInMagnetZone.Count; i++) {
            // Each cat starts at the zone center and jumps once, 1 unit high over 0.3 s, to its
            // own random point. Alongside it, a merge cloud appears at a random point scaled to a
            // fifth, at a random scale from 0.6 to 1.
            catsInMagnetZone[i].transform.position = CatsLifeZone.GetCenterOfZone;
            magnetProcess.Join(catsInMagnetZone[i].transform.DOJump(CatsLifeZone.GetRandomVector2, 1f, 1, 0.3f));
            var mergeCloudObject = MergeCloudObjectsPool.GetMergeCloud();
            mergeCloudObject.Show(CatsLifeZone.GetRandomVector2 * 0.2f, UnityEngine.Random.Range(0.6f, 1f) * Vector3.one);
        }
    }

    private void LateUpdate() {
        if (!magnetActivated)
            return;
        if (magnetParent == null)
            return;
        magnetParent.localEulerAngles += fullRotatedAngle * speed * Time.deltaTime / 10f;
        // Setting each child's world rotation to identity cancels the parent's spin, so the
        // objects orbit the center without turning themselves.
        if (catsInMagnetZone != null)
            for (int i = 0; i < catsInMagnetZone.Count; i++)
                catsInMagnetZone[i].transform.rotation = Quaternion.identity;
        if (capsulesInMagnetZone != null)
            for (int i = 0; i < capsulesInMagnetZone.Count; i++)
                capsulesInMagnetZone[i].transform.rotation = Quaternion.identity;
    }
}
