/*
 * Holds one point as a WCF data contract, with Cartesian X, Y and Z, geographic longitude,
 * latitude and height, and a flag for lying inside the enclosing object, and formats all of them
 * as one text line.
 */
using System.Runtime.Serialization;

namespace Sollavex.Service.Befehle
{

    [DataContract(Namespace = "http://sollavex.example/WCF")]
    public class CADPunkt : Basis
    {
        private double x;
        [DataMember]
        public double X
        {
            get => x;
            set => x = value;
        }

        private double y;
        [DataMember]
        public double Y
        {
            get => y;
            set => y = value;
        }

        private double z;
        [DataMember]
        public double Z
        {
            get => z;
            set => z = value;
        }

        /// <summary>
        /// The private field names differ from the property names, but serialization uses the
        /// property names because DataMember sits on the properties.
        /// </summary>
        private double lon;
        [DataMember]
        public double GeografischeLänge
        {
            get => lon;
            set => lon = value;
        }

        private double lat;
        [DataMember]
        public double GeografischeBreite
        {
            get => lat;
            set => lat = value;
        }

        private double hoehe;
        [DataMember]
        public double Höhe
        {
            get => hoehe;
            set => hoehe = value;
        }
        private bool inHülle;
        [DataMember]
        public bool InUmschliessendem
        {
            get => inHülle;
            set => inHülle = value;
        }

        /// <summary>
        /// Static, so it is not serialized with a point, and it lists three type labels.
        /// </summary>
        public static string[] TypDefinition = { "CAD", "LAT_LON", "RAW" };

        public override string ToString()
        {
            return $"Typ:{Typ} X:{X} Y:{Y} Z:{Z} Lon:{GeografischeLänge} Lat:{GeografischeBreite} Höhe:{Höhe} inHülle:{InUmschliessendem}";
        }
        /// <summary>
        /// Gives the same text as ToString but starts on a new line with a title, which CADObjekt
        /// uses to tag insertion point, extents, points, scale and rotation.
        /// </summary>
        public string ToString(string titel)
        {
            return $"\r\n{titel} Typ:{Typ} X:{X} Y:{Y} Z:{Z} Lon:{GeografischeLänge} Lat:{GeografischeBreite} Höhe:{Höhe} inHülle:{InUmschliessendem}";
        }
    }

}
