/// <summary>
/// The declared order differs from the numeric order, which runs from zero to three.
/// </summary>
public enum ShopTypeEnum
{
	GiftPackage	= 3,
	Activity	= 2,
	Gold		= 0,
	Coin		= 1,
}
