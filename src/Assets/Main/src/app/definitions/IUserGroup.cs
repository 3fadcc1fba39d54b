/*
 * Interface with a single method, SetGroupB, taking no arguments and returning nothing.
 */
namespace Assets.Main.src.app.definitions
{
    public interface IUserGroup
    {
        void SetGroupB();
    }
}
