/// <summary>
/// Callback signature taking no arguments and returning nothing, identical in shape to the other
/// parameterless delegates.
/// </summary>
public delegate void TimedOutDelegate();
