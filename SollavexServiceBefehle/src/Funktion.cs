using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Sollavex.Service.Befehle
{
    /// <summary>
    /// Informationen zu einer Funktion
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/WCF")]
    public class Funktion : Basis
    {
        #region Eigenschaften

        /// <summary>
        /// lParameter
        /// </summary>
        private List<Wert> lParameter;

        /// <summary>
        /// Parameter der Funktion
        /// </summary>
        [DataMember]
        public List<Wert> Parameter
        {
            // This list may be null after deserialization when the sender omits it.
            get { return lParameter; }
            set { lParameter = value; }
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Erstellt eine Zeichenkette, die das Objekt beschreibt
        /// </summary>
        /// <returns>Zeichenkette</returns>
        public override string ToString()
        {
            // Name and Typ open the description, and a null value contributes empty text.
            string s = "Funktion: [" + this.Name + ", Typ: " + this.Typ;

            // Each parameter is appended in order with a "Parameter:" label. A null or empty list
            // adds nothing.
            if (this.Parameter != null)
                s = this.Parameter.Aggregate(s, (current, parameter) => current + parameter.ToString("Parameter:"));

            return s + "]";
        }

        #endregion
    }
}
