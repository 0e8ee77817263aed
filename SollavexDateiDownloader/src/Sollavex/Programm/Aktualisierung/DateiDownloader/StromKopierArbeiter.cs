/*
 * Copies one stream into another on a thread-pool thread in 81920-byte chunks. It raises a
 * progress event after every chunk and one completion event at the end, both on that worker
 * thread. BrecheAb only sets a flag, which the loop checks before each read.
 */
using System;
using System.IO;
using System.Threading;

namespace Sollavex.Programm.Aktualisierung.DateiDownloader
{
    /// <summary>
    /// Kopiert einen Strom in einem Hintergrundthread in einen anderen.
    /// </summary>
    internal class StromKopierArbeiter : IStromKopierArbeiter
    {
        private volatile bool _abbrechen;

        public event EventHandler<StromKopierenAbgeschlossenArgs> Abgeschlossen;

        public event EventHandler<StromKopierenFortschrittArgs> FortschrittGeändert;

        public long Position { get; private set; }

        public void KopiereAsync(Stream quelle, Stream ziel, long größeInBytes)
        {
            _abbrechen = false;
            // Resets the state so the instance can be reused. Position is read concurrently
            // through the downloader's BytesEmpfangen.
            Position = 0;
            ThreadPool.QueueUserWorkItem(_ => Kopiere(quelle, ziel, größeInBytes));
        }

        public void BrecheAb()
        {
            _abbrechen = true;
        }

        private void Kopiere(Stream quelle, Stream ziel, long größeInBytes)
        {
            var zustand = AbgeschlossenheitsZustand.Erfolgreich;
            Exception fehler = null;
            try
            {
                var puffer = new byte[81920];
                int gelesen;
                while (!_abbrechen && (gelesen = quelle.Read(puffer, 0, puffer.Length)) > 0)
                {
                    ziel.Write(puffer, 0, gelesen);
                    Position += gelesen;
                    FortschrittGeändert?.Invoke(this, new StromKopierenFortschrittArgs(Position));
                }
                // A cancel takes precedence over the size check. With a known size of 1000 bytes
                // and only 800 copied, EndOfStreamException is thrown and turned into
                // Fehlgeschlagen below.
                if (_abbrechen)
                    zustand = AbgeschlossenheitsZustand.Abgebrochen;
                // Eine bekannte Größe (nicht negativ) muss ganz angekommen sein.
                else if (größeInBytes >= 0 && Position != größeInBytes)
                    throw new EndOfStreamException();
            }
            catch (Exception exception)
            {
                zustand = AbgeschlossenheitsZustand.Fehlgeschlagen;
                fehler = exception;
            }
            Abgeschlossen?.Invoke(this, new StromKopierenAbgeschlossenArgs(zustand, fehler));
        }
    }
}
