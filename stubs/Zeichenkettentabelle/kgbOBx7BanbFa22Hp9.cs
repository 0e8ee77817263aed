// Stand-in for the hidden string table of the project's code, which no file holds.
// Nothing is decoded: each entry is given back as its number.
namespace btFy13pd5uf4WC4h18
{
    internal static class kgbOBx7BanbFa22Hp9
    {
        internal static string ol99ukmDA(int nummer) => nummer.ToString();
    }
}

// Stand-in for the start call that the obfuscation of the build puts into constructors (SollavexCADEngineDWG);
// no file holds it, and there is nothing for it to do here.
namespace cJxwT5Abi5ieaPFhYb
{
    internal static class VGBw0HDkD6ecRxNgrT
    {
        internal static void ejiCFD7zCCALt() { }
    }
}

// Stand-ins for the hidden text tables that SollavexCADEngineDWG reads by number (Zeichenketten, GlobaleText,
// VerschluesselteTexte) and no file holds. Nothing is decoded: each entry is given back as its
// number. DWK.Init is a start call that no file holds; it has nothing to do here.
namespace Sollavex.CAD.EngineDWG
{
    internal static class Zeichenketten
    {
        internal static string Gib(int nummer) => nummer.ToString();
    }

    internal static class GlobaleText
    {
        internal static string GibText(int nummer) => nummer.ToString();
    }

    internal static class VerschluesselteTexte
    {
        internal static string Gib(int nummer) => nummer.ToString();
    }

    internal static class DWK
    {
        internal static void Init() { }
    }
}

// Stand-ins for the hidden key table (Schluessel.G) and the numbered language texts (Sprache)
// that SollavexCADEngineDWG reads and no file holds: each entry is its own name; nothing is decoded.
namespace Sollavex.CAD.EngineDWG
{
    internal static class Schluessel
    {
        internal static class G
        {
            internal const string a688b = nameof(a688b);
            internal const string b000C = nameof(b000C);
            internal const string c1f8d = nameof(c1f8d);
            internal const string dc873 = nameof(dc873);
            internal const string df6c3 = nameof(df6c3);
            internal const string e7C70 = nameof(e7C70);
        }
    }

    internal static class Sprache
    {
        internal const string S7809 = nameof(S7809);
    }
}
