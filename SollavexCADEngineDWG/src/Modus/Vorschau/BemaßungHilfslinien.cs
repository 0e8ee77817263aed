/*
 * Wraps another preview and adds nothing of its own: drawing is passed straight to the wrapped
 * preview. Deleting goes through the decorator base, so the wrapped preview's elements are still
 * removed.
 */
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Punkt = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.Gemeinsam.Basis.Attribute;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    internal class BemaßungHilfslinien: VorschauDekoriererBasis
    {
        [Obfuscates]
        public BemaßungHilfslinien(VorschauBasis vorschau) : base(vorschau)
        {
        }

        [Obfuscates]
        public override void ZeichneVorschau(List<System.Drawing.Point> punkte2D, List<Punkt> punkte,
            ZeichnenZustand zustand, ObjektID layerId)
        {
            Vorschau.ZeichneVorschau(punkte2D, punkte, zustand, layerId);
        }
    }
}
