/*
 * Fetches small shell icons through shell32 and turns them into WPF BitmapSource objects.
 * GibSystemBildQuelle asks SHGetFileInfo for the icon of a path, and GibBitmapFürDieserPC asks
 * SHGetStockIconInfo for a stock icon. Both copy the native icon into a managed bitmap and then
 * call DestroyIcon on the handle. The drive and folder nodes call these helpers once each and
 * cache the result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Sollavex.Gemeinsam.WPF.Breadcrumb
{
    internal static class ShellSymbolHelfer
    {
        /// <summary>
        /// Combined with SHGFI_SMALLICON this gives 0x101, which asks SHGetFileInfo to put a small
        /// icon handle into hIcon.
        /// </summary>
        private const int SHGFI_ICON = 0x100;
        private const int SHGFI_SMALLICON = 0x1;

        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(string pszPath, int dwFileAttributes, ref ShellSymbolHelfer.SHFILEINFO psfi, int cbFileInfo, int uFlags);


        /// <summary>
        /// Filled in place by SHGetFileInfo; the field order and the fixed string sizes of 260 and
        /// 80 characters set its marshalled layout.
        /// </summary>
        private struct SHFILEINFO
        {
            // Handle to the icon representing the file
            public IntPtr hIcon;

            // Index of the icon within the image list
            public IntPtr iIcon;

            // Various attributes of the file
            public int dwAttributes;

            // Path to the file
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            // File type
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// The numbers are the shell's fixed stock-icon IDs for these names; only SIID_DESKTOPPC is
        /// used in this class.
        /// </summary>
        public enum SHSTOCKICONID : uint
        {
            SIID_SHIELD = 77,
            SIID_DESKTOPPC = 94
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHSTOCKICONINFO
        {
            /// <summary>
            /// Must hold the marshalled size of the struct before SHGetStockIconInfo is called,
            /// which GibBitmapFürDieserPC does first.
            /// </summary>
            public uint cbSize;
            public IntPtr hIcon;
            public int iSysIconIndex;
            public int iIcon;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPath;
        }

        [Flags]
        public enum SHGSI : uint
        {
            SHGSI_ICON = 0x000000100,
            SHGSI_SMALLICON = 0x000000001
        }

        [DllImport("shell32.dll")]
        public static extern int SHGetStockIconInfo(ShellSymbolHelfer.SHSTOCKICONID siid, ShellSymbolHelfer.SHGSI uFlags, ref ShellSymbolHelfer.SHSTOCKICONINFO psii);


        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapSource GibSystemBildQuelle(string vollständigerPfad)
        {
            var shfi = new ShellSymbolHelfer.SHFILEINFO();

            var pszPath = vollständigerPfad;
            // The marshalled size, not the managed size, is what the native side uses as the
            // buffer length.
            var cbFileInfo = Marshal.SizeOf(shfi);
            var uFlags = SHGFI_ICON | SHGFI_SMALLICON;

            // The return value is not checked. If the call fails, hIcon stays IntPtr.Zero and no
            // bitmap is returned.
            SHGetFileInfo(pszPath, 0, ref shfi, cbFileInfo, uFlags);
            // With no icon handle there is nothing to convert, so null goes back to the caller,
            // which leaves its cache empty.
            if (shfi.hIcon == IntPtr.Zero)
                return null;
            // Int32Rect.Empty copies the whole icon, and FromEmptyOptions keeps its native pixel
            // size.
            var quelle = Imaging.CreateBitmapSourceFromHIcon(shfi.hIcon, System.Windows.Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // Dieser Icon-Handle muss möglicherweise freigegeben werden.
            DestroyIcon(shfi.hIcon);

            return quelle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapSource GibBitmapFürDieserPC()
        {
            var sii = new ShellSymbolHelfer.SHSTOCKICONINFO();
            // SHGetStockIconInfo reads cbSize to learn the struct size, so it is set before the
            // call.
            sii.cbSize = (uint) Marshal.SizeOf(sii);
            // Requests the small desktop-PC stock icon. The return value is not checked before
            // hIcon is used.
            SHGetStockIconInfo(ShellSymbolHelfer.SHSTOCKICONID.SIID_DESKTOPPC, ShellSymbolHelfer.SHGSI.SHGSI_ICON | ShellSymbolHelfer.SHGSI.SHGSI_SMALLICON, ref sii);
            var quelle = Imaging.CreateBitmapSourceFromHIcon(sii.hIcon, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // Dieser Icon-Handle muss möglicherweise freigegeben werden.
            DestroyIcon(sii.hIcon);

            return quelle;
        }
    }
}
