/*
 * Event argument types that carry progress positions and completion states from the stream copier
 * and the downloader to their listeners.
 */
using System;

namespace Sollavex.Programm.Aktualisierung.DateiDownloader
{
    public class DateiLadenAbgeschlossenArgs : EventArgs
    {
        public DateiLadenAbgeschlossenArgs(AbgeschlossenheitsZustand zustand, string dateiPfad, Exception fehler)
        {
            Zustand = zustand;
            DateiPfad = dateiPfad;
            Fehler = fehler;
        }

        public AbgeschlossenheitsZustand Zustand { get; }

        /// <summary>
        /// Null when the download failed before a target path was determined.
        /// </summary>
        public string DateiPfad { get; }

        /// <summary>
        /// Null after a successful copy. A cancel can still carry an exception when it was raised
        /// before copying started.
        /// </summary>
        public Exception Fehler { get; }
    }

    public class DateiLadenFortschrittsÄnderungArgs : EventArgs
    {
        public DateiLadenFortschrittsÄnderungArgs(long bytesEmpfangen, long bytesGesamtZuEmpfangen)
        {
            BytesEmpfangen = bytesEmpfangen;
            BytesGesamtZuEmpfangen = bytesGesamtZuEmpfangen;
        }

        public long BytesEmpfangen { get; }

        public long BytesGesamtZuEmpfangen { get; }

        public int ProgressPercentage
        {
            // Multiplies before dividing, in long arithmetic: 512 of 2048 bytes gives 25. An
            // unknown or zero total gives 0.
            get { return BytesGesamtZuEmpfangen > 0 ? (int)(BytesEmpfangen * 100 / BytesGesamtZuEmpfangen) : 0; }
        }
    }

    public class StromKopierenAbgeschlossenArgs : EventArgs
    {
        public StromKopierenAbgeschlossenArgs(AbgeschlossenheitsZustand zustand, Exception fehler)
        {
            Zustand = zustand;
            Fehler = fehler;
        }

        public AbgeschlossenheitsZustand Zustand { get; }

        public Exception Fehler { get; }
    }

    public class StromKopierenFortschrittArgs : EventArgs
    {
        public StromKopierenFortschrittArgs(long position)
        {
            Position = position;
        }

        public long Position { get; }
    }
}
