/*
 * Concrete classes a product rating can use, with display labels.
 */
namespace KS_Calculation
{
    using System.ComponentModel;

    public enum Beton
    {
        [Description("C 20/25")]
        C20,

        [Description("C 25/30")]
        C25,
    }
}
