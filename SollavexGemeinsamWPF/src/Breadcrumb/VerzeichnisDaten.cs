/*
 * Represents one folder node in the breadcrumb tree. It wraps a DirectoryInfo and exposes the
 * folder's direct subfolders as further VerzeichnisDaten, together with a cached shell icon.
 * Children are listed only when Verzeichnisse is first read, so the disk is read only as deep as
 * the tree is walked, for example by GetTrail. Name returns the bare folder name, which GetTrail
 * compares case-insensitively with each path part.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.Gemeinsam.WPF.Breadcrumb
{
    internal class VerzeichnisDaten
    {
        /// <summary>
        /// Null until Verzeichnisse is first read, then holds the cached subfolders.
        /// </summary>
        private ActiproSoftware.Windows.DeferrableObservableCollection<VerzeichnisDaten> verzeichnisse;
        private BitmapSource symbolQuelle;

        public static string Header { [MethodImpl(MethodImplOptions.NoInlining)] get { return "%7452"; } }
        private DirectoryInfo info;
        public DeferrableObservableCollection<VerzeichnisDaten> Verzeichnisse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The collection is cached before listing. A failure therefore leaves an empty or
                // partial list that is never refreshed.
                if (verzeichnisse == null)
                {
                    verzeichnisse = new DeferrableObservableCollection<VerzeichnisDaten>();

                    try
                    {
                        // Lists only direct children; each child lists its own children on demand.
                        var directories = Info.GetDirectories();

                        foreach (var directory in directories) verzeichnisse.Add(new VerzeichnisDaten(directory));
                    }
                    catch (DirectoryNotFoundException ex)
                    {
                        // A missing folder, an I/O error or denied access is logged, and then the
                        // partial list is returned.
                        Fehler.Info("%7452", ex, true);
                    }
                    catch (IOException ex)
                    {
                        Fehler.Info("%7452", ex, true);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Fehler.Info("%7452", ex, true);
                    }
                }

                return verzeichnisse;
            }
        }

        public BitmapSource ImageSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Uses the full path because the shell needs an absolute location to choose the
                // icon. A null result is retried on the next read.
                if (symbolQuelle == null) symbolQuelle = ShellSymbolHelfer.GibSystemBildQuelle(Info.FullName);

                return symbolQuelle;
            }
        }

        public DirectoryInfo Info { [MethodImpl(MethodImplOptions.NoInlining)] get { return info; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VerzeichnisDaten(DirectoryInfo info)
        {
            // Info is used without null checks by every member, so a null DirectoryInfo is
            // rejected here.
            if (info == null)
            {
                throw new ArgumentNullException("%7455");
            }

            this.info = info;
        }


        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Info.Name;
            }
        }
    }
}
