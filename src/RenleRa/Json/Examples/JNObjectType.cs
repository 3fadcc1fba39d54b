/*
 * Example object kinds: BaseClass is 0, SubClass is 1.
 */
namespace RenleRa.Json.Examples
{
    public enum JNObjectType
    {
        BaseClass,
        SubClass
    }
}
