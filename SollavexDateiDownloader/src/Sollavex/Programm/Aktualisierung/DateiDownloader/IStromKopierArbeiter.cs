/*
 * Declares a contract for copying a source stream into a target stream of a given byte size, with
 * progress and completion reported through events and a cancel method.
 */
using System;
using System.IO;

namespace Sollavex.Programm.Aktualisierung.DateiDownloader
{
    internal interface IStromKopierArbeiter
    {
        event EventHandler<StromKopierenAbgeschlossenArgs> Abgeschlossen;

        event EventHandler<StromKopierenFortschrittArgs> FortschrittGeändert;

        long Position { get; }

        void KopiereAsync(Stream quelle, Stream ziel, long größeInBytes);

        void BrecheAb();
    }
}
