/// <summary>
/// Two values with implicit numbering: Standard is 0, Marinas is 1, so default(GameStyle) is
/// Standard.
/// </summary>
public enum GameStyle
{
	Standard,
	Marinas
}
