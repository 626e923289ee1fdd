/*
 * UpgradeDB loads the first UpgradeDB asset from Resources on first use and holds an array of
 * UpgradeDBItem entries. GetBonusForCreature multiplies the Bonus of every bought CreatureEarn
 * upgrade whose ConnectedWithCreature equals a cat's position in its universe. The CatDBItem
 * overload finds that position by reference in CatsAndUniversesDB. Whether an upgrade is bought is
 * stored in PlayerData.PlayerProgressData, keyed by UniqueId.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Assets/Resources/Upgrades", menuName = "GameConfigs/Base/Upgrades", order = 1)]
public class UpgradeDB : ScriptableObject 
{
	private static UpgradeDB current;

	[SerializeField]
	private UpgradeDBItem[] List;

	private static UpgradeDB Current
	{
		get { return current ?? Init(); }
	}

	private static UpgradeDB Init()
	{
		// Takes element 0 of every UpgradeDB found; if none exists, the indexing throws.
		current = Resources.LoadAll<UpgradeDB>(string.Empty)[0];
		return current;
	}

	public static UpgradeDBItem[] GetList()
	{
		return Current.List;
	}

	/// <summary>
	/// Instance method: it replaces the list of this asset, which is not necessarily the cached
	/// current one.
	/// </summary>
	public void SetList(UpgradeDBItem[] list)
	{
		List = list;
	}

	public static float GetBonusForCreature( int catId )
	{
        // Starts from 1, so with no matching bought upgrade the result is 1. Example: bought
        // bonuses 1.5 and 2 give 3.
        float mul = 1;
        for( int i = 0; i < Current.List.Length; i++ )
        {
            if( Current.List[ i ].TypeOfUpgrade != UpgradeDBItem.Type.CreatureEarn )
            {
                continue;
            }
            if( Current.List[ i ].ConnectedWithCreature != catId )
            {
                continue;
            }
            if( !Current.List[ i ].IsBuyed() )
            {
                continue;
            }
            mul *= Current.List[ i ].Bonus;
        }
        return mul;

    }

	public static float GetBonusForCreature( CatDBItem creature  )
	{
	    if (creature == null)
	    {
	        return 1f;
	    }
	    
	    float mul = 1f;
	    var catId = -1;
	    // Depends on IdUniverse, which CatsAndUniversesDB.Init fills in. A CatDBItem that is not
	    // the same object as a list entry matches nothing and gets 1.
	    var creaturesInUniverse = CatsAndUniversesDB.GetAllCatInfos( creature.IdUniverse);
	    for (var i = 0; i < creaturesInUniverse.Length; i++)
	    {
	        if (ReferenceEquals(creaturesInUniverse[i], creature))
	        {
	            catId = i;
	            break;
	        }
	    }

        if( catId >= 0)
        {
            mul = GetBonusForCreature(catId);
        }
        return mul;

    }
}

[System.Serializable]
public class UpgradeDBItem
{
	[System.Serializable]
	public enum Type
	{
		CreatureEarn,
	}
	public string UniqueId;
	public Sprite Icon;
	public string Title;
	public Type TypeOfUpgrade;
	public float PriceInCoins;
	public int ConnectedWithCreature;
	public float Bonus;
	
	public string GetKey()
	{
		return UniqueId;
	}

	public bool IsBuyed()
	{
		// Purchase state is looked up by UniqueId in PlayerData.PlayerProgressData, not stored on
		// this item.
		return PlayerData.PlayerProgressData.IsUpgradeBuyed( GetKey() );
	}

	public void Buy()
	{
		PlayerData.PlayerProgressData.BuyUpgrade( GetKey() );
	}
}
