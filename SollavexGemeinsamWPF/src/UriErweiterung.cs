/*
 * Checks whether a WPF application resource exists at a relative path by trying to open it,
 * logging the exception when that fails.
 */
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Sollavex.Gemeinsam.WPF
{
    internal class UriErweiterung
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool IstGültig(string pfad, string dateiname)
        {
            bool istGültig = false;
            // An empty or null file name returns false without any lookup.
            if (!String.IsNullOrEmpty(dateiname) && !String.IsNullOrEmpty(dateiname))
            {
                // Path and file name are joined as they are, e.g. "Bilder/" + "logo.png"; no
                // separator is added.
                Uri fileUri = new Uri(pfad + dateiname, UriKind.Relative);
                try
                {
                    // The returned stream is closed at once; only whether the call throws decides the
                    // result.
                    Application.GetResourceStream(fileUri)?.Stream?.Dispose();

                    istGültig = true;
                }
                catch (Exception e)
                {
                    istGültig = false;
                    Fehler.Info(e, true);
                }
            }
            return istGültig;
        }
    }
}
