using System;
using System.Net;

namespace Sollavex.Programm.Aktualisierung.DateiDownloader
{
    /// <summary>
    /// Eine Schnittstelle zum Ablegen und Abfragen des geladenen Zwischenspeichers.
    /// </summary>
    public interface ILadePuffer
    {
        /// <summary>
        /// Macht einen Eintrag im Puffer ungültig.
        /// </summary>
        /// <param name="uri">Ungültig machen.</param>
        void MacheUngültig(Uri uri);

        /// <summary>
        /// Legt eine Datei im Puffer ab.
        /// </summary>
        /// <param name="uri">Quelle.</param>
        /// <param name="pfad">Festplatten Pfad.</param>
        /// <param name="headers">Zu speichernde Header.</param>
        void FügeHinzu(Uri uri, string pfad, WebHeaderCollection headers);

        /// <summary>
        /// Prüft ob ein <paramref name="uri"/> im Puffer vorhanden ist.
        /// </summary>
        /// <param name="uri">Quelle.</param>
        /// <param name="headers">Headers vom Quellserver.</param>
        /// <returns>Pfad bei Erfolg sonst <see cref="string.Empty"/>. </returns>
        string Erhalte(Uri uri, WebHeaderCollection headers);
    }
}
