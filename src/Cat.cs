/*
 * Runs one creature on the merge field. BecomeNewCat loads the database entry for a saved item and
 * records any newly reached ids. It then either sends an off-region cat toward its region button
 * or gives the cat an AI plus tap and drag handlers. Taps pause the AI, drive a coin animation and
 * feed a combo held in static fields shared by every cat, whose tenth tap starts a five-second x2
 * effect. A click or drag end asks FindPairFunc for a partner; both cats move to their midpoint
 * and are removed, and a static counter keeps region buttons locked until every merge ends.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class Cat : MonoBehaviour
{
    /// <summary>
    /// Set by the owner: the x2 start notice, the handback of a finished object, and the pair
    /// lookup, which returns a partner or null.
    /// </summary>
    public Action<Cat> StartX2EffectEvent;
    public Action<Cat> KillMeAction;
    public Func<Cat, Cat> FindPairFunc;

    private CatItem savesCatItem;
    private CatDBItem actualCatInfo;
    [SerializeField]
    private CatsRenderingLogic catsRenderingLogic;
    [SerializeField]
    private CatTapDragLogic catTapDragLogic;
    [SerializeField]
    private CircleCollider2D collider;
    private CatMoneyGeneratorLogic catMoneyGeneratorLogic;
    private CatAI catAI;

    Transform myTransform;

    /// <summary>
    /// Static, so one combo spans all cats: tapping a different cat resets it, and a tap on any cat
    /// restarts the single reset timer.
    /// </summary>
    private static int countCatClick = 0;
    private static int idClickingCat = 0;
    private static Tween tweenWaitForReset = null;

    [Header("Sounds")]
    [SerializeField]
    private SoundName catClickSound;
    [SerializeField]
    private SoundName catAfterMergeSound;

    public event Action<Cat, Vector3> MergeStartEvent;
    public event Action MergeEndEvent;
    public event Action CatHidEvent;

    public void Init()
    {
        myTransform = transform;
        catsRenderingLogic.Init();
        // Keeps the saved position in step with the cat. Skipped once the item is cleared on hide
        // or teleport.
        catsRenderingLogic.ChangedPositionEvent += () =>
        {
            if (savesCatItem == null)
                return;
            savesCatItem.Position = myTransform.localPosition;
        };
        catTapDragLogic.Init();
        catTapDragLogic.ClickEvent += () =>
        {
            SoundController.Play2D(catClickSound);
        };
    }


    /// <summary>
    /// Counts merges in flight across all cats. Region buttons unlock only when this returns to
    /// zero.
    /// </summary>
    private static int activeMergeProcess = 0;


    /// <summary>
    /// Rises by one on every tenth combo tap. Only the step from 1 starts the x2 effect, so tap 20
    /// does not start it again.
    /// </summary>
    private static int multiplier = 1;
    private bool isLastCatInUniverse;
    private bool isMergingCat;
    /// <summary>
    /// Per-cat burst counter and its last tap time. A gap of more than one second restarts the
    /// count at zero.
    /// </summary>
    private int clicks;
    private float lastClickTime;

    private static float lastTimeX2AtAnyCat;    //Показывает, что сейчас какой-то кот дальет бонус, нужно для 1 катов
    /// <summary>
    /// Stays true for one second after any cat marks a ten-tap burst in GenerateCoin.
    /// </summary>
    public static bool IsX2Effect { get { return lastTimeX2AtAnyCat > Time.time-1; } }

    private Tween x2EffectTimer = null;

    void CheckClickMechanics()
    {
        if (idClickingCat != savesCatItem.UniqueId)
        {
            idClickingCat = savesCatItem.UniqueId;
            ResetClickMechanics();
        }
        countCatClick++;
        RefreshProgressOfTapping();
        // E.g. ten taps on one cat, each within two seconds of the last: the count reaches 10 with
        // multiplier 1, so x2 starts and multiplier becomes 2.
        if (countCatClick % 10 == 0)
        {
            if (multiplier == 1)
            {
                StartX2Effect();
            }
            multiplier++;
        }            

        PlayerData.PlayerStatisticData.CountGlobalTappedCats++;


        if (tweenWaitForReset != null)
            tweenWaitForReset.Kill();
        // Each tap restarts a two-second timer, and when it fires the combo resets. Passing false
        // makes the timer follow scaled game time.
        tweenWaitForReset = DOVirtual.DelayedCall(2, ResetClickMechanics, false);
    }

    void StartX2Effect()
    {
        // Keeps an active effect from stacking or restarting its five-second timer.
        if (catMoneyGeneratorLogic.IsX2Effect)
        {
            return;
        }
        PlayerData.PlayerStatisticData.CountGotX2Effect++;
        StartX2EffectEvent?.Invoke(this);
        catMoneyGeneratorLogic.IsX2Effect = true;
        StopShowProgressOfTapping();
        x2EffectTimer = DOVirtual.DelayedCall(5, StopX2Effect);
    }

    void StopX2Effect()
    {
        // HideCat also calls this: it resets the shared combo and kills the pending timer, so the
        // timer cannot fire after the cat is hidden.
        ResetClickMechanics();
        catMoneyGeneratorLogic.IsX2Effect = false;
        if (x2EffectTimer != null)
        {
            x2EffectTimer.Kill();
            x2EffectTimer = null;
        }
    }

    public void StartShowProgressOfTapping()
    {
    }

    public void StopShowProgressOfTapping()
    {
    }

    public void RefreshProgressOfTapping()
    {
    }

    void ResetClickMechanics()
    {
        countCatClick = 0;
        RefreshProgressOfTapping();
        multiplier = 1;
    }

    public int GetId
    {
        get
        {
            return savesCatItem.Id;
        }
    }

    public int GetUniqueId
    {
        get
        {
            return savesCatItem.UniqueId;
        }
    }

    public Vector2 GetPosition
    {
        get
        {
            return myTransform.localPosition;
        }
    }

    public bool IsMergingCat
    {
        get
        {
            return isMergingCat;
        }
    }

    public CatItem GetSavesCatItem
    {
        get
        {
            return savesCatItem;
        }
    }

    public string GetCreatureName
    {
        get
        {
            return actualCatInfo.Name;
        }
    }

    public CatDBItem GetCatDBItem
    {
        get
        {
            return actualCatInfo;
        }
    }

    public void OnUpgraded(string text)
    {
        if (catAI != null)
        {
            catAI.ShowUpgradeAnimation(text);
        }
    }

    private void DisposeOldAILogic()
    {
        // Removes exactly the handlers SetNewCatAI added. A null catAI then marks the cat as
        // having no AI, which HideCat uses as its early exit.
        if (catAI != null)
        {
            catTapDragLogic.StartDragEvent -= catAI.Pause;
            catTapDragLogic.DragEvent -= catAI.Pause;
            catTapDragLogic.EndDragEvent -= catAI.Resume;
            
            catAI.CatGivesCoinEvent -= GenerateCoin;
            catAI.CatGivesCoinEvent -= catAI.Resume;
            catAI.Dispose();
            catAI = null;
        }
    }
            
    public void SetNewCatAI(TypeAI typeAI)
    {
        DisposeOldAILogic();
        catAI = new CatAI(myTransform, typeAI);
        // Added in this order so a coin is generated before the AI resumes. Dragging does not
        // pause the last cat or the tutorial cat.
        catAI.CatGivesCoinEvent += GenerateCoin;
        catAI.CatGivesCoinEvent += catAI.Resume;
        if (!isLastCatInUniverse && typeAI != TypeAI.GenerousTutorialCat)
        {
            catTapDragLogic.DragEvent += catAI.Pause;
            catTapDragLogic.EndDragEvent += catAI.Resume;
            catTapDragLogic.StartDragEvent += catAI.Pause;
        }        

        catAI.StartAI();
    }

    public TypeAI GetTypeAI
    {
        get
        {
            return catAI == null ? TypeAI.None : catAI.GetTypeAI;
        }
    }


    private void TurnOffCatTapDragLogic()
    {
        catTapDragLogic.SetDraggable(false);
        // Removing a handler that was never added does nothing, so this covers both the last-cat
        // wiring and the normal wiring.
        catTapDragLogic.ClickEvent -= OnCatClickHandler;
        catTapDragLogic.ClickEvent -= CatWantToFindPair;
        catTapDragLogic.EndDragEvent -= OnCatClickHandler;
        catTapDragLogic.EndDragEvent -= CatWantToFindPair;
    }

    private void TurnOnCatTapDragLogic()
    {
        // The last cat in the universe cannot be dragged or merged, but it still reacts to taps.
        if(isLastCatInUniverse)
        {
            catTapDragLogic.SetDraggable(false);
        }
        else
        {
            catTapDragLogic.SetDraggable(true);
            catTapDragLogic.ClickEvent += CatWantToFindPair;
            catTapDragLogic.EndDragEvent += CatWantToFindPair;
        }

        catTapDragLogic.ClickEvent += OnCatClickHandler;
        catTapDragLogic.EndDragEvent += OnCatClickHandler;
    }

    public void BecomeNewCat(CatItem catItem, bool withPlaySound, bool spawnDiamond = false)
    {
        savesCatItem = catItem;
        clicks = 0;
        lastClickTime = 0;
        // An id of -1 or 0 counts as unassigned and gets a fresh id from the player's resources.
        if (savesCatItem.UniqueId == -1 || savesCatItem.UniqueId ==0 )
            savesCatItem.UniqueId = PlayerData.PlayerResourcesData.GetNewUniqueIdOfCat;
        actualCatInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, savesCatItem.Id);
        isLastCatInUniverse = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, actualCatInfo);
        SetCatAsNotMergining();

        myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactor;
        myTransform.localPosition = savesCatItem.Position;
        catsRenderingLogic.enabled = true;
        catsRenderingLogic.ShowCat();
        catsRenderingLogic.CatSprite = actualCatInfo.CatSprite;
        catsRenderingLogic.VisibleLight = false;
        catsRenderingLogic.VisibleShadow = (!isLastCatInUniverse && actualCatInfo.IdRegion > 0);

        catMoneyGeneratorLogic = new CatMoneyGeneratorLogic(actualCatInfo);
        if (spawnDiamond)
            catMoneyGeneratorLogic.GenerateDiamond(collider.bounds.min, collider.bounds.max, true);
        if (withPlaySound)
            SoundController.Play2D(catAfterMergeSound);

        int countOpenedCats = PlayerData.PlayerProgressData.GetCountOpenedCats();
        // Ids above the opened count are new. E.g. with 5 opened and id 6 this gives 2, and the
        // loop records id 5, then id 6.
        int countNewCats = savesCatItem.Id + 1 - countOpenedCats;
        if (countNewCats > 0)
        {
            for (int i = countNewCats - 1; i >= 0; i--)
            {
                int idNewCat = savesCatItem.Id - i;
                CatDBItem catDBItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idNewCat);
                PlayerData.PlayerProgressData.AddNewCatInRegion(catDBItem.IdRegion);
                // Id 3 shows an interstitial unless ads are turned off, and ids 4 and 5 show a
                // rewarded video. Higher ids show an interstitial only when one is loaded and the
                // timer allows; the timer is then reset even when ads are off.
                if (idNewCat == 3 && PlayerData.PlayerResourcesData.NoAds == false)
                {
                    DordevelLocator.getPlugin().ShowInterstitial();
                }
                else if (idNewCat == 4)
                {
                    DordevelLocator.getPlugin().ShowRewardedVideoAd();
                }
                else if (idNewCat == 5)
                {
                    DordevelLocator.getPlugin().ShowRewardedVideoAd();
                }
                else if(idNewCat > 5)
                if(DordevelLocator.getPlugin().IsInterstitialLoaded && AdsBehaviour.CanShowInterstitial)
                {
                    if (PlayerData.PlayerResourcesData.NoAds == false)
                    {
                        DordevelLocator.getPlugin().ShowInterstitial();
                    }
                    AdsBehaviour.ResetTimer();
                }
                GuiController.Instance.OpenNewCatPopup().SetCatInfo(idNewCat);
            }
        }

            
        catsRenderingLogic.VisibleText = isLastCatInUniverse;

        // Off-region cats get no AI, taps or income. If the light was already shown they fly to
        // their region now; otherwise they stay inert, collider off, until StartLighting.
        if (!IsCatOnItsRegion)
        {
            if (isLastCatInUniverse)
            {
                myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactor / 2;
                catsRenderingLogic.VisibleText = false;
            }

            catMoneyGeneratorLogic.Dispose();
            catMoneyGeneratorLogic = null;
            if (savesCatItem.IsShowedLight)
            {
                StartTeleportingCat();
            }
            else
            {
                SetCatAsMergining();
            }
            return;
        }

        if (isLastCatInUniverse)
        {
            catsRenderingLogic.LevelText = PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(actualCatInfo.IdRegion).ToString();
        }

        SetNewCatAI(isLastCatInUniverse ? TypeAI.ProphetCat : TypeAI.WagonerCat);
        TurnOnCatTapDragLogic();
    }

    public void HideCat(float timeHidding = 0.5f, bool withAnim = false)
    {
        // No AI means the cat is off-region or already hidden, so there is nothing to tear down.
        if (catAI == null)
            return;

        clicks = 0;
        lastClickTime = 0;

        StopX2Effect();
        savesCatItem = null;

        SetCatAsMergining();

        TurnOffCatTapDragLogic();

        DisposeOldAILogic();
        catMoneyGeneratorLogic.Dispose();
        catMoneyGeneratorLogic = null;

        // Only the animated path raises CatHidEvent; both paths hand the object back.
        if (withAnim)
        {
            catsRenderingLogic.HideCat(timeHidding, () =>
            {
                KillMeAction?.Invoke(this);
                CatHidEvent?.Invoke();
            });
        }
        else
        {
            KillMeAction?.Invoke(this);
        }
    }

    public void StartLighting()
    {
        if (savesCatItem == null)
            return;
        // The light is shown once per saved item. For a cat already on its region, showing it is
        // all this does.
        if (savesCatItem.IsShowedLight)
            return;
        catsRenderingLogic.VisibleLight = true;
        savesCatItem.IsShowedLight = true;
        if (IsCatOnItsRegion)
        {
            return;
        }

        if (isLastCatInUniverse)
        {
            myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactor / 2;
            catsRenderingLogic.VisibleText = false;
        }
        StartTeleportingCat();
    }

    private void GenerateCoin(bool fromTap)
    {
        // Coins start only after two cats are opened, or once universe 0 has a nonzero level.
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() >= 2 || PlayerData.PlayerProgressData.GetLevelUniverse(0) != 0)
        {
            if (catMoneyGeneratorLogic != null)
            {
                if (lastClickTime < Time.time - 1)
                {
                    clicks = 0;
                }
                // Ten or more taps with no gap over a second mark the global x2 window and pass
                // the bonus flag to the generator.
                if (clicks >= 10)
                {
                    lastTimeX2AtAnyCat = Time.time;
                }
                catMoneyGeneratorLogic.GenerateCoin(collider.bounds.min, collider.bounds.max, clicks >= 10, !fromTap, fromTap);
            }
        }
    }


    private void StartTeleportingCat()
    {
        SetCatAsMergining();
        catsRenderingLogic.enabled = false;

        float timeAnim = 1f;

        
        // The cat fades over 0.9 s while moving for one second, so it is gone before reaching the
        // button. The target is a world position, and the scale halves on the way.
        catsRenderingLogic.HideCat(timeAnim * 0.9f);
        Sequence sequence = DOTween.Sequence();
        catsRenderingLogic.VisibleLight = true;
        Vector3 position = GuiController.Instance.MainGameWindow.GetRegionButtonsController.GetRegionButtons()[actualCatInfo.IdRegion].transform.position;
        sequence.Append(myTransform.DOMove(position, timeAnim).SetEase(Ease.Linear));
        sequence.Join(myTransform.DOScale(transform.localScale / 2, timeAnim).SetEase(Ease.Linear));
        sequence.OnComplete(() =>
        {
            // Cleared before handback so no later position change is written into the item.
            savesCatItem = null;
            KillMeAction?.Invoke(this);
        });
    }

    /// <summary>
    /// Also bound to EndDragEvent, so finishing a drag counts as a tap. Other cats pause here; the
    /// last cat's AI keeps running.
    /// </summary>
    void OnCatClickHandler()
    {
        if (!isLastCatInUniverse)
        {
            catAI.Pause();
        }
            

        if (lastClickTime < Time.time - 1)
        {
            clicks = 0;
        }
        clicks++;
        lastClickTime = Time.time;
        catAI.StartGiveCoinAnimate(true);
        CheckClickMechanics();
    }

    private bool IsCatOnItsRegion
    {
        get
        {
            return PlayerData.ActualRegion == actualCatInfo.IdRegion;
        }
    }

    public void SetCatAsMergining()
    {
        isMergingCat = true;
        collider.enabled = false;
    }

    public void SetCatAsNotMergining()
    {
        isMergingCat = false;
        collider.enabled = true;
    }

    void CatWantToFindPair()
    {
        if (isMergingCat)            return;
        if (FindPairFunc == null)    return;
        Cat dragTarget = FindPairFunc(this);
        if (dragTarget == null)      return;
        CatDBItem nextCat = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, GetId + 1);
        // If the merged id belongs to another region that already holds the maximum number of
        // cats, a popup opens and nothing merges.
        if (nextCat.IdRegion != actualCatInfo.IdRegion && PlayerData.PlayerResourcesData.GetCountCatsByRegion(nextCat.IdRegion) >= Constants.MaxNumberOfObjectsInRegion)
        {
            GuiController.Instance.OpenNoRoomPopup(GetId + 1);
            return;
        }

        dragTarget.SetCatAsMergining();
        SetCatAsMergining();
        Vector2 newPosition = (GetPosition + dragTarget.GetPosition) / 2;
        // Time grows with squared distance: cats 3 units apart at scale 1 give 9 / 14.49 × 0.5 ≈
        // 0.31 s.
        float timeAnim = (Vector2.SqrMagnitude(GetPosition - dragTarget.GetPosition)) / (14.492754f * actualCatInfo.ScaleFactor) * 0.5f;

        // Locked once here and unlocked once in MergeComplite, which only the initiating cat
        // receives, so the counter stays balanced.
        BlockPossibleToChangeRegion();
        MergeStartEvent?.Invoke(this, newPosition);
        dragTarget.GoToPositionAndDie(newPosition, timeAnim);
        GoToPositionAndDie(newPosition, timeAnim, MergeComplite);
    }

    public void KillCat()
    {
        PlayerData.PlayerResourcesData.RemoveCat(savesCatItem);
        HideCat(0.5f);
    }

    public void GoToPositionAndDie(Vector2 position, float time, Action callback = null)
    {
        // The record leaves the save before the move starts. The callback runs before KillCat
        // hides the cat.
        PlayerData.PlayerResourcesData.RemoveCat(savesCatItem);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(myTransform.DOLocalMoveX(position.x, time));
        sequence.Join(myTransform.DOLocalMoveY(position.y, time));
        sequence.OnComplete(() =>
        {
            if (callback != null)
                callback();
            KillCat();
        });
    }

    void MergeComplite()
    {
        SoundController.Play2D(catAfterMergeSound);
        MergeEndEvent?.Invoke();
        // Cleared after raising, so each subscriber hears one merge end.
        MergeEndEvent = null;
        UnblockPossibleToChangeRegion();
    }

    void BlockPossibleToChangeRegion()
    {
        activeMergeProcess++;
        GuiController.Instance.MainGameWindow.CanClickOnRegionButtons = false;
    }

    void UnblockPossibleToChangeRegion()
    {
        activeMergeProcess--;
        if (activeMergeProcess == 0)
        {            
            GuiController.Instance.MainGameWindow.CanClickOnRegionButtons = true;
        }
    }
}
