namespace Sollavex.Service.Befehle
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CADLinie werden zum Schraffieren benutzt.
    /// </summary>
    [DataContract(Namespace = "http://cadservice.example/WCF")]
    public class CADLinie : Basis
    {
        /// <summary>
        /// Breite // Dicke  Einheit ist in mm vom Drucker/Milling ausgehen
        /// </summary>
        [DataMember]
        public double Stärke { get; set; }

        /// <summary>
        /// -1 bis 1 Werte erlaubt  0 = een strich / 1 = 1/2 leerlinie
        /// </summary>
        [DataMember]
        public double Faktor { get; set; }

        /// <summary>
        /// Winkel der Schraffur
        /// </summary>
        [DataMember]
        public double Winkel { get; set; }

        /// <summary>
        /// Größe der Schraffur
        /// </summary>
        [DataMember]
        public double Skalierung { get; set; }

        /// <summary>
        /// Das Kachelmuster 
        /// </summary>
        [DataMember]
        public CADSchraffur Schraffur { get; set; }

        /// <summary>
        /// Builds a single-line debug description of the line style and, when present, its hatch
        /// pattern.
        /// </summary>
        public override string ToString()
        {
            // "Winkel:" and "Skalierung:" have no leading space, so each label runs straight on
            // from the previous number.
            string all = "CADLinie: " + Typ + " StrichStärke: " + Stärke + " LinienFaktor: " + Faktor + "Winkel: " + Winkel + "Skalierung: " + Skalierung;

            // Schraffur may be null when the line has no hatch; the check keeps ToString from
            // throwing.
            if (Schraffur != null)
            {
                all += Schraffur.ToString();
            }

            return all;
        }
    }
}
