/*
 * Declares the three gdi32 functions used to copy bitmap tiles: SelectObject puts a bitmap into a
 * device context, BitBlt copies a rectangle between contexts, and DeleteObject frees a GDI object.
 */
using System;
using System.Runtime.InteropServices;

namespace Sollavex.CAD.EngineDWG.Druck
{
    /// <summary> Die GDI-Aufrufe, mit denen die Kacheln eines Bildes zusammengesetzt werden. </summary>
    internal static class NativeMethods
    {
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr objekt);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcZiel, int x, int y, int breite, int höhe, IntPtr hdcQuelle, int xQuelle, int yQuelle, NativeEnums.TernaryRasterOperations operation);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr objekt);
    }

    internal static class NativeEnums
    {
        public enum TernaryRasterOperations : uint
        {
            /// <summary>
            /// SRCCOPY copies the source pixels straight onto the destination.
            /// </summary>
            SRCCOPY = 0x00CC0020
        }
    }
}
