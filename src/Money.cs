using System;

/// <summary>
/// Money.
/// </summary>
[Serializable]
public class Money
{
	/// <summary>
	/// The type.
	/// </summary>
	public TypeMoney Type;

	/// <summary>
	/// The number.
	/// </summary>
	public float Number;
}
