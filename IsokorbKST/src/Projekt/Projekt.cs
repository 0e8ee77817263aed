/*
 * Project data holding the list of positions, with Version, Nutzer and EinheitenSystem written as
 * XML attributes and ProjektGUID as an element. Einstellungen loads and saves it and copies its
 * header fields into the uploaded record.
 */
using Sollavex.Einstellung.Programm;
using Sollavex.Einstellung.Programm.Allgemein;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Basis.Einstellung;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IsokorbKST.Projekt
{
    public class Projekt : Basis
    {
        [XmlElementAttribute(IsNullable = true)]
        public List<Position> PositionsListe { get; set; }
        [XmlAttribute]
        public string Version { get; set; }
        [XmlAttribute]
        public string Nutzer { get; set; }
        [XmlAttribute]
        public int EinheitenSystem { get; set; }

        [XmlElementAttribute]
        public string ProjektGUID { get; set; }

        public override bool Validiere()
        {
            // A project whose Version is null or empty is invalid, including a new Projekt with
            // Version never set.
            return !string.IsNullOrEmpty(Version);
        }

        public override string ToString()
        {
            return $"[{ID}] {Name}";
        }
    }
}
