// Stand-in for the hidden string table of the first commit's code, which no file holds.
// Nothing is decoded: each entry is given back as its number.
namespace btFy13pd5uf4WC4h18
{
    internal static class kgbOBx7BanbFa22Hp9
    {
        internal static string ol99ukmDA(int nummer) => nummer.ToString();
    }
}
