/// <summary>
/// Seven values numbered implicitly from 0 (Coin) to 6 (Special), with Special last.
/// </summary>
public enum PieceColour
{
	Coin,
	Money,
	BlueJewel,
	PurpleDiamond,
	Heart,
	OrangeGem,
	Special
}
