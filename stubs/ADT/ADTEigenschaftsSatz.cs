// Stand-in for the access to the property sets of the architecture add-on of the host CAD
// program (not served), which SollavexCADEngineDWG calls by this name. A drawing here has no property sets: the
// stand-in is not initialised, finds none and writes none.
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG
{
    internal class ADTEigenschaftsSatz
    {
        private static readonly ADTEigenschaftsSatz Singleton = new ADTEigenschaftsSatz();

        public static ADTEigenschaftsSatz GibSingleton() => Singleton;

        public bool IstInitialisiert() => false;

        public void GibEigenschaften(ObjektID objektId, string eigenschaftsSatzName, List<Wert> werte) { }

        public void GibEigenschaftenDefinitionen(string eigenschaftsSatzName, List<string> namen) { }

        public void GibEigenschaftsSatzNamen(ObjektID objektId, List<string> namen) { }

        public void GibEigenschaftsSatzDefinitionen(Dictionary<long, string> definitionen) { }

        public void SetzeEigenschaft(ObjektID mengeId, string mengeName, Wert wert) { }
    }
}
