using System.Xml.Serialization;
using Sollavex.Gemeinsam.Basis.Einstellung;
namespace Sollavex.Programm.Aktualisierung
{
	/// <summary>
	/// Installationsdatei für das Produkt Neuron.
	/// </summary>

	public class InstallationsDatei : Basis
	{
		
		/// <summary>
		/// Attributes missing from the XML keep these defaults: Alpha and zero for every version
		/// part.
		/// </summary>
		private InstallationsDatei.Stabilitäten _stabilität;
		
		private int _VersionJahr;
		
		private int _VersionMonat;
		
		private int _VersionFormat;
		
		private int _VersionNummer;
		
		private WerteListe _werteliste;
		
		/// <summary>
        /// Wird verwendet, um das Betriebssystem von dem die Datei handelt anzugeben.
        /// </summary>
        
		public enum Betriebssysteme
		{
			Windows = 0,
			Android = 1,
			Ios = 2
		}
		
		/// <summary>
        /// Wird verwendet, um das Gerät von dem die Datei handelt anzugeben.
        /// </summary>
        
		public enum Geräte
		{
			Desktop = 0,
			Tablet = 1,
			Handy = 2,
			Web = 3
		}
		
		/// <summary>
        /// Stabilität der Version gibt ein welche Funktion zu erwarten ist.
        /// </summary>
        
		public enum Stabilitäten
		{
			
			/// <summary>
            /// Alphaversion - neueste, nicht fertiggestellte Version, mit Fehlern und nicht endgültiger Funktionalität.
            /// </summary>
            
			Alpha = 0,
			
			/// <summary>
            /// Betaversion - neue Version, mit nicht endgültiger Funktionalität.
            /// </summary>
            
			Beta = 1,
			
			/// <summary>
            /// zur Auslieferung freigegebene Version.
            /// </summary>
            
			Release = 2
		}
		
		/// <summary>
        /// Version der Datei, Art der Freigabe.
        /// </summary>
        

		[XmlAttribute]
		
		public InstallationsDatei.Stabilitäten Stabilität
		{
			
			// Written as the member name, e.g. Stabilität="Beta". A name that is not in the enum
			// makes the whole load fail.
			get
			{
				return _stabilität;
			}
			
			set
			{
				_stabilität = value;
			}
		}
		
		/// <summary>
        /// Version der Datei, Jahr.
        /// </summary>
        

		[XmlAttribute]
		
		public int VersionJahr
		{
			
			// The four version parts have no range check. Text that is not an integer in any of
			// these attributes makes the whole load fail.
			get
			{
				return _VersionJahr;
			}
			
			set
			{
				_VersionJahr = value;
			}
		}
		
		/// <summary>
        /// Version der Datei, Monat.
        /// </summary>
        

		[XmlAttribute]
		
		public int VersionMonat
		{
			
			get
			{
				return _VersionMonat;
			}
			
			set
			{
				_VersionMonat = value;
			}
		}
		
		/// <summary>
        /// Version der Datei, Technologie.
        /// </summary>
        

		[XmlAttribute]
		
		public int VersionFormat
		{
			
			get
			{
				return _VersionFormat;
			}
			
			set
			{
				_VersionFormat = value;
			}
		}
		
		/// <summary>
        /// Version der Datei, Nummer.
        /// </summary>
        

		[XmlAttribute]
		
		public int VersionNummer
		{
			
			get
			{
				return _VersionNummer;
			}
			
			set
			{
				_VersionNummer = value;
			}
		}
		
		/// <summary>
        /// Werteliste der Datei.
        /// </summary>
        
		
        [XmlElement(IsNullable = true)]
		
		public WerteListe WerteListe
		{
			
			// With IsNullable set, a null list is written as an element marked xsi:nil rather than
			// omitted.
			get
			{
				return _werteliste;
			}
			
			set
			{
				_werteliste = value;
			}
		}
		
		/// <summary>
        /// Konstruktor.
        /// </summary>
        
		public InstallationsDatei()
		{
		}
		
		/// <summary>
        /// Validierung der Daten.
        /// </summary>

		public  bool Validiere()
		{
			// Accepts every instance, including zero version parts and a null WerteListe.
			return true;
		}
		
		/// <summary>
        /// Gibt diese Klasse in allgemein Form zurück.
        /// </summary>

		public override string ToString()
		{
			// The argument order must match the placeholders in the format text: {0} year, {1}
			// month, {2} format, {3} number, {4} stage. For example 2017, 5, 1, 3, Beta.
			return string.Format(Text.InstallationsdateiToString, VersionJahr, VersionMonat , VersionFormat , VersionNummer , Stabilität );
		}

	}
}
