/*
 * Drives one cat through a self-rescheduling DOTween timer. StartAI schedules Update after the
 * delay the chosen BaseAILogic strategy returns, and Update reschedules itself first. Then, unless
 * paused, it plays a squash animation, raises CatGivesCoinEvent and, once the strategy has gone
 * back to None, asks it for a new state. Pause and Resume gate that work without stopping the
 * timer. The coin and upgrade animations share one sequence, which is cut off and reset to the
 * stored scale on a pause, a stop or a new coin animation.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

public class CatAI : IDisposable
{
    public event Action<bool> CatGivesCoinEvent;
    
    private readonly Transform catTransform;
    private Tween updateTween;
    private Tween waitForResumeTween;
    private Sequence processOfGivingCoin;
    private bool isCoinGiven;
    private readonly Vector3 baseScale;
    private bool isPause;

    private BaseAILogic aiLogic;

    public CatAI(Transform catTransform, TypeAI typeAI)
    {
        aiLogic = GetAILogic(catTransform, typeAI);
        
        this.catTransform = catTransform;
        baseScale = this.catTransform.localScale;
    }
    public TypeAI GetTypeAI => aiLogic.GetTypeAI;
    /// <summary>
    /// Returns null for any TypeAI value without a case.
    /// </summary>
    private BaseAILogic GetAILogic(Transform catTransform, TypeAI typeAI)
    {
        switch (typeAI)
        {
            case TypeAI.Normal: return new NormalCatAILogic(catTransform);
            case TypeAI.MegaCat: return new MegaCatAILogic(catTransform);
            case TypeAI.PassiveBehaviour: return new PassiveBehaviourCatAILogic(catTransform);
            case TypeAI.GenerousTutorialCat: return new GenerousTutorAILogic(catTransform);
            default: return null;
        }
    }
   
    /// <summary>
    /// Called by the delayed tween, not by Unity, since this class is not a MonoBehaviour; StartAI
    /// runs first so the loop keeps going even while paused.
    /// </summary>
    private void Update()
    {
        StartAI();

        if (isPause) return;

        isCoinGiven = StartGiveCoinAnimate(false);
        
        if (aiLogic == null || aiLogic.GetStateAI != StateAI.None) return;
        
        aiLogic.TryChangeState();
            
        updateTween.Restart();
    }
    public void Pause()
    {
        StopWaitResume();
        isPause = true;
            
        EndGiveCoinAnimate();
        aiLogic.StopStateAILogic();

    }
    public void Resume(bool fromTap)
    {
        Resume();
    }
    public void Resume()
    {
        StopWaitResume();
            
        // Pause is lifted one second later; a Pause call within that second kills this tween,
        // keeping the cat paused.
        waitForResumeTween = DOVirtual.DelayedCall(1, () => isPause = false);
    }
        
    private void StopWaitResume()
    {
        if (waitForResumeTween != null) waitForResumeTween.Kill();
        waitForResumeTween = null;
    }
                
    public void StartAI()
    {
        if (updateTween!=null) updateTween.Kill();
            
        float timeToCall = aiLogic.GetTimeNextUpdate();
            
        updateTween = DOVirtual.DelayedCall(timeToCall, Update);
    }
    private void StopAI()
    {
        if (updateTween!=null) updateTween.Kill();
            
        EndGiveCoinAnimate();
        aiLogic.StopStateAILogic();

        isPause = false;
    }
    public void ShowUpgradeAnimation(string txt)
    {
        if (processOfGivingCoin != null) processOfGivingCoin.Kill();
        
        processOfGivingCoin = DOTween.Sequence();
        // Pulse of 0.4 s down to 90%, 0.2 s up to 150% and 0.4 s back with an overshoot, one
        // second in all, which matches the delay before the text appears.
        processOfGivingCoin.Append(catTransform.DOScale(baseScale * 0.9f, 0.4f));
        processOfGivingCoin.Append(catTransform.DOScale(baseScale * 1.5f, 0.2f));
        processOfGivingCoin.Append(catTransform.DOScale(baseScale, 0.4f).SetEase(Ease.OutBack));
        
        MoneyObjectsPool.GetFlyingCoinObject().Show(catTransform.position,
            GuiController.Instance.CpsTargetTransform.position, 1.5f, 1f, 0f);
        MoneyObjectsPool.GetFlyingCoinObject().Show(catTransform.position,
            GuiController.Instance.CpsTargetTransform.position, 1.5f, 1f, 0.1f);
        MoneyObjectsPool.GetFlyingCoinObject().Show(catTransform.position,
            GuiController.Instance.CpsTargetTransform.position, 1.5f, 1f, 0.2f);
        
        DOVirtual.DelayedCall(1, () =>
        {
            var textInfo = MoneyObjectsPool.GetTextInfoObject();
            textInfo.SetColor(Color.green);
            // Subtracting (-0.5, 0.5, 0) places the text half a unit right of and below the
            // target.
            textInfo.Show(GuiController.Instance.CpsTargetTransform.position - new Vector3(-0.5f, 0.5f, 0), txt, 0.5f, 0.5f);
        });
    }
    public bool StartGiveCoinAnimate(bool fromTap = true)
    {
        // Ends any running coin or upgrade animation and restores the base scale first, so each
        // squash starts from the base scale instead of compounding.
        EndGiveCoinAnimate();
        
        if (processOfGivingCoin == null || !processOfGivingCoin.IsActive() || !processOfGivingCoin.IsPlaying())
        {   
            processOfGivingCoin = DOTween.Sequence();
            processOfGivingCoin.Append(catTransform.DOScaleY(baseScale.y * 0.9f, 0.2f));
            processOfGivingCoin.Append(catTransform.DOScaleY(baseScale.y, 0.4f).SetEase(Ease.OutBack));
        }
        
        // fromTap lets subscribers tell a tap from the timer tick, which passes false.
        CatGivesCoinEvent?.Invoke(fromTap);

        return isCoinGiven = true;
    }
    private void EndGiveCoinAnimate()
    {
        if (processOfGivingCoin != null) processOfGivingCoin.Kill();
        processOfGivingCoin = null;
        catTransform.localScale = baseScale;
    }
    public void Dispose()
    {
        StopAI();
        CatGivesCoinEvent = null;
    }
}
