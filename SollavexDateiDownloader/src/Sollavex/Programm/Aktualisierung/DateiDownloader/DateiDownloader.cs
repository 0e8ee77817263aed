/*
 * Downloads one HTTP resource into a file on thread-pool threads and reports progress and the
 * final outcome through events. Starte captures the caller's SynchronizationContext. Lade opens
 * the response, creates the target file and hands both streams to a StromKopierArbeiter, whose
 * completion feeds Beende. Beende either sleeps and calls Lade again after a failed attempt or
 * posts the final event, and Melde routes every event through the captured context. The cancel
 * flag, the current worker and the current response are shared between these threads.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Sollavex.Programm.Aktualisierung.DateiDownloader
{
    /// <summary>
    /// Lädt eine Datei über HTTP in eine Zieldatei. Fortschritt und Ende werden über die Ereignisse
    /// im Kontext des Aufrufers gemeldet; fehlgeschlagene Versuche werden wiederholt.
    /// </summary>
    public class DateiDownloader : IDateiDownloader
    {
        /// <summary>
        /// Volatile because it is set from the caller's thread and read on the pool threads.
        /// </summary>
        private volatile bool _abgebrochen;
        private IStromKopierArbeiter _arbeiter;
        private WebResponse _antwort;
        private SynchronizationContext _kontext;

        public event EventHandler<DateiLadenAbgeschlossenArgs> DateiLadenAbgeschlossen;

        public event EventHandler<DateiLadenFortschrittsÄnderungArgs> DateiLadenFortschrittsÄnderung;

        public IDnsRückfallAuflöser DnsRückfallAuflöser { get; set; }

        public TimeSpan VerzögerungZwischenVersuchen { get; set; } = TimeSpan.FromSeconds(3);

        public TimeSpan MaximaleWarteZeitüberschreitung { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// With the default of 1, a failure is reported at once. With 3, attempts 1 to 3 run and
        /// the third failure is reported.
        /// </summary>
        public int MaximaleAnzahlVersuchen { get; set; } = 1;

        public long BytesEmpfangen
        {
            get { return _arbeiter?.Position ?? 0; }
        }

        public long BytesGesamtZuEmpfangen { get; private set; }

        public void LadeDateiAsync(Uri quelle, string zielPfad)
        {
            Starte(quelle, antwort => zielPfad);
        }

        public void LadeDateiBewahreServerNameAsync(Uri quelle, string zielOrdner)
        {
            // The target path is chosen only once the response exists, so the file name can come
            // from its headers.
            Starte(quelle, antwort => Path.Combine(zielOrdner, ServerName(antwort)));
        }

        public void BrecheLadenAbAsync()
        {
            _abgebrochen = true;
            _arbeiter?.BrecheAb();
        }

        public void Dispose()
        {
            BrecheLadenAbAsync();
            _antwort?.Close();
        }

        private void Starte(Uri quelle, Func<WebResponse, string> zielPfad)
        {
            _abgebrochen = false;
            // Without a captured context, a plain SynchronizationContext is used, whose Post runs
            // handlers on the thread pool.
            _kontext = SynchronizationContext.Current ?? new SynchronizationContext();
            ThreadPool.QueueUserWorkItem(_ => Lade(quelle, zielPfad, 1));
        }

        private void Lade(Uri quelle, Func<WebResponse, string> zielPfad, int versuch)
        {
            string pfad = null;
            Stream ziel = null;
            try
            {
                var anfrage = WebRequest.Create(quelle);
                // Timeout is in milliseconds: the default of 30 seconds gives 30000.
                anfrage.Timeout = (int)MaximaleWarteZeitüberschreitung.TotalMilliseconds;
                _antwort = anfrage.GetResponse();
                pfad = zielPfad(_antwort);
                // ContentLength is -1 when the server sends no length, and the worker then skips
                // its size check.
                BytesGesamtZuEmpfangen = _antwort.ContentLength;
                // A cancel that arrived while waiting for the response ends the attempt before any
                // file is created.
                if (_abgebrochen)
                    throw new OperationCanceledException();
                ziel = File.Create(pfad);
                var arbeiter = new StromKopierArbeiter();
                arbeiter.FortschrittGeändert += (s, e) => Melde(DateiLadenFortschrittsÄnderung, new DateiLadenFortschrittsÄnderungArgs(e.Position, BytesGesamtZuEmpfangen));
                arbeiter.Abgeschlossen += (s, e) =>
                {
                    ziel.Close();
                    _antwort.Close();
                    // Runs on the worker's thread, so a retry started from Beende also continues
                    // there.
                    Beende(quelle, zielPfad, versuch, pfad, e.Zustand, e.Fehler);
                };
                _arbeiter = arbeiter;
                arbeiter.KopiereAsync(_antwort.GetResponseStream(), ziel, BytesGesamtZuEmpfangen);
            }
            catch (Exception exception)
            {
                ziel?.Close();
                _antwort?.Close();
                // Kann der Name nicht aufgelöst werden, geht der nächste Versuch an die Adresse des Rückfallauflösers.
                if (DnsRückfallAuflöser != null && (exception as WebException)?.Status == WebExceptionStatus.NameResolutionFailure)
                    quelle = DnsRückfallAuflöser.LöseAuf(quelle);
                // pfad is still null if the failure came before the target path was known.
                Beende(quelle, zielPfad, versuch, pfad, AbgeschlossenheitsZustand.Fehlgeschlagen, exception);
            }
        }

        private void Beende(Uri quelle, Func<WebResponse, string> zielPfad, int versuch, string pfad, AbgeschlossenheitsZustand zustand, Exception fehler)
        {
            // A cancel overrides any state, so a cancelled download is never retried.
            if (_abgebrochen)
                zustand = AbgeschlossenheitsZustand.Abgebrochen;
            if (zustand == AbgeschlossenheitsZustand.Fehlgeschlagen && versuch < MaximaleAnzahlVersuchen)
            {
                Thread.Sleep(VerzögerungZwischenVersuchen);
                Lade(quelle, zielPfad, versuch + 1);
                return;
            }
            Melde(DateiLadenAbgeschlossen, new DateiLadenAbgeschlossenArgs(zustand, pfad, fehler));
        }

        private void Melde<T>(EventHandler<T> ereignis, T args) where T : EventArgs
        {
            _kontext.Post(_ => ereignis?.Invoke(this, args), null);
        }

        /// <summary>
        /// Der Dateiname aus dem Content-Disposition-Kopf, sonst der letzte Teil der Adresse.
        /// </summary>
        private static string ServerName(WebResponse antwort)
        {
            var kopf = antwort.Headers["Content-Disposition"];
            return kopf != null ? new System.Net.Mime.ContentDisposition(kopf).FileName : Path.GetFileName(antwort.ResponseUri.LocalPath);
        }
    }
}
