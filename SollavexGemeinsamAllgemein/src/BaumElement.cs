using System.Collections.Generic;

namespace Sollavex.Gemeinsam.Allgemein
{
    /// <summary>
    /// Ein Knoten eines Baums mit Namen, Schaltzustand und Unterknoten, etwa für die Gruppenfilter
    /// der Layer.
    /// </summary>
    public class BaumElement
    {
        public BaumElement(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool An { get; set; }

        public List<BaumElement> BaumUnterElemente { get; } = new List<BaumElement>();
    }
}
