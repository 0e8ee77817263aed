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
