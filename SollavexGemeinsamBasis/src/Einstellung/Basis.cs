using System.Xml.Serialization;
using Sollavex.Gemeinsam.Basis.Sprache;
namespace Sollavex.Gemeinsam.Basis.Einstellung
{
	/// <summary>
	/// Gemeinsame Klasse der Fensterklassen fuer den xml-Serialisierer.
	/// </summary>
	public class Basis
	{
		#region Oeffentliche Methoden

		/// <summary>
		/// Prüft Daten auf Konsistenz.
		/// </summary>
		/// <returns>
		/// true -> gültig.
		/// false -> ungültig.
		/// </returns>
		public virtual bool Validiere()
		{
			// An entry is valid only when both ID and Name are non-empty; GUID, Beschreibung and
			// Typ are not checked.
			return ((!string.IsNullOrEmpty(ID)) && (!string.IsNullOrEmpty(Name)));
		}

		public override string ToString()
		{
			// Formats ID, Name and Typ through a resource format string, so the placeholder order
			// there must match.
			return string.Format(SprachResource.Meldung_Grundgeruest_EinstellungFormat, ID, Name, Typ);
		}
		#endregion

		#region Eigenschaften

		/// <summary>
		/// Eindeutige ID.
		/// </summary>
		[XmlAttribute]
		public string ID { get; set; }

		/// <summary>
		/// Eindeutiger Name.
		/// </summary>
		[XmlAttribute]
		public string Name { get; set; }

		/// <summary>
		/// Eindeutige GUID.
		/// </summary>
		[XmlAttribute]
		public string GUID { get; set; }

		/// <summary>
		/// Beschreibung.
		/// </summary>
		[XmlAttribute]
		public string Beschreibung { get; set; }

		/// <summary>
		/// Typ.
		/// </summary>
		[XmlAttribute]
		public string Typ { get; set; }

		#endregion
	}
}
