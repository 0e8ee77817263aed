using System.Collections.Generic;

namespace Sollavex.CAD.EngineDWG
{
    /// <summary>
    /// Beinhaltet alle benötigten Informationen für das Lauguen in den CAD-Reader
    /// </summary>
    internal class DruckVorgaben
    {
        #region Eigenschaften

        /// <summary>
        /// Standard-Druckername
        /// </summary>
        public string StandardDrucker { get; set; }

        /// <summary>
        /// hochformat == false
        /// </summary>
        public bool HochFormat { get; set; }

        /// <summary>
        /// drehung um 180grad
        /// </summary>
        public bool Um180Drehen { get; set; }

        /// <summary>
        /// eDCAT_Extents
        /// </summary>
        public bool ZeichnungsAusschnitt { get; set; }

        /// <summary>
        /// Papierformate die zur Verfügung stehen
        /// </summary>
        public string PapierGröße { get; set; }

        /// <summary>
        /// The Darstellung.
        /// </summary>
        public string Darstellung { get; set; }

        /// <summary>
        /// Gets or sets the DarstellungsQualität.
        /// </summary>
        public string DarstellungsQualität { get; set; }

        /// <summary>
        /// Auflösung in DPI
        /// </summary>
        public string AuflösungDpi { get; set; }

        /// <summary>
        /// einpassen == true
        /// </summary>
        public bool Einpassen { get; set; }

        /// <summary>
        /// zentrieren == true
        /// </summary>
        public bool Zentrieren { get; set; }

        /// <summary>
        /// ausrichtung == 0.0
        /// </summary>
        public double AbstandX { get; set; }
        /// <summary>
        /// Together with AbstandX, these offsets only have an effect when Zentrieren is false; no
        /// default is set here, so both start at 0.0.
        /// </summary>
        public double AbstandY { get; set; }
        /// <summary>
        /// Unit name for AbstandX and AbstandY, kept as free text; it stays null until a caller
        /// sets it.
        /// </summary>
        public string AbstandIn { get; set; }

        /// <summary>
        /// plotstil
        /// </summary>
        public string PlotStilTabelle { get; set; }

        /// <summary>
        /// The ZeichnungsVorgabenverwenden.
        /// </summary>
        public bool ZeichnungsVorgabenVerwenden { get; set; }

        /// <summary>
        /// Gets or sets the Formate.
        /// </summary>
        public List<string> Formate { get; set; }
        #endregion

        #region Konstruktor
        /// <summary>
        /// Initialisiert eine neue Instanz vom "DruckVorgaben" 
        /// </summary>
        public DruckVorgaben()
        {
            // Only the quality gets a default. It is stored as the enum name, so "Normal" is the
            // value, not 2; a parse back with Enum.Parse must use the same spelling.
            DarstellungsQualität = DarstellungsQualitäten.Normal.ToString();
            // Formate starts as an empty list, never null, so callers can add or enumerate formats
            // without a null check.
            Formate = new List<string>();
        }
        #endregion

        #region öffentliche Enums

        /// <summary>
        /// Darstellungsarten für die Flächendarstellung
        /// </summary>
        public enum DarstellungsArten
        {
            /// <summary>
            /// Wieangezeigt
            /// </summary>
            WieAngezeigt = 0,
            /// <summary>
            /// Drahtkörper
            /// </summary>
            Drahtkörper = 1,
            /// <summary>
            /// Verborgen
            /// </summary>
            Verborgen = 2,
            /// <summary>
            /// Gerendert
            /// </summary>
            Gerendert = 3

        }

        /// <summary>
        /// Darstellungsqualitäten vom Papier
        /// </summary>
        public enum DarstellungsQualitäten
        {
            /// <summary>
            /// Entwurf
            /// </summary>
            Entwurf = 0,
            /// <summary>
            /// Voransicht
            /// </summary>
            Voransicht = 1,
            /// <summary>
            /// Normal
            /// </summary>
            Normal = 2,
            /// <summary>
            /// Präsentation
            /// </summary>
            Präsentation = 3,
            /// <summary>
            /// Maximal
            /// </summary>
            Maximal = 4,
            /// <summary>
            /// Benutzerspezifiziert
            /// </summary>
            Benutzerspezifiziert = 5
        }
        #endregion
    }
}
