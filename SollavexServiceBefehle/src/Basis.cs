namespace Sollavex.Service.Befehle
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Basis für Wert, Linie und Farbe
    /// </summary>
    [DataContract(Namespace = "http://cadservice.example/WCF")]
    public class Basis
    {
        /// <summary>
        /// kam durch programmieren
        /// muss in ordentlichen Zielpfade liegen
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        
        /// <summary>
        /// identifikation im System
        /// </summary>
        [DataMember]
        public string ID { get; set; }

        /// <summary>
        /// identifikation
        /// </summary>
        [DataMember]
        public string GUID { get; set; }

        /// <summary>
        /// Beschreibung, die beim Anklickwächseln in Combobox aufgelistet wird.
        /// Manchmal auch nicht nötig
        /// </summary>
        [DataMember]
        public string Beschreibung { get; set; }

        /// <summary>
        /// Typen von Wert eingeschrenkt.
        /// </summary>
        [DataMember]
        public string Typ { get; set; }


        /// <summary>
        /// Zeit is serialized as free text; no format is enforced here.
        /// </summary>
        [DataMember]
        public string Zeit { get; set; }

        /// <summary>
        /// The base check accepts every instance; derived types may override it to add their own
        /// rules.
        /// </summary>
        public virtual bool Validiere()
        {
            return true;
        }

        /// <summary>
        /// Debug form of ID, name and description separated by single spaces; null members appear
        /// as empty text, giving extra spaces.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2}", ID, Name, Beschreibung);
        }
    }
}
