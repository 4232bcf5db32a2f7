/// <summary>
/// Callback signature taking no arguments and returning nothing, so handlers get no event details.
/// </summary>
public delegate void GamePausedDelegate();
