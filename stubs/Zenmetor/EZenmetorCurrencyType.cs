// Stands in for the maker's currency kinds (EZenmetorCurrencyType), as the game server numbers
// them in Currency.type (the server stand-in's MTX_CurrencyType).
namespace zenmetor.Telbeto
{
	public enum EZenmetorCurrencyType
	{
		HARD = MTX_CurrencyType.HARD,
		SOFT = MTX_CurrencyType.SOFT
	}
}
