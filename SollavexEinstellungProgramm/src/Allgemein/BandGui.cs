using System.Collections.Generic;
using System.Xml.Serialization;
using Sollavex.Einstellung.Programm.GUI;
using Sollavex.Gemeinsam.Basis.Einstellung;

namespace Sollavex.Einstellung.Programm.Allgemein
{
    public class BandGui : BasisGui
    {
        /// <summary>
        /// Gibt an ob dieses Feld angedockt ist.
        /// </summary>
        [XmlAttribute]
        public bool IstAngedockt
        {
            get;
            set;
        }

        /// <summary>
        /// Gibt an ob dieses Feld aufgeklappt ist.
        /// </summary>
        [XmlAttribute]
        public bool IstAufgeklappt
        {
            get;
            set;
        }

        /// <summary>
        /// Gibt an ob dieses Feld gruppiert ist.
        /// </summary>
        [XmlAttribute]
        public bool IstGruppiert
        {
            get;
            set;
        }

        /// <summary>
        /// Menüstruktur eines Bandes.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public List<Schaltfläche> Schaltflächen
        {
            get;
            set;
        }

        /// <summary>
        /// Nach dem deserialisieren von einer XML Datei können Daten auf gültiger  Wert geprüft werden.
        /// Durch die Überschreibung Funktion kann man für jedes Feld andere Prüfungen durchgedürhen.
        /// </summary>
        /// <returns>Gibt true zurück wenn die Prüfungen erfolgreich absolviert worden sind.</returns>
        public override bool Validiere()
        {
            return true;
        }

        /// <summary>
        /// Gibt die Objektdaten als String zurück.
        /// </summary>
        /// <returns>ID und Name des Objektes.</returns>
        public override string ToString()
        {
            return $"[{ID}][{Name}]";
        }
    }
}
