/// <summary>
/// Callback signature with no parameters and no return value; subscribers learn nothing beyond the
/// call itself.
/// </summary>
public delegate void LevelClearedDelegate();
