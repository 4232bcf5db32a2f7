/// <summary>
/// Carries no state; its only member is an empty public parameterless constructor.
/// </summary>
internal class EmptyMarker
{
	public EmptyMarker()
	{
	}
}
