/*
 * Holds an external reference's name, status, size, type, date and path as freely settable
 * strings, without parsing or validation.
 */
namespace Sollavex.CAD.EngineDWG.Elemente
{
    internal class XrefElement
    {
        public string Name { get; set; }

        public string Status { get; set; }

        public string Größe { get; set; }

        public string Typ { get; set; }

        public string Datum { get; set; }

        public string Pfad { get; set; }
    }
}
