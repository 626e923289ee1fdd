/*
 * Serializable record of one placed cat: type, region, position, unique id and light flag.
 */
using System;

[Serializable]
public class CatItem
{
    public int Id;
    public int IdRegion;
    public MyVector3 Position;
    public int UniqueId = -1;

    public bool IsShowedLight = true;

    public CatItem()
    {
    }
}
