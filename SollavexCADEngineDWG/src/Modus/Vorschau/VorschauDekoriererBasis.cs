/*
 * Base for previews that wrap another preview and add their own helper geometry. It keeps the
 * wrapped instance, switches its own style to thin lines in the preview line type, and chains
 * deletion so both layers' entities are removed.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Sollavex.Gemeinsam.Basis.Attribute;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    internal abstract class VorschauDekoriererBasis: VorschauBasis
    {
        /// <summary>
        /// The wrapped preview. Subclasses call its ZeichneVorschau before adding their own
        /// entities.
        /// </summary>
        protected VorschauBasis Vorschau;

        [Obfuscates]
        protected VorschauDekoriererBasis(VorschauBasis vorschau)
        {
            this.Vorschau = vorschau;
            // These run after the VorschauBasis constructor, so they replace its default line
            // weight and the line type ID 0.
            Linienstärke = Teigha.DatabaseServices.LineWeight.LineWeight005;
            LinientypId = GibLinientyp();
        }

        [Obfuscates]
        public override void LöscheVorschau()
        {
            // The inner preview is deleted first, then this decorator's own entities. Each of them
            // clears its own ID list.
            Vorschau.LöscheVorschau();
            LöscheVorschauBasis();
        }
    }
}
