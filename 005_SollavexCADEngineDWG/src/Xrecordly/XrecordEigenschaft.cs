using System;
using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Xrecordly
{
    /// <summary>
    /// Xrecords unter einem der festen Schlüssel der Elemente.
    /// </summary>
    internal class XrecordEigenschaft : XrecordZugriff
    {
        /// <summary>
        /// Die Schlüssel; 1 und 2 sind frei, dort liegen die Listen der Zeichnung (XrecordZeichnung.Schluessel).
        /// </summary>
        public enum Schluessel
        {
            Eigenschaften = 0,
            AdressenEltern = 3,
            AdressenFlaechen,
            AdressenKonstruktionsflaechen,
            AdressenWerte,
            FunktionsNamen
        }

        /// <summary>
        /// Der Name des Xrecords zum Schlüssel; "" für einen unbekannten Schlüssel.
        /// </summary>
        public void SetzeSchluessel(Schluessel schluessel) => SetzeSchluessel(GibSchluessel(schluessel));

        public static string GibSchluessel(Schluessel schluessel) => Enum.IsDefined(typeof(Schluessel), schluessel) ? "SOLLAVEX2_" + schluessel : "";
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

        public void SetzeExportAktuell(ObjektID objektId, bool exportAktuell) => SetzeExportAktuell(objektId, exportAktuell ? (byte)1 : (byte)0);
    }
}
