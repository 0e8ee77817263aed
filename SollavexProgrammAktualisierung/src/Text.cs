/*
 * Holds the German messages of the program update as constants, together with a separator and two
 * composite format strings.
 */
namespace Sollavex.Programm.Aktualisierung
{
	/// <summary>
	/// Texte der Programmaktualisierung.
	/// </summary>
	internal static class Text
	{
		internal const string AktualisierungEinstellungDatei = "Die Einstellungsdatei der Aktualisierung wurde nicht gefunden";
		internal const string AktualisierungEinstellungEinlesen = "Die Einstellungen der Aktualisierung konnten nicht eingelesen werden";
		internal const string AktualisierungEinstellungLizenz = " (Aktualisierung)";
		internal const string AktualisierungEinstellungSpeichern = "Die Einstellungen der Aktualisierung konnten nicht gespeichert werden";
		internal const string AktualisierungEinstellungSpeichernException = "Fehler beim Speichern der Einstellungen der Aktualisierung";
		internal const string AktualisierungEinstellungStrichpunkt = "; ";
		internal const string AktualisierungEinstellungUnbekannterKnoten = "Unbekannter Knoten: ";
		internal const string AktualisierungEinstellungUnbekanntesAttribut = "Unbekanntes Attribut: ";
		/// <summary>
		/// Five placeholders, the first two joined by a dot and the rest by spaces: 1, 2, a, b and
		/// c give "1.2 a b c".
		/// </summary>
		internal const string InstallationsdateiToString = "{0}.{1} {2} {3} {4}";
		/// <summary>
		/// Values x, y and z give "x / y: z".
		/// </summary>
		internal const string ToStringWertText = "{0} / {1}: {2}";
	}
}
