using System;

namespace Sollavex.Programm.Aktualisierung.DateiDownloader
{
    /// <summary>
    /// Ist eine Schnittstelle zum Auflösen von einem DNS Domänennamen wenn ein Rückfall auflösen angewendet wurde wenn Systemauflösung nicht funktioniert hat.
    /// </summary>
    public interface IDnsRückfallAuflöser
    {
        /// <summary>
        /// Löst der domänen Name auf der in <paramref name="uri"/> gespeichert ist auf.
        /// </summary>
        /// <param name="uri">Im Host muss der Domänenname ohne ^ gespeichert sein.</param>
        /// <returns>Passt den <see cref="Uri"/> an.</returns>
        Uri LöseAuf(Uri uri);
    }
}
