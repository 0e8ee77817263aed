/*
 * Holds the base framework's fixed German texts as compile-time constants: messages, names of XML
 * elements and attributes, parts of folder and file names, and separator characters.
 */
namespace Sollavex.Gemeinsam.Basis.Sprache
{
	/// <summary>
	/// Texte des Grundgerüsts (Konsole, Protokoll, Einstellungen).
	/// </summary>
	internal static class SprachResource
	{
		internal const string Attribut_Grundgeruest_Datum = "Datum";
		internal const string Attribut_Grundgeruest_Zeit = "Zeit";
		internal const string Element_Grundgeruest_Zeile = "Zeile";
		internal const string Meldung_Grundgeruest_Abgebrochen = "Abgebrochen";
		/// <summary>
		/// A composite format with two placeholders: string.Format with "Name" and "1.0" gives
		/// "Name (1.0)".
		/// </summary>
		internal const string Meldung_Grundgeruest_BasisGuiFormat = "{0} ({1})";
		/// <summary>
		/// Ends in a colon and a space, so appended text follows the separator; the "nicht
		/// registriert" text below ends the same way.
		/// </summary>
		internal const string Meldung_Grundgeruest_BefehlNichtValide = "Befehl nicht gültig: ";
		/// <summary>
		/// Three placeholders, with the second and third inside the parentheses: a, b and c give "a
		/// (b, c)".
		/// </summary>
		internal const string Meldung_Grundgeruest_EinstellungFormat = "{0} ({1}, {2})";
		internal const string Meldung_Grundgeruest_FehlerAusfuehren = "Fehler beim Ausführen des Befehls";
		internal const string Meldung_Grundgeruest_NichtRegistriert = "Befehl nicht registriert: ";
		internal const string Meldung_Grundgeruest_Protokoll = "Protokolleintrag konnte nicht aufgenommen werden";
		internal const string Meldung_Grundgeruest_RegistrierenNewll = "Leerer Befehl kann nicht registriert werden";
		internal const string Protokoll_XMLDatei = "Protokoll_";
		internal const string Verzeichnis_Grundgeruest_Protokoll = "Protokoll";
		internal const string Wurzelelement_Grundgeruest_Protokoll = "Protokoll";
		internal const string XmlDATEI_ERWEITERUNG = ".xml";
		internal const string Zeichen_Grundgeruest_Trenner = ":";
		internal const string Zeichen_Grundgeruest_TrennerEinheit = ".";
		internal const string Zeichen_Schraegstrich = "/";
	}
}
