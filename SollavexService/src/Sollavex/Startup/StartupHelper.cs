/*
 * Provides empty static and instance initialization entry points; NoInlining keeps each as a
 * separate call that the JIT will not merge into its caller.
 */
using System.Runtime.CompilerServices;

namespace Sollavex.Startup
{
    internal class StartupHelper
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StartupHelper()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static StartupHelper()
        {
        }
    }
}
