namespace Sollavex.Service.Befehle
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Wert werden von der Musterentwicklung benutzt für Deausgabensteuerung.
    /// </summary>
    [DataContract(Namespace = "http://cadservice.example/WCF")]
    public class Wert : Basis
    {
        
        /// <summary>
        /// Wert in Typ ausgegeben
        /// </summary>
        [DataMember]
        public string Inhalt { get; set; }

        /// <summary>
        /// Einheit des Inhalt
        /// </summary>
        [DataMember]
        public string Einheit { get; set; }

        /// <summary>
        /// definiert aus welchem Inhalt der Wert kommt
        /// </summary>
        [DataMember]
        public string Definition { get; set; }

        /// <summary>
        /// Ursprung vom Musterentwickler durch Name Eingabeformular bestimmt
        /// </summary>
        [DataMember]
        public string Ursprung { get; set; }

        /// <summary>
        /// Gibt an, wenn Wert in Umschleißlinie ist. Dann wird er von Umschleißlinie erzeugt
        /// </summary>
        [DataMember]
        public bool InUmschliessendem { get; set; }
        
        /// <summary>
        /// zur wieder Erkennung
        /// </summary>
        [DataMember]
        public Synchronisierung Synchronisierung { get; set; }
        
        /// <summary>
        /// Debug description headed "Wert:"; it matches ToString(titel) except for the heading, so
        /// changes to one should be mirrored in the other.
        /// </summary>
        public override string ToString()
        {
            // String concatenation turns null Inhalt, Einheit, Definition or Ursprung into empty
            // text, so unset fields show as blank labels.
            string all = "Wert: " + Name + " Typ: " + Typ + " Inhalt: " + Inhalt + " Einheit: " + Einheit + " Definition: " + Definition + " Ursprung: " + Ursprung + " InUmschlieselinie: " + InUmschliessendem;
            
            // Synchronisierung is optional; its text is appended only when it is set, with no
            // separator.
            if (this.Synchronisierung != null)
            {
                all += this.Synchronisierung.ToString();
            }

            return all;
        }

        /// <summary>
        /// To String Aufruf mit anderen Überschrift zum Debug
        /// </summary>
        /// <param name="titel">
        /// Der Titel.
        /// </param>
        /// <returns>
        /// Info String
        /// </returns>
        public string ToString(string titel)
        {
            // Same layout as ToString(), with the caller's title in place of "Wert"; a null titel
            // gives a line starting with ": ".
            string all = titel + ": " + Name + " Typ: " + Typ + " Inhalt: " + Inhalt + " Einheit: " + Einheit + " Definition: " + Definition + " Ursprung: " + Ursprung + " InUmschlieselinie: " + InUmschliessendem;

            // The null check mirrors ToString(), so both variants stay safe when Synchronisierung
            // is unset.
            if (this.Synchronisierung != null)
            {
                all += this.Synchronisierung.ToString();
            }

            return all;
        }
    }
}
