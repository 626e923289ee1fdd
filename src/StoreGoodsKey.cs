using System;

/// <summary>
/// Reference to one StoreItems entry by its product id, chosen in the inspector.
/// </summary>
[Serializable]
public class StoreGoodsKey
{
    public string Key;
}
