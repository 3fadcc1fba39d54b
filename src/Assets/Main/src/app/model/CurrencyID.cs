/*
 * Integer ids that select coins or one of two extra currencies in ProfileHelper.
 */
namespace Assets.Main.src.app.model
{
    public class CurrencyID
    {
        public const int CURRENCY_COINS = 0;
        public const int EXTRA_CURRENCY_1 = 1;
        public const int EXTRA_CURRENCY_2 = 2;
    }
}
