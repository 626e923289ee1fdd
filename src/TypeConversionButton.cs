/// <summary>
/// Idle animation of a ConversionButton.
/// </summary>
public enum TypeConversionButton
{
    JellySin,
    JellyCos,
    BallSin,
    BallCos
}
