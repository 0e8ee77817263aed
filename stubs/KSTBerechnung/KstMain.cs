// Stand-in for the design calculation of the KST connection (Ixlavio.Calculation.Isokorb.KST, the
// maker's product library, not in the project), with only the members that IsokorbKST calls. These are
// not the maker's formulas: the load of a load case is shared equally by the modules of the
// connection (one row of ItemAnschlussSpalte modules), and each module is checked against the
// capacities this stand-in states (KstModulData.Widerstand*). Each module is one Sn part (upper)
// and one Sv part (lower), and one pressure plate of the bolt size (M16: 20er, M22: 30er) goes
// with each Sv part; the parts list multiplies them by the position's count (ItemPosNo). Nothing
// is drawn by ZeichneCAD.
using System;
using System.Collections.Generic;
using System.Linq;
using Ixlavio.Calculation.Isokorb.KST.GirderData;
using Ixlavio.Calculation.Isokorb.KST.Main.KstModulParameter;

namespace Ixlavio.Calculation.Isokorb.KST.GirderData
{
    public enum Ansicht { Vorn, Oben, Seitlich }
}

namespace Ixlavio.Calculation.Isokorb.KST.Isokorb
{
    public enum KstAnschlussTyp { Automatisch, Manuell }
}

namespace Ixlavio.Calculation.Isokorb.KST.Main.KstModulParameter
{
    /// <summary>One module of the connection: its capacities and, for a load case, its actions.</summary>
    public class KstModulData
    {
        public const double WiderstandMoment = 10, WiderstandNormalkraft = 100, WiderstandQuerkraft = 50;

        public string ModId { get; set; }
        public string ModName { get; set; }
        public string ModNameMitTragstufeAlt { get; set; }
        public bool NimmtQuerkraftAuf { get; set; } = true;
        public double M_Rdx_kal { get; set; } = WiderstandMoment;
        public double M_Rdx_kal_2ch { get; set; } = WiderstandMoment;
        public double F_Rdx_kal { get; set; } = WiderstandNormalkraft;
        public double F_Rdz_kal { get; set; } = WiderstandQuerkraft;
        public double F_Rdz_2ch { get; set; } = WiderstandQuerkraft;
        public double M_Edxc_kal { get; set; }
        public double M_Edxt_kal { get; set; }
        public double M_Edxc_kal_2ch { get; set; }
        public double M_Edxt_kal_2ch { get; set; }
        public double M_Edxc_Querkraft { get; set; }
        public double F_Edxc_kal { get; set; }
        public double F_Edxt_kal { get; set; }
        public double F_Edxc_kal_2ch { get; set; }
        public double F_Edxt_kal_2ch { get; set; }
        public double F_Edz_kal { get; set; }
        public double F_Ed_Querkraft { get; set; }
        public bool M_Rdx_OK => M_Edxc_kal <= M_Rdx_kal;
        public bool F_Rdx_OK => Math.Max(F_Edxc_kal, F_Edxt_kal) <= F_Rdx_kal;
        public bool F_Rdz_OK => F_Edz_kal <= F_Rdz_kal;
        public bool F_Rdz_2ch_OK => F_Ed_Querkraft <= F_Rdz_2ch;
        /// <summary>Utilisation: the largest action over its capacity.</summary>
        public double NachweisMod => new[] { M_Edxc_kal / M_Rdx_kal, Math.Max(F_Edxc_kal, F_Edxt_kal) / F_Rdx_kal, F_Edz_kal / F_Rdz_kal }.Max();
        public bool NachweisMod_OK => NachweisMod <= 1;
    }
}

namespace Ixlavio.Calculation.Isokorb.KST.Main
{
    public static class KST_Main
    {
        public static string StrNumberFormat = "0.00";
    }

    public class LandesEinstellungen
    {
        public bool Erdbeben { get; set; }
    }

    public class KstProjekt
    {
        public string ProjektName { get; set; } = "";
        public string ProjektBemerkung { get; set; } = "";
        public string ProjektNummer { get; set; } = "";
        public string ProjektBearbeiter { get; set; } = "";
        public LandesEinstellungen LandesEinstellungen { get; } = new LandesEinstellungen();
    }

    public class KstMain
    {
        private static readonly Dictionary<string, string> Kulturen = new Dictionary<string, string> { { "Deutschland", "de-DE" }, { "Österreich", "de-AT" }, { "Schweiz", "de-CH" } };
        private string _projektort = "Deutschland";

        public KstMain() { }

        /// <summary>A copy of the inputs of another position.</summary>
        public KstMain(KstMain vorlage)
        {
            foreach (var eigenschaft in typeof(KstMain).GetProperties().Where(p => p.CanRead && p.CanWrite))
                eigenschaft.SetValue(this, eigenschaft.GetValue(vorlage));
        }

        public string ID { get; set; } = "0";
        public string Programmversion => typeof(KstMain).Assembly.GetName().Version.ToString();
        public string Email { get; set; } = "";
        public bool AltenNamenAnzeigen { get; set; }
        public KstProjekt KstProjekt { get; set; } = new KstProjekt();

        public List<string> ProjektortListe => Kulturen.Keys.ToList();
        public string Projektort
        {
            get => _projektort;
            // No location (null) keeps the current one; an unknown location is refused.
            set { if (value == null) return; if (!Kulturen.ContainsKey(value)) throw new ArgumentException("Projektort unbekannt: " + value); _projektort = value; }
        }
        public string Kultur => Kulturen[_projektort];
        public string ProjectNorm { get; set; } = "";
        public List<string> ProjectEinheitList { get; } = new List<string> { "kN, kNm, mm", "kip, kip-ft, in" };
        public string ProjectEinheit { get; set; } = "kN, kNm, mm";
        public bool Erdbeben { get => KstProjekt.LandesEinstellungen.Erdbeben; set => KstProjekt.LandesEinstellungen.Erdbeben = value; }

        public string ItemPosName { get; set; } = "Pos. 1";
        public string ItemPosBem { get; set; } = "";
        public int ItemPosNo { get; set; } = 1;

        public List<string> ItemTraegerFormList { get; } = new List<string> { "I", "U", "Rechteck" };
        public string ItemTraegerForm { get; set; } = "I";
        public bool ItemTraegerListBenutzt { get; set; } = true;
        public List<string> ItemTraegerTypList { get; } = new List<string> { "Walzprofil", "Schweißprofil" };
        public string ItemTraegerTyp { get; set; } = "Walzprofil";
        public List<string> ItemTraegerNameList { get; } = new List<string> { "Profil 1", "Profil 2" };
        public string ItemTraegerName { get; set; } = "Profil 1";
        public double ItemTraegerHn { get; set; } = 200;
        public double ItemTraegerHoehe { get; set; } = 200;
        public double ItemTraegerBreite { get; set; } = 100;
        public double ItemTraegerTflange { get; set; } = 8.5;
        public double ItemTraegerTsteg { get; set; } = 5.6;
        public double ItemTraegerR { get; set; } = 12;
        public double ItemTraegerUu { get; set; }

        public double ItemStPlHoehe { get; set; } = 280;
        public double ItemStPlBreite { get; set; } = 180;
        public double ItemStPlDicke { get; set; } = 20;
        public double ItemStPlHt { get; set; } = 40;
        public double ItemPlHb { get; set; } = 40;
        public List<string> ItemPlMatIdList { get; } = new List<string> { "S235", "S355" };
        public string ItemPlMatId { get; set; } = "S235";

        public double ItemLoadLf1My { get; set; }
        public double ItemLoadLf1Vz { get; set; }
        public double ItemLoadLf1Nx { get; set; }
        public double ItemLoadLf1Mz { get; set; }
        public double ItemLoadLf1Vy { get; set; }
        public double ItemLoadLf1Mx { get; set; }
        public string ItemLoadLf1Name { get; set; } = "LF1";
        public double ItemLoadLf2My { get; set; }
        public double ItemLoadLf2Vz { get; set; }
        public double ItemLoadLf2Nx { get; set; }
        public double ItemLoadLf2Mz { get; set; }
        public double ItemLoadLf2Vy { get; set; }
        public double ItemLoadLf2Mx { get; set; }
        public string ItemLoadLf2Name { get; set; } = "-";

        public string ItemAnschlussAuto { get; set; } = "Automatisch";
        public List<string> ItemAnschlussCodeList { get; } = new List<string> { "A", "B" };
        public string ItemAnschlussCode { get; set; } = "A";
        public List<int> ItemAnschlussSpalteList { get; } = new List<int> { 1, 2, 3 };
        public int ItemAnschlussSpalte { get; set; } = 2;
        public List<string> ItemAnschlussM16Oder22List { get; } = new List<string> { "M16", "M22" };
        public string ItemAnschlussM16Oder22 { get; set; } = "M16";
        public bool ItemAnschlussOhneDaemm { get; set; }
        public double ItemAnschlussBout1 { get; set; } = 50;
        public double ItemAnschlussBin1 { get; set; } = 100;
        public double ItemAnschlussBin2 { get; set; } = 100;
        public double ItemAnschlussBin3 { get; set; } = 100;
        public double ItemAnschlussA1 { get; set; } = 50;

        /// <summary>Only shear and no moment in the load case.</summary>
        public bool HinweisNurQuerkraft => ItemLoadLf1My == 0 && ItemLoadLf1Vz != 0;
        public bool HinweisNurQuerkraftLf2 => ItemLoadLf2My == 0 && ItemLoadLf2Vz != 0;
        public double KonstrMomentLf1 => Math.Abs(ItemLoadLf1Vz) * ItemStPlDicke / 1000;
        public double KonstrMomentLf2 => Math.Abs(ItemLoadLf2Vz) * ItemStPlDicke / 1000;

        public double GesamtAusnutzungLf1 => GetAnschlussErgLf1Liste().SelectMany(z => z).Max(m => m.NachweisMod);
        public double GesamtAusnutzungLf2 => GetAnschlussErgLf2Liste().SelectMany(z => z).Max(m => m.NachweisMod);
        public bool NachweisLf1OK => GesamtAusnutzungLf1 <= 1;
        public bool NachweisLf2OK => GesamtAusnutzungLf2 <= 1;
        /// <summary>The end plate is taken as sufficient when it is at least as high as the girder.</summary>
        public bool ItemStPlNachweisSTPLOK => ItemStPlHoehe >= ItemTraegerHoehe;
        public bool NachweisOk => NachweisLf1OK && NachweisLf2OK && ItemStPlNachweisSTPLOK;

        public bool Lf1Vorhanden => new[] { ItemLoadLf1My, ItemLoadLf1Vz, ItemLoadLf1Nx, ItemLoadLf1Mz, ItemLoadLf1Vy, ItemLoadLf1Mx }.Any(last => last != 0);
        public bool Lf2Vorhanden => new[] { ItemLoadLf2My, ItemLoadLf2Vz, ItemLoadLf2Nx, ItemLoadLf2Mz, ItemLoadLf2Vy, ItemLoadLf2Mx }.Any(last => last != 0);
        public bool StplStatus => ItemStPlNachweisSTPLOK;
        public List<string> AusdruckHinweise => new[] { HinweisNurQuerkraft ? "HinweisNurQuerkraft" : null, HinweisNurQuerkraftLf2 ? "HinweisNurQuerkraftLf2" : null }.Where(h => h != null).ToList();

        public double ModulBreite => ItemAnschlussM16Oder22 == "M22" ? 22 : 16;
        public double ModulTiefe => ModulBreite;
        public double GSAbstand => ItemAnschlussBin1;
        public string StrModulGewinde => ItemAnschlussM16Oder22;
        public string StrModulhöhe => (ItemStPlDicke + ModulTiefe).ToString();
        public string StrAnzahlModule => Math.Max(1, ItemAnschlussSpalte) + " x 2";

        public int AnzahlSn => Math.Max(1, ItemAnschlussSpalte) * ItemPosNo;
        public int AnzahlSv => AnzahlSn;
        public string BestellbezeichnungSn => "KST Sn " + ItemAnschlussM16Oder22;
        public string BestellbezeichnungSv => "KST Sv " + ItemAnschlussM16Oder22;
        public int Anzahl20erDZST => ItemAnschlussM16Oder22 == "M22" ? 0 : AnzahlSv;
        public int Anzahl30erDZST => ItemAnschlussM16Oder22 == "M22" ? AnzahlSv : 0;

        public List<List<KstModulData>> KstModulParameter() => Module(0, 0, 0);
        public List<List<KstModulData>> GetAnschlussErgLf1Liste() => Module(ItemLoadLf1My, ItemLoadLf1Nx, ItemLoadLf1Vz);
        public List<List<KstModulData>> GetAnschlussErgLf2Liste() => Module(ItemLoadLf2My, ItemLoadLf2Nx, ItemLoadLf2Vz);

        private List<List<KstModulData>> Module(double my, double nx, double vz)
        {
            int anzahl = Math.Max(1, ItemAnschlussSpalte);
            return new List<List<KstModulData>>
            {
                Enumerable.Range(1, anzahl).Select(i => new KstModulData
                {
                    ModId = "1" + i, ModName = ItemAnschlussM16Oder22, ModNameMitTragstufeAlt = ItemAnschlussM16Oder22,
                    M_Edxc_kal = Math.Abs(my) / anzahl, F_Edxc_kal = Math.Max(0, -nx) / anzahl, F_Edxt_kal = Math.Max(0, nx) / anzahl,
                    F_Edz_kal = Math.Abs(vz) / anzahl, F_Ed_Querkraft = Math.Abs(vz) / anzahl,
                }).ToList()
            };
        }

        public void EntferneAlleListener() { }
        public void FügeAlleListenerHinzu() { }
        public void ZeichneCAD(string fensterName) { }
        public void ZeichneCAD(string fensterName, Ansicht ansicht) { }
    }

    public static class KstPositionsListe
    {
        public class Produkt
        {
            public string Bezeichnung { get; set; } = "";
            public string Key { get; set; } = "";
            public int Anzahl { get; set; }
        }

        public class Positionsliste
        {
            public List<KstMain> PositionsListe { get; } = new List<KstMain>();

            /// <summary>The parts of all positions, summed per part.</summary>
            public List<Produkt> getProduktSummen(List<KstMain> positionen)
            {
                var teile = positionen.SelectMany(p => new[]
                {
                    new Produkt { Bezeichnung = p.BestellbezeichnungSn, Anzahl = p.AnzahlSn },
                    new Produkt { Bezeichnung = p.BestellbezeichnungSv, Anzahl = p.AnzahlSv },
                    new Produkt { Key = "Artikel_Nr_20x55DZST", Anzahl = p.Anzahl20erDZST },
                    new Produkt { Key = "Artikel_Nr_30x55Vst", Anzahl = p.Anzahl30erDZST },
                });
                return teile.Where(t => t.Anzahl > 0).GroupBy(t => t.Bezeichnung + "|" + t.Key)
                    .Select(g => new Produkt { Bezeichnung = g.First().Bezeichnung, Key = g.First().Key, Anzahl = g.Sum(t => t.Anzahl) }).ToList();
            }
        }
    }
}

namespace Ixlavio.Calculation.Isokorb.KST.Main.KSTDateiEinlesen
{
    public static class DateiEinlesen
    {
        /// <summary>Files of the earlier program version are not read by the stand-in: none is found.</summary>
        public static List<KstMain> HoleKstMainObjekteausAlterDatei(string dateiUndPfad) => new List<KstMain>();
    }
}
