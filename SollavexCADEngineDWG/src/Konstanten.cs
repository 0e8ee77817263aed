using System.Collections.Generic;
using System.Linq;

namespace Sollavex.CAD.EngineDWG
{
    /// <summary> Schlüssel der Programmeigenschaften (EigenschaftenString/-Int) der Auswahl. </summary>
    internal static class IConst
    {
        public const string EE_SELEKTIONSART = "Selektionsart";
        public const string EE_TOLERANZPICKBOX = "ToleranzPickbox";
        public const string EO_FEHLER_LAENGE = "FehlerLaenge";
    }

    /// <summary> Werte und Meldungen der Auswahl. </summary>
    internal static class Constant
    {
        public const string SEL_NICHT_MOEGLICH = "Nicht";
        public const string SEL_EINFACH = "Einfach";
        public const string SEL_RAHMEN = "Rahmen";
        public const string SEL_EINFACHFANG = "EinfachFang";
        public const string EEO_SELEKTIONSART_NICHT_ERKANNT = "Selektionsart nicht erkannt: ";
        public const string ATTRIBUT_BLOECKE = "Attributblock auswählen";
        public const string FLAECHE_AUSWAEHLEN = "Fläche auswählen";
        public const string SCHALTFLAECHE = "Schaltflaeche";
        public const string SCHALTFLAECHE_AN = "AN";
        public const string EINS = "1";
        public const string NICHT_ALLE_OBJEKTE_ENTFERNT = "Nicht alle Objekte wurden entfernt";
        public const string EO_OBJEKT_VORHERIGE_HERVORHEBUNG_ENTFERNEN = "Vorherige Hervorhebung des Objekts nicht entfernt";
    }

    /// <summary> Schlüssel und Werte der Vorgabe-Auswahl in EigenschaftenString. </summary>
    internal static class WertTexte
    {
        public const string VorgabeAuswahl = "VorgabeAuswahl";
        public const string Auswahl_Objektgriffe = "Objektgriffe";
        public const string Auswahl_Rahmengriffe = "Rahmengriffe";
        public const string Auswahl_Schraffur = "Schraffur";
    }

    /// <summary> Namen der Flächeneigenschaften. </summary>
    internal static class Bez
    {
        public const string Area = "Area";
        public const string AreaNegative = "AreaNegative";
        public const string AreaPositive = "AreaPositive";
        public const string RegionArea = "RegionArea";
        public const string ElementType = "ElementType";
        public const string Material = "Material";
    }

    /// <summary> Meldungen der Flächen und Bilder; adt_ ist der Schlüssel des Eigenschaften-Xrecords einer Fläche. </summary>
    internal static class Meldungen
    {
        public const string obj_ObjektKeineLinieOderFlaeche101 = "Das Objekt ist keine Linie oder Fläche";
        public const string img_UnableToOpenObject102 = "Das Objekt kann nicht geöffnet werden: ";
        public const string img_ExtendsCurveNotRetrievable130 = "Die Ausdehnung der Kurve ist nicht abrufbar";
        public const string adt_FlaecheMitEigenschaften134 = "FlaecheMitEigenschaften";
        public const string img_DBObjectOrDBObjectInvalid150 = "Das Objekt ist ungültig";
    }

    internal static class CADengineEigenschaftenInt
    {
        public const string EigenschaftAuswahlToleranzInPixel = "AuswahlToleranzInPixel";
    }

    internal static class CC
    {
        /// <summary> Ein Text der Meldungen, so wie er geschrieben ist. </summary>
        public static string S(string text) => text;
    }

    /// <summary> Die Einstellungen der Zeichnung, die das Raster braucht. </summary>
    internal class IAdmEigenschaft
    {
        public static IAdmEigenschaft Singleton { get; } = new IAdmEigenschaft();

        /// <summary> Der Wertebereich der Zeichnung: 325000 x 325000 um den Ursprung. </summary>
        public void DefiniereZeichnungswertebereich()
        {
            var db = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
            db.Limmin = new Teigha.Geometry.Point2d(-162500, -162500);
            db.Limmax = new Teigha.Geometry.Point2d(162500, 162500);
        }
    }

    internal static class TeilbaumEinzel
    {
        public const string vbLF = "\n";
    }

    internal static class Program
    {
        /// <summary> Trennt die Teile einer Adresse in den Listen der Zeichnung. </summary>
        public const string Trennzeichen = ";";
    }

    internal static class EnumerableExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> liste) => liste == null || !liste.Any();
    }
}

namespace Sollavex.CAD.EngineDWG.Metas
{
    internal static class Tools
    {
        public enum LinienTypen
        {
            Strich,
            Punkt
        }

        public static string LinienTypenString(LinienTypen linienTyp) => linienTyp.ToString();
    }
}

namespace Sollavex.CAD.EngineDWG.General
{
    internal static class Utils
    {
        public static readonly string NewLine = System.Environment.NewLine;
    }
}

namespace Sollavex.CAD.EngineDWG.DatenEngine
{
    internal static class Konstanten
    {
        internal static class Schraffur
        {
            internal static class Muster
            {
                /// <summary> Die Farbe der Schraffur, die ohne Angabe angelegt wird. </summary>
                public const string ID = "VonLayer";
            }
        }
    }
}
