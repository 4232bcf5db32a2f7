/// <summary>
/// NoTile is pinned to -1, so Done is 0 and BlockedTile 5; default(TileType) is therefore Done, not
/// NoTile.
/// </summary>
public enum TileType
{
	NoTile = -1,
	Done,
	TodoNormal,
	TodoStrong,
	TodoEmpty,
	TodoMarble,
	BlockedTile
}
