using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Sollavex.Gemeinsam.Basis.Sprache;
namespace Sollavex.Gemeinsam.Basis.Einstellung
{
	/// <summary>
	/// Gemeinsame Klasse der Fensterklassen fuer den xml-Serialisierer.
	/// </summary>
	public class BasisGui : Basis
	{
		#region Konstruktoren

		/// <summary>
		/// Erstellt Objekt der Klasse.
		/// </summary>
		public BasisGui()
		{
			// Set in the constructor so an XML element without the IstSichtbar attribute
			// deserializes as visible; IstBeschriftet defaults to false.
			IstSichtbar = true;
		}
		#endregion

		#region Oeffentliche Methoden

		/// <summary>
		/// Prüft Daten auf Konsistenz.
		/// </summary>
		/// <returns>
		/// true -> gültig.
		/// false -> ungültig.
		/// </returns>
		public override bool Validiere()
		{
			// Overrides the base check, so GUI entries are valid even without ID or Name.
			return true;
		}

		public override string ToString()
		{
			// Only ID and Name are formatted; Typ is left out, unlike the base class.
			return string.Format(SprachResource.Meldung_Grundgeruest_BasisGuiFormat, ID, Name);
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Bestimmt, ob angezeigt wird.
		/// </summary>
		[XmlAttribute]
		public bool IstSichtbar { get; set; }

		/// <summary>
		/// Bestimmt, ob beschriftet wird.
		/// </summary>
		[XmlAttribute]
		public bool IstBeschriftet { get; set; }

		/// <summary>
		/// Position des darzustellenden Steuerelements.
		/// </summary>
		[XmlElement(IsNullable = true)]
		public Position Position { get; set; }

		///<summary>
		///Titel von Steuerelementen der GUI.
		///</summary>
		[XmlAttribute]
		public string Titel { get; set; }

		#endregion

	}
}
