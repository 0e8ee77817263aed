using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Sollavex.Service.Befehle
{
    /// <summary>
    /// Sammlung aller nutzbaren Befehle
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/WCF")]
    public class Befehl : Basis
    {
        #region Eigenschaften

        /// <summary>
        /// Liste der möglichen Befehle
        /// </summary>
        public static string[] Namen = new string[] {
            "Laden",
            "Verbinden",
            "Fehler",
            "Verbinden",
            "Zeichnung",
            "Bewegen",
            "Heranzoomen"
        };

        /// <summary>
        /// Eindeutige Indentifizierung des Befehls
        /// </summary>
        [DataMember]
        public Int32 ID { get; set; }

        /// <summary>
        /// m_sQuelle
        /// </summary>
        private string m_sQuelle;

        /// <summary>
        /// Absender des Befehls
        /// </summary>
        [DataMember]
        public string Quelle
        {
            get { return m_sQuelle; }
            set { m_sQuelle = value; }
        }

        /// <summary>
        /// m_sZiel
        /// </summary>
        private string m_sZiel;

        /// <summary>
        /// Empfänger des Befehls
        /// </summary>
        [DataMember]
        public string Ziel
        {
            get { return m_sZiel; }
            set { m_sZiel = value; }
        }

        /// <summary>
        /// m_bLetztesObjekt
        /// </summary>
        private bool m_bLetztesObjekt;

        /// <summary>
        /// Signalisiert, ob dies das letzte Objekt eines sich wiederholenden Befehls ist
        /// </summary>
        [DataMember]
        public bool LetztesObjekt
        {
            // This marks the last object in a repeated command, so the receiver can tell when a
            // series of messages has ended.
            get { return m_bLetztesObjekt; }
            set { m_bLetztesObjekt = value; }
        }

        /// <summary>
        /// m_sVersion
        /// </summary>
        private string m_sVersion;

        /// <summary>
        /// Verwendete Version des AutoCAD-Plug-Ins
        /// </summary>
        [DataMember]
        public string Version
        {
            get { return m_sVersion; }
            set { m_sVersion = value; }
        }

        /// <summary>
        /// m_iAntwortID
        /// </summary>
        private Int32 m_iAntwortID;

        /// <summary>
        /// Signalisiert die Identifikation des Befehls, auf den diese Nachricht antwortet
        /// </summary>
        [DataMember]
        public Int32 AntwortID
        {
            // This holds the ID of the command being answered. It stays 0 on commands that are not
            // replies.
            get { return m_iAntwortID; }
            set { m_iAntwortID = value; }
        }

        /// <summary>
        /// m_bErfolgreich
        /// </summary>
        private bool m_bErfolgreich;

        /// <summary>
        /// Signalisiert, ob ein angeforderter Befehl ausgeführt werden konnte
        /// </summary>
        [DataMember]
        public bool Erfolgreich
        {
            get { return m_bErfolgreich; }
            set { m_bErfolgreich = value; }
        }

        /// <summary>
        /// m_CADData
        /// </summary>
        private CADZeichnung m_CADData;

        /// <summary>
        /// Angeforderte Informationen des AutoCADs
        /// </summary>
        [DataMember]
        public CADZeichnung CADZeichnung
        {
            // This is the drawing data requested from the CAD side. It is null unless a sender
            // fills it in, and replies built by GeneriereAntwort never set it.
            get { return this.m_CADData; }
            set { this.m_CADData = value; }
        }

        /// <summary>
        /// m_Datenbank
        /// </summary>
        private Datenbank m_Datenbank;

        /// <summary>
        /// Angeforderte Datenbank-Informationen
        /// </summary>
        [DataMember]
        public Datenbank Datenbank
        {
            get { return m_Datenbank; }
            set { m_Datenbank = value; }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Erstellt die Anwortnachricht auf diesen Befehl
        /// </summary>
        /// <returns>Neue Instanz des Objektes</returns>
        public Befehl GeneriereAntwort(bool erfolgreich, string beschreibung)
        {
            // The reply swaps the sender and receiver, so it travels back to whoever sent this
            // command, and AntwortID carries this command's ID so the sender can match the reply
            // to its request. The reply's own ID is always 0, and Version, CADZeichnung and
            // Datenbank are left unset.
            return new Befehl
            {
                ID = 0,
                Name = "Empfangsbestätigung",
                Ziel = this.Quelle,
                Quelle = this.Ziel,
                Beschreibung = beschreibung,
                Erfolgreich = erfolgreich,
                AntwortID = this.ID
            };
        }

        /// <summary>
        /// Erstellt eine Zeichenkette, die das Objekt beschreibt
        /// </summary>
        /// <returns>Zeichenkette</returns>
        public override string ToString()
        {
            // CADZeichnung is appended directly after Version with no separator or label. If it is
            // null, string concatenation adds nothing rather than throwing. Null Name, Quelle or
            // Ziel values likewise appear as empty text.
            return "Befehl: [" + this.Name + ", Beschreibung: " + this.Beschreibung + ", ID: " + this.ID + ", Quelle: " + this.Quelle +
                    ", Ziel: " + this.Ziel + ", LetztesObjekt: " + this.LetztesObjekt.ToString() +
                    ", Version: " + this.Version + this.CADZeichnung + "]";
        }

        #endregion
    }
}
