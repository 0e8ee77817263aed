using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollavex.Service.Befehle;

namespace Sollavex.Service.Schnittstelle
{
    /// <summary>
    /// Event-Daten für die Callbacks vom WCF-Dienst
    /// </summary>
    public class CallbackEventArgs : EventArgs
    {
        #region Ctor
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public CallbackEventArgs()
        {
            // Zeitpunkt der Erstellung
            this.Timestamp = System.DateTime.Now;
        }
        #endregion

        #region Eigenschaften
        
        /// <summary>
        /// Identifizierung des Übergebenden Servers.
        /// </summary>
        /// <value>Der Anmeldename</value>
        public string Sender { get; set; }
        /// <summary>
        /// Gibt den Informationstext an, der per Event übertragen wird.
        /// </summary>
        /// <value>Der gesendete text</value>
        public string Text { get; set; }
        /// <summary>
        /// Der Zeitpunkt, zu dem die Event-Daten erstellt wurden.
        /// </summary>
        /// <value>Erstellungszeitpunkt</value>
        public System.DateTime Timestamp { get; private set; }
        /// <summary>
        /// Der Zeitpunkt, zu dem die Event-Daten erstellt wurden.
        /// </summary>
        /// <value>formatierter Text mit Datum und Uhrzeit</value>
        public string TimestampText
        {
            // NoInlining keeps the getter a separate method in the call stack.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Uses the local time taken at construction, for example 03.07.2024 14:05:09. The
                // 24-hour format has no AM/PM marker, but the date and time separators still come
                // from the current culture.
                return this.Timestamp.ToString("dd.MM.yyyy HH:mm:ss");
            }
        }
        /// <summary>
        /// Der übertragene Befehl.
        /// </summary>
        public Befehl Befehl { get; set; }
        /// <summary>
        /// Die Liste der verbundenen Clients.
        /// </summary>
        public List<string> ClientsListe { get; set; }
        #endregion
    }
}
