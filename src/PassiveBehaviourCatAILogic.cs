/*
 * Strategy for a cat that stays put: TryChangeState starts only the 1 to 3 s idle wait.
 * GetTimeNextUpdate returns float.MaxValue, so once scheduled the owner's delayed tick effectively
 * never arrives.
 */
using DG.Tweening;
using UnityEngine;

public class PassiveBehaviourCatAILogic : BaseAILogic
{
    public PassiveBehaviourCatAILogic(Transform catTransform) : base(catTransform)
    {
        TypeAILogic = TypeAI.PassiveBehaviour;
    }
    public override void TryChangeState()
    {
        base.TryChangeState();
        
        State = (StateAI)Random.Range(1, 3);
        
        if (State == StateAI.Idle) StartIdleProcess();
        else StartIdleProcess();
    }
    protected override void StartIdleProcess()
    {
        
        ProcessOfStateTween = DOTween.Sequence();
        
        ProcessOfStateTween.Append(DOVirtual.DelayedCall(Random.Range(1f, 3f), EndIdleProcess));
        
    }
    
    protected override void StartWalkProcess()
    {}
    
    
    public override float GetTimeNextUpdate() => float.MaxValue;
}
