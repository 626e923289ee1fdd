/*
 * Strategy that always walks: the cat is snapped to the zone's center X and heads to the safe
 * zone's bottom edge when above 0 and its top edge otherwise. Finishing a walk resets State and
 * starts the next one at once, so it travels back and forth. The first GetTimeNextUpdate returns 0
 * so the first tick comes at once, later ones after the base 3 to 4 s.
 */
using DG.Tweening;
using UnityEngine;

public class MegaCatAILogic : BaseAILogic
{
    private bool isItFirstUpdate = true;
    
    public MegaCatAILogic(Transform catTransform) : base(catTransform)
    {
        TypeAILogic = TypeAI.MegaCat;
    }
    
    public override void TryChangeState()
    {
        base.TryChangeState();
        
        State = StateAI.Walk;
        StartWalkProcess();
    }

    public override float GetTimeNextUpdate()
    {
        if (!isItFirstUpdate) return base.GetTimeNextUpdate();

        isItFirstUpdate = false;
        return 0;
    }

    protected override void StartWalkProcess()
    {
        base.StartWalkProcess();
        
        CatTransform.localPosition = CatTransform.localPosition.SetX(CatsLifeZone.GetCenterOfZone.x);

        float newPositionY = CatTransform.localPosition.y > 0 ? CatsLifeZone.GetMinYPositionOfSafeLifeZone : CatsLifeZone.GetMaxYPositionOfSafeLifeZone;

        // Example: y = 3 with safe limits -4 and 4 gives 5 × 3 / 8 = 1.875 s.
        float walkTime = 5 * Mathf.Abs(CatTransform.localPosition.y) /
                         (Mathf.Abs(CatsLifeZone.GetMinYPositionOfSafeLifeZone) + Mathf.Abs(CatsLifeZone.GetMaxYPositionOfSafeLifeZone));

        ProcessOfStateTween = DOTween.Sequence();
        ProcessOfStateTween.Append(CatTransform.DOLocalMoveY(newPositionY, walkTime).SetEase(Ease.Linear));
        ProcessOfStateTween.OnComplete(EndWalkProcess);
    }
    protected override void EndWalkProcess()
    {
        base.EndWalkProcess();
        TryChangeState();
    }
}
