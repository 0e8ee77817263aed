/*
 * Splits a command-line string into arguments using the shell's own parsing rules, through
 * shell32's CommandLineToArgvW. Each returned wide string is copied into a managed array, and the
 * native array is then released with LocalFree.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace Sollavex.Gemeinsam.WPF.Applikation
{
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CommandLineToArgvW(
            [MarshalAs(UnmanagedType.LPWStr)] string lpCmdLine,
            out int pNumArgs)
        ;


        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LocalFree(IntPtr hMem);


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] CommandLineToArgvW(string cmdLine)
        {
            var argv = IntPtr.Zero;
            try
            {
                int numArgs;
                // numArgs gives the length of the native pointer array, and therefore the length
                // of the result array.
                argv = CommandLineToArgvW(cmdLine, out numArgs);
                // A null result means the call failed, and Win32Exception picks up the last error
                // recorded through SetLastError.
                if (argv == IntPtr.Zero) throw new System.ComponentModel.Win32Exception();
                var result = new string[numArgs];

                for (var i = 0; i < numArgs; i++)
                {
                    // Each slot of argv is one pointer wide, so argument i sits at byte offset i
                    // times the pointer size. For example, on a 64-bit process argument 2 is read
                    // at offset 16.
                    var currArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
                    result[i] = Marshal.PtrToStringUni(currArg);
                }

                return result;
            }
            finally
            {
                // Runs after every string has been copied, so the managed strings stay valid once
                // the native block is freed.
                LocalFree(argv);
            }
        }
    }
}
