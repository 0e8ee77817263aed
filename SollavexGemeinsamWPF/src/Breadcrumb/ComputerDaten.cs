/*
 * Models the root and drive levels of a folder breadcrumb tree. ComputerDaten lists every drive
 * from DriveInfo.GetDrives as a LaufwerkDaten, and each LaufwerkDaten lists the subfolders of its
 * root as VerzeichnisDaten. Each collection and icon is built on the first read of its property
 * and kept in a field, so later reads return the same instance. Errors while listing are logged
 * through Fehler.Info and leave an empty or partial collection instead of throwing.
 * SymbolKonvertierungsHelfer uses the static Name as the path of the computer node and compares it
 * with the first path part when it builds a trail.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.Gemeinsam.WPF.Breadcrumb
{
    internal class ComputerDaten
    {
        /// <summary>
        /// Null until Laufwerke is first read, then holds the cached drive list for the lifetime of
        /// this object.
        /// </summary>
        private ActiproSoftware.Windows.DeferrableObservableCollection<LaufwerkDaten> laufwerke;
        private BitmapSource symbolQuelle;

        public static string Header { [MethodImpl(MethodImplOptions.NoInlining)] get { return "%7454"; } }

        public DeferrableObservableCollection<LaufwerkDaten> Laufwerke
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The collection is assigned before enumeration. If GetDrives or the loop throws,
                // the empty or partly filled collection is still cached, so the drives are not
                // queried again on later reads.
                if (laufwerke == null)
                {
                    laufwerke = new DeferrableObservableCollection<LaufwerkDaten>();
                    try
                    {
                        var drives = DriveInfo.GetDrives();
                        foreach (var drive in drives) laufwerke.Add(new LaufwerkDaten(drive));
                    }
                    catch (IOException ex)
                    {
                        // Only the exception message is logged here, while the folder levels pass
                        // the whole exception to Fehler.Info.
                        Fehler.Info(ex.Message);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Fehler.Info(ex.Message);
                    }
                }

                return laufwerke;
            }
        }

        /// <summary>
        /// GibPfad returns this value for the computer node. GetTrail compares it
        /// case-insensitively with the first path part to recognise a path that points at the root
        /// itself.
        /// </summary>
        public static string Name { [MethodImpl(MethodImplOptions.NoInlining)] get { return "::{20d04fe0-3aea-1069-a2d8-08002b30309d}"; } }

        public BitmapSource ImageSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Loaded through the stock-icon helper on first read and kept for all later reads.
                if (symbolQuelle == null) symbolQuelle = ShellSymbolHelfer.GibBitmapFürDieserPC();

                return symbolQuelle;
            }
        }
    }

    /// <summary>
    /// Wraps one DriveInfo. Info.Name, such as "C:\", is the path GibPfad returns, and GetTrail
    /// finds a drive by comparing Info.Name with the first path part plus a separator.
    /// </summary>
    internal class LaufwerkDaten
    {
        private ActiproSoftware.Windows.DeferrableObservableCollection<VerzeichnisDaten> verzeichnisse;
        private BitmapSource symbolQuelle;

        public static string Header { [MethodImpl(MethodImplOptions.NoInlining)] get { return "%7453"; } }
        private DriveInfo info;
        public DeferrableObservableCollection<VerzeichnisDaten> Verzeichnisse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (verzeichnisse == null)
                {
                    verzeichnisse = new DeferrableObservableCollection<VerzeichnisDaten>();

                    try
                    {
                        // With no root directory, the drive keeps an empty folder list.
                        if (Info.RootDirectory != null)
                        {
                            // Only direct subfolders are loaded here; each VerzeichnisDaten lists
                            // its own children when its Verzeichnisse property is first read.
                            var directories = Info.RootDirectory.GetDirectories();

                            foreach (var directory in directories) verzeichnisse.Add(new VerzeichnisDaten(directory));
                        }
                    }
                    catch (DirectoryNotFoundException ex)
                    {
                        // All three failure types are logged the same way and keep whatever
                        // folders were added before the failure. The collection stays cached, so
                        // the drive is not read again.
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
                // The icon is looked up by the drive's root path. If the helper returns null, the
                // field stays null and the lookup is repeated on the next read.
                if (symbolQuelle == null) symbolQuelle = ShellSymbolHelfer.GibSystemBildQuelle(Info.Name);

                return symbolQuelle;
            }
        }

        public DriveInfo Info { [MethodImpl(MethodImplOptions.NoInlining)] get { return info; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LaufwerkDaten(DriveInfo info)
        {
            // Info is used without null checks in Name, ImageSource and Verzeichnisse, so a null
            // DriveInfo is rejected here.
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
                // Example: a fixed drive named "C:\" is trimmed to "C:" and shown as "Lokaler
                // Datenträger (C:)". Drive types not listed in the switch fall through to "Gerät
                // (...)".
                var name = Info.Name.TrimEnd('\\');
                switch (Info.DriveType)
                {
                    case DriveType.Fixed:    return $"Lokaler Datenträger ({name})";
                    case DriveType.CDRom:    return $"CD/DVD ({name})";
                    case DriveType.Network:  return $"Netzlaufwerk ({name})";
                    case DriveType.Ram:      return $"RAM-Laufwerk ({name})";
                    case DriveType.Removable:return $"Wechselspeicher ({name})";
                    default:                 return $"Gerät ({name})";
                }
            }
        }
    }
}
