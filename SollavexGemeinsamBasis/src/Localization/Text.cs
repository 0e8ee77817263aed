namespace Sollavex.Gemeinsam.Basis.Localization
{
	/// <summary>
	/// Texte der Meldungen beim Laden und Speichern der Einstellungen.
	/// </summary>
	internal static class Text
	{
		internal const string Speicherort_kann_nicht_geladen_werden = "Die Einstellungen können nicht geladen werden: ";
		internal const string Speicherort_kann_nicht_gespeichert_werden = "Die Einstellungen können nicht gespeichert werden: ";
	}
}
