/*
 * Whether adding an entry may replace an existing one or may only add.
 */
namespace Ionic.Zip
{
    internal enum AddOrUpdateAction
    {
        AddOnly,
        AddOrUpdate,
    }
}
