using System.Xml.Serialization;
using Sollavex.Gemeinsam.Basis.Einstellung;
namespace Sollavex.Programm.Aktualisierung
{
	/// <summary>
	/// Ein einfacher Wert, Version enthalten zubeschreibendem Text.
	/// </summary>

	public class Wert : Basis
	{
		
		/// <summary>
		/// Attributes missing from the XML keep these defaults: Beschreibung and Fehler, because
		/// both are value 0.
		/// </summary>
		private Wert.KategorieTyp _kategorie;
		
		private Wert.UnterkategorieTyp _unterkategorie;
		
		private string _LokalisierungsID;
		
		private string _Inhalt;
		
		/// <summary>
        /// Kategorien eines Wertes.
        /// </summary>
        

		public enum KategorieTyp
		{
			
			/// <summary>
            /// Enthält einen zu beschreibnden Text.
            /// </summary>
            
			Beschreibung = 0
		}
		
		/// <summary>
        /// Unterkategorien eines Wertes.
        /// </summary>
        

		public enum UnterkategorieTyp
		{
			
			/// <summary>
            /// Enthält einen zu beschreibnden Text für einen Fehler.
            /// </summary>
            
			Fehler = 0,
			
			/// <summary>
            /// Enthält einen zu beschreibnden Text für eine Neuerung.
            /// </summary>
            
			Neuerung = 1,
			
			/// <summary>
            /// Enthält einen Text ohne Unterkategorie.
            /// </summary>
            
			Kein = 2
		}
		
		/// <summary>
        /// Art des Wertes.
        /// </summary>
        
		
		[XmlAttribute]
		
		public Wert.KategorieTyp Kategorie
		{
			
			// Beschreibung is the only member, so any other name in the XML makes the load fail.
			get
			{
				return _kategorie;
			}
			
			set
			{
				_kategorie = value;
			}
		}
		
		/// <summary>
        /// Art des Wertes.
        /// </summary>
        

		[XmlAttribute]
		
		public Wert.UnterkategorieTyp Unterkategorie
		{
			
			// Written as the member name, Fehler or Neuerung. Any other text fails the load.
			get
			{
				return _unterkategorie;
			}
			
			set
			{
				_unterkategorie = value;
			}
		}
		
		/// <summary>
        /// ID des lokalisierten Textes.
        /// </summary>
		

		[XmlAttribute]
		
		public string LokalisierungsID
		{
			
			// A null string is not written as an attribute and is read back as null.
			get
			{
				return _LokalisierungsID;
			}
			
			set
			{
				_LokalisierungsID = value;
			}
		}
		
		
		/// <summary>
        /// Inhalt der Gruppe.
        /// </summary>
        

		[XmlAttribute]
		
		public string Inhalt
		{
			
			// Stored as an XML attribute, so line breaks in the text are normalized when the file
			// is read back.
			get
			{
				return _Inhalt;
			}
			
			set
			{
				_Inhalt = value;
			}
		}
		
		/// <summary>
        /// Validierung der Daten.
        /// </summary>
        

		public override bool Validiere()
		{
			// Accepts every instance, including null LokalisierungsID and Inhalt.
			return true;
		}
		
		/// <summary>
        /// Gibt diese Klasse in allgemein Form zurück.
        /// </summary>
        

		public override string ToString()
		{
			// Placeholders are {0} category, {1} subcategory and {2} content. LokalisierungsID is
			// not part of the text.
			return string.Format(Text.ToStringWertText, Kategorie, Unterkategorie, Inhalt);
		}
		
		/// <summary>
        /// Konstruktor.
        /// </summary>
        

		public Wert()
		{
		}

	}
}
