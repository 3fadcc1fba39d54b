/*
 * Ways to join two conditions: NONE, AND, OR or XOR; NONE is 0 and the default.
 */
namespace Ionic
{
    internal enum LogicalConjunction
    {
        NONE,
        AND,
        OR,
        XOR
    }
}
