using System;

namespace Sollavex.Programm.Aktualisierung.DateiDownloader
{
    /// <summary>
    /// Eine Schnittstelle zum Herunterladen von Dateien aus dem Internet.
    /// </summary>
    public interface IDateiDownloader : IDisposable
    {
        /// <summary>
        /// Wird ausgelöst wenn eine Datei versucht wurde herunterzuladen.
        /// </summary>
        event EventHandler<DateiLadenAbgeschlossenArgs> DateiLadenAbgeschlossen;

        /// <summary>
        /// Wird ausgelöst wenn ein Fortschritt beim Herunterladen erreicht wurde.
        /// </summary>
        event EventHandler<DateiLadenFortschrittsÄnderungArgs> DateiLadenFortschrittsÄnderung;

        /// <summary>
        /// Zuständig zum Auflösen von Domänennamen wenn normale Systemauflösung nicht funktioniert.
        /// </summary>
        IDnsRückfallAuflöser DnsRückfallAuflöser { get; set; }

        /// <summary>
        /// Stell die Verzögerung zwischen Versuchen ein.
        /// </summary>
        TimeSpan VerzögerungZwischenVersuchen { get; set; }

        /// <summary>
        /// Stell die Wartezeitüberschreitung ein.
        /// </summary>
        TimeSpan MaximaleWarteZeitüberschreitung { get; set; }

        /// <summary>
        /// Stell die maximale Anzahl der Ladeversuche genau einer Datei ein.
        /// </summary>
        int MaximaleAnzahlVersuchen { get; set; }

        /// <summary>
        /// Der Wert der die Anzahl der Bytes die vom Server heruntergeladen wurden kapselt.
        /// </summary>
        long BytesEmpfangen { get; }

        /// <summary>
        /// Der Wert der die Anzahl der Bytes die vom Server heruntergeladen werden sollen kapselt.
        /// </summary>
        long BytesGesamtZuEmpfangen { get; }

        /// <summary>
        /// Startet einen Download einer Datei.
        /// </summary>
        void LadeDateiAsync(Uri quelle, string zielPfad);

        /// <summary>
        /// Startet einen Download einer Datei die in den angegebenen Ordner gespeichert wird. Name wird durch einen Server geliefert.
        /// </summary>
        void LadeDateiBewahreServerNameAsync(Uri quelle, string zielOrdner);

        /// <summary>
        /// Bricht den Download einer Datei ab.
        /// </summary>
        void BrecheLadenAbAsync();
    }
}
