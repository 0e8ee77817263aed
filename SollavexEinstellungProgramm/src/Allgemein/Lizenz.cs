/*
 * Holds the settings of one license as plain properties that XmlSerializer writes as XML
 * attributes: program kind, demo period and expiry, an optional fixed expiry date, hardware and
 * user binding, target architecture, user messages and registration data. The setters only store
 * values and do no checks. The constructor resets every field through its property and derives
 * both expiry dates from the creation time. XmlSerializer builds an instance with that
 * parameterless constructor and then overwrites only the attributes present in the file, so
 * missing attributes keep the constructor defaults. Validiere and ToString override members of
 * BasisGui, and ToString reads ID and Name from it.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using Sollavex.Gemeinsam.Basis.Einstellung;

namespace Sollavex.Einstellung.Programm.Allgemein 
{
	/// <summary>
	/// Because every stored property is a public read/write property marked XmlAttribute, the whole
	/// license maps onto a single XML element, and adding a property with the same attribute adds
	/// it to the file.
	/// </summary>
	public class Lizenz	: BasisGui
	{
		#region Eigenschaften 
		#region Datei
		// *** speicherfelder *** //
        private string _dateiName = "Lizenz.xml";
		/// <summary>
		/// Defaults to "Lizenz.xml" and is itself serialized, so a loaded file can carry a
		/// different name than the one it was read from.
		/// </summary>
		[XmlAttribute]
		public string DateiName
		{
            get { return _dateiName; }
            set
            {
                _dateiName = value;
            }
        }

        // *** speicherfelder *** //
        private int _checkSumme =0;
        /// <summary>
        /// Stored exactly as given; nothing in this class computes it or compares it against the
        /// other fields.
        /// </summary>
        [XmlAttribute]
        public int CheckSumme
        {
            get { return _checkSumme; }
            set
            {
                _checkSumme = value;
            }
        }
        #endregion

        #region Programmversion
        // *** speicherfelder *** //
        private bool _istControl = false;
        /// <summary>
        /// IstControl and IstProgramm are independent flags: setting one does not clear the other,
        /// so both can be true or both false at once.
        /// </summary>
        [XmlAttribute]
        public bool IstControl
        {
            get { return _istControl; }
            set
            {
                _istControl = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istProgramm = true;
        [XmlAttribute]
        public bool IstProgramm
        {
            get { return _istProgramm; }
            set
            {
                _istProgramm = value;
            }
        }

        // *** speicherfelder *** //
        private string _programmName =null;
        /// <summary>
        /// Starts as null, and the constructor does not set it, so it stays null unless a caller or
        /// the XML file supplies a value.
        /// </summary>
        [XmlAttribute]
        public string ProgrammName
        {
            get { return _programmName; }
            set
            {
                _programmName = value;
            }
        }
        #endregion

        #region Demoversion
        // *** speicherfelder *** //
        private bool _istDemoversion = true;
        /// <summary>
        /// Defaults to true, so a freshly created license is a demo until a caller clears this
        /// flag.
        /// </summary>
        [XmlAttribute]
        public bool IstDemoversion
        {
            get { return _istDemoversion; }
            set
            {
                _istDemoversion = value;
            }
        }

        // *** speicherfelder *** //
        private int _ablauftageDemo = 90;
        /// <summary>
        /// Anzahl der Tage, die eine Demoversion läuft.
        /// 30 : 1 Monat; 60 : 2 Monate; 90 : 3 Monate; 180 : 6 Monate; 365 : 1 Jahr
        /// </summary>
        [XmlAttribute]
        public int AblauftageDemo
        {
            // Changing this value later does not move AblaufdatumDemo: the constructor adds a
            // literal 90 days, not this property, and no setter recalculates the date.
            get { return _ablauftageDemo; }
            set
            {
                _ablauftageDemo = value;
            }
        }

        // *** speicherfelder *** //
        private DateTime _ablaufdatumDemo = DateTime.Now;
        /// <summary>
        /// Automatisch generierter Ablautzeitpunkt
        /// </summary>
        [XmlAttribute( DataType = "date" )]
        public DateTime AblaufdatumDemo
        {
            // DataType "date" makes XmlSerializer write only the calendar day, so the time of day
            // set at construction is lost after saving and reloading.
            get { return _ablaufdatumDemo; }
            set
            {
                _ablaufdatumDemo = value;
            }
        }

        #endregion

        #region ZeitlicherAblauf
        // *** speicherfelder *** //
        private bool _istZeitablauf = false;
        /// <summary>
        /// Ob die Lizenz zeitlich abläuft
        /// </summary>
        [XmlAttribute]
        public bool IstZeitablauf
        {
            // Only a flag; Ablaufdatum is always filled, even while this is false, so readers must
            // check this flag before treating Ablaufdatum as a limit.
            get { return _istZeitablauf; }
            set
            {
                _istZeitablauf = value;
            }
        }

        // *** speicherfelder *** //
        private DateTime _ablaufdatum = DateTime.Now;
        /// <summary>
        /// Ablaufdatum der Lizenz
        /// </summary>
        [XmlAttribute( DataType = "date" )]
        public DateTime Ablaufdatum
        {
            // Also serialized as a date without time. The constructor initializes it to the same
            // day as AblaufdatumDemo.
            get { return _ablaufdatum; }
            set
            {
                _ablaufdatum = value;
            }
        }

        #endregion

        #region Hardwarezwang
        // *** speicherfelder *** //
        private bool _istServer = false;
        [XmlAttribute]
        public bool IstServer
        {
            // The hardware flags below are separate booleans; nothing ties IstServer,
            // IstVirtualPC, IstTablet or IstHandy to one another.
            get { return _istServer; }
            set
            {
                _istServer = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istVirtualPC = false;
        [XmlAttribute]
        public bool IstVirtualPC
        {
            get { return _istVirtualPC; }
            set
            {
                _istVirtualPC = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istTablet = false;
        [XmlAttribute]
        public bool IstTablet
        {
            get { return _istTablet; }
            set
            {
                _istTablet = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istHandy = false;
        [XmlAttribute]
        public bool IstHandy
        {
            get { return _istHandy; }
            set
            {
                _istHandy = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istEinzelnutzer = true;
        [XmlAttribute]
        public bool IstEinzelnutzer
        {
            // IstEinzelnutzer, IstAllePCNutzer, IstDomäne and IstAnzahlNutzer are not kept
            // mutually exclusive by the setters, so any combination can be stored or loaded.
            get { return _istEinzelnutzer; }
            set
            {
                _istEinzelnutzer = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istAllePCNutzer = false;
        [XmlAttribute]
        public bool IstAllePCNutzer
        {
            get { return _istAllePCNutzer; }
            set
            {
                _istAllePCNutzer = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istDomäne = false;
        [XmlAttribute]
        public bool IstDomäne
        {
            get { return _istDomäne; }
            set
            {
                _istDomäne = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istAnzahlNutzer = false;
        [XmlAttribute]
        public bool IstAnzahlNutzer
        {
            get { return _istAnzahlNutzer; }
            set
            {
                _istAnzahlNutzer = value;
            }
        }

        // *** speicherfelder *** //
        private int _anzahlNutzer = 1;
        [XmlAttribute]
        public int AnzahlNutzer
        {
            // Defaults to 1 and accepts any int, including zero or negative values; it is paired
            // with IstAnzahlNutzer but stored regardless of that flag.
            get { return _anzahlNutzer; }
            set
            {
                _anzahlNutzer = value;
            }
        }

        // *** speicherfelder *** //
        private string _hardwareID = "Noch keine ID vorhanden.";
        [XmlAttribute]
        public string HardwareID
        {
            // The five hardware strings start with the same placeholder text rather than null or
            // empty, so comparing against that text tells whether an ID has been filled in.
            get { return _hardwareID; }
            set
            {
                _hardwareID = value;
            }
        }

        // *** speicherfelder *** //
        private string _hardwareBoard = "Noch keine ID vorhanden.";
        [XmlAttribute]
        public string HardwareBoard
        {
            get { return _hardwareBoard; }
            set
            {
                _hardwareBoard = value;
            }
        }

        // *** speicherfelder *** //
        private string _hardwareCPU = "Noch keine ID vorhanden.";
        [XmlAttribute]
        public string HardwareCPU
        {
            get { return _hardwareCPU; }
            set
            {
                _hardwareCPU = value;
            }
        }

        // *** speicherfelder *** //
        private string _hardwareMACAdresse = "Noch keine ID vorhanden.";
        [XmlAttribute]
        public string HardwareMACAdresse
        {
            get { return _hardwareMACAdresse; }
            set
            {
                _hardwareMACAdresse = value;
            }
        }

        // *** speicherfelder *** //
        private string _hardwareHDD = "Noch keine ID vorhanden.";
        [XmlAttribute]
        public string HardwareHDD
        {
            get { return _hardwareHDD; }
            set
            {
                _hardwareHDD = value;
            }
        }
        #endregion

        #region Betriebsystem
        // *** speicherfelder *** //
        private bool _istX64 = true;
        [XmlAttribute]
        public bool IstX64
        {
            // IstX64 defaults to true and IstX86 to false; like the other flag pairs they are not
            // forced to differ.
            get { return _istX64; }
            set
            {
                _istX64 = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istX86 = false;
        [XmlAttribute]
        public bool IstX86
        {
            get { return _istX86; }
            set
            {
                _istX86 = value;
            }
        }
        #endregion

        #region Allgemein
        // *** speicherfelder *** //
        private string _meldungAllgemein = "Die Lizenz wurde nicht bestätigt!";
        [XmlAttribute]
        public string MeldungAllgemein
        {
            // The three message texts are plain serialized strings, so a license file can replace
            // the default wording.
            get { return _meldungAllgemein; }
            set
            {
                _meldungAllgemein = value;
            }
        }

        // *** speicherfelder *** //
        private string _meldungDemoAblauf ="Ihre Testperiode ist abgelaufen. Buy the Full Version und kein Fehler passiert mehr.";
        [XmlAttribute]
        public string MeldungDemoAblauf
        {
            get { return _meldungDemoAblauf; }
            set
            {
                _meldungDemoAblauf = value;
            }
        }

        // *** speicherfelder *** //
        private string _meldungZeitablauf = "Die Lizenz ist abgelaufen!";
        [XmlAttribute]
        public string MeldungZeitablauf
        {
            get { return _meldungZeitablauf; }
            set
            {
                _meldungZeitablauf = value;
            }
        }

        // *** speicherfelder *** //
        private string _nummer = "";
        [XmlAttribute]
        public string Nummer
        {
            // Starts as an empty string rather than null, so string operations on it do not fail
            // on a new instance.
            get { return _nummer; }
            set
            {
                _nummer = value;
            }
        }
        #endregion

        #region Registrierung
        // *** speicherfelder *** //
        private bool _istRegistrierungNotwendig = false;
        [XmlAttribute]
        public bool IstRegistrierungNotwendig
        {
            // IstRegistrierungNotwendig, IstRegistriert and RegistrierungsNummer are stored
            // independently; registering does not set IstRegistriert automatically.
            get { return _istRegistrierungNotwendig; }
            set
            {
                _istRegistrierungNotwendig = value;
            }
        }

        // *** speicherfelder *** //
        private bool _istRegistriert = false;
        [XmlAttribute]
        public bool IstRegistriert
        {
            get { return _istRegistriert; }
            set
            {
                _istRegistriert = value;
            }
        }

        // *** speicherfelder *** //
        private string _registrierungsNummer = "";
        [XmlAttribute]
        public string RegistrierungsNummer
        {
            get { return _registrierungsNummer; }
            set
            {
                _registrierungsNummer = value;
            }
        }
        #endregion

        #region NameDerVerwendung
        // *** speicherfelder *** //
        private string _nutzerNamen = null;
        [XmlAttribute]
        public string NutzerNamen
        {
            // Like DomänenNamen, starts as null and is never set by the constructor.
            get { return _nutzerNamen; }
            set
            {
                _nutzerNamen = value;
            }
        }

        // *** speicherfelder *** //
        private string _domänenNamen = null;
        [XmlAttribute]
        public string DomänenNamen
        {
            get { return _domänenNamen; }
            set
            {
                _domänenNamen = value;
            }
        }
        #endregion
        #endregion

        #region Funktionen 
		/// ------------------------------------------------------------ 
		/// <summary>
		/// Initialisiert eine neue (leere) Instanz der <see cref="Lizenz"/> klasse.
		/// </summary>
		/// ------------------------------------------------------------ 
		public Lizenz()
			: base()
			{

            #region Speicherungsdaten
            // The constructor repeats the field initializer values through the setters, so any
            // logic later added to a setter also runs for the defaults.
            this.IstControl = false;
            this.IstProgramm = true;
            #endregion

            #region Registrierungsmerkmal
            this.IstDemoversion = true;
            this.AblauftageDemo = 90;

            // bei Erstellung gleich den Ablauf bestimmen
            this.AblaufdatumDemo = DateTime.Now;
            // The 90 here is a literal and is independent of AblauftageDemo; changing only the
            // property default would leave this date at 90 days.
            this.AblaufdatumDemo = this.AblaufdatumDemo.AddDays( 90 );

            // Bei Zeitbeschränkung
            this.IstZeitablauf = false;
            // DateTime is a value type, so this copies the date; later changes to AblaufdatumDemo
            // do not affect Ablaufdatum.
            this.Ablaufdatum = this.AblaufdatumDemo;

            this.IstServer = false;
            this.IstVirtualPC = false;

            this.IstTablet = false;
            this.IstHandy = false;

            this.IstEinzelnutzer = true;
            this.IstAllePCNutzer = false;

            this.IstDomäne = false;

            this.IstAnzahlNutzer = false;
            this.AnzahlNutzer = 1;

            this.IstX64 = true;
            this.IstX86 = false;

            this.MeldungAllgemein = "Die Lizenz wurde nicht bestätigt!";
            this.MeldungDemoAblauf = "Ihre Testperiode ist abgelaufen. Buy the Full Version und kein Fehler passiert mehr.";
            this.MeldungZeitablauf = "Die Lizenz ist abgelaufen!";
            #endregion

            // Nummer and the registration fields are reset to empty strings, while ProgrammName,
            // NutzerNamen and DomänenNamen are left null.
            this.Nummer = "";

            #region Registrierung
            this.IstRegistrierungNotwendig = false;
            this.IstRegistriert = false;
            this.RegistrierungsNummer = "";
            #endregion
        }

        /// ------------------------------------------------------------ 
		/// <summary>
		/// Validiert die Werte aller Felder einer <see cref="Lizenz"/>
		/// </summary>
		/// ------------------------------------------------------------ 
		public override bool Validiere()
		{
			// Returns true for any combination of field values without reading any field.
			return true ;
			}

		/// ------------------------------------------------------------ 
		/// <summary>
		/// Gibt eine Zeichenfolge zurück, die das aktuelle Objekt <see cref="Lizenz"/> darstellt.
		/// </summary>
		/// ------------------------------------------------------------ 
		public override string ToString()
		{
			// Uses ID and Name from the base class; for ID 7 and Name "Haupt" the result is
			// "Lizenz : ( 7, Haupt )".
			return string.Format( "Lizenz : ( {0}, {1} )", this.ID, this.Name );
			}
		#endregion
		}
	}
