/*
 * Declares the XML-serializable settings classes that describe a program's user interface:
 * buttons, groups, splash screen, document window, dock windows, status bar, command line,
 * toolbars, ribbon, and the root Benutzeroberfläche that holds them. XmlSerializer maps properties
 * marked XmlAttribute to attributes, and those marked XmlElement(IsNullable = true) to child
 * elements, writing xsi:nil for nulls. Each class has a parameterless constructor, which
 * XmlSerializer runs before assigning what it reads, so constructor values become the defaults for
 * anything the XML omits. Validiere returns true everywhere except the splash screen, which checks
 * its display time.
 */
namespace Sollavex.Einstellung.Programm.GUI {
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using Sollavex.Einstellung.Programm.Allgemein;
    /// <summary>
    /// One button entry. Typ selects its kind and Größe its size. The PopUp and Status fields only
    /// carry text here; nothing in this class ties them to Typ.
    /// </summary>
    public class Schaltfläche {
        [XmlAttributeAttribute()]
        public Größen Größe { get; set; }
        [XmlAttributeAttribute()]
        public string PopUpIcon { get; set; }
        [XmlAttributeAttribute()]
        public string PopUpName { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public Sollavex.Gemeinsam.Basis.Einstellung.Position Position { get; set; }
        [XmlAttributeAttribute()]
        public string Status { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public SerializableDictionary<string, string> StatusIcons { get; set; }
        [XmlAttributeAttribute()]
        public TypenSchaltfläche Typ { get; set; }
        [XmlAttributeAttribute()]
        public string BefehlsIDmitNamespace { get; set; }
        /// <summary>
        /// XmlSerializer writes enum values by member name, so renaming a member stops existing XML
        /// from loading.
        /// </summary>
        public enum Größen {
            Normal,
            Groß,
            Klein,
        }
        /// <summary>
        /// The attribute text must match one of these names exactly, or deserialization fails.
        /// </summary>
        public enum TypenSchaltfläche {
            Normal,
            Anhakbar,
            PopUp,
            Separator,
            Status,
            Textbox,
            Combobox,
            FarbCombobox,
            LayerCombobox,
            LinienstärkeCombobox,
            LinientypCombobox,
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Schaltfläche() {
            // Both Normal values are the first members and so equal zero. An XML file without
            // these attributes therefore yields Normal.
            this.Größe = Größen.Normal;
            this.Typ = TypenSchaltfläche.Normal;
        }
        /// <summary>
        /// Prüft ob diese Einstellung in sich gültig ist.
        /// </summary>
        /// <value>Gültig?</value>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool Validiere() {
            // Accepts every combination of values. It is virtual, so a derived class can add
            // checks.
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            // The format pattern is fetched by numeric key. It receives the command ID as argument
            // 0 and Typ as argument 1.
            return string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2002), BefehlsIDmitNamespace, this.Typ);
        }
    }
    /// <summary>
    /// Adds nothing to BandGui. It exists so that lists of groups have their own element type.
    /// </summary>
    public class Gruppe : BandGui {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Gruppe() {
        }
    }
    public class Begrüßungsbildschirm : Sollavex.Gemeinsam.Basis.Einstellung.BasisGui {
        [XmlAttributeAttribute()]
        public double AnzeigeZeit { get; set; }
        [XmlAttributeAttribute()]
        public string Icon { get; set; }
        [XmlAttributeAttribute()]
        public string Titelbild { get; set; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Validiere() {
            // Zero passes and any negative value fails. NaN also fails, because every comparison
            // with NaN is false.
            return (AnzeigeZeit >= 0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            // The pattern gets IstSichtbar as argument 0 and AnzeigeZeit as argument 1.
            return string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2038), this.IstSichtbar, this.AnzeigeZeit);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Begrüßungsbildschirm() {
            // A file that omits these attributes gets a hidden splash screen with AnzeigeZeit 1,
            // because the constructor runs before the XML values are assigned.
            this.IstSichtbar = false;
            this.AnzeigeZeit = 1;
        }
    }
    public class Dokument : BandGui {
        [XmlAttributeAttribute()]
        public bool IstMdi { get; set; }
        [XmlAttributeAttribute()]
        public string Icon { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public SerializableDictionary<string, List<Feld>> Pfade { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public SymbolleisteListe SymbolleisteListe { get; set; }
        [XmlAttributeAttribute()]
        public string GehörtZu { get; set; }
        [XmlAttributeAttribute()]
        public string Design { get; set; }
        /// <summary>
        /// Die verschiedenen Typen von Dokumenten.
        /// </summary>
        public enum DokumentTypen {
            /// <summary>
            /// Nicht
            /// </summary>
            Nicht,
            /// <summary>
            /// Grafik
            /// </summary>
            Grafik,
            /// <summary>
            /// Formular
            /// </summary>
            Formular,
            /// <summary>
            /// TABELLE
            /// </summary>
            Tabelle,
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dokument() {
            // A document is MDI unless the XML explicitly sets IstMdi to false.
            this.IstMdi = true;
        }
        /// <summary>
        /// Prüft ob diese Einstellung in sich gültig ist.
        /// </summary>
        /// <value>Gültig?</value>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Validiere() {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            // Formats the inherited ID and Name together with IstMdi.
            return string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2098), this.ID, this.Name, this.IstMdi);
        }
    }
    public class Andockfenster : BandGui {
        /// <summary>
        /// Because XmlElement is placed on a list, each group is written as a repeated Gruppe
        /// element with no wrapping element.
        /// </summary>
        [XmlElementAttribute(IsNullable = true)]
        public List<Gruppe> Gruppe { get; set; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Andockfenster() {
            // These flags are inherited, not declared here. The defaults are docked, expanded and
            // not grouped.
            this.IstAngedockt = true;
            this.IstAufgeklappt = true;
            this.IstGruppiert = false;
            // Each instance gets its own Position object, so changing one window's position never
            // affects another. A Position element in the XML replaces this object.
            this.Position = new Sollavex.Gemeinsam.Basis.Einstellung.Position {
                Typ = Sollavex.Gemeinsam.Basis.Einstellung.Position.PositionTypen.Andocken_Oben,
            };
        }
        /// <summary>
        /// Prüft ob diese Einstellung in sich gültig ist.
        /// </summary>
        /// <value>Gültig?</value>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Validiere() {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            // The five values are passed as an object array to match the pattern's placeholders 0
            // to 4.
            return string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(2154), new object[] {
                        this.ID,
                        this.Name,
                        this.IstAngedockt,
                        this.IstAufgeklappt,
                        this.IstGruppiert});
        }
    }
    /// <summary>
    /// Like Befehlszeile and Symbolleiste, this adds nothing to BandGui. Only the type name
    /// distinguishes it.
    /// </summary>
    public class Statusbar : BandGui {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Statusbar() {
        }
    }
    public class Befehlszeile : BandGui {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Befehlszeile() {
        }
    }
    public class Symbolleiste : BandGui {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Symbolleiste() {
        }
    }
    /// <summary>
    /// Derives from BasisGui directly rather than BandGui. It carries its groups as repeated Gruppe
    /// elements.
    /// </summary>
    public class MenüBand : Sollavex.Gemeinsam.Basis.Einstellung.BasisGui {
        [XmlElementAttribute(IsNullable = true)]
        public List<Gruppe> Gruppe { get; set; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MenüBand() {
        }
    }
    /// <summary>
    /// The root settings object. Each part is an optional child element that stays null when absent
    /// from the XML.
    /// </summary>
    public class Benutzeroberfläche : Sollavex.Gemeinsam.Basis.Einstellung.BasisGui {
        [XmlElementAttribute(IsNullable = true)]
        public AndockfensterListe AndockfensterListe { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public Befehlszeile Befehlszeile { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public Begrüßungsbildschirm Begrüßungsbildschirm { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public Dokument Dokument { get; set; }
        /// <summary>
        /// The menu is stored as a plain string, unlike the other parts, which are objects.
        /// </summary>
        [XmlElementAttribute(IsNullable = true)]
        public string Menü { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public MenüBandListe MenüBandListe { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public Statusbar Statusbar { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public SymbolleisteListe SymbolleisteListe { get; set; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Validiere() {
            // Returns true without calling Validiere on any child part, so, for example, a
            // negative splash-screen AnzeigeZeit does not make the whole interface invalid.
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            // Formats only the inherited ID and Name.
            return string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1968), this.ID, this.Name);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Benutzeroberfläche() {
        }
    }
}
