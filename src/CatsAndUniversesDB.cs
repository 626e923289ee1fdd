/*
 * Loads one CatsAndUniversesDB asset from Resources on first use and answers static lookups of
 * universes and their cats by list position. The first read of Current runs Init, which caches the
 * asset and copies each universe's IdUniverse onto every cat it holds, so a cat entry alone can
 * tell which universe it belongs to. Each universe's final cat is treated apart: the organic and
 * robotic filters leave it out, and separate methods return it or test for it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Assets/Resources/CatsAndUniversesDB", menuName = "GameConfigs/Base/CatsAndUniversesDB", order = 1)]
public class CatsAndUniversesDB : ScriptableObject
{
	public List<UniverseDBItem> All;
	private static CatsAndUniversesDB current;

	private static CatsAndUniversesDB Current
	{
		// Lazy access: while current is null, Init loads and caches the asset, and later calls
		// reuse it.
		get { return current ?? Init(); }
	}

	private static CatsAndUniversesDB Init()
	{
		// Takes element 0 of every CatsAndUniversesDB found under Resources; if none exists, the
		// indexing throws.
		current = Resources.LoadAll<CatsAndUniversesDB>(string.Empty)[0];
		for (var j = 0; j < current.All.Count; j++)
		{
			for (var i = 0; i < current.All[j].Cats.Count; i++)
			{
				var cat = current.All[j].Cats[i];
				// IdUniverse is hidden in the inspector and is filled only here;
				// UpgradeDB.GetBonusForCreature reads it to find the cat's universe.
				cat.IdUniverse = current.All[j].IdUniverse;
			}
		}
		return current;
	}

	public static CatDBItem GetCatInfo(int idUniverse, int idCat)
	{
		return (Current.All[idUniverse].Cats[idCat]);
	}

	public static CatDBItem[] GetAllCatInfos(int idUniverse)
	{
		return (Current.All[idUniverse].Cats.ToArray());
	}
	
	public static int GetCountCatsInUniverse(int idUniverse)
	{
		return (Current.All[idUniverse].Cats.Count);
	}

	public static List<CatDBItem> GetOrganicCatsInfo(int idUniverse)
	{
		var lastCat = GetLastCatInUniverse(idUniverse);
		// Example: cats [A, B, C] with all three organic gives [A, B], because C is the last cat.
		return (Current.All[idUniverse].Cats.Where(x => !x.IsRobotic && x != lastCat).ToList());
	}

	public static List<CatDBItem> GetRoboticCatsInfo(int idUniverse)
	{
		var lastCat = GetLastCatInUniverse(idUniverse);
		return (Current.All[idUniverse].Cats.Where(x => x.IsRobotic && x != lastCat).ToList());
	}

	public static CatDBItem GetLastCatInUniverse(int idUniverse)
	{
		// An empty Cats list gives -1 here, and the next line throws.
		var lastCatId = Current.All[idUniverse].Cats.Count - 1;
		return Current.All[idUniverse].Cats[lastCatId];
	}

	public static bool IsLastCatInUniverse(int idUniverse, CatDBItem catInfo)
	{
		// CatDBItem defines no == operator, so this is a reference comparison.
		return GetLastCatInUniverse(idUniverse) == catInfo;
	}

	public static Sprite GetSpriteOfRegionInUniverse(int idUniverse, int idRegion)
	{
		return Current.All[idUniverse].UniverseBackgrounds[idRegion];
	}
}

[System.Serializable]
public class UniverseDBItem
{
	public int IdUniverse;
	public bool IsUniverseAvailable;
	public List<CatDBItem> Cats;
	public Sprite[] UniverseBackgrounds = new Sprite[5];
}

[System.Serializable]
public class CatDBItem
{
	[HideInInspector] 
	public int IdUniverse;
	public int IdRegion;
	public Sprite CatSprite;
	public string Name;
	public string Description;
	public bool IsRobotic;
	public int PriceDiamond;
	public float CoinPerSecond;
	public string Meters;
	public float ScaleFactor = 1f;
}
