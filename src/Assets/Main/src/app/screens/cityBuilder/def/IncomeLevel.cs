/*
 * Names the current, previous or next income level; CURRENT is 0 and so the default.
 */
namespace Assets.Main.src.app.screens.cityBuilder.def
{
    public enum IncomeLevel
    {
        CURRENT,
        PREV,
        NEXT,
    }
}
