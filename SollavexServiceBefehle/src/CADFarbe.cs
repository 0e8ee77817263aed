namespace Sollavex.Service.Befehle
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CADFarbe werden zum Schraffieren benutzt.
    /// 
    /// Farbwerte von 0-255 in RGBA
    /// 
    /// Schraffur ist die einzelne Schraffurkachelgeometrie und ihre muster
    ///
    /// Einheit ist in mm vom Drucker/Milling ausgehen
    /// </summary>
    [DataContract(Namespace = "http://cadservice.example/WCF")]
    public class CADFarbe : Basis
    {
        /// <summary>
        /// Typen von Farben, die gibt es.
        /// </summary>
        public static string[] FarbTypen = new[]
                                               {
                                                   "RGBA", "H", "AciIndex", "AciColor"
                                               };

        /// <summary>
        /// hexadezimale Index in AciColors von AutoCad
        /// </summary>
        [DataMember]
        public byte Index { get; set; }

        /// <summary>
        /// Rot Farben 0-255
        /// </summary>
        [DataMember]
        public byte Red { get; set; }

        /// <summary>
        /// Grün Farben 0-255
        /// </summary>
        [DataMember]
        public byte Green { get; set; }

        /// <summary>
        /// Blau Farben 0-255
        /// </summary>
        [DataMember]
        public byte Blue { get; set; }

        /// <summary>
        /// Alpha Farben 0-255
        /// </summary>
        [DataMember]
        public byte Alpha { get; set; }

        /// <summary>
        /// Das Kachelmuster 
        /// </summary>
        [DataMember]
        public CADSchraffur Schraffur { get; set; }

        /// <summary>
        /// Builds a single-line debug description: type, ACI index, the RGB channels and alpha as
        /// plain decimal byte values separated by spaces.
        /// </summary>
        public override string ToString()
        {
            string all = "CADFarbe: " + Typ + " Index: " + Index + " RGB: " + Red + " " + Green + " " + Blue + " A: " + Alpha;

            // The hatch pattern is optional, so a colour without one still describes itself
            // instead of failing on a null reference.
            if (Schraffur != null)
            {
                // The pattern text is appended with no separator, so it directly follows the alpha
                // value in the output.
                all += Schraffur.ToString();
            }

            return all;
        }
    }
}
