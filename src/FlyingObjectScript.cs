/*
 * Flies an object along a randomized curved path from one point to another, swelling in scale
 * midway. Show places the object at the start at once. After the delay, which ignores time scale,
 * it raises StartFlyingEvent, activates the object, builds the path and runs the sequence. Finish
 * raises FlyingIsFinishedEvent and clears the sequence.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class FlyingObjectScript : MonoBehaviour {

    public event Action<FlyingObjectScript> FlyingIsFinishedEvent;

    public event Action<FlyingObjectScript> StartFlyingEvent;

    private Sequence flying;

    private Vector3 finishPosition;
    private float maxScale;

    private Vector3[] path;

    public void Show(Vector3 positionFrom, Vector3 positionTo, float maxScale, float time, float delay) {
        this.transform.position = positionFrom;
        DOVirtual.DelayedCall(delay, () => {
            if (this.StartFlyingEvent != null) {
                this.StartFlyingEvent(this);
            }
            this.gameObject.SetActive(true);
            this.GeneratePath(positionFrom, positionTo);
            this.flying = DOTween.Sequence().OnComplete(this.Finish);
            // A linear Catmull-Rom path through three points gives a single smooth arc.
            this.flying.Append(this.transform.DOPath(this.path, time, PathType.CatmullRom).SetEase(Ease.Linear));
            // Scales up to maxScale over the first half of the flight, then back to 1 over the
            // second.
            this.flying.Join(this.transform.DOScale(maxScale, time/2f).SetEase(Ease.Linear));
            this.flying.Join(this.transform.DOScale(1f, time/2f).SetDelay(time/2f).SetEase(Ease.Linear));
        }, true);
    }

    private void Finish() {
        if (this.FlyingIsFinishedEvent != null) {
            this.FlyingIsFinishedEvent(this);
        }
        this.flying = null;
    }

    /// <summary>
    /// Генерим рандомный путь для монетки.
    /// </summary>
    /// <param name="startPosition">Начальная точка.</param>
    /// <param name="finishPosition">Конечная точка.</param>
    private void GeneratePath(Vector3 startPosition, Vector3 finishPosition) {
        // The random offset has z = 0, so the bend stays in the XY plane, at most 1 unit on each
        // axis.
        Vector3 middleOfPoints = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
        this.path = new Vector3[3];
        this.path[0] = startPosition;
        // From (0,0) to (4,2) with offset (0.5,-0.3), the middle point is (2.5,0.7).
        this.path[1] = (finishPosition + startPosition)/2f + middleOfPoints;
        this.path[2] = finishPosition;
    }
}
