using System;
using Sollavex.Gemeinsam.Logbuch;
namespace Sollavex.Programm.Aktualisierung
{
	/// <summary>
	/// Diese Klasse kapselt die Einstellungen des Programms.
	/// </summary>
	
	public class Einstellungen
	{
		
		/// <summary>
        /// Der Dateiname der serialisierten Konfiguration.
        /// </summary>
        
		public static string DateiName
		{
			
			get;
			
			set;
			
		}
		
		/// <summary>
		/// Filled on first access to Aktualisierung and stays null while loading fails.
		/// </summary>
		private static Aktualisierung _aktualisierung;
		
		/// <summary>
        /// Die Konfigurationsdaten des Programms.
        /// </summary>
        
		public static Aktualisierung Aktualisierung
		{
			
			get
			{
				// A failed load leaves the field null, so every later access tries to load the
				// file again.
				if (_aktualisierung == null)
					Lade();
			
				return _aktualisierung;
			}
		}
		
		private static void Lade()
		{
			try
			{
				var serialisierung = new Serialisierung();
				// DateiName must be set before the first access, because it is read only here.
				_aktualisierung = serialisierung.Lade(Einstellungen.DateiName);
			}
			catch (Exception exception)
			{
				Fehler.Info(exception, true);
			}
		}
		
		/// <summary>
        /// Speichert die Konfigurationsdaten des Programms.
        /// </summary>
        
		public static void Speichere()
		{
			try
			{
				var serialisierung = new Serialisierung();
				// Writes whatever is cached. If nothing was loaded yet, null is passed to the
				// serializer.
				serialisierung.Speichere(DateiName, _aktualisierung);
			}
			catch (Exception exception)
			{
				Fehler.Info(exception, true);
			}
		}
		
		/// <summary>
        /// Konstruktor.
        /// </summary>
        
		public Einstellungen()
		{
		}

	}
}
