using zenmetor.Telbeto;

/// <summary>
/// Currency ids as the server stores them in Currency.type; ECurrencyType has the same values, as
/// balances read from the server are cast straight to it. The premium currency is hard currency.
/// </summary>
public static class CurrencyType
{
    public const int CURRENCY_TYPE_HARD = MTX_CurrencyType.HARD;
    public const int CURRENCY_TYPE_SOFT = MTX_CurrencyType.SOFT;

    public const ECurrencyType Premium = ECurrencyType.HARD;
}
