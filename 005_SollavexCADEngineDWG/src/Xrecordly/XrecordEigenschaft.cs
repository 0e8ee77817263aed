using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Xrecordly
{
    /// <summary>
    /// Xrecords unter einem der festen Schlüssel der Elemente.
    /// </summary>
    internal class XrecordEigenschaft : XrecordBasis
    {
        public enum Schluessel
        {
            Eigenschaften,
            AdressenEltern,
            AdressenFlaechen,
            AdressenKonstruktionsflaechen,
            AdressenWerte,
            FunktionsNamen
        }
    }

    /// <summary>
    /// Xrecords von Elementen, die exportiert werden.
    /// </summary>
    internal class XrecordExport : XrecordEigenschaft
    {
        /// <summary>
        /// Ob das Element exportiert ist: Eintrag 0 des Eigenschaften-Xrecords.
        /// </summary>
        public virtual int GibExportiert(ObjektID objektId) => GibEintragInt(objektId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8, 0);

        /// <summary>
        /// Ob der Export aktuell ist: Eintrag 1 des Eigenschaften-Xrecords.
        /// </summary>
        public virtual int GibExportAktuell(ObjektID objektId) => GibEintragInt(objektId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8, 1);

        public virtual void SetzeExportiert(ObjektID objektId, byte exportiert) => SetzeEintrag(objektId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8, 0, exportiert);

        public virtual void SetzeExportAktuell(ObjektID objektId, byte exportAktuell) => SetzeEintrag(objektId, GibSchluessel(Schluessel.Eigenschaften), DxfCode.Int8, 1, exportAktuell);
    }
}
