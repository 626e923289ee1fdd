/*
 * Base for the cat behaviour strategies: CatAI asks TryChangeState for a new state whenever State
 * reads None. Subclasses start a DOTween sequence, and when it finishes it calls an End method
 * that resets State to None.
 */
using DG.Tweening;
using UnityEngine;

public class BaseAILogic
{
    protected TypeAI TypeAILogic;
        
    protected StateAI State;
    protected Sequence ProcessOfStateTween;

    protected readonly Transform CatTransform;

    protected BaseAILogic(Transform catTransform)
    {
        CatTransform = catTransform;
    }

    public StateAI GetStateAI => State;
    public TypeAI GetTypeAI => TypeAILogic;

    public virtual float GetTimeNextUpdate() => Random.Range(3f, 4f);
    
    public virtual void TryChangeState()
    {}
    
    /// <summary>
    /// Killing the sequence and setting State back to None is what lets the owner's next tick pick
    /// a fresh state.
    /// </summary>
    public virtual void StopStateAILogic()
    {
        if (ProcessOfStateTween!=null) ProcessOfStateTween.Kill();
        ProcessOfStateTween = null;
        State = StateAI.None;
    }

    protected virtual void StartIdleProcess()
    {
        if (ProcessOfStateTween!=null) ProcessOfStateTween.Kill();
    }

    protected virtual void EndIdleProcess()
    {
        StopStateAILogic();
    }
    protected virtual void StartWalkProcess()
    {
        if (ProcessOfStateTween!=null) ProcessOfStateTween.Kill();
    }

    protected virtual void EndWalkProcess()
    {
        StopStateAILogic();
    }
}
