/*
 * Default strategy that alternates randomly between idling and walking. Random.Range(1, 3) on ints
 * yields 1 or 2, which is cast to StateAI; Idle starts the wait and any other value the walk.
 * Idling waits 1 to 3 s, and walking tweens to a random point in the life zone over 3 to 4 s. Both
 * end by resetting State to None so the owner's next tick can choose again.
 */
using DG.Tweening;
using UnityEngine;

public class NormalCatAILogic : BaseAILogic
{
    public NormalCatAILogic(Transform catTransform) : base(catTransform)
    {
        TypeAILogic = TypeAI.Normal;
    }
    
    public override void TryChangeState()
    {
        base.TryChangeState();
        
        State = (StateAI)Random.Range(1, 3);
        
        if (State == StateAI.Idle) StartIdleProcess();
        else StartWalkProcess();
    }
    protected override void StartIdleProcess()
    {
        if (ProcessOfStateTween!=null) ProcessOfStateTween.Kill();
        
        ProcessOfStateTween = DOTween.Sequence();
        
        ProcessOfStateTween.Append(DOVirtual.DelayedCall(Random.Range(1f, 3f), EndIdleProcess));
        
    }

    protected override void StartWalkProcess()
    {
        float walkTime = Random.Range(3.0f, 4.0f);
        
        Vector2 randomPoint = CatsLifeZone.GetRandomVector2;

        if (ProcessOfStateTween!=null) ProcessOfStateTween.Kill();

        ProcessOfStateTween = DOTween.Sequence();
        ProcessOfStateTween.Append(CatTransform.DOLocalMoveX(randomPoint.x, walkTime));
        // Join runs the Y move alongside the X move instead of after it.
        ProcessOfStateTween.Join(CatTransform.DOLocalMoveY(randomPoint.y, walkTime));
        ProcessOfStateTween.OnComplete(EndWalkProcess);
    }
}
