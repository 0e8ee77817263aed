namespace Sollavex.Gemeinsam.Basis.Einstellung
{
    #region Using-Anweisungen

    using Konsole;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    #endregion Using-Anweisungen

    public class Befehl : BasisGui
    {
        #region Felder

        /// <summary>
        /// This and the next marker are single characters the class only defines; the separator
        /// below joins Namespace and names.
        /// </summary>
        public const string KonsolenBefehlKlassenNameOhneDialogZeichen = "_";
        public const string NameOhneDialogZeichen = "-";
        public const string NamespaceTrennzeichen = ".";

        private List<Befehl.Ereignis> ereignisse;

        /// <summary>
        /// Der mit diesem Befehl verbundene Konsolen-Befehl
        /// </summary>
        [XmlIgnore]
        internal Konsole.Befehl KonsolenBefehl;

        #endregion Felder

        #region Aufzählungen

        /// <summary>
        /// Die Aufzählung enthält alle bekannten Aktiv-Zustände.
        /// Somit kann der Button aktiv werden; auch Abhängig vom Programmzustand
        /// </summary>
        public enum Aktiv
        {
            Nicht,

            Immer,
            EinerAusGruppe,

            DateiÖffnen,
            DateiSchliessen,
            DateiSchreiben,
            DateiSchreibschutz,
            DateiBearbeiten,

            ElementSelektiert,

            DBVerbunden,
            DBExportieren,
            DBImportieren,

            Admin,
            Entwicklung
        }

        /// <summary>
        /// Die Aufzählung enthält alle bekannten Angehakt-Zustände.
        /// Somit kann der Button einen Angehakt-Zustand haben; auch Abhängig vom Programmzustand
        /// </summary>
        public enum Angehakt
        {
            Nicht,

            Nein,
            Ja,
            EinerAusGruppeNein,
            EinerAusGruppeJa,
            Status
        }

        /// <summary>
        /// Die Aufzählung enthält alle bekannten Gui-Elementtypen.
        /// </summary>
        public enum Elementtyp
        {
            /// <summary>
            /// Alle and DefaultAlias share the value 0, so an empty XML attribute reads as Alle; on
            /// writing, value 0 is given out under one of the two names.
            /// </summary>
            [XmlEnum("Alle")]
            Alle = 0,

            /// <summary>
            /// The empty-string alias lets an XmlSerializer accept an attribute written as ""
            /// instead of failing on it.
            /// </summary>
            [XmlEnum("")]
            DefaultAlias = 0,

            Attribut,
            Bemaßung,
            Bild,
            Block,
            Bogen,
            Ellipse,
            Kegel,
            Kreis,
            Kugel,
            Linie,
            Polylinie,
            Punkt,
            Quader,
            Schraffur,
            Text,

            Unbekannt
        }

        /// <summary>
        /// Die Aufzählung enthält alle bekannten Ereignisse.
        /// </summary>
        public enum Ereignis
        {
            /// <summary>
            /// Nicht and DefaultAlias share 0, so an empty Ereignis entry deserializes to Nicht.
            /// </summary>
            [XmlEnum("Nicht")]
            Nicht = 0,

            [XmlEnum("")]
            DefaultAlias = 0,

            AuswahlGeändert,
        }

        #endregion Aufzählungen

        #region Eigenschaften

        /// <summary>
        /// Liefert die Id des Befehls inkl. des Mamespace
        /// </summary>
        public string IDmitNamespace
        {
            // With Namespace "A.B" and ID "Zoom" this yields "A.B.Zoom"; a null Namespace or ID is
            // simply left out, giving ".Zoom" or "A.B.".
            get { return Namespace + NamespaceTrennzeichen + ID; }
        }

        /// <summary>
        /// Daten zum Namen des Elementtyps der Gui
        /// </summary>
        [XmlAttribute]
        public Elementtyp ElementTyp { get; set; }

        /// <summary>
        /// Die Gruppe kann angegeben werden, wenn bei mehreren Befehlen die Angehakt-Eigenschaft
        /// immer genau einen wahren Wert liefert sollen. Dabei ist jede Gruppe separat zu behandeln.
        /// </summary>
        [XmlAttribute]
        public string Gruppe { get; set; }

        /// <summary>
        /// Lädt die Werte für den Enablezustand. Dabei wird an der Programmseite die
        /// entsprechende Prüfroutine aufgerufen.
        /// </summary>
        [XmlAttribute]
        public Aktiv IstAktiv { get; set; }

        /// <summary>
        /// Lädt die Werte für den IstAngehakt-Chakzustand. Dabei wird an der Programmseite die
        /// entsprechende Prüfroutine aufgerufen.
        /// </summary>
        [XmlAttribute]
        public Angehakt IstAngehakt { get; set; }

        /// <summary>
        /// Lädt die Werte für den IstLizensiert-Zustand.
        /// </summary>
        [XmlAttribute]
        public bool IstLizensiert { get; set; }

        /// <summary>
        /// Ein Icon das für die Anzeige des Buttons verwendet wird.
        /// </summary>
        [XmlAttribute]
        public string Icon { get; set; }

        /// <summary>
        /// Ein Kürzel das im Chipsfeld der Prompt angezeigt wird
        /// </summary>
        [XmlAttribute]
        public string Kürzel { get; set; }

        /// <summary>
        /// Eine Liste von Befehlsnamen, die alternative Befehlsnamen in der Kommandozeile
        /// repräsentieren
        /// </summary>
        [XmlAttribute]
        public List<string> KonsolenBefehlName { get; set; }

        /// <summary>
        /// Der KlassenName, wird vom Builder bei Befehl gesetzt und dient
        /// als Schlüssel für die Prompt/konsole, um bei Eingabe des
        /// Befehlsnamens den Button zu finden.
        /// </summary>
        [XmlAttribute]
        public string KonsolenKlassenName { get; set; }

        /// <summary>
        /// Liefert die Id der Konsole Befehl inkl. des Mamespace
        /// </summary>
        public string KonsolenKlassenNameMitNamespace
        {
            // Built the same way as IDmitNamespace, with KonsolenKlassenName in place of ID.
            get { return Namespace + NamespaceTrennzeichen + KonsolenKlassenName; }
        }

        /// <summary>
        /// Die Meldung die der Programmseitig fest verdrahtetem Befehl geliefert werden
        /// soll, wenn eine Aufhebung gemacht wird. Bsp: "LM" ohne Parameter ausgeführt,
        /// könnte so was wie "Das Layoutblatt ist nicht vorhanden." liefern
        /// </summary>
        [XmlAttribute]
        public string KonsolenMeldung { get; set; }

        /// <summary>
        /// Der Namespace des Kommandoelements. Da es eine zusätzliche Klasse im selben Programm sein kann,
        /// wird über den referenzierten Namensraum auf die Elementdaten zugegriffen.
        /// </summary>
        [XmlAttribute]
        public string Namespace { get; set; }

        /// <summary>
        /// Für einen Befehl kann definiert werden, dass zu bestimmten Ereignissen eines bestimmten Geltungsbereiches ausgeführt wird.
        /// </summary>
        [XmlAttribute]
        public List<Befehl.Ereignis> Ereignisse
        {
            // Created on first read so callers never get null, even when the XML carries no
            // Ereignisse.
            get { return ereignisse ?? (ereignisse = new List<Befehl.Ereignis>()); }
            // Assigning null is allowed; the next read then replaces it with an empty list.
            set { ereignisse = value; }
        }

        /// <summary>
        /// Ist ggf. eine Liste der anderen Buttons, die in der Attribut-Eigenschaft
        /// auf EinerAusGruppe eingestellt sind.
        /// </summary>
        [XmlIgnore()]
        public List<Befehl> GruppenMitglieder { get; set; }

        #endregion Eigenschaften

        #region Konstrukteure

        /// <summary>
        /// Defaults apply before the serializer sets attributes, so every attribute missing from
        /// the XML keeps the value set here.
        /// </summary>
        public Befehl()
        {
            // With Aktiv.Nicht Validiere fails, so an entry without an explicit IstAktiv is
            // rejected.
            IstAktiv = Aktiv.Nicht;
            IstAngehakt = Angehakt.Nicht;
            // A command counts as licensed unless the XML says otherwise.
            IstLizensiert = true;
            IstSichtbar = true;
        }

        #endregion Konstrukteure

        #region Methoden

        /// <summary>
        /// Verbindet den Konsolen-Befehl des Menüs
        /// </summary>
        internal void Assoziiere(Konsole.Befehl konsolenBefehl)
        {
            KonsolenBefehl = konsolenBefehl;
        }

        /// <summary>
        /// Fügt eine Assoziation einer anderen Gruppe hinzu
        /// </summary>
        public void AssoziiereGruppe(Befehl befehl)
        {
            // GruppenMitglieder stays null until the first member is added.
            if (GruppenMitglieder == null)
            {
                GruppenMitglieder = new List<Befehl>();
            }

            // Duplicates are not filtered; adding the same command twice lists it twice.
            GruppenMitglieder.Add(befehl);
        }

        /// <summary>
        /// Fügt eine Assoziation einer anderen Gruppe hinzu
        /// </summary>
        public void AssoziiereGruppe(List<Befehl> befehlsListe)
        {
            if (GruppenMitglieder == null)
            {
                GruppenMitglieder = new List<Befehl>();
            }

            // A null list here makes AddRange throw.
            GruppenMitglieder.AddRange(befehlsListe);
        }

        /// <summary>
        /// Prüft die Validität des Elements
        /// </summary>
        public override bool Validiere()
        {
            // An entry is valid only with a state other than Nicht and all four names non-empty;
            // ElementTyp, Gruppe and the Angehakt state are not checked.
            return
                IstAktiv != Aktiv.Nicht &&
                !string.IsNullOrEmpty(Namespace) &&
                !string.IsNullOrEmpty(ID) &&
                !string.IsNullOrEmpty(Name) &&
                !string.IsNullOrEmpty(KonsolenKlassenName);
        }

        /// <summary>
        /// Liefert eine StringRepresentation des Objekts
        /// </summary>
        public override string ToString()
        {
            return string.Format("id=\"{0}\", nname=\"{1}\", namespace=\"{2}\"", ID, Name, Namespace);
        }

        #endregion Methoden
    }

    public class Position
    {
        #region Aufzählungen

        public enum PositionTypen
        {
            Nicht,
            Absolut,
            Relativ,
            Andocken_Oben
        }

        public enum Relative
        {
            Nicht,
            Links,
            Mitte,
            Rechts,
            Oben,
            Unten,
            Maximiert,
            Minimiert
        }

        #endregion Aufzählungen

        #region Eigenschaften

        [XmlAttribute] public PositionTypen Typ { get; set; }

        [XmlAttribute] public Relative Relativ { get; set; }

        [XmlAttribute] public int X { get; set; }

        [XmlAttribute] public int Y { get; set; }
        [XmlAttribute] public int Zeile { get; set; }

        #endregion Eigenschaften

        #region Konstruktoren

        public Position()
        {
            Typ = PositionTypen.Nicht;
            // Every constructor starts Zeile at 1, so an XML position without Zeile means line 1.
            Zeile = 1;
        }

        public Position(Position.Relative relativ)
        {
            // Relative placement leaves X and Y at 0.
            Typ = PositionTypen.Relativ;
            Relativ = relativ;
            Zeile = 1;
        }

        public Position(int x, int y)
        {
            // Absolute placement clears Relativ so the two kinds never mix.
            Typ = PositionTypen.Absolut;
            Relativ = Relative.Nicht;
            X = x;
            Y = y;
            Zeile = 1;
        }

        #endregion Konstruktoren

        #region Methoden

        public bool Validiere()
        {
            return true;
        }

        public override string ToString()
        {
            // Zeile is not part of the text.
            return string.Format("typ=\"{0}\", relativ=\"{1}\", X=\"{2}\", Y=\"{3}\"", Typ, Relativ, X, Y);
        }

        #endregion Methoden
    }
}
