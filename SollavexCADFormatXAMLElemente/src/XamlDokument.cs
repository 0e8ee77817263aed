/*
 * Turns the drawing entities of a database's current space into WPF shapes inside one Grid,
 * handing each supported entity type to its own converter.
 */
using System.Windows.Controls;
using Sollavex.CAD.Format.XAML.Elemente;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.Format.XAML
{
    /// <summary>
    /// Erzeugt die XAML-Zeichnung einer Datenbank: je Linie, Kreis, MText und Solid des
    /// Modellbereichs ein Pfad.
    /// </summary>
    public class XamlDokument
    {
        public Grid KonvertiereDwgNachXaml(Database datenbank, double standardLinienStärke)
        {
            var zeichnung = new Grid();
            using (var tr = datenbank.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(datenbank.CurrentSpaceId, OpenMode.ForRead))
                {
                    var element = tr.GetObject(id, OpenMode.ForRead);
                    // Line, Circle, MText and Solid each go to their converter with the default
                    // line width. Any other entity yields null and is left out.
                    var pfad = element is Line linie ? LineXaml.ErzeugeXaml(linie, standardLinienStärke)
                        : element is Circle kreis ? CircleXaml.ErzeugeXaml(kreis, standardLinienStärke)
                        : element is MText text ? MTextXaml.ErzeugeXaml(text, standardLinienStärke)
                        : element is Solid solid ? SolidXaml.ErzeugeXaml(solid, standardLinienStärke)
                        : null;
                    if (pfad != null)
                        zeichnung.Children.Add(pfad);
                }
                // All objects are opened for reading only. The transaction is committed and then
                // disposed by the using block.
                tr.Commit();
            }
            return zeichnung;
        }
    }
}
