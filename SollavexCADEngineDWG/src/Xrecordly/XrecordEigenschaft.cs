using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Xrecordly
{
    /// <summary>
    /// Xrecords unter einem der festen Schlüssel der Elemente.
    /// </summary>
    internal class XrecordEigenschaft : XrecordZugriff
    {
        public enum Schluessel
        {
            Eigenschaften
        }

        public void SetzeSchluessel(Schluessel schluessel) => SetzeSchluessel(GibSchluessel(schluessel));

        /// <summary>
        /// Der Name des Eigenschaften-Xrecords; die übrigen Schlüssel benennen die Ableitungen selbst, hier "".
        /// </summary>
        public static string GibSchluessel(Schluessel schluessel) => schluessel == Schluessel.Eigenschaften ? "SOLLAVEX2_Eigenschaften" : "";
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
