// Stand-in for the Firebase SDK (Firebase.FirebaseApp, DependencyStatus): only what the game calls.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public static class FirebaseApp
    {
        /// <summary>The stand-in needs no native parts, so its dependencies are always there.</summary>
        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        public static Task FixDependenciesAsync()
        {
            return StubFrames.Complete(() => true);
        }
    }
}
