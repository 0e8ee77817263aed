/*
 * Holds a font name with bold and italic flags. Both flags start as false, and the name stays null
 * until it is set.
 */
namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
    public class Schriftart
    {
        private string _name;
        private bool _istFett = false;
        private bool _istKursiv = false;

        public string Name { get => _name; set => _name = value; }

        public bool IstFett { get => _istFett; set => _istFett = value; }

        public bool IstKursiv { get => _istKursiv; set => _istKursiv = value; }
    }
}
