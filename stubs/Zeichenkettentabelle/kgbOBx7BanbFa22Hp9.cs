// Stand-in for the hidden string table of the first commit's code, which no file holds.
// Nothing is decoded: each entry is given back as its number.
namespace btFy13pd5uf4WC4h18
{
    internal static class kgbOBx7BanbFa22Hp9
    {
        internal static string ol99ukmDA(int nummer) => nummer.ToString();
    }
}

// Stand-in for the start call that the obfuscation of the build puts into constructors (005);
// no file holds it, and there is nothing for it to do here.
namespace cJxwT5Abi5ieaPFhYb
{
    internal static class VGBw0HDkD6ecRxNgrT
    {
        internal static void ejiCFD7zCCALt() { }
    }
}

// Stand-ins for the hidden text tables that 005 reads by number (Zeichenketten, GlobaleText,
// VerschluesselteTexte) and no file holds. Nothing is decoded: each entry is given back as its
// number; DWK.Init is the table's start call and has nothing to do here.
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
