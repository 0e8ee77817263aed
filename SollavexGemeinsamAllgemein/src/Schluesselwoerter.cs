/*
 * Holds a shorter set of fixed texts for the file extension, the boolean values and the entries,
 * each with the same string value as the matching constant in SchemaXMLschluesselwoerter, so
 * values taken from either class compare equal.
 */
using System.Runtime.CompilerServices;

namespace Sollavex.Gemeinsam.Allgemein
{
    internal class Schluesselwoerter
    {
        public const string DateiEndung = ".synch";

        /// <summary>
        /// Lowercase, unlike bool.ToString(), which gives "True" and "False".
        /// </summary>
        public const string WertTrue = "true";
        public const string WertFalse = "false";

        #region Eintraege

        public const string EintragAdteigenschaften = "ADT-Eigenschaften";
        public const string EintragAdteigenschaftssaetze = "ADT-Eigenschaftssätze";
        public const string EintragAttribut = "Attribut";
        public const string EintragAttribute = "Attribute";
        public const string EintragBlock = "Block";
        /// <summary>
        /// EintragBloecke and EintragBlockname hold the same text "BlockName", so a comparison
        /// cannot tell them apart.
        /// </summary>
        public const string EintragBloecke = "BlockName";
        public const string EintragBlockname = "BlockName";
        public const string EintragBruttoflaeche = "Bruttofläche";
        public const string EintragEigenschaft = "Eigenschaft";
        public const string EintragGrossklein = "GrossKlein";
        public const string EintragGanzeswort = "NurGanzesWort";
        public const string EintragId = "ID";
        public const string EintragKonstruktionsflaeche = "Konstruktionsfläche";
        public const string EintragLayer = "Layer";
        public const string EintragLayerAlle = "<Alle Layer>";
        public const string EintragLeerzeichenIgnorieren = "LeerzeichenIgnorieren";
        public const string EintragOderVerknuepftung = "OderVerKnuepftung";
        public const string EintragNettoflaeche = "Nettofläche";
        public const string EintragNichtBestimmt = "nicht bestimmt";
        public const string EintragObjekt = "Objekt";
        public const string EintragOperator = "Operator";
        public const string EintragSuche = "Suche";
        /// <summary>
        /// Holds "Praefix Trennzeichen", the same text as
        /// SchemaXMLschluesselwoerter.EINTRAG_PRAEFIXTRENNZEICHEN.
        /// </summary>
        public const string EintragTrennzeichen = "Praefix Trennzeichen";
        public const string EintragUmfang = "Umfang";
        public const string EintragWert = "Wert";
        public const string EintragZeichnung = "Zeichnung";

        #endregion Eintraege
    }
}
