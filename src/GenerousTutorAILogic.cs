/*
 * Tutorial cat strategy that ticks very fast at first. GetTimeNextUpdate returns 0.01 s for the
 * first 133 calls, so the owner's timer fires that many quick ticks, then float.MaxValue, which
 * pushes the next tick out of reach. Each state it picks runs the idle wait.
 */
using DG.Tweening;
using UnityEngine;

public class GenerousTutorAILogic : BaseAILogic

{
    public int counter = 133;

    public GenerousTutorAILogic(Transform catTransform) : base(catTransform)
    {
        TypeAILogic = TypeAI.GenerousTutorialCat;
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
    
    
    public override float GetTimeNextUpdate()
    {
        if (counter == 0)
        {
            return float.MaxValue;
        }
        else
        {
            counter--;
            return 0.01f;
        }
    }
}
