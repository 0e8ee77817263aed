/*
 * A single position whose input values are kept in four string-keyed dictionaries, one each for
 * bool, double, int and string values, and which is XML-serializable together with its project.
 * Validiere always accepts a position, and ToString shows it as "[ID] Name", e.g. "[0] Balkon",
 * where Einstellungen.Blob sets ID to the position's index.
 */
using Sollavex.Einstellung.Programm.Allgemein;
using Sollavex.Gemeinsam.Basis.Einstellung;
using System.Xml.Serialization;

namespace IsokorbKST.Projekt
{
    [XmlRootAttribute("Projekt", Namespace = "IsokorbKST.Projekt", IsNullable = false)]
    public class Position : Basis
    {
        [XmlElementAttribute(IsNullable = true)]
        public SerializableDictionary<string, bool> EigenschaftenBool { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public SerializableDictionary<string, double> EigenschaftenDouble { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public SerializableDictionary<string, int> EigenschaftenInt { get; set; }
        [XmlElementAttribute(IsNullable = true)]
        public SerializableDictionary<string, string> EigenschaftenString { get; set; }

        /// <summary>
        /// All four dictionaries start empty, so code can add values to a new position without null
        /// checks.
        /// </summary>
        public Position()
        {
            EigenschaftenDouble = new SerializableDictionary<string, double>();
            EigenschaftenBool = new SerializableDictionary<string, bool>();
            EigenschaftenInt = new SerializableDictionary<string, int>();
            EigenschaftenString = new SerializableDictionary<string, string>();
        }

        public override bool Validiere()
        {
            return true;
        }

        public override string ToString()
        {
            return $"[{ID}] {Name}";
        }
    }
}
