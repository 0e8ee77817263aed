/*
 * Names the editor mode kinds, numbered implicitly from zero upward.
 */
using System;

namespace Sollavex.CAD.EngineDWG.Modus
{
    /// <summary>
    /// Enum für die Modus-Typen im Editor
    /// </summary>
    enum ModusTyp
    {
        AnsichtVerschieben,
        CADBefehlDauereingabe,
        DragDrop,
        ElementVerschieben,
        ElementBearbeiten,
        Gitter,
        Hintergrund,
        Orbit,
        Selektieren,
        SelektierenPrüfen,
        SchaltflächeAuslösen,
        Zeichnen,
        Zoomen,
        /// <summary>
        /// Values follow declaration order, so ZuVergeben is 13, and inserting a member renumbers
        /// every later one.
        /// </summary>
        ZuVergeben
    }
}
