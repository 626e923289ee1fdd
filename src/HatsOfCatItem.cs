using System;
using System.Collections.Generic;

[Serializable]
public class HatsOfCatItem
{
    public int IdUniverse;
    public int IdCat;
    public List<int> BoughtHats;

    public HatsOfCatItem()
    {
        List<int> list = new List<int>();
        list.Add(0);
        BoughtHats = list;
    }
}
