using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using ActiproSoftware.Windows.Controls.Navigation;

namespace Sollavex.Gemeinsam.WPF.Breadcrumb
{
    /// <summary>
    /// Converts between breadcrumb items and path strings for the Actipro breadcrumb control.
    /// </summary>
    internal static class SymbolKonvertierungsHelfer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GibPfad(object item)
        {
            // This is where you'd return the full path of the given item if it represents a specific object.
            if (item is ComputerDaten) return ComputerDaten.Name;

            // A drive path ends with the separator, e.g. "C:\". Split removes it again in
            // GetTrail.
            if (item is LaufwerkDaten drive) return drive.Info.Name;

            if (item is VerzeichnisDaten directory) return directory.Info.FullName;

            // Unknown items give an empty path, and GetTrail then returns null for it.
            return string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList GetTrail(object wurzelItem, object item)
        {
            // This is where you'd return each hierarchical member to get to the current item (wurzelItem (root) --> item).
            return GetTrail(wurzelItem, GibPfad(item));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList GetTrail(object wurzelItem, string pfad)
        {
            // The root item must be the ComputerDaten. Any other root yields null, with no trail.
            if (string.IsNullOrEmpty(pfad)) return null;

            var computer = wurzelItem as ComputerDaten;
            if (computer == null) return null;

            // Pfad in die einzelnen Teile auftrennen.
            var pfadTeile = pfad.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            if (pfadTeile == null || pfadTeile.Length == 0) return null;

            // Generische Liste anlegen in der die Pfadteile gesammelt werden.
            var ergebnis = new List<object>();
            // Erstes Element ist der Computer.
            ergebnis.Add(computer);

            // Prüfen ob der Pfad mit dem ersten Teil für den Computer beginnt.
            if (string.Compare(ComputerDaten.Name, pfadTeile[0], StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                // Gibt es den Pfad in den Laufwerken?
                if (!Directory.Exists(pfad)) return null;

                // Der Pfadname des gesuchten Laufwerks wird hier zusammengesetzt.
                var suchePfad = pfadTeile[0] + Path.DirectorySeparatorChar;
                LaufwerkDaten laufwerk = null;
                // The first drive whose name matches is used. If none matches, laufwerk is reset
                // to null, so the result falls through to null.
                for (var k = 0; k < computer.Laufwerke.Count; k++)
                {
                    laufwerk = computer.Laufwerke[k];
                    if (string.Compare(laufwerk.Info.Name, suchePfad, StringComparison.CurrentCultureIgnoreCase) == 0) break;

                    // Kein gesuchtes Laufwerk
                    laufwerk = null;
                }

                // Wurde das Laufwerk gefunden?
                if (laufwerk != null)
                {
                    // Element zur Liste hinzufügen.
                    ergebnis.Add(laufwerk);

                    // Sind es weitere Pfadteile?
                    if (pfadTeile.Length > 1)
                    {
                        // Prüfen ob das Verzeichnis vorhanden ist.
                        VerzeichnisDaten verzeichnis = null;
                        for (var k = 0; k < laufwerk.Verzeichnisse.Count; k++)
                        {
                            verzeichnis = laufwerk.Verzeichnisse[k];
                            // Names are compared ignoring case under the current culture,
                            // consistent with the other levels.
                            if (string.Compare(verzeichnis.Info.Name, pfadTeile[1], StringComparison.CurrentCultureIgnoreCase) == 0) break;

                            // Kein gesuchtes Verzeichnis
                            verzeichnis = null;
                        }

                        // Wurde das Verzeichnis gefunden?
                        if (verzeichnis != null)
                        {
                            // Element zur Liste hinzufügen.
                            ergebnis.Add(verzeichnis);
                            // Each further segment descends one level. Every step loads that
                            // folder's children if they are not loaded yet.
                            for (var i = 2; i < pfadTeile.Length; i++)
                            {
                                var wurdeGefunden = false;

                                // Prüfen ob das Verzeichnis vorhanden ist.
                                for (var j = 0; j < verzeichnis.Verzeichnisse.Count; j++)
                                {
                                    var item = verzeichnis.Verzeichnisse[j];
                                    if (string.Compare(item.Info.Name, pfadTeile[i], StringComparison.CurrentCultureIgnoreCase) == 0)
                                    {
                                        wurdeGefunden = true;

                                        // Pfadteil zur Liste hinzufügen.
                                        ergebnis.Add(item);
                                        verzeichnis = item;
                                        break;
                                    }
                                }

                                // Wenn ein Eintrag nicht gefunden wurde, dann grundsätzlich nur abbrechen.
                                if (!wurdeGefunden) return null;
                            }

                            return ergebnis;
                        }
                    }
                    else
                    {
                        return ergebnis;
                    }
                }
            }
            else
            {
                // A path that starts with the computer's name resolves to the computer alone. Any
                // later segments are ignored.
                return ergebnis;
            }

            return null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HandleConvertItem(object sender, BreadcrumbConvertItemEventArgs e)
        {
            // This is where you'd convert between Item and Path/Trail based on the given information.
            if (e.TargetType == BreadcrumbConvertItemTargetType.Path)
            {
                var item = e.Item;
                // With no item, the last element of the trail stands for the current position.
                if (item == null && e.Trail != null && e.Trail.Count > 0) item = e.Trail[e.Trail.Count - 1]; // Use last item in the trail.

                e.Path = GibPfad(item);
            }
            else if (BreadcrumbConvertItemTargetType.Trail == e.TargetType)
            {
                IList trail = null;

                // A given Path takes precedence over Item.
                if (e.Path != null)
                    trail = GetTrail(e.RootItem, e.Path);
                else if (e.Item != null) trail = GetTrail(e.RootItem, e.Item);

                if (trail == null)
                {
                    // On failure the event's Trail is left untouched, and the message is only
                    // logged.
                    Logbuch.Fehler.Info("Fehler beim Konvertieren des Breadcrumb-Item.");
                    return;
                }

                e.Trail = trail;
            }
            else
            {
                // Only Path and Trail conversions are supported; any other target throws.
                throw new NotImplementedException();
            }
        }
    }
}
