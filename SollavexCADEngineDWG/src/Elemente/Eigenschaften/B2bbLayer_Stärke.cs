/*
 * Wraps a line weight value as one member of a fixed enum: the width steps from 0 to 211 plus
 * three negative codes (-3, -2, -1). Integers convert implicitly both ways, and the int-to-object
 * direction keeps a value only if IstGültigeStärke accepts it; anything else leaves the enum
 * default 0. GibLineWeight casts the stored code straight to the Teigha LineWeight for database
 * use. IstAngezeigt reads and writes a flag on the static Zeichnung class, so setting it through
 * any instance changes the same shared setting.
 */
#region

using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;

#endregion

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;

public class LinienStärke
{
    /// <summary>
    /// The numeric values pass unchanged through the int conversions and GibLineWeight, so each
    /// must also appear in the accepted list in IstGültigeStärke and match the numeric code used by
    /// LineWeight.
    /// </summary>
    public enum Linienstärke
    {
        VonLinienwertGrundeinstellung = -3,
        VonBlock = -2,
        VonLayer = -1,
        Linienstärke0 = 0,
        Linienstärke5 = 5,
        Linienstärke9 = 9,
        Linienstärke13 = 13,
        Linienstärke15 = 15,
        Linienstärke18 = 18,
        Linienstärke20 = 20,
        Linienstärke25 = 25,
        Linienstärke30 = 30,
        Linienstärke35 = 35,
        Linienstärke40 = 40,
        Linienstärke50 = 50,
        Linienstärke53 = 53,
        Linienstärke60 = 60,
        Linienstärke70 = 70,
        Linienstärke80 = 80,
        Linienstärke90 = 90,
        Linienstärke100 = 100,
        Linienstärke106 = 106,
        Linienstärke120 = 120,
        Linienstärke140 = 140,
        Linienstärke158 = 158,
        Linienstärke200 = 200,
        Linienstärke211 = 211
    }

    /// <summary>
    /// Leaves Stärke at the enum default, numeric 0 (Linienstärke0), which is also what the int
    /// conversion produces for a rejected value.
    /// </summary>
    public LinienStärke()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public LinienStärke(Linienstärke stärke)
    {
        Stärke = stärke;
    }

    public Linienstärke Stärke { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

    /// <summary>
    ///     Überprüft, ob die gewünschte Linienstärke gültig ist
    /// </summary>
    /// <param name="gewünschteLiniestärke">gewünschte Linienstärke</param>
    /// <returns>true: Gültig</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IstGültig(int gewünschteLiniestärke)
    {
        // Ignores the instance's own Stärke and only checks the argument against the fixed list.
        return IstGültigeStärke(gewünschteLiniestärke);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IstGültigeStärke(int gewünschteLiniestärke)
    {
        // Hand-written copy of the enum values: a member added to Linienstärke but not here is
        // rejected by the int conversion. Example: 53 returns true, 52 returns false.
        return gewünschteLiniestärke == -3 ||
               gewünschteLiniestärke == -2 ||
               gewünschteLiniestärke == -1 ||
               gewünschteLiniestärke == 0 ||
               gewünschteLiniestärke == 5 ||
               gewünschteLiniestärke == 9 ||
               gewünschteLiniestärke == 13 ||
               gewünschteLiniestärke == 15 ||
               gewünschteLiniestärke == 18 ||
               gewünschteLiniestärke == 20 ||
               gewünschteLiniestärke == 25 ||
               gewünschteLiniestärke == 30 ||
               gewünschteLiniestärke == 35 ||
               gewünschteLiniestärke == 40 ||
               gewünschteLiniestärke == 50 ||
               gewünschteLiniestärke == 53 ||
               gewünschteLiniestärke == 60 ||
               gewünschteLiniestärke == 70 ||
               gewünschteLiniestärke == 80 ||
               gewünschteLiniestärke == 90 ||
               gewünschteLiniestärke == 100 ||
               gewünschteLiniestärke == 106 ||
               gewünschteLiniestärke == 120 ||
               gewünschteLiniestärke == 140 ||
               gewünschteLiniestärke == 158 ||
               gewünschteLiniestärke == 200 ||
               gewünschteLiniestärke == 211;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static implicit operator int(LinienStärke linienstärke)
    {
        // Gives the numeric code, e.g. Linienstärke25 becomes 25; a null instance throws
        // NullReferenceException on the property access.
        return (int)linienstärke.Stärke;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static implicit operator LinienStärke(int linienstärke)
    {
        var temp = new LinienStärke();
        // Invalid input does not throw: 7 fails the check and returns an instance holding
        // Linienstärke0, while 211 yields Linienstärke211.
        if (IstGültigeStärke(linienstärke))
        {
            var stärke = (Linienstärke)linienstärke;
            temp.Stärke = stärke;
        }

        return temp;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static LineWeight GibLineWeight(LinienStärke linienStärke)
    {
        // Plain numeric cast with no check, relying on the enum codes equalling the LineWeight
        // codes.
        return (LineWeight)linienStärke.Stärke;
    }

    public bool IstAngezeigt { [MethodImpl(MethodImplOptions.NoInlining)] get => Zeichnung.IstLinienStärkeAngezeigt; [MethodImpl(MethodImplOptions.NoInlining)] set => Zeichnung.IstLinienStärkeAngezeigt = value; }
}
