/*
 * Groups a CADFarbe and a CADLinie for a hatch as a WCF data contract, and renders them after a
 * Schraffur heading.
 */
using System.Runtime.Serialization;

namespace Sollavex.Service.Befehle
{
    [DataContract(Namespace = "http://sollavex.example/WCF")]
    public class CADSchraffur : Basis
    {
        private CADFarbe farbe;
        [DataMember]
        public CADFarbe Farbe
        {
            get => farbe;
            set => farbe = value;
        }
        private CADLinie linie;
        [DataMember]
        public CADLinie Linie
        {
            get => linie;
            set => linie = value;
        }
        public override string ToString()
        {
            // The leading line break puts the heading on its own line when CADObjekt appends this
            // text, and null parts are skipped.
            string text = $"\r\nSchraffur";
            if (Farbe != null)
            {
                text += Farbe;
            }
            if (Linie != null)
            {
                text += Linie;
            }
            return text;
        }
    }
}
