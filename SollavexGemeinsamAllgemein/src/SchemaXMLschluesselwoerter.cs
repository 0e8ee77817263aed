/*
 * Holds the fixed texts that name schema nodes, their attributes, page groups, pages and entries,
 * and offers four checks that sort a text against them. The checks use == (ordinal,
 * case-sensitive) or string.IndexOf substring search, so a text only matches when its spelling is
 * identical, including umlauts, spaces and trailing colons. Ist_EINTRAG_OBJEKTID_Attribut and
 * Ist_EINTRAG_OBJEKTID_Praefix read object-ID instructions, and IstObjektEigenschaft and
 * IstZeichnungsEigenschaft classify a name.
 */
using System.Runtime.CompilerServices;

namespace Sollavex.Gemeinsam.Allgemein
{
    internal class SchemaXMLschluesselwoerter
    {
        public const string DATEI_ENDUNG = ".synch";
        /// <summary>
        /// Composed at compile time, so it reads "ExportRegelnMainzVorlage.synch", and
        /// VORLAGE_SCHEMA below is the same name without the extension.
        /// </summary>
        public const string DATEI_VORLAGE = "ExportRegelnMainzVorlage" + DATEI_ENDUNG;
        public const string VORLAGE_SCHEMA = "ExportRegelnMainzVorlage";
        public const string DATEI_VORLAGE_XSD = "SchemaDatenSatz.xsd";
        public const string NAME_NEUES_SCHEMA = "Neues Schema";
        public const string XAML_TAG_IGNORIEREN = "IGNORIERE_TAG";

        //Knotenattribute
        public const string KNOTENATTRIBUT_AENDERBAR = "Aenderbar";
        public const string KNOTENATTRIBUT_ALLEAUSWAEHLEN = "AlleAuswaehlen";
        public const string KNOTENATTRIBUT_BESCHREIBUNG = "Beschreibung";
        public const string KNOTENATTRIBUT_AUSGEWAEHLT = "Ausgewaehlt";
        public const string KNOTENATTRIBUT_VOMSCHEMA = "VomSchema";
        public const string KNOTENATTRIBUT_ISTTEILVON = "IstTeilVon";
        public const string KNOTENATTRIBUT_NAME = "Name";
        public const string KNOTENATTRIBUT_SICHTBAR = "Sichtbar";
        public const string KNOTENATTRIBUT_TYP = "Typ";
        public const string KNOTENATTRIBUT_WERT = "Wert";

        //TrueFalse
        public const string WERT_TRUE = "true";
        /// <summary>
        /// Both values are lowercase, while bool.ToString() gives "True"/"False", so text compared
        /// with these must be lowercase or compared case-insensitively.
        /// </summary>
        public const string WERT_FALSE = "false";

        //Seitengruppen
        public const string SEITEGRUPPE_AKTUALISIEREN = "Aktualisieren";
        public const string SEITEGRUPPE_AUSWAEHLEN = "Auswählen";
        public const string SEITEGRUPPE_BEDINGUNG = "Bedingung";
        public const string SEITEGRUPPE_ZUORDNEN = "Zuordnen";

        //Seiten
        public const string SEITE_AKTUALISIEREN_EIGENSCHAFT = "Aktualisieren Eigenschaft";
        public const string SEITE_AKTUALISIEREN_WERT = "Aktualisieren Wert";
        /// <summary>
        /// Page names are the page-group text plus a space and a detail, e.g. "Auswählen" becomes
        /// "Auswählen Block"; the constants are literals, so renaming a group does not rename its
        /// pages.
        /// </summary>
        public const string SEITE_AUSWAEHLEN_BLOCK = "Auswählen Block";
        public const string SEITE_AUSWAEHLEN_LAYER = "Auswählen Layer";
        public const string SEITE_AUSWAEHLEN_MANDANT = "Auswählen Mandant";
        public const string SEITE_AUSWAEHLEN_OBJEKTART = "Auswählen Objektart";
        public const string SEITE_AUSWAEHLEN_SCHEMAUMSCHLIESSEND = "Auswählen Schema umschliessend";
        public const string SEITE_AUSWAEHLEN_WERTE = "Auswählen Wert";
        public const string SEITE_AUSWAEHLEN_ZEICHNUNGSTYP = "Auswählen Zeichnungstyp";

        public const string SEITE_BEDINGUNG_WERT = "Bedingung Wert";
        public const string SEITE_BEDINGUNG_OPTIONEN = "Bedingung Optionen";

        public const string SEITE_ZUORDNEN_EIGENSCHAFT = "Zuordnen Eigenschaft";
        public const string SEITE_ZUORDNEN_EIGENSCHAFTUMSCHLIESSEND = "Zuordnen Eigenschaft umschliessend";
        public const string SEITE_ZUORDNEN_WERT = "Zuordnen Wert";
        public const string SEITE_ZUORDNEN_WERTUMSCHLIESSEND = "Zuordnen Wert umschliessend";

        //Einträge
        public const string EINTRAG_ADTEIGENSCHAFTEN = "ADT-Eigenschaften";
        public const string EINTRAG_ADTEIGENSCHAFTSSAETZE = "ADT-Eigenschaftssätze";
        public const string EINTRAG_ATTRIBUT = "Attribut";
        public const string EINTRAG_ATTRIBUTE = "Attribute";
        public const string EINTRAG_BLOCK = "Block";
        /// <summary>
        /// EINTRAG_BLOECKE and EINTRAG_BLOCKNAME hold the same text, so IstObjektEigenschaft also
        /// matches a value taken from EINTRAG_BLOECKE.
        /// </summary>
        public const string EINTRAG_BLOECKE = "BlockName";
        public const string EINTRAG_BLOCKNAME = "BlockName";
        public const string EINTRAG_BRUTTOFLAECHE = "Bruttofläche";
        public const string EINTRAG_DBPROGRAMM_AKTUELL = "<aktuelles DB-Programm>";
        public const string EINTRAG_DBPROGRAMM_ISTZUORDNUNGIMDATENBANKPROGRAMMFESTLEGEN = "IstZuordnungImDatenbankprogrammFestlegen";
        public const string EINTRAG_EIGENSCHAFT = "Eigenschaft";
        public const string EINTRAG_GROSSKLEIN = "GrossKlein";
        public const string EINTRAG_GANZESWORT = "NurGanzesWort";
        public const string EINTRAG_ID = "ID";
        public const string EINTRAG_KONSTRUKTIONSFLAECHE = "Konstruktionsfläche";
        public const string EINTRAG_LAYER = "Layer";
        public const string EINTRAG_LAYER_ALLE = "<Alle Layer>";
        public const string EINTRAG_LEERZEICHEN_IGNORIEREN = "LeerzeichenIgnorieren";
        public const string EINTRAG_MANDANT_AKTUELL = "<aktueller Mandant>";
        public const string EINTRAG_OBJEKTART_AKTUELL = "<aktueller Objekttyp>";
        public const string EINTRAG_ODER_VERKNUEPFTUNG = "OderVerKnuepftung";
        public const string EINTRAG_NETTOFLAECHE = "Nettofläche";
        public const string EINTRAG_NICHT_BESTIMMT = "nicht bestimmt";
        public const string EINTRAG_OBJEKT = "Objekt";

        /// <summary>
        /// Objekt-ID wird vergeben, alle Prä-Fixe werden ignoriert.
        /// Liegenschafts-ID verkürzt die ID (z.B. 1000-0000-01 -> 011)
        /// </summary>
        public const string EINTRAG_OBJEKTID_OHNEPRAEFIX = "";

        /// <summary>
        /// Objekt-ID nimmt die im DB-Programm definierte ID (inkl. Prä-Fixes wie z.B. Gebäude Nummer)
        /// </summary>
        public const string EINTRAG_OBJEKTID_MITPRAEFIX = "ID-in-DBprogramm-mit-Praefix";

        public const string EINTRAG_OBJEKTIDVERGABE = "ID-in-DBprogramm-Vergabe";
        public const string EINTRAG_OBJEKTIDVERGABE_OHNEPRAEFIX = "ID-in-DBprogramm-Vergabe-nur-ID";
        /// <summary>
        /// The four texts ending in a colon are prefixes that the checks below find with IndexOf,
        /// so an attribute name may follow, as in "ID-in-DBprogramm-von-Attribut:Raum".
        /// </summary>
        public const string EINTRAG_OBJEKTIDVONATTRIBUT = "ID-in-DBprogramm-von-Attribut:";
        public const string EINTRAG_OBJEKTIDVONATTRIBUT_MITPRAEFIX = "ID-in-DBprogramm-von-Attribut-mit-Praefix:";
        public const string EINTRAG_OBJEKTIDVERGABE_VONATTRIBUT = "ID-in-DBprogramm-Vergabe-von-Attribut:";
        public const string EINTRAG_OBJEKTIDVERGABE_OHNEPRAEFIX_VONATTRIBUT = "ID-in-DBprogramm-Vergabe-nur-ID-von-Attribut:";

        public const string EINTRAG_OPERATOR = "Operator";
        public const string EINTRAG_PRAEFIXKUNDE = "Praefix Kunde";
        public const string EINTRAG_PRAEFIXLIEGESCHAFT = "Praefix Liegenschaft";
        public const string EINTRAG_PRAEFIXGEBAEUDE = "Praefix Gebäude";
        public const string EINTRAG_PRAEFIXEBENE = "Praefix Ebene";
        public const string EINTRAG_PRAEFIXTRENNZEICHEN = "Praefix Trennzeichen";
        public const string EINTRAG_SCHEMA = "Schema";
        public const string EINTRAG_STARTWERT = "StartWert";
        public const string EINTRAG_SUCHE = "Suche";
        /// <summary>
        /// Same text as EINTRAG_PRAEFIXTRENNZEICHEN, so both constants compare equal.
        /// </summary>
        public const string EINTRAG_TRENNZEICHEN = "Praefix Trennzeichen";
        public const string EINTRAG_UMFANG = "Umfang";
        public const string EINTRAG_WERT = "Wert";
        public const string EINTRAG_ZEICHNUNG = "Zeichnung";

        /// <summary>
        /// Returns true if any of the four colon-ended prefixes occurs anywhere in the instruction;
        /// none contains another, so "ID-in-DBprogramm-Vergabe-nur-ID-von-Attribut:X" matches only
        /// the last test. A null argument throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Ist_EINTRAG_OBJEKTID_Attribut(string eintragObjektIDAnweisung)
        {
            return eintragObjektIDAnweisung.IndexOf(EINTRAG_OBJEKTIDVONATTRIBUT) != -1
                   || eintragObjektIDAnweisung.IndexOf(EINTRAG_OBJEKTIDVONATTRIBUT_MITPRAEFIX) != -1
                   || eintragObjektIDAnweisung.IndexOf(EINTRAG_OBJEKTIDVERGABE_VONATTRIBUT) != -1
                   || eintragObjektIDAnweisung.IndexOf(EINTRAG_OBJEKTIDVERGABE_OHNEPRAEFIX_VONATTRIBUT) != -1;
        }

        /// <summary>
        /// Mixes exact and substring tests: "ID-in-DBprogramm-Vergabe" and
        /// "ID-in-DBprogramm-Vergabe-von-Attribut:X" give true, but
        /// "ID-in-DBprogramm-Vergabe-nur-ID" and "ID-in-DBprogramm-von-Attribut:X" give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Ist_EINTRAG_OBJEKTID_Praefix(string eintragObjektIDAnweisung)
        {
            return eintragObjektIDAnweisung == EINTRAG_OBJEKTID_MITPRAEFIX
                   || eintragObjektIDAnweisung == EINTRAG_OBJEKTIDVERGABE
                   || eintragObjektIDAnweisung.IndexOf(EINTRAG_OBJEKTIDVONATTRIBUT_MITPRAEFIX) != -1
                   || eintragObjektIDAnweisung.IndexOf(EINTRAG_OBJEKTIDVERGABE_VONATTRIBUT) != -1;
        }

        /// <summary>
        /// True only for the seven names listed, compared exactly, so "id" or "Layer " with a
        /// trailing space give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstObjektEigenschaft(string name)
        {
            return name == EINTRAG_KONSTRUKTIONSFLAECHE ||
                   name == EINTRAG_BRUTTOFLAECHE ||
                   name == EINTRAG_NETTOFLAECHE ||
                   name == EINTRAG_UMFANG ||
                   name == EINTRAG_BLOCKNAME ||
                   name == EINTRAG_LAYER ||
                   name == EINTRAG_ID;
        }

        /// <summary>
        /// True only for the four option names such as "GrossKlein"; an object name like "Layer"
        /// gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstZeichnungsEigenschaft(string name)
        {
            return name == EINTRAG_GANZESWORT ||
                   name == EINTRAG_GROSSKLEIN ||
                   name == EINTRAG_OPERATOR ||
                   name == EINTRAG_LEERZEICHEN_IGNORIEREN;
        }
    }
}
