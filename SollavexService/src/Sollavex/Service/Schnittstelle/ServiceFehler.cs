using System;
using System.Runtime.Serialization;

namespace Sollavex.Service.Schnittstelle
{
    /// <summary>
    /// Datenobjekt, das bei einem Fehler an den Client gegeben wird.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/WCF")]
    public class ServiceFehler
    {
        #region Ctor
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public ServiceFehler()
        {
            // Die Zeit, zu denen der fehler passiert ist
            this.Zeitstempel = System.DateTime.UtcNow;
        }
        #endregion
        #region Eigenschaften
        /// <summary>
        /// Ein Code, der auf der Klientenseite einen für die Anwendung angepassten Fehlercode erzeugen kann.
        /// </summary>
        [DataMember]
        public int Code { get; set; }
        /// <summary>
        /// Beschreibung des aufgetretenen Fehlers.
        /// </summary>
        [DataMember]
        public string Beschreibung { get; set; }
        /// <summary>
        /// Die Zeit, an welchem der Fehler auftrat.
        /// </summary>
        [DataMember]
        public System.DateTime Zeitstempel { get; private set; }
        #endregion
    }
}
