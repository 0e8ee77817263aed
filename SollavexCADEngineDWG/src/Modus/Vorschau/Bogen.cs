/*
 * Shows an arc preview in two stages chosen by zustand. At Punkt1 it draws a straight line between
 * the first two points, and at Punkt2 an arc built from the whole point list. The id of the
 * inserted element is added to ElementeId.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using Bog = Sollavex.CAD.EngineDWG.Elemente.Bogen;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    class Bogen : VorschauBasis
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZeichneVorschau(List<Point> punkte2D, List<Elemente.Punkt> punkte, ZeichnenZustand zustand, ObjektID layerId)
        {
            ObjektID elementeId = null;

            if (zustand == ZeichnenZustand.Punkt1)
            {
                elementeId = Elemente.Linie.FügeEin(punkte[0], punkte[1], layerId, Farbe);
            }
            else if (zustand == ZeichnenZustand.Punkt2)
            {
                elementeId = Bog.FügeEin(punkte, layerId, Farbe);
            }

            ElementeId.Add(elementeId);
        }
    }
}
