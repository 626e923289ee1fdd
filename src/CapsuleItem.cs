using System;

/// <summary>
/// A saved capsule: its index and its position in region 0.
/// </summary>
[Serializable]
public struct CapsuleItem
{
    public int Index;
    public MyVector3 Position;
}
