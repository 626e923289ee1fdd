using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the first-play tutorial: the TypeTutorialScenario scenarios in order, each passed by one
/// player action. Meanwhile the game is paused (no capsule falls) and nothing is saved, since
/// PlayerData.Save checks IsTutorialActive; after the last one the normal game starts.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static event Action TutorialFinishedEvent;

    private static TutorialController instance;

    private bool isScenarioRunning;

    /// <summary>
    /// The Main scene's controller. Elsewhere (the Comics scene saves too) a bare one is made on
    /// first use; it answers the questions and runs no scenario.
    /// </summary>
    public static TutorialController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("TutorialController").AddComponent<TutorialController>();
            }

            return instance;
        }
    }

    public void Init()
    {
        instance = this;
        if (!IsTutorialActive())
        {
            return;
        }

        GameController.Instance.SetPauseGame(true);
        // OfferPurchasesController.Init runs right after and takes this handler off again, unless
        // it returns early; then it runs once more when the tutorial is over.
        TutorialFinishedEvent += FindObjectOfType<OfferPurchasesController>().Init;
        StartCoroutine(StartScenarios());
    }

    /// <summary>
    /// True while any scenario is not passed yet.
    /// </summary>
    public bool IsTutorialActive()
    {
        return !CanStartNormalGame();
    }

    /// <summary>
    /// True once every scenario is passed; until then the tutorial starts the game itself.
    /// </summary>
    public bool CanStartNormalGame()
    {
        return GetScenarios().All(x => PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed((int)x));
    }

    private static TypeTutorialScenario[] GetScenarios()
    {
        return (TypeTutorialScenario[])Enum.GetValues(typeof(TypeTutorialScenario));
    }

    /// <summary>
    /// Waits one frame, so GameController.Start has shown the saved capsules before the tutorial
    /// adds its own.
    /// </summary>
    private IEnumerator StartScenarios()
    {
        yield return null;
        GuiController.ChangedCountOfActivePopupEvent += TryStartNextScenario;
        TryStartNextScenario();
    }

    /// <summary>
    /// Starts the first scenario not passed as soon as no popup is open, or ends the tutorial.
    /// </summary>
    private void TryStartNextScenario()
    {
        if (isScenarioRunning)
        {
            return;
        }

        if (CanStartNormalGame())
        {
            FinishTutorial();
            return;
        }

        if (GuiController.Instance.GetActivePopup<BasePopup>() != null)
        {
            return;
        }

        isScenarioRunning = true;
        switch (GetScenarios().First(x => !PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed((int)x)))
        {
            case TypeTutorialScenario.CapsulesTutorialIsPassed:
            {
                GameController.Instance.CatController.CreatedNewCatEvent += CatHatchedHandler;
                for (int i = 0; i < 2; i++)
                {
                    GameController.Instance.GetCreateCreaturesAndCapsulesLogic().CreateNewCapsule();
                }

                break;
            }
            case TypeTutorialScenario.FirstCatsTutorialIsPassed:
            {
                CatController.CatsMergedEvent += CatsMergedHandler;
                break;
            }
            case TypeTutorialScenario.SecondCatsTutorialIsPassed:
            {
                // Shows the buy-max creature button and gives the coins for the first purchase.
                GuiController.Instance.MainGameWindow.GetShopsButtons.ShowCatsShopButton();
                Analitics.AppearanceTutorImportantButton("buy_max_creature");
                GameController.Instance.CatController.CreatedNewCatEvent += CatBoughtHandler;
                break;
            }
            case TypeTutorialScenario.X2EffectTutorialIsPassed:
            {
                // The highest creature on the field stands still for the taps (and gives a shower
                // of coins); the other creatures cannot merge into it.
                Cat cat = GameController.Instance.CatController.GetAllActiveCats().OrderByDescending(x => x.GetId).First();
                cat.SetNewCatAI(TypeAI.GenerousTutorialCat);
                cat.StartShowProgressOfTapping();
                cat.StartX2EffectEvent += X2EffectStartedHandler;
                Analitics.StartTutorialX2Effect();
                break;
            }
        }
    }

    private void PassScenario(TypeTutorialScenario scenario)
    {
        PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass((int)scenario);
        Analitics.TutorialScenarioPassed(scenario);
        isScenarioRunning = false;
        TryStartNextScenario();
    }

    /// <summary>
    /// Passes once two creatures of the first kind are on the field.
    /// </summary>
    private void CatHatchedHandler()
    {
        if (PlayerData.PlayerResourcesData.GetCountCatsById(0) < 2)
        {
            return;
        }

        GameController.Instance.CatController.CreatedNewCatEvent -= CatHatchedHandler;
        PassScenario(TypeTutorialScenario.CapsulesTutorialIsPassed);
    }

    private void CatsMergedHandler(int countMergedCats)
    {
        CatController.CatsMergedEvent -= CatsMergedHandler;
        PassScenario(TypeTutorialScenario.FirstCatsTutorialIsPassed);
    }

    private void CatBoughtHandler()
    {
        GameController.Instance.CatController.CreatedNewCatEvent -= CatBoughtHandler;
        PassScenario(TypeTutorialScenario.SecondCatsTutorialIsPassed);
    }

    private void X2EffectStartedHandler(Cat cat)
    {
        cat.StartX2EffectEvent -= X2EffectStartedHandler;
        // Back to the AI of a creature in its own region (Cat.BecomeNewCat), so it walks and earns
        // again.
        cat.SetNewCatAI(TypeAI.WagonerCat);
        PassScenario(TypeTutorialScenario.X2EffectTutorialIsPassed);
    }

    /// <summary>
    /// Unpauses the game and starts it as a returning player's is started (offline income).
    /// </summary>
    private void FinishTutorial()
    {
        GuiController.ChangedCountOfActivePopupEvent -= TryStartNextScenario;
        GameController.Instance.SetPauseGame(false);
        GameController.Instance.GameContinue();
        TutorialFinishedEvent?.Invoke();
    }

    /// <summary>
    /// Static events outlive the scene, so a tutorial left unfinished drops its handlers.
    /// </summary>
    private void OnDestroy()
    {
        GuiController.ChangedCountOfActivePopupEvent -= TryStartNextScenario;
        CatController.CatsMergedEvent -= CatsMergedHandler;
    }
}
