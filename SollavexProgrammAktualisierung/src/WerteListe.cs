using System.Collections.Generic;
using System.Xml.Serialization;
using Sollavex.Gemeinsam.Basis.Einstellung;
namespace Sollavex.Programm.Aktualisierung
{
	/// <summary>
	/// Liste von Werten.
	/// </summary>

	public class WerteListe : Basis
	{
		
		/// <summary>
		/// Stays null when the XML contains no Werte elements.
		/// </summary>
		private List<Wert> _liste;
		
		/// <summary>
        /// Liste vom Werten.
        /// </summary>
		

        [XmlElement(IsNullable = true)]
		
		public List<Wert> Werte
		{
			
			// Each Wert becomes its own Werte element directly inside WerteListe.
			get
			{
				return _liste;
			}
			
			set
			{
				_liste = value;
			}
		}
		
		/// <summary>
        /// Konstruktor.
        /// </summary>
        

		public WerteListe()
		{
		}

	}
}
