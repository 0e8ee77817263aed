namespace Sollavex.CAD.EngineDWG.Elemente
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Definition eines Punktes mit den zugehörigen Attributen
    /// </summary>
    [DataContract(Namespace = "http://sollavex.example/WCF")]
    internal class CADPunkt
    {
        /// <summary>
        /// Mögliche Typen des Punktes
        /// </summary>
        public static string[] TypDefinition = new string[] { btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17282), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17306), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(17332) };

        /// <summary>
        /// Typ des Punktes
        /// </summary>
        [DataMember]
        public string Typ
        {
            // Serialized under its own name via DataMember; renaming the property changes the wire
            // contract for every data contract client.
            get;
            set;
        }

        /// <summary>
        /// X-Koordinate
        /// </summary>
        [DataMember]
        public double X
        {
            get;
            set;
        }

        /// <summary>
        /// Y-Koordinate
        /// </summary>
        [DataMember]
        public double Y
        {
            get;
            set;
        }

        /// <summary>
        /// Z-Koordinate
        /// </summary>
        [DataMember]
        public double Z
        {
            get;
            set;
        }

        /// <summary>
        /// Umgerechnete geographische Länge (optional)
        /// </summary>
        [DataMember]
        public double GeografischeLänge
        {
            // Optional: a point with no conversion keeps the double default of 0, which cannot be
            // told apart from a real value of 0.
            get;
            set;
        }

        /// <summary>
        /// Umgerechnete geographische Breite (optional)
        /// </summary>
        [DataMember]
        public double GeografischeBreite
        {
            get;
            set;
        }

        /// <summary>
        /// Umgerechnete Höhe (optional)
        /// </summary>
        [DataMember]
        public double Höhe
        {
            get;
            set;
        }

        /// <summary>
        /// Ist der Punkt innerhalb des umschliessenden Polylien
        /// </summary>
        [DataMember]
        public bool InUmschliessendem
        {
            // Set by the caller; nothing in this class checks the point against an outline, so the
            // flag is only as current as its last assignment.
            get;
            set;
        }

        /// <summary>
        /// Standard-Konstruktor
        /// </summary> 
        public CADPunkt()
        {
        }
    }
}
