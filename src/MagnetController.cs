/*
 * Merges two cats of the same id into one cat of the next id, using one of two paths. When
 * ActualRegion is 0 and no region change is under way, the visible cats are tweened to a random
 * magnet point, then killed and replaced. Otherwise saved cats of the Earth region are merged in
 * data at once. Fields hold the pair, their save items, the new id and the new position between
 * StartMerge and the tween's completion. A region change during the tween completes the merge in
 * data.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class MagnetController : MonoBehaviour
{
    private static MagnetController instance;

    [SerializeField] private CatController catController;

    [SerializeField] private Transform magnetObject;

    [SerializeField] private float animationTime = 1.5f;

    private int newCatId;
    private Vector3 newPosition;
    /// <summary>
    /// Non-null only while an animated merge is running; the region-change handler and
    /// StopMergingProcess test it.
    /// </summary>
    private Sequence mergingSequences;
    
    private Cat cat1, cat2;
    private CatItem saveCatItem1, saveCatItem2;
    
    [SerializeField] private SoundName mergeMagnetSound;
    
    private bool canUseMagnet = true;

    private void Start()
    {
	    magnetObject.gameObject.SetActive(false);
	    
	    instance = this;
	    
	    
	    // If a region change interrupts the tween, the merge is finished directly: both saved cats
	    // are removed and the new cat is added, without the cloud or ShowCat step.
	    GuiController.Instance.StartChangeRegionEvent += (value) =>            
	    {       
		    if (mergingSequences != null)             
		    {                 
			    StopMergingProcess();                  
			    
			    PlayerData.PlayerResourcesData.RemoveCat(saveCatItem1);                
			    PlayerData.PlayerResourcesData.RemoveCat(saveCatItem2);                  
			    
			    var catDBItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, newCatId);                 
			    CreateNewCat(catDBItem);                  
			    
			    PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfMagnetMerges++;                  
			    magnetObject.gameObject.SetActive(false);

			    canUseMagnet = true;
		    }        
	    };
    }

    public static void StartMergeTest()
    {
	    instance.StartMerge();
    }

    [ContextMenu("StartMerge")]
    public bool StartMerge()
    {
	    bool merged = false;
	    // Cleared on each call so a merge never reuses cats from an earlier attempt.
	    cat1 = cat2 = null;
	    saveCatItem1 = saveCatItem2 = null;
        
	    if (PlayerData.ActualRegion == 0 && !GameController.Instance.IsChangingRegion)
	    {
		    catController.GetPairForMerge(ref cat1, ref cat2);
	
		    if (cat1 == null)
		        return merged;
		
		    // catDbItem1 describes the next id, catDbItem2 the current one. If the next id belongs
		    // to another region, that region must be below MaxNumberOfObjectsInRegion, or the
		    // method returns false without touching the cats.
		    CatDBItem catDbItem1 = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, cat1.GetId + 1);
		    CatDBItem catDbItem2 = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, cat1.GetId);
		
		    if (catDbItem1.IdRegion != catDbItem2.IdRegion)
		    {
			    if (PlayerData.PlayerResourcesData.GetCountCatsByRegion(catDbItem1.IdRegion) >= Constants.MaxNumberOfObjectsInRegion)
			    {
				    return merged;
			    }
		    }
		
		    canUseMagnet = false;
		    
		    cat1.SetNewCatAI(TypeAI.PassiveBehaviour);
		    cat2.SetNewCatAI(TypeAI.PassiveBehaviour);
	
		    // Saved before the tween so the region-change handler can remove them from data after
		    // the cats are gone.
		    saveCatItem1 = cat1.GetSavesCatItem;
		    saveCatItem2 = cat2.GetSavesCatItem;
	
		    newCatId = cat1.GetId + 1;
	
		    cat1.SetCatAsMergining();
		    cat2.SetCatAsMergining();

		    // The magnet and the new cat share one random point, because newPosition is assigned
		    // in the same expression.
		    magnetObject.position = newPosition = CatsLifeZone.GetRandomVector2;

		    StartMergingProcess();

		    magnetObject.gameObject.SetActive(true);
		    Debug.Log($"{cat1.GetId}:{cat1.GetUniqueId} and {cat2.GetId}:{cat2.GetUniqueId}");
		    merged = true;
        
	    }
	    else
	    {
		    // Groups Earth cats by id, keeps ids owned at least twice and shuffles the groups by
		    // ordering on random values. For ids 1,1,2,3,3,3, groups 1 and 3 remain in random
		    // order.
		    var sameIdGroups = PlayerData.PlayerResourcesData.GetCatsInRegion(RegionId.Earth)
			    .GroupBy(x => x.Id)
			    .Where(x => x.Count() >= 2)
			    .OrderBy(x => Random.value);

        
		    foreach (var sameIdCats in sameIdGroups)
		    {
			    var count = sameIdCats.Count();
			    if (count >= 2)
			    {
				    var catItems = sameIdCats.ToArray();

				    CatDBItem catDbItem1 = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, catItems[0].Id + 1);
				    CatDBItem catDbItem2 = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, catItems[0].Id);
				    
				    if (catDbItem1.IdRegion != catDbItem2.IdRegion)
				    {
					    if (PlayerData.PlayerResourcesData.GetCountCatsByRegion(catDbItem1.IdRegion) >= Constants.MaxNumberOfObjectsInRegion)
					    {
						    // This return ends the whole search, so a full target region stops at
						    // the first such group without trying another.
						    return merged;
					    }
				    }
				    
				    canUseMagnet = false;
                
				    newCatId = catItems[0].Id + 1;
				    newPosition = CatsLifeZone.GetRandomVector2;
                
				    // Only the first two items of the group are merged; extra cats of that id
				    // stay.
				    PlayerData.PlayerResourcesData.RemoveCat(catItems[0]);
				    PlayerData.PlayerResourcesData.RemoveCat(catItems[1]);
				    
				    // In the Sweet region, ids 6 and up go through CatsMerged, which also shows
				    // the cloud, calls ShowCat and hides the magnet. Other cases only add the cat
				    // in data and count the merge.
				    if (PlayerData.ActualRegion == RegionId.Sweet && newCatId >= 6)
				    {
					    CatsMerged();
				    }
				    else
				    {
					    var catDBItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, newCatId);
					    CreateNewCat(catDBItem);
					    PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfMagnetMerges++;
				    }
				    
				    // The flag is set back after animationTime even though this path plays no
				    // tween.
				    DOVirtual.DelayedCall(animationTime, () =>
				    {
					    canUseMagnet = true;
				    });

				    merged = true;
				    break;
			    }
		    }
	    }

	    return merged;
    }

    private void StartMergingProcess()
    {
	    SoundController.Play2D(mergeMagnetSound);
	    mergingSequences = DOTween.Sequence();
	    // All four moves share animationTime and a linear ease, so both cats reach the magnet's
	    // position together.
	    mergingSequences.Append(cat1.transform.DOLocalMoveX(magnetObject.position.x, animationTime).SetEase(Ease.Linear))
		    .Join(cat1.transform.DOLocalMoveY(magnetObject.position.y, animationTime).SetEase(Ease.Linear))
		    .Join(cat2.transform.DOLocalMoveX(magnetObject.position.x, animationTime).SetEase(Ease.Linear))
		    .Join(cat2.transform.DOLocalMoveY(magnetObject.position.y, animationTime).SetEase(Ease.Linear))
		    .OnComplete(() =>
		    {
			    // On completion both cats are killed and the merged one is created. Clearing the
			    // sequence stops a later region change from merging again.
			    cat1.KillCat();
			    cat2.KillCat();
			    
			    CatsMerged();

			    mergingSequences = null;
			    
			    canUseMagnet = true;
		    });
    }

    private void StopMergingProcess()
    {
	    if (mergingSequences == null)
		    return;
	    
	    mergingSequences.Kill();
	    mergingSequences = null;
    }

    private void CatsMerged()
    {
	    // Uses newCatId and newPosition left by StartMerge.
	    CatDBItem catDbItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, newCatId);
	    CatItem newCatItem = CreateNewCat(catDbItem);

	    MergeCloudObjectScript mergeCloud = MergeCloudObjectsPool.GetMergeCloud();
	    mergeCloud.Show(newCatItem.Position, catDbItem.ScaleFactor * Vector3.one);

	    catController.ShowCat(newCatItem, true, false);

	    magnetObject.gameObject.SetActive(false);
	    PlayerData.PlayerStatisticData.PlayerStatisticData.ValueOfMagnetMerges++;
    }

    /// <summary>
    /// Places the universe's last cat at the zone center and others at newPosition. The last cat is
    /// stored only if none with its id is owned. Otherwise only AddNewCatInRegion runs, so a second
    /// last cat adds region progress, not a second item. The item is returned either way.
    /// </summary>
    private CatItem CreateNewCat(CatDBItem catDbItem)
    {
	    bool isLastCat = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, catDbItem);
        
	    CatItem catItem = new CatItem()
	    {
		    Id = newCatId,
		    IdRegion = catDbItem.IdRegion,
		    Position = isLastCat ? (MyVector3)(Vector3)CatsLifeZone.GetCenterOfZone : newPosition
	    };

	    if (isLastCat)
	    {
		    if (PlayerData.PlayerResourcesData.GetCountCatsById(newCatId) == 0)
		    {
			    PlayerData.PlayerResourcesData.AddNewCat(catItem);
		    }
		    else
		    {
			    PlayerData.PlayerProgressData.AddNewCatInRegion(catDbItem.IdRegion);
		    }
	    }
	    else
	    {
		    PlayerData.PlayerResourcesData.AddNewCat(catItem);
	    }

	    return catItem;
    }
}
