using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Sollavex.Service.Befehle
{
    /// <summary>
    /// Informationen zur Ansicht einer Zeichnung
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/WCF")]
    public class CADAnsicht : Basis
    {
        #region Eigenschaften

        /// <summary>
        /// m_dRollwinkel
        /// </summary>
        private double m_dRollwinkel;

        /// <summary>
        /// Drehung zur der Horizontalen
        /// </summary>
        [DataMember]
        public double Rollwinkel
        {
            get { return m_dRollwinkel; }
            set { m_dRollwinkel = value; }
        }

        /// <summary>
        /// m_dHoehe
        /// </summary>
        private double m_dHoehe;

        /// <summary>
        /// Höhe des "orthogonalen" Ausschnitts
        /// </summary>
        [DataMember]
        public double Höhe
        {
            get { return m_dHoehe; }
            set { m_dHoehe = value; }
        }

        /// <summary>
        /// m_dBreite
        /// </summary>
        private double m_dBreite;

        /// <summary>
        /// Breite des "orthogonalen" Ausschnitts
        /// </summary>
        [DataMember]
        public double Breite
        {
            get { return m_dBreite; }
            set { m_dBreite = value; }
        }

        /// <summary>
        /// m_dPerspektive
        /// </summary>
        private double m_dPerspektive;

        /// <summary>
        /// Die Perspektive des CAD-Modells
        /// </summary>
        [DataMember]
        public double Perspektive
        {
            get { return m_dPerspektive; }
            set { m_dPerspektive = value; }
        }

        /// <summary>
        /// Die Brennweite der CAD-Kamera
        /// </summary>
        private double m_dBrennweite;

        /// <summary>
        /// Brennweite
        /// </summary>
        [DataMember]
        public double Brennweite
        {
            get { return m_dBrennweite; }
            set { m_dBrennweite = value; }
        }


        /// <summary>
        /// m_dBlickfeld
        /// </summary>
        private double m_dBlickfeld;

        /// <summary>
        /// Blickfeld
        /// </summary>
        [DataMember]
        public double Blickfeld
        {
            get { return m_dBlickfeld; }
            set { m_dBlickfeld = value; }
        }

        /// <summary>
        /// m_dVordererSchnitt
        /// </summary>
        private double m_dVordererSchnitt;

        /// <summary>
        /// Entfernung des vorderen Schnitts
        /// </summary>
        [DataMember]
        public double VordererSchnitt
        {
            // This is the distance of the front clipping plane. It is written exactly as received,
            // with no range check against HintererSchnitt.
            get { return m_dVordererSchnitt; }
            set { m_dVordererSchnitt = value; }
        }

        /// <summary>
        /// m_dHintererSchnitt
        /// </summary>
        private double m_dHintererSchnitt;

        /// <summary>
        /// Entfernung des hinteren Schnitts
        /// </summary>
        [DataMember]
        public double HintererSchnitt
        {
            get { return m_dHintererSchnitt; }
            set { m_dHintererSchnitt = value; }
        }

        /// <summary>
        /// m_bUmschliessende
        /// </summary>
        private bool m_bUmschliessende;

        /// <summary>
        /// Ist die Ansicht umschließend?
        /// </summary>
        [DataMember]
        public bool Umschliessende
        {
            // This flag is logged as the last of the scalar settings, just before the points.
            get { return m_bUmschliessende; }
            set { m_bUmschliessende = value; }
        }

        /// <summary>
        /// lAusmaße
        /// </summary>
        private List<CADPunkt> lAusmaße;

        /// <summary>
        /// Ausmaße der Ansicht
        /// </summary>
        [DataMember]
        public List<CADPunkt> Ausmaße
        {
            // This list holds the view extents as points. It may be null after deserialization if
            // the sender left it out, so callers must check it before enumerating.
            get { return lAusmaße; }
            set { lAusmaße = value; }
        }

        /// <summary>
        /// m_pZiel
        /// </summary>
        private CADPunkt m_pZiel;

        /// <summary>
        /// Ziel der Ansicht
        /// </summary>
        [DataMember]
        public CADPunkt Ziel
        {
            // This is the point the view looks at. It is null unless set, and ToString skips it in
            // that case.
            get { return m_pZiel; }
            set { m_pZiel = value; }
        }

        /// <summary>
        /// m_pKamera
        /// </summary>
        private CADPunkt m_pKamera;

        /// <summary>
        /// CAD-Kamera für die Ansicht
        /// </summary>
        [DataMember]
        public CADPunkt Kamera
        {
            // This is the camera position for the view. It is null unless set, and ToString skips
            // it in that case.
            get { return m_pKamera; }
            set { m_pKamera = value; }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Erstellt eine Zeichenkette, die das Objekt beschreibt
        /// </summary>
        /// <returns>Zeichenkette</returns>
        public override string ToString()
        {
            // Name and the numeric settings are always written. The list and point parts after
            // them are appended only when present, so a partially filled view can still be logged
            // without a null dereference.
            string s = "CADAnsicht: [" + this.Name + ", Rollwinkel: " + this.Rollwinkel + ", Höhe: " + this.Höhe + ", Breite: " + this.Breite +
                ", Perspektive: " + this.Perspektive + ", Brennweite: " + this.Brennweite + ", Blickfeld: " + this.Blickfeld +
                ", Vorderer Schnitt: " + this.VordererSchnitt + ", Hinterer Schnitt: " + this.HintererSchnitt + ", Umschließende: " +
                this.Umschliessende;
            // Each extent point is appended in list order with its own "Ausmaße:" label. An empty
            // list adds nothing, and a null list is skipped.
            if (this.Ausmaße != null)
                s = this.Ausmaße.Aggregate(s, (current, ausmaße) => current + ausmaße.ToString("Ausmaße:"));
            // The target and camera points are appended directly after the extents with no
            // separating text, in the order target first, then camera.
            if (this.Ziel != null)
                s += this.Ziel.ToString();
            if (this.Kamera != null)
                s += this.Kamera.ToString();
            return s;
        }

        #endregion
    }
}
