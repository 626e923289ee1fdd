/*
 * Keeps a pool of Cat objects, moves them between an inactive pool and an active list, and drives
 * merging between them. Init fills the pool up front, and GetCat creates another cat whenever the
 * pool runs dry. Each cat gets callbacks when it is created: KillMeAction returns it to the pool,
 * FindPairFunc looks for a merge partner nearby, and MergeStartEvent leads to MergeStartHandler.
 * That handler stores the next-level cat in player data at once but shows it only when the merging
 * cat raises MergeEndEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CatController : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every controller instance. It carries the running count of hand
    /// merges made through this controller.
    /// </summary>
    public static event Action<int> CatsMergedEvent;
    public event Action CreatedNewCatEvent;

    [SerializeField]
    private Transform catsParent;
    [SerializeField]
    private GameObject catPrefab;
    [SerializeField]
    private int numberOfCats = 10;

    private int countMergedCats;
    /// <summary>
    /// A cat is in exactly one of these lists: poolCats holds inactive ones, activeCats holds shown
    /// ones.
    /// </summary>
    private readonly List<Cat> poolCats = new List<Cat>();
    private readonly List<Cat> activeCats = new List<Cat>();

    public void Init()
    {
        // Pre-warms the pool. A numberOfCats of 0 or less creates nothing, and cats are then made
        // one at a time on demand.
        for (int i = 0; i < numberOfCats; i++)
        {
            CreateCat();
        }
    }

    public void ShowCat(CatItem catItem, bool withPlaySound, bool spawnDiamond = false)
    {
        // CreatedNewCatEvent is raised after the cat is set up, so its listeners already see it in
        // activeCats.
        Cat cat = GetCat();
        cat.BecomeNewCat(catItem, withPlaySound, spawnDiamond);
        CreatedNewCatEvent?.Invoke();
    }

    public void HideAllCat(float timeHiding)
    {
        // The second argument is true here, while DeactivateAllCats passes false with a fixed 0.5
        // s.
        activeCats.ForEach(x => x.HideCat(timeHiding, true));
    }

    public void DeactivateAllCats()
    {
        // Loops over a snapshot so activeCats can change while cats are hidden without breaking
        // the loop.
        var cats = activeCats.ToArray();
        foreach (var cat in cats) cat.HideCat(0.5f, false);
    }

    public void ShowUpgradeAnimationForCats(UpgradeDBItem upgrade)
    {
        if (activeCats == null) return;
        if (upgrade == null) return;

        for (int i = 0; i < activeCats.Count; i++)
        {
            if (activeCats[i].GetId == upgrade.ConnectedWithCreature)
            {
                // The upgrade's Bonus is treated as a multiplier already included in the current
                // rate. For example, a rate of 10 with Bonus 2 gives 5 before the upgrade and a
                // shown gain of 5.
                float creatureCoinsPerSec = activeCats[i].GetCatDBItem.CoinPerSecond * UpgradeDB.GetBonusForCreature(upgrade.ConnectedWithCreature);
                float coinsPerSecBeforeUpgrade = creatureCoinsPerSec / upgrade.Bonus;
                string gainText = GameHelper.FormatPrice(creatureCoinsPerSec - coinsPerSecBeforeUpgrade, true);
                activeCats[i].OnUpgraded(string.Format(Dordevel.Localizator.Translate("creature_upgraded_label"), gainText));
            }
        }
    }

    public List<Cat> GetAllActiveCats()
    {
        // Returns a new list, so callers can change it without touching activeCats.
        return activeCats.ToList();
    }

    public void StartLightingActiveCats()
    {
        for (int i = 0; i < activeCats.Count; i++)
        {
            activeCats[i].StartLighting();
        }
    }

    private void CreateCat()
    {
        // The prefab must carry a Cat component. Each new cat is parked inactive in the pool with
        // its callbacks wired.
        Cat newCat = Instantiate(catPrefab, catsParent).GetComponent<Cat>();
        newCat.Init();
        newCat.gameObject.SetActive(false);
        newCat.KillMeAction = KillCat;
        newCat.FindPairFunc = FindPairForCat;
        newCat.MergeStartEvent += MergeStartHandler;
        poolCats.Add(newCat);
    }

    private Cat GetCat()
    {
        // Takes from the end of the list so the removal does not shift the other items.
        if (poolCats.Count == 0) CreateCat();
        Cat cat = poolCats[poolCats.Count - 1];
        poolCats.RemoveAt(poolCats.Count - 1);
        cat.gameObject.SetActive(true);
        activeCats.Add(cat);
        return cat;
    }

    /// <summary>
    /// Reverses GetCat: it deactivates the cat and moves it from activeCats back to poolCats.
    /// </summary>
    private void KillCat(Cat cat)
    {
        cat.gameObject.SetActive(false);
        activeCats.Remove(cat);
        poolCats.Add(cat);
    }

    public void GetPairForMerge(ref Cat cat1, ref Cat cat2)
    {
        // Only cats not already merging are candidates. Groups are shuffled by random key, so the
        // chosen level varies between calls.
        var readyCats = activeCats.Where(x => !x.IsMergingCat);
        var levelGroups = readyCats.GroupBy(x => x.GetId).OrderBy(x => UnityEngine.Random.value);
        foreach (var levelGroup in levelGroups)
        {
            // Takes the first two cats of the first group with at least two. If there is no such
            // group, cat1 and cat2 keep the values the caller passed in.
            int countCats = levelGroup.Count();
            if (countCats >= 2)
            {
                var cats = levelGroup.ToArray();
                cat1 = cats[0];
                cat2 = cats[1];
                return;
            }
        }
    }

    private Cat FindPairForCat(Cat whoAsks)
    {
        float thisCatScaleFactor = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, whoAsks.GetId).ScaleFactor;
        // The squared distance limit grows with the asker's scale factor: at scale 0.276 it is 4 /
        // 0.276 * 0.276 = 4, and at 0.552 it is 8. Candidates must share the asker's id and must
        // not be merging or be the tutorial AI type.
        var closest = activeCats.Where(x => x != whoAsks && x.GetId == whoAsks.GetId && !x.IsMergingCat && x.GetTypeAI != TypeAI.GenerousTutorialCat &&
            (x.GetPosition - whoAsks.GetPosition).sqrMagnitude <= Constants.RadiusOfMergeCats / Constants.BaseScaleFactor * thisCatScaleFactor);
        var cats = closest.ToArray();
        if (!cats.Any())
        {
            return null;
        }

        float minDistance = cats.Min(x => (x.GetPosition - whoAsks.GetPosition).sqrMagnitude);
        // Picks the first candidate whose squared distance is within 0.01 of the minimum, which is
        // the nearest one.
        return cats.First(x => Math.Abs((x.GetPosition - whoAsks.GetPosition).sqrMagnitude - minDistance) < 0.01f);
    }

    public void MergeStartHandler(Cat cat, Vector3 position)
    {
        // The merged result is always one level above the merging cat, and its data is written to
        // player data now, before the animation ends.
        int nextCatId = cat.GetId + 1;
        var catDbItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, nextCatId);
        // The last cat of a universe is placed at the zone centre instead of the merge spot. If
        // the player already owns one, only a region count is added through progress data.
        bool isMergingWithLast = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, catDbItem);
        var newCatItem = new CatItem
        {
            Id = nextCatId,
            IdRegion = catDbItem.IdRegion,
            Position = isMergingWithLast ? (Vector3) CatsLifeZone.GetCenterOfZone : position
        };
        if (isMergingWithLast)
        {
            if(PlayerData.PlayerResourcesData.GetCountCatsById(nextCatId) == 0) PlayerData.PlayerResourcesData.AddNewCat(newCatItem);
            else PlayerData.PlayerProgressData.AddNewCatInRegion(catDbItem.IdRegion);
        }
        else
        {
            PlayerData.PlayerResourcesData.AddNewCat(newCatItem);
        }
        // Runs when the merge animation finishes: it shows the cloud and the new cat at the stored
        // position.
        cat.MergeEndEvent += () =>
        {
            MergeCloudObjectScript cloud = MergeCloudObjectsPool.GetMergeCloud();
            cloud.Show(newCatItem.Position, catDbItem.ScaleFactor * Vector3.one);

            float extraRandom = UnityEngine.Random.Range(0f, 1f);
            // Diamond chance is 0.35 times (progress + 0.1). For example, level 5 of 10 gives 0.6
            // * 0.35 = 0.21.
            float progress01 = nextCatId / (float) CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse) + 0.1f;
            float chanceDiamond = progress01 * 0.35f;
            ShowCat(newCatItem, true, extraRandom < chanceDiamond);

            // With no subscribers, the hand-merge statistic and counter are not updated either.
            if(CatsMergedEvent == null) return;
            PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfHandMerges++;
            countMergedCats++;
            CatsMergedEvent(countMergedCats);
        };
    }
}
