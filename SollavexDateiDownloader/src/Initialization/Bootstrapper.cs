/*
 * Exposes a static Initialize method whose body is empty, so calling it changes no state.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Initialization
{
    internal class Bootstrapper
    {
        static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }
    }
}
