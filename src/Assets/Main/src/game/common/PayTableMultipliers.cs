/*
 * Declares PayTableMultipliers with no members, so it carries no data or behaviour.
 */
namespace Assets.Main.src.game.common
{
    public class PayTableMultipliers
    {
    }
}
