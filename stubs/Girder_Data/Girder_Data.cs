// Stand-in for the product and profile library Girder_Data (the maker's product ratings, not in
// the project), with only the members that KSCalculation calls. These are not the maker's formulas: a
// product is rated by its design moment over its moment capacity for that sign (AmRdy1C20 for a
// positive, AmRdy2C20 for a negative moment; the C20 values for every concrete class), and its own
// deflection comes from the moment through the rotational stiffness that the product holds.
using System;
using System.ComponentModel;
using System.Linq;

namespace Girder_Data
{
    public enum Ksqs { Auto, KS1, KS2, QS1 }

    public enum Modell { Standard, Variante }

    /// <summary>Heights in mm; the value is the static height, the description "h+z" adds z.</summary>
    public enum ProduktHoehe
    {
        [Description("Auto")] Auto = 0,
        [Description("180")] H180 = 180,
        [Description("200")] H200 = 200,
        [Description("200+25")] H200Plus25 = 225,
        [Description("220")] H220 = 220,
        [Description("240")] H240 = 240,
        [Description("260")] H260 = 260,
        [Description("280")] H280 = 280,
    }

    public static class JEnum
    {
        public static string GetEnumDescription(Enum wert)
        {
            var attribut = wert.GetType().GetField(wert.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false)
                .OfType<DescriptionAttribute>().FirstOrDefault();
            return attribut?.Description ?? wert.ToString();
        }
    }

    /// <summary>A steel section: weight G in kN/m, second moment of area Iy in cm^4.</summary>
    public class Profil
    {
        public double G { get; set; }
        public double Iy { get; set; }
    }

    public class Produkt : IComparable<Produkt>
    {
        public Ksqs ProdukttypEnum { get; set; }
        public string NationaleTragstufenBezeichnung { get; set; }
        public int Hoehe { get; set; }
        public int Ueberhoehung { get; set; }
        public Modell Modell { get; set; }
        /// <summary>Moment capacities in kNm for a positive and a negative moment (C20/25).</summary>
        public double AmRdy1C20 { get; set; }
        public double AmRdy2C20 { get; set; }
        public int Zi { get; set; }
        /// <summary>Rotational stiffness in kNm/rad.</summary>
        public double Drehfedersteifigkeit { get; set; }
        public ProduktBemessung ProduktBemessung { get; set; }

        /// <summary>By product type, then by height.</summary>
        public int CompareTo(Produkt other)
        {
            int typ = ProdukttypEnum.CompareTo(other.ProdukttypEnum);
            return typ != 0 ? typ : Hoehe.CompareTo(other.Hoehe);
        }
    }

    public class ProduktBemessung
    {
        public ProduktBemessung(Produkt produkt, double vEdz, double mEdy, double medGzg, double laenge, double nEdx, Enum beton)
        {
            double mRd = Math.Abs(mEdy > 0 ? produkt.AmRdy1C20 : produkt.AmRdy2C20);
            Ausnutzung = mRd > 0 ? Math.Abs(mEdy) / mRd : double.PositiveInfinity;
            Verformung = Hilfsklasse.BerechneProduktVerformung(produkt, laenge, medGzg);
        }

        public double Ausnutzung { get; }
        /// <summary>Deflection at the free end in mm.</summary>
        public double Verformung { get; }
    }

    public static class Hilfsklasse
    {
        /// <summary>Rotation M / C at the connection times the length, in mm (a negative, hogging moment deflects downward).</summary>
        public static double BerechneProduktVerformung(Produkt produkt, double laenge, double moment) =>
            produkt.Drehfedersteifigkeit > 0 ? -moment / produkt.Drehfedersteifigkeit * laenge * 1000 : 0;
    }
}
