using System.Xml.Serialization;
using Sollavex.Gemeinsam.Basis.Einstellung;
namespace Sollavex.Programm.Aktualisierung
{
	/// <summary>
	/// Aktualisierung für das Produkt Neuron.
	/// </summary>
	 
	public class Aktualisierung : Basis
	{
		
		/// <summary>
        /// Liste aller existierender Installationsdateien.
        /// </summary>
        /// <remarks>
        /// Relevante Felder:
        /// - <see cref="InstallationsDateiListe.InstallationsDatei"/> Liste aller Installationsdateien
        /// </remarks>
        [XmlElement(IsNullable = true)]
		
		public InstallationsDateiListe InstallationsDateiListe
		{
			
			// Null when the element is missing. With IsNullable set, a null value is written as an
			// empty element marked xsi:nil instead of being left out.
			get;
			
			set;
			
		}
		
		/// <summary>
        /// Konstruktor.
        /// </summary>
        
		public Aktualisierung()
		{
		}
		
		/// <summary>
        /// Validierung der Daten.
        /// </summary>
        
		public  bool Validiere()
		{
			return true;
		}
		
		/// <summary>
        /// Gibt diese Klasse in allgemein Form zurück.
        /// </summary>
        

		public override string ToString()
		{
			// Returns an empty string, so this object adds no text wherever it is formatted or
			// logged.
			return "";
		}

	}
}
