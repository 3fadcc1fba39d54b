// Stand-in for the Infinario SDK (Infinario.Utils), beside the part vendored in src/Infinario: only what the game calls.
using System;

namespace Infinario
{
    public static class Utils
    {
        public static string GenerateCookieId()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
