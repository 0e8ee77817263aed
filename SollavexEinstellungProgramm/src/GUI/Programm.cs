/*
 * Defines the object tree of the program settings file with System.Xml.Serialization attributes.
 * Programm is the root element and carries window size, image names, the version, how commands
 * without a licence are shown, path lists, licence data, a property list, the Benutzeroberfläche
 * and a command table keyed by string. EigenschaftenListe holds typed key/value settings, while
 * SymbolleisteListe, AndockfensterListe and MenüBandListe each wrap one list of Symbolleiste,
 * Andockfenster or MenüBand entries. Every class has a public parameterless constructor, which
 * XmlSerializer needs to create instances while reading.
 */
using Sollavex.Einstellung.Programm.Allgemein;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Basis.Allgemein;
using Sollavex.Gemeinsam.Basis.Einstellung;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Sollavex.Einstellung.Programm.GUI
{
    /// <summary>
    /// Eigenschaften für das Programm
    /// </summary>
    public class EigenschaftenListe : BasisGui
    {
        /// <summary> Schlüssel des Druckers in EigenschaftenString. </summary>
        public const string DruckerName = nameof(DruckerName);

        /// <summary>
        /// Values are split into one dictionary per value type so each is written with its own
        /// type. The constructor creates none of them, so each stays null unless assigned or read
        /// from the file, and readers must check for null.
        /// </summary>
        SerializableDictionary<string, bool> eigenschaftenBool;
        SerializableDictionary<string, double> eigenschaftenDouble;
        SerializableDictionary<string, int> eigenschaftenInt;
        SerializableDictionary<string, string> eigenschaftenString;
        /// <summary>
        /// EigenschaftenBool
        /// </summary>
        [XmlElement(IsNullable = true)]
        public SerializableDictionary<string, bool> EigenschaftenBool
        {
            // NoInlining on each accessor keeps it as a separate method call instead of letting
            // the JIT merge it into its callers.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return eigenschaftenBool;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                eigenschaftenBool = value;
            }
        }
        /// <summary>
        /// EigenschaftenDouble
        /// </summary>
        [XmlElement(IsNullable = true)]
        public SerializableDictionary<string, double> EigenschaftenDouble
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return eigenschaftenDouble;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                eigenschaftenDouble = value;
            }
        }
        /// <summary>
        /// EigenschaftenInt
        /// </summary>
        [XmlElement(IsNullable = true)]
        public SerializableDictionary<string, int> EigenschaftenInt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return eigenschaftenInt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                eigenschaftenInt = value;
            }
        }
        /// <summary>
        /// EigenschaftenString
        /// </summary>
        [XmlElement(IsNullable = true)]
        public SerializableDictionary<string, string> EigenschaftenString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return eigenschaftenString;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                eigenschaftenString = value;
            }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EigenschaftenListe()
        {
        }
    }
    /// <summary>
    /// Eigenschaften für den Symbolleiste
    /// </summary>
    public class SymbolleisteListe : BasisGui
    {
        /// <summary>
        /// Because the list is marked XmlElement, XmlSerializer writes each entry as its own
        /// Symbolleiste element directly inside the parent, with no wrapping element. The
        /// constructor creates no list.
        /// </summary>
        List<Symbolleiste> symbolleiste;
        /// <summary>
        /// Erzeugt die Symbolleisten
        /// </summary>
        [XmlElement(IsNullable = true)]
        public List<Symbolleiste> Symbolleiste
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return symbolleiste;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                symbolleiste = value;
            }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SymbolleisteListe()
        {
        }
    }
    /// <summary>
    /// Eigenschaften für die Andockfenster
    /// </summary>
    public class AndockfensterListe : BasisGui
    {
        /// <summary>
        /// Written the same way as the Symbolleiste list, one Andockfenster element per entry, and
        /// null until assigned.
        /// </summary>
        List<Andockfenster> andockfenster;
        /// <summary>
        /// Erzeugt die Andockfenster
        /// </summary>
        [XmlElement(IsNullable = true)]
        public List<Andockfenster> Andockfenster
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return andockfenster;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                andockfenster = value;
            }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AndockfensterListe()
        {
        }
    }
    /// <summary>
    /// Eigenschaften für die Menüband
    /// </summary>
    public class MenüBandListe : BasisGui
    {
        /// <summary>
        /// Written the same way as the Symbolleiste list, one MenüBand element per entry, and null
        /// until assigned.
        /// </summary>
        List<MenüBand> menüBand;
        /// <summary>
        /// Eigenschaften für die Menüband
        /// </summary>
        [XmlElement(IsNullable = true)]
        public List<MenüBand> MenüBand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return menüBand;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                menüBand = value;
            }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MenüBandListe()
        {
        }
    }
    /// <summary>
    /// Programm
    /// </summary>
    [XmlRoot("Programm", Namespace = "Sollavex.Programm.Einstellung", IsNullable = false)]
    public class Programm : BasisGui
    {
        /// <summary> Schlüssel des Rendermodus der Ansicht in EigenschaftenString. </summary>
        [XmlIgnore]
        public string DREICAD_RENDERMODUS => nameof(DREICAD_RENDERMODUS);

        /// <summary>
        /// Sichertbarkeit von Befehlen ohne Lizenz.
        /// </summary>
        public enum BefehlsOhneLizenDarstellung
        {
            /// <summary>
            /// Bleibt sichtbar.
            /// </summary>
            Sichtbar,
            /// <summary>
            /// Wird deaktiviert.
            /// </summary>
            Deaktivieren,
            /// <summary>
            /// Wird nicht sichtbar gestellt.
            /// </summary>
            NichtSichtbar
        }
        /// <summary>
        /// Window size is stored in a Position pair. The constructor sets 640 by 480, which stays
        /// in place when the file has no Größe element.
        /// </summary>
        Position größe;
        /// <summary>
        /// Setzt oder liefert die Größe
        /// </summary>
        [XmlElement(IsNullable = false)]
        public Position Größe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return größe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                größe = value;
            }
        }
        /// <summary>
        /// Holds only a name, written as an attribute of the Programm element. XmlSerializer leaves
        /// a null attribute out, so a null name writes nothing.
        /// </summary>
        String icon;
        /// <summary>
        /// Bildname
        /// </summary>
        [XmlAttribute]
        public String Icon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return icon;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                icon = value;
            }
        }
        /// <summary>
        /// Written as an attribute holding the enum member name, such as Deaktivieren, which is
        /// also the value the constructor sets.
        /// </summary>
        BefehlsOhneLizenDarstellung befehlOhneLizenzDarstellen;
        /// <summary>
        /// Darstellung von Befehlen ohne Lizenz
        /// </summary>
        [XmlAttribute]
        public BefehlsOhneLizenDarstellung BefehlOhneLizenzDarstellen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return befehlOhneLizenzDarstellen;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                befehlOhneLizenzDarstellen = value;
            }
        }
        /// <summary>
        /// Each key maps to a list of path strings, so one key can hold several entries in order.
        /// Null until loaded or assigned.
        /// </summary>
        SerializableDictionary<string, List<string>> pfade;
        /// <summary>
        /// Erzeugt die Pfade für das Programm
        /// </summary>
        [XmlElement(IsNullable = true)]
        public SerializableDictionary<string, List<string>> Pfade
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return pfade;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                pfade = value;
            }
        }
        /// <summary>
        /// Not created by the constructor. Lizenz.IstProgrammOderControl reads it after loading and
        /// denies access when it is null.
        /// </summary>
        Allgemein.Lizenz lizenz;
        /// <summary>
        /// Gibt die Lizenz Information zurück.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public Allgemein.Lizenz Lizenz
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return lizenz;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lizenz = value;
            }
        }
        /// <summary>
        /// Like Icon, an image name written as an attribute, left out when null.
        /// </summary>
        String titelbild;
        /// <summary>
        /// Bildname
        /// </summary>
        [XmlAttribute]
        public String Titelbild
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return titelbild;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                titelbild = value;
            }
        }
        /// <summary>
        /// The constructor fills this with the version reported for the entry assembly. A Version
        /// attribute in the file then overwrites it, and Validiere rejects the object when it ends
        /// up null or empty.
        /// </summary>
        String version;
        /// <summary>
        /// Setzt oder gibt die Version
        /// </summary>
        [XmlAttribute]
        public String Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return version;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                version = value;
            }
        }
        /// <summary>
        /// Holds the typed key/value settings, such as the printer under
        /// EigenschaftenListe.DruckerName and the render mode under DREICAD_RENDERMODUS in the
        /// string dictionary.
        /// </summary>
        EigenschaftenListe eigenschaftenListe;
        /// <summary>
        /// Erzeugt Eigenschaften für das Programm
        /// </summary>
        [XmlElement(IsNullable = true)]
        public EigenschaftenListe EigenschaftenListe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return eigenschaftenListe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                eigenschaftenListe = value;
            }
        }
        /// <summary>
        /// Null unless the file contains a Benutzeroberfläche element or it is assigned in code.
        /// </summary>
        Benutzeroberfläche benutzeroberfläche;
        /// <summary>
        /// Benutzeroberfläche
        /// </summary>
        [XmlElement(IsNullable = true)]
        public Benutzeroberfläche Benutzeroberfläche
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return benutzeroberfläche;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                benutzeroberfläche = value;
            }
        }
        /// <summary>
        /// Command table keyed by string. Null until loaded, since the constructor does not create
        /// it.
        /// </summary>
        SerializableDictionary<string, Gemeinsam.Basis.Einstellung.Befehl> befehl;
        /// <summary>
        /// Erzeugt die Befehle für das Programm
        /// </summary>
        [XmlElement(IsNullable = true)]
        public SerializableDictionary<string, Gemeinsam.Basis.Einstellung.Befehl> Befehl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return befehl;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                befehl = value;
            }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Programm()
        {
            // These defaults hold for objects created in code. When XmlSerializer reads a file, it
            // runs this constructor first and then overwrites whatever the file contains.
            BefehlOhneLizenzDarstellen = BefehlsOhneLizenDarstellung.Deaktivieren;
            // Position is inherited from BasisGui and set to the origin here.
            Position = new Position(0, 0);
            Größe = new Position(640, 480);
            string exeName = null;
            string path = null;
            string version = null;
            // Only the version out value is kept; the exe name and path are discarded.
            Gemeinsam.Basis.Allgemein.Programm.Info(Assembly.GetEntryAssembly(), out exeName, out version, out path);
            Version = version;
        }
        /// <summary>
        /// Validiert.
        /// </summary>
        /// <returns>true wenn Validiert</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Validiere()
        {
            // Only the version decides validity; every other member may be null.
            return !string.IsNullOrEmpty(Version);
        }
        /// <summary>
        /// Gibt den Typ und die ID zurück
        /// </summary>
        /// <returns>der Typ und die ID </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // ID and Name come from BasisGui. string.Format turns null arguments into empty text,
            // so an object without them still formats.
            return string.Format("Programm {0}, {1}", ID, Name);
        }
    }
}
