using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Assets/Resources/StoreItems", menuName = "GameConfigs/Base/StoreItems", order = 1)]
public class StoreItems : ScriptableObject
{
	private static StoreItems current;

	[SerializeField]
	private StoreItem[] Items;

	private static StoreItems Current
	{
		get { return current ?? Init(); }
	}

	private static StoreItems Init()
	{
		current = Resources.LoadAll<StoreItems>(string.Empty)[0];
		return current;
	}

	public static StoreItem[] GetAll()
	{
		return Current.Items;
	}

	/// <summary>
	/// The goods with this product id, or null.
	/// </summary>
	public static StoreItem Get(string productId)
	{
		return Current.Items.FirstOrDefault(x => x.Key == productId);
	}

	public static StoreItem Get(StoreGoodsKey key)
	{
		return Get(key.Key);
	}

	/// <summary>
	/// Goods of the store: the product id, what it gives (CountGoods of Money) and how it is paid.
	/// </summary>
	[System.Serializable]
	public class StoreItem
	{
		public string Key;
		public Sprite Ico;
		public TypeProduct Product;
		public TypeMoney Money;
		public int CountGoods;
	}
}
