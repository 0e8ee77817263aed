/*
 * Preview for a single straight segment. When exactly two world points are given, it inserts one
 * line with this preview's colour, line weight and line type, and records its ID so that
 * LöscheVorschau can remove it again.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Punkt = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.Gemeinsam.Basis.Attribute;
using System.Collections.Generic;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    internal class Linie: VorschauBasis
    {
        [Obfuscates]
        public override void ZeichneVorschau(List<System.Drawing.Point> punkte2D, List<Punkt> punkte, ZeichnenZustand zustand, ObjektID layerId)
        {
            // Only exactly two points produce a line. With one point or three or more, nothing is
            // inserted and ElementeId stays unchanged.
            if (punkte.Count == 2 && !punkte.IsNullOrEmpty())
            {
                ObjektID id = Sollavex.CAD.EngineDWG.Elemente.Linie.FügeEin(punkte[0], punkte[1], layerId, Farbe, Linienstärke, LinientypId);
                ElementeId.Add(id);
            }
        }

        [Obfuscates]
        public Linie()
        {
        }
    }
}
