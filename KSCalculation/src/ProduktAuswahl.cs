/*
 * Computes design actions for a balcony connection and picks a product from a catalogue. Inputs
 * are set as clamped properties. BemesseUndWähleProdukt calls BerechneVEdz, BerechneMEdy and
 * BerechneMedGzg, which all read Belastungsbreite, Traeger and Adapter, and stores their results.
 * It then rates every product in KsProdukte through ProduktBemessung and narrows the list by
 * utilisation, Modell, bolt capacity and slab height. The chosen product feeds the deflection
 * split. SetProdukthoehen should run first, since Produkthoehe and Zusatzhoehe steer the choice,
 * and Auskragung must be set before Stuetzweite because its setter overwrites Stuetzweite.
 */
namespace KS_Calculation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Girder_Data;

    public class ProduktAuswahl
    {
        /// <summary>
        /// Cantilever length in m; only the Auskragung setter changes it, and that setter keeps it
        /// at 0.25 or more.
        /// </summary>
        private double _auskragung = 1.75;

        [Category("1 Geometrie")]
        [Description("Stützweite in m wenn Balkon unterstützt (Mitte Stützung bis Auflager - nicht kleiner 2/3 Auskragungslänge)")]
        public double Stuetzweite { get; set; } = 1.75;

        /// <summary>
        /// ψ0, applied only to Randmoment in BerechneMEdy; it is readonly, so no property exposes
        /// it.
        /// </summary>
        private readonly double _kombinationsbeiwert0 = 0.7;
        private double _psi2 = 0.3;
        private double _gammaG = 1.35;
        private double _gammaQ = 1.5;
        private double _belag = 0.25;
        private double _verkehrslast = 4;
        private double _linienlast1Abstand = 0.1;
        private double _linienlast2Abstand = 0.1;

        /// <summary>
        /// Only the value 2 matters: Belastungsbreite then adds the full Randabstand instead of the
        /// larger of half the spacing and Randabstand.
        /// </summary>
        public int Nt;
        /// <summary>
        /// Products whose Modell differs from this value are dropped in BemesseUndWähleProdukt.
        /// </summary>
        public Modell Modell;
        private double _adapterLaenge;
        private double _randlast;

        [Category("10 Trägergeometrie")]
        [Description("Achsabstand")]
        public double Achsabstand { get; set; } = 0.7;

        [Category("10 Trägergeometrie")]
        [Description("Randabstand in m")]
        public double Randabstand { get; set; } = 0.7;

        [Category("1 Geometrie")]
        [Description("Deckenstärke in mm")]
        public double Deckendicke { get; set; } = 200;

        /// <summary>
        /// Upper limit for ProduktBemessung.Ausnutzung; a product passes when its utilisation is
        /// less than or equal to it.
        /// </summary>
        public double AusnutzungVorgabe;

        private double _linienlast1;
        private double _linienlast2;
        public Produkt BemessenesProdukt;
        /// <summary>
        /// Catalogue that is rated and filtered; it must be filled before BemesseUndWähleProdukt
        /// runs, or before MaximaleProduktHöhe is called with a preset type.
        /// </summary>
        public List<Produkt> KsProdukte;
        /// <summary>
        /// Products left after every filter, sorted; rebuilt on each run.
        /// </summary>
        public List<Produkt> Ergebnisse;

        public double Auskragung
        {
            get => _auskragung;
            set
            {
                // Values below 0.25 m are raised to 0.25, and Stuetzweite is reset to the same
                // value, so a supported span must be assigned after the cantilever length.
                // Example: setting 0.1 gives Auskragung and Stuetzweite of 0.25.
                _auskragung = value;
                if (_auskragung < 0.25) _auskragung = 0.25;
                Stuetzweite = _auskragung;
            }
        }

        [Category("1 Geometrie")]
        [Description("Ist der Balkon unterstützt? true=ja")]
        public bool Gestuetzt { get; set; }

        [Category("1 Geometrie Produkt")]
        [Description("Vorgabe einer Produkthöhe in mm")]
        public ProduktHoehe ProdukthoeheVorgabe { get; set; }


        /// <summary>
        /// Derives Produkthoehe and Zusatzhoehe from a height preset. With Auto the height comes
        /// from MaximaleProduktHöhe and there is no extra height. Otherwise the enum's numeric
        /// value must not exceed Deckendicke. Its description is split at '+' and the first digit
        /// run of each part is read, so "200+25" gives 200 and 25, and a description without '+'
        /// gives Zusatzhoehe 0. If the preset is taller than the slab, both values keep what they
        /// held before.
        /// </summary>
        public void SetProdukthoehen(ProduktHoehe vorgabe)
        {
            ProdukthoeheVorgabe = vorgabe;
            if (vorgabe == ProduktHoehe.Auto) // Vorgaben fehlt
            {
              Produkthoehe = MaximaleProduktHöhe(Deckendicke);
              Zusatzhoehe = 0;
            }
            else
            {
                if (Deckendicke >= Convert.ToInt32(ProdukthoeheVorgabe)) // Vorgabe passt
                {
                    var teilstrings = JEnum.GetEnumDescription(ProdukthoeheVorgabe).Split('+').ToList();
                   var  h = teilstrings.Select(teilstring => int.Parse(Regex.Match(teilstring, @"\d+").Value)).ToList();
                    Produkthoehe = h[0];
                    Zusatzhoehe = h.Count > 1 ? h[1] : 0;
                }
            }

        }

        /// <summary>
        /// Returns the tallest step from 180 to 280 mm, in 20 mm steps, that fits the slab, or 0
        /// below 180; for example 250 gives 240. With a preset product type the result is also
        /// capped by the tallest Hoehe of that type in KsProdukte.
        /// </summary>
        public int MaximaleProduktHöhe(double deckendicke)
        {
            int maxHoehe = 0;
            if (deckendicke >= 180) maxHoehe = 180;
            if (deckendicke >= 200) maxHoehe = 200;
            if (deckendicke >= 220) maxHoehe = 220;
            if (deckendicke >= 240) maxHoehe = 240;
            if (deckendicke >= 260) maxHoehe = 260;
            if (deckendicke >= 280) maxHoehe = 280;

            if (ProduktnameVorgabe != Ksqs.Auto)
                maxHoehe = Math.Min(maxHoehe, KsProdukte.Where(p=>p.ProdukttypEnum == ProduktnameVorgabe).Select(p => p.Hoehe).Max());

            return maxHoehe;
        }



        /// <summary>
        /// Hier kann ein Produkt vorgegeben werden.
        /// </summary>
        [Category("1 Geometrie Produkt")]
        [Description("Vorgabe eines Produktes")]
        public Ksqs ProduktnameVorgabe { get; set; }

        /// <summary>
        /// Rebuilt by BemesseUndWähleProdukt; it only ever holds the single Auto entry.
        /// </summary>
        public List<string> ProdukthöheVorgabeListe { get; private set; }

        /// <summary>
        /// in diese Liste werden die Namen in ProduktnameVorgabe geschrieben und dient zur Füllung der gleichnamigen comboBox
        /// </summary>
        [Category("1 Geometrie Produkt")]
        [Description("Produktnamenliste zur Füllung der comboBox")]
        public List<string> ProduktnameVorgabeList { get; private set; }

        public Beton Beton { get; set; }

        public Profil Traeger { get; set; }

        public Profil Adapter { get; set; }

        /// <summary>
        /// Negative values are stored as 0; the load methods subtract this length from Auskragung
        /// to get the beam length beyond the adapter.
        /// </summary>
        [Category("11 Profildaten")]
        [Description("Länge des Adapters in m (wenn Länge kleiner oder gleich 0 dann kein Adapter!)")]
        public double AdapterLaenge
        {
            get => _adapterLaenge;
            set
            {
                _adapterLaenge = value;
                if (_adapterLaenge < 0)
                    _adapterLaenge = 0;
            }
        }

        /// <summary>
        /// Clamped to the range 0.1 to 1.0, so 1.5 becomes 1.0; BemesseUndWähleProdukt also passes
        /// 0 straight to the load methods to isolate the permanent part.
        /// </summary>
        [Category("3 Einwirkungen")]
        [Description("Kombinationsbeiwert ψ2")]
        public double Psi2
        {
            get => _psi2;
            set
            {
                _psi2 = value; if (_psi2 < 0.1) _psi2 = 0.1;
                if (_psi2 > 1.0) _psi2 = 1.0;
            }
        }

        /// <summary>
        /// Clamped to 1 to 10; it multiplies every permanent term in VEdz and MEdy.
        /// </summary>
        [Category("3 Einwirkungen")]
        [Description("Teilsicherheitsbeiwert γ g")]
        public double GammaG
        {
            get => _gammaG;
            set
            {
                _gammaG = value; if (_gammaG < 1) _gammaG = 1;
                if (_gammaG > 10) _gammaG = 10;
            }
        }

        /// <summary>
        /// Clamped to 1 to 10; it multiplies the Verkehrslast and Randmoment terms.
        /// </summary>
        [Category("3 Einwirkungen")]
        [Description("Teilsicherheitsbeiwert γ q")]
        public double GammaQ
        {
            get => _gammaQ;
            set
            {
                _gammaQ = value; if (_gammaQ < 1) _gammaQ = 1;
                if (_gammaQ > 10) _gammaQ = 10;
            }
        }

        /// <summary>
        /// An area load like Verkehrslast, so it is multiplied by Belastungsbreite and the loaded
        /// length; negatives become 0.
        /// </summary>
        [Category("3 Einwirkungen")]
        [Description("Belastung aus Belag in kN/m²")]
        public double Belag
        {
            get => _belag;
            set
            {
                _belag = value;
                if (_belag < 0)
                    _belag = 0;
            }
        }

        /// <summary>
        /// Acts at the free end: its moment lever is the whole Auskragung, and it adds to the shear
        /// once per Belastungsbreite. Negatives become 0.
        /// </summary>
        [Category("3 Einwirkungen")]
        [Description("i.d.R. Geländerbelastung in kN/m")]
        public double Randlast
        {
            get => _randlast;
            set
            {
                _randlast = value;
                if (_randlast < 0)
                    _randlast = 0;
            }
        }

        /// <summary>
        /// Treated as the variable area load: factored by γQ for the design values and by ψ2 for
        /// the serviceability moment and deflection. Negatives become 0.
        /// </summary>
        [Category("3 Einwirkungen")]
        [Description("VerkehrsLast in kN/m²")]
        public double Verkehrslast
        {
            get => _verkehrslast;
            set
            {
                _verkehrslast = value;
                if (_verkehrslast < 0)
                    _verkehrslast = 0;
            }
        }
        [Category("3 Einwirkungen")]
        [Description("Linienlast in kN/m")]

        public double Linienlast1
        {
            get => _linienlast1;
            set
            {
                _linienlast1 = value;
                if (_linienlast1 < 0)
                    _linienlast1 = 0;
            }
        }

        /// <summary>
        /// Lever arm of Linienlast1 in the cantilever moment and deflection; in the supported shear
        /// it enters as Stuetzweite minus this distance. Negatives become 0.
        /// </summary>
        [Category("3 Einwirkungen")]
        [Description("Abstand der Linienlast vom Auflager in m")]
        public double Linienlast1Abstand
        {
            get => _linienlast1Abstand;
            set
            {
                _linienlast1Abstand = value;
                if (_linienlast1Abstand < 0)
                    _linienlast1Abstand = 0;
            }
        }

        /// <summary>
        /// Same role for the second line load; negatives become 0.
        /// </summary>
        [Category("3 Einwirkungen")]
        [Description("Abstand der Linienlast2 vom Auflager in m")]
        public double Linienlast2Abstand
        {
            get => _linienlast2Abstand;
            set
            {
                _linienlast2Abstand = value;
                if (_linienlast2Abstand < 0)
                    _linienlast2Abstand = 0;
            }
        }

        /// <summary>
        /// Edge moment per metre, multiplied by Belastungsbreite and handled as a variable action:
        /// ψ0 and γQ in MEdy, ψ2 in MedGzG and the deflection, and a negative sign in the supported
        /// shear.
        /// </summary>
        public double Randmoment { get; set; }

        [Category("6 Ergebnisse Einwirkung")]
        [Description("max Belastungsbreite in m")]
        public double Belastungsbreite
        {
            // Width carried by one beam. Example with Achsabstand 0.7 and Randabstand 0.2: Nt == 2
            // gives 0.35 + 0.2 = 0.55 m, and any other Nt gives 0.35 + max(0.35, 0.2) = 0.7 m.
            get
            {
                if (Nt == 2) return 0.5 * Achsabstand + Randabstand;
                return 0.5 * Achsabstand + Math.Max(0.5 * Achsabstand, Randabstand);
            }
        }

        [Category("6 Ergebnisse Einwirkung")]
        [Description("max MEd,y in kNm")]
        public double MEdy { get; private set; }

        [Category("6 Ergebnisse Einwirkung")]
        [Description("max VEd,z in kN")]
        public double VEdz { get; private set; }

        [Category("6 Ergebnisse Einwirkung")]
        [Description("MEd,GZG in kNm")]
        public double MedGzG { get; private set; }

        [Category("6 Ergebnisse Einwirkung")]
        [Description("Verformung in mm (nur eine Empfehlung zur Überhöhung)")]
        public double Wue { get; private set; }

        [Category("6 Ergebnisse Einwirkung")]
        [Description("Verformung aufgrund ständiger Lasten [mm]")]
        public double Wständig { get; private set; }

        [Category("6 Ergebnisse Einwirkung")]
        [Description("Verformung aufgrund veränderlicher Lasten [mm]")]
        public double Wveränderlich { get; private set; }

        /// <summary>
        /// Set only by SetProdukthoehen; with a height preset, a product's Hoehe plus Ueberhoehung
        /// must match Produkthoehe plus Zusatzhoehe.
        /// </summary>
        [Category("7 Ergebnisse Produkt")]
        [Description("statisch relevante Produkthöhe in mm")]
        public int Produkthoehe { get; private set; }

        [Category("7 Ergebnisse Produkt")]
        [Description("Zusatzhöhe in mm (+10, +25 in UK)")]
        public int Zusatzhoehe { get; private set; }

        /// <summary>
        /// Support moment for serviceability: negative for downward loads, or 0 when supported.
        /// Permanent terms enter unfactored, and Verkehrslast and Randmoment are scaled by the
        /// given coefficient, so passing 0 leaves only the permanent part. Each area load acts on
        /// the beam length beyond the adapter, with its centroid at AdapterLaenge plus half that
        /// length; the adapter weight acts over its own length with lever AdapterLaenge/2.
        /// </summary>
        internal double BerechneMedGzg(double kombinationsBeiwert2)
        {
            double medGzG;
            double lkragarm = _auskragung - _adapterLaenge;
            // Example with Auskragung 1.75, no adapter, Belastungsbreite 1.05 and ψ2 0.3: the
            // Verkehrslast term is 4 × 1.05 × 1.75 × 0.875 ≈ 6.43 kNm, of which 0.3 × 6.43 ≈ 1.93
            // kNm enters the result.
            if (!Gestuetzt)
                medGzG = -1 * (Traeger.G * lkragarm * (_adapterLaenge + lkragarm / 2) +
                               Adapter.G * _adapterLaenge * _adapterLaenge / 2 +
                               _belag * Belastungsbreite * lkragarm * (_adapterLaenge + lkragarm / 2) +
                               _randlast * Belastungsbreite * _auskragung +
                               _linienlast1 * Belastungsbreite * _linienlast1Abstand +
                               _linienlast2 * Belastungsbreite * _linienlast2Abstand +
                               (_verkehrslast * Belastungsbreite * lkragarm * (_adapterLaenge + lkragarm / 2) +
                                Randmoment * Belastungsbreite) * kombinationsBeiwert2);
            else
                medGzG = 0;
            return medGzG;
        }

        /// <summary>
        /// Design shear at the support. For a cantilever it is the sum of all loads, with γG on the
        /// permanent ones and γQ on Verkehrslast; Randlast and the line loads count once per
        /// Belastungsbreite.
        /// </summary>
        internal double BerechneVEdz()
        {
            double vEdz;
            double lkragarm = _auskragung - _adapterLaenge;
            if (!Gestuetzt)
                vEdz = _gammaG * (Traeger.G * lkragarm + Adapter.G * _adapterLaenge + _belag * Belastungsbreite * lkragarm +
                                  _randlast * Belastungsbreite + _linienlast1 * Belastungsbreite + _linienlast2 * Belastungsbreite) +
                       _gammaQ * (_verkehrslast * Belastungsbreite * lkragarm);
            else
            {
                // For a supported balcony the shear comes from moment equilibrium: each factored
                // load times its lever arm, summed and divided by Stuetzweite. lkragarm2 is the
                // overhang beyond the support and is 0 whenever Stuetzweite equals Auskragung.
                // Each area load then reduces to q × (Stuetzweite − AdapterLaenge)² / 2 /
                // Stuetzweite, so Belag 0.25 over 1.75 m gives 0.21875 kN per metre of width
                // before γG.
                double lkragarm2 = _auskragung - Stuetzweite;
                double stuetzweite = Stuetzweite;
                vEdz = 1 / stuetzweite * (_gammaG *
                                          (-_randlast * lkragarm2 * Belastungsbreite + _belag * (lkragarm2 + stuetzweite - _adapterLaenge) *
                                           ((lkragarm2 + stuetzweite - _adapterLaenge) / 2 - lkragarm2) * Belastungsbreite +
                                           Traeger.G * (lkragarm2 + stuetzweite - _adapterLaenge) *
                                           ((lkragarm2 + stuetzweite - _adapterLaenge) / 2 - lkragarm2) + Adapter.G * _adapterLaenge * (stuetzweite - _adapterLaenge / 2) +
                                           _linienlast1 * (stuetzweite - Linienlast1Abstand) * Belastungsbreite +
                                           _linienlast2 * (stuetzweite - Linienlast2Abstand) * Belastungsbreite)
                                          + _gammaQ * (-Randmoment * Belastungsbreite + _verkehrslast * (lkragarm2 + stuetzweite - _adapterLaenge) *
                                                       ((lkragarm2 + stuetzweite - _adapterLaenge) / 2 - lkragarm2) * Belastungsbreite));
            }

            return vEdz;
        }

        /// <summary>
        /// Design bending moment at the support, with γG on the permanent terms and γQ on
        /// Verkehrslast plus ψ0 × Randmoment. It uses the same levers as BerechneMedGzg, is
        /// negative for downward loads, and is 0 when the balcony is supported.
        /// </summary>
        internal double BerechneMEdy()
        {
            double medy;
            double lkragarm = _auskragung - _adapterLaenge;
            if (!Gestuetzt)
                medy = -1 * (_gammaG * (Traeger.G * lkragarm * (_adapterLaenge + lkragarm / 2) + Adapter.G * _adapterLaenge * _adapterLaenge / 2 + _belag * Belastungsbreite * lkragarm * (_adapterLaenge + lkragarm / 2) +
                                        _randlast * Belastungsbreite * _auskragung + _linienlast1 * Belastungsbreite * _linienlast1Abstand + _linienlast2 * Belastungsbreite * _linienlast2Abstand) + _gammaQ *
                             (_verkehrslast * Belastungsbreite * lkragarm * (_adapterLaenge + lkragarm / 2) + _kombinationsbeiwert0 * Randmoment * Belastungsbreite));
            else
                medy = 0;
            return medy;
        }

        /// <summary>
        /// Tip deflection of the beam in mm, summed from cantilever cases over the full Auskragung,
        /// each divided by Traeger.Iy and the constant 2.1 and multiplied by 1000. The cases are a
        /// uniform load q·L⁴/8, an end load P·L³/3, a line load at distance a as P·a²·(L/2 − a/6),
        /// and the edge moment M·L²/2. Verkehrslast and Randmoment are scaled by the coefficient,
        /// so 0 gives the permanent share and the difference of two calls gives the variable share.
        /// </summary>
        private double VerformungKragarm(double kombinationsBeiwert2)
        {
            double wG1 = (Traeger.G + _belag * Belastungsbreite + _verkehrslast * Belastungsbreite * kombinationsBeiwert2) * Math.Pow(_auskragung, 4) / 8 / Traeger.Iy / 2.1 * 1000;
            double wG2 = _randlast * Belastungsbreite * Math.Pow(_auskragung, 3) / 3 / Traeger.Iy / 2.1 * 1000;
            double wG3 = _linienlast1 * Belastungsbreite * Math.Pow(_linienlast1Abstand, 2) / Traeger.Iy / 2.1 * 1000 * (_auskragung / 2 - _linienlast1Abstand / 6);
            double wG4 = _linienlast2 * Belastungsbreite * Math.Pow(_linienlast2Abstand, 2) / Traeger.Iy / 2.1 * 1000 * (_auskragung / 2 - _linienlast2Abstand / 6);
            double wG5 = Randmoment * Belastungsbreite * Math.Pow(_auskragung, 2) / 2 / Traeger.Iy / 2.1 * 1000 * kombinationsBeiwert2;
            return wG1 + wG2 + wG3 + wG4 + wG5;
        }

        /// <summary>
        /// Runs the whole sizing; Traeger, Adapter, Beton, KsProdukte and the height values must
        /// already be set.
        /// </summary>
        public void BemesseUndWähleProdukt()
        {
            VEdz = BerechneVEdz();
            MEdy = BerechneMEdy();
            MedGzG = BerechneMedGzg(_psi2);
            double medGzG0 = BerechneMedGzg(0); // LF1 ALLEINE Für die Verformungsberechnung

            foreach (Produkt produkt in KsProdukte)
            {
                // Every catalogue product gets a fresh rating from the same actions, with
                // Auskragung passed as the length.
                produkt.ProduktBemessung = new ProduktBemessung(produkt, VEdz, MEdy, MedGzG, Auskragung, 0, Beton);
            }

            // Produkte die den Nachweis genügen
            Ergebnisse = KsProdukte.Where(produkt => produkt.ProduktBemessung.Ausnutzung <= AusnutzungVorgabe).ToList();

            // Produkttyp wählen
            Ergebnisse = Ergebnisse.Where(produkt => produkt.Modell == Modell).ToList();

            // passende Bolzen wählen
            Ergebnisse = Ergebnisse.Where(produkt =>
            {
                if (Gestuetzt)
                    return produkt.Zi == 0;
                // MEdy is 0 when supported and, with non-negative loads and Randmoment, at most 0
                // for a cantilever, so that case normally checks AmRdy2C20; a product passes only
                // if the relevant capacity is not practically zero.
                return MEdy > 0 ? Math.Abs(produkt.AmRdy1C20) > 0.001 : Math.Abs(produkt.AmRdy2C20) > 0.001;
            }).ToList();
            
            Ergebnisse = Ergebnisse.Where(produkt => produkt.Hoehe + produkt.Ueberhoehung <= Deckendicke)
                .ToList(); // Produkt ist nicht höher als vorhandene Deckensätke
            // The order comes from Produkt's own comparison; the selection below relies on it by
            // taking the first group and the first matches.
            Ergebnisse.Sort();
            // With nothing left, or nothing of the preset type, a placeholder product rated with
            // C20 and length 0 is stored and the method returns, so the option lists and
            // deflections keep their previous values.
            if (Ergebnisse.Count == 0 || (ProduktnameVorgabe != Ksqs.Auto && !Ergebnisse.Any(p => p.ProdukttypEnum == ProduktnameVorgabe)))
            {
                BemessenesProdukt = new Produkt();
                BemessenesProdukt.ProduktBemessung = new ProduktBemessung(BemessenesProdukt, VEdz, MEdy, MedGzG, 0, 0, Beton.C20);
                return;
            }
            if (ProduktnameVorgabe == Ksqs.Auto) // keine Vorgabe ist aktiv
            {
                // Without any preset, the first group by NationaleTragstufenBezeichnung in sorted
                // order is taken, and within it the tallest product.
                if(   ProdukthoeheVorgabe == ProduktHoehe.Auto)
                    BemessenesProdukt =
                        Ergebnisse.GroupBy(p => p.NationaleTragstufenBezeichnung).First().OrderByDescending(x => x.Hoehe).FirstOrDefault();
                else
                {
          
                    // The first group is searched for a total height of Produkthoehe plus
                    // Zusatzhoehe; otherwise the first product among all results with that total
                    // height is taken, or the first result when none has it.
                    BemessenesProdukt = Ergebnisse.GroupBy(p => p.NationaleTragstufenBezeichnung).First().Any(p=>p.Hoehe + p.Ueberhoehung== Produkthoehe + Zusatzhoehe)
                        ? Ergebnisse.GroupBy(p => p.NationaleTragstufenBezeichnung).First().Where(p=>p.Hoehe + p.Ueberhoehung== Produkthoehe + Zusatzhoehe).ToList()[0]
                        : Ergebnisse.FirstOrDefault(p => p.Hoehe + p.Ueberhoehung == Produkthoehe + Zusatzhoehe) ?? Ergebnisse.First();
                }
            }
            else // Vorgabe des Produktes liegen vor
            {
                // With a preset type only products of that type count. Without a height preset the
                // tallest is chosen; otherwise the first one with the matching total height,
                // falling back to the first product of that type.
                if (ProdukthoeheVorgabe == ProduktHoehe.Auto) // Vorgabe fehlt
                    BemessenesProdukt = Ergebnisse.Where(x => x.ProdukttypEnum == ProduktnameVorgabe).OrderByDescending(x => x.Hoehe).FirstOrDefault();
                else // Vorgabe passt
                {
                    BemessenesProdukt = Ergebnisse.Where(p => p.ProdukttypEnum == ProduktnameVorgabe).Any(p => p.Hoehe + p.Ueberhoehung == Produkthoehe + Zusatzhoehe)
                        ? Ergebnisse.Where(p => p.ProdukttypEnum == ProduktnameVorgabe).Where(p => p.Hoehe + p.Ueberhoehung == Produkthoehe + Zusatzhoehe)
                            .ToList()[0]
                        : Ergebnisse.First(p => p.ProdukttypEnum == ProduktnameVorgabe);
                }
            }

            // The type list offers Auto plus each type that passed this run, once each, in result
            // order.
            ProduktnameVorgabeList = new List<string> { Ksqs.Auto.ToString() };
            ProduktnameVorgabeList.AddRange(Ergebnisse.Select(x => x.ProdukttypEnum.ToString()).Distinct().ToList());



            ProdukthöheVorgabeListe = new List<string> {Ksqs.Auto.ToString() };

            // Deflections apply only to cantilevers. Wue adds the beam deflection under ψ2 to the
            // product's own rated deformation. Wständig uses the permanent moment medGzG0, and
            // Wveränderlich takes the differences, so the product parts come from the split
            // moments rather than from Wue.
            Wue = Gestuetzt ? 0 : VerformungKragarm(_psi2) + BemessenesProdukt.ProduktBemessung.Verformung;
            Wständig = Gestuetzt ? 0 : VerformungKragarm(0) + Hilfsklasse.BerechneProduktVerformung(BemessenesProdukt, _auskragung, medGzG0);
            Wveränderlich = Gestuetzt ? 0 : VerformungKragarm(_psi2) - VerformungKragarm(0) + Hilfsklasse.BerechneProduktVerformung(BemessenesProdukt, _auskragung, MedGzG - medGzG0);
        }
    }
}
