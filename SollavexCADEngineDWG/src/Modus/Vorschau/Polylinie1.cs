/*
 * Preview for a polyline through all collected world points. Each call inserts one polyline entity
 * in the preview colour and records its ID for later deletion.
 */
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Punkt = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.Gemeinsam.Basis.Attribute;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    internal class Polylinie1: VorschauBasis
    {
        [Obfuscates]
        public override void ZeichneVorschau(List<System.Drawing.Point> punkte2D, List<Punkt> punkte, ZeichnenZustand zustand, ObjektID layerId)
        {
            // Two points are the minimum for a polyline. Every further point simply extends it, so
            // a list of five points gives one polyline with four segments.
            if (punkte.Count >= 2 && !punkte.IsNullOrEmpty())
            {
                // Only the colour is passed here. Line weight and line type are not handed to the
                // polyline.
                ObjektID id = Sollavex.CAD.EngineDWG.Elemente.Polylinie.FügeEin(punkte, layerId, Farbe);
                ElementeId.Add(id);
            }
        }

        [Obfuscates]
        public Polylinie1()
        {
        }
    }
}
