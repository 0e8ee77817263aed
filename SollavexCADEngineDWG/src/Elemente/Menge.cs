/*
 * Models one quantity tied to a drawing object, either a block reference or an object that carries
 * a property set, and identified by a numeric key. Its type, names, linked area object and values
 * are read from the drawing on first use and cached. Setters that change the object id or the name
 * drop these caches. Gross area, perimeter and construction area are measured live and scaled by
 * the drawing scale. The SetzeXrecord methods compare each measured figure with the one stored in
 * the object's Xrecord, write it back only when the two differ, and then mark the export as out of
 * date. Equality, hashing and ordering use only the key.
 */
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Xrecordly;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Beschreiben \ref Mengenbeschreibung
    /// </summary>
    class Menge : IComparable
    {
        #region Typen

        /// <summary>
        /// ANDERES doubles as "not yet resolved": GibTyp() replaces it by detecting BLOCK or
        /// EIGENSCHAFTSSATZ from the object id. ZEICHENELEMENT is never detected and comes only
        /// from SetzeTyp.
        /// </summary>
        public enum Typ
        {
            BLOCK,
            EIGENSCHAFTSSATZ,
            ZEICHENELEMENT,
            ANDERES
        };

        public enum MassTyp
        {
            DYNAMISCH,
            STATISCH
        };

        /// <summary>
        /// Records where the area object for this quantity was found. INTERN means inside the block
        /// definition, EXTERN means linked to the block from outside, and EIGENSCHAFTSSATZ means
        /// the object carrying the property set is itself the area. GibBruttoFlaeche and GibUmfang
        /// use INTERN to choose the block-transforming measurement.
        /// </summary>
        public enum FlaecheVerbunden
        {
            FLAECHE_KEINE,
            FLAECHE_INTERN,
            FLAECHE_EXTERN,
            FLAECHE_EIGENSCHAFTSSATZ
        };

        #endregion

        #region Attribute

        /// <summary>
        /// Sole identity of the quantity: ==, Equals, GetHashCode and CompareTo all read only this
        /// key, so two instances with the same key compare equal even when their object ids differ.
        /// </summary>
        protected long                  m_nSchluessel;
        /// <summary>
        /// Typ <see cref="Typ"/>
        /// </summary>
        protected Typ                   m_eTyp;
        /// <summary>
        /// MengenTyp <see cref="MassTyp"/>
        /// </summary>
        protected MassTyp               m_eMassTyp;
        protected ObjektID              m_ObjektID;
        /// <summary>
        /// Cached id of the area object. It is filled by GibFlaeche once a lookup succeeds, or set
        /// directly by SetzeFlaeche, and is always read together with m_eFlaecheVerbunden.
        /// </summary>
        protected ObjektID              m_ObjektIDFlaeche;
        protected string                m_sGUID;
        protected FlaecheVerbunden      m_eFlaecheVerbunden;
        private CADPunkt m_Position;
        /// <summary>
        /// Quantity names. GibName returns the first entry. Property-set objects can carry several
        /// names, one per attached set, and GibWerteAusZeichnung queries each of them. A null list
        /// means SetzeNamen will read the names from the drawing.
        /// </summary>
        protected List<string>          m_lNamen;
        /// <summary>
        /// Cached result of GibWerteNamen; null until first requested, and reset whenever the names
        /// are reloaded or replaced.
        /// </summary>
        protected List<string>          m_lWerteNamen;
        protected List<Wert>            m_lWerte;
        /// <summary>
        /// Set by GibWerteAusZeichnung only when a block or a property set (under ADT) was actually
        /// read. It lets GibWerte skip the drawing on later calls; for other types it stays false,
        /// so every call reads again.
        /// </summary>
        private bool m_bWerteGeladen;
        /// <summary>
        /// Reset to null alongside the values whenever the names change, because the property list
        /// depends on the names.
        /// </summary>
        protected List<Eigenschaft>     m_lEigenschaft;

        #endregion

        #region Eigenschaften

        public CADPunkt Position
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Position; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_Position = value; }
        }

        public ObjektID ObjektID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_ObjektID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_ObjektID = value; }
        }

        #endregion

        #region Construktoren

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Menge()
        {
            // Starts fully unresolved. The type is ANDERES so that GibTyp detects it once an
            // address is set, and the name list is null so that SetzeNamen loads it from the
            // drawing.
            m_nSchluessel       = 0;
            m_eTyp              = Typ.ANDERES;
            m_eMassTyp          = MassTyp.DYNAMISCH;
            m_ObjektID          = "";
            m_ObjektIDFlaeche   = "";
            m_sGUID             = "";

            m_lNamen            = null;
            m_lWerteNamen       = null;
            Position            = new CADPunkt();

            m_bWerteGeladen = false;
            m_lWerte = null;
            m_lEigenschaft      = null;
        }
        /// <summary>
        /// Konstruktor wo alles schon bekannt
        /// </summary>
        /// <param name="par_ObjektID"></param>
        /// <param name="par_sName"></param>
        /// <param name="par_eTyp"></param>
        /// <param name="par_eMassTyp"></param>
        /// <param name="par_nSchluessel"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Menge(ObjektID par_ObjektID, string par_sName, Typ par_eTyp, MassTyp par_eMassTyp, long par_nSchluessel)
        {
            m_nSchluessel      = par_nSchluessel;
            m_eTyp             = par_eTyp;
            m_eMassTyp         = par_eMassTyp;
            m_ObjektID         = par_ObjektID;
            m_ObjektIDFlaeche  = "";
            m_sGUID            = "";
            // The given name is stored as a ready list, so SetzeNamen finds m_lNamen non-null and
            // never replaces it with names read from the drawing.
            m_lNamen           = new List<string>() { par_sName };

            m_lWerte           = null;
            m_lEigenschaft     = null;
            Position           = new CADPunkt();
        }

        #endregion

        #region Operatoren

        /// <summary>
        /// A null left side equals only null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(Menge vergleiche, Menge mit)       { return (object)vergleiche == null ? (object)mit == null : vergleiche.Equals(mit); }

        /// <summary>
        /// Defined through ==, so two null operands are equal, and otherwise the result follows key
        /// equality.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(Menge vergleiche, Menge mit)       { return !(vergleiche == mit); }

        #endregion Operatoren

        #region Prüfungen


        /// <summary>
        /// Compares by drawing object id rather than by key, so it can tell two different keys that
        /// point at the same object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IstGleich_Adresse(Menge menge)
        {
            return m_ObjektID == menge.m_ObjektID;
        }


        #endregion Prüfungen

        #region Selektoren

        /// <summary>
        /// Returns false for null. Any other argument is cast to Menge and compared only by key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object mit)
        {
            return mit != null && m_nSchluessel == ((Menge)mit).m_nSchluessel;
        }

        /// <summary>
        /// The long key is cast to int, which in the default unchecked context keeps the low 32
        /// bits. Equal keys therefore always hash alike, and keys that differ only in their high
        /// bits collide.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            return ((int)m_nSchluessel);
        }

        /// <summary>
        /// Orders quantities by ascending key; for example, keys 3 and 10 give a negative result
        /// for 3.CompareTo(10).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(object mit)
        {
            return m_nSchluessel.CompareTo(((Menge)mit).m_nSchluessel);
        }

        /// <summary>
        /// Detection order matters: an id recognised as a block is never tested for a property set.
        /// If neither test matches, the result is ANDERES, so the public GibTyp tries again on its
        /// next call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Typ GibTyp(ObjektID objektId)
        {
            if (Block.IstBlock(objektId))
            { return Typ.BLOCK; }
            else if (Flaeche.IstMitEigenschaftsatz(objektId))
            { return Typ.EIGENSCHAFTSSATZ; }

            return Typ.ANDERES;
        }

        /// <summary>
        /// Resolves the type lazily and caches it. Any type other than ANDERES, including one set
        /// through SetzeTyp, is returned without looking at the drawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Typ GibTyp()
        {
            if (m_eTyp == Typ.ANDERES)
            {
                m_eTyp = GibTyp(m_ObjektID);
            }
            return m_eTyp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MassTyp GibMassTyp()
        {
            return m_eMassTyp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GibSchluessel()
        {
            return m_nSchluessel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObjektID GibObjektID()
        {
            return m_ObjektID;
        }

        /// <summary>
        /// Returns the cached area id and its link kind when one is present; otherwise it looks
        /// them up from the quantity's own object id and caches them. The ref argument is always
        /// overwritten, starting as FLAECHE_KEINE.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GibFlaeche(ref FlaecheVerbunden par_eFlaecheVerbunden)
        {
            ObjektID ObjektIdFlaeche = new ObjektID();
            par_eFlaecheVerbunden = FlaecheVerbunden.FLAECHE_KEINE;
            if (m_ObjektIDFlaeche.IstNull)
            {
                ObjektID OjektIDMenge = m_ObjektID;
                if (!OjektIDMenge.IstNull)
                {
                    // For a block, an area inside the block definition takes precedence. Only when
                    // none is found is the link reported as EXTERN and an externally linked area
                    // requested. EXTERN is reported even if that request also yields a null id.
                    if (GibTyp() == Typ.BLOCK)
                    {
                        ObjektIdFlaeche = Flaeche.GibFlaecheImBlock(OjektIDMenge);
                        if (!ObjektIdFlaeche.IstNull)
                        { par_eFlaecheVerbunden = FlaecheVerbunden.FLAECHE_INTERN; }
                        else    //externe
                        {
                            par_eFlaecheVerbunden = FlaecheVerbunden.FLAECHE_EXTERN;
                            ObjektIdFlaeche = Flaeche.GibVerbundeneFlaeche(OjektIDMenge);
                        }
                    }
                    else if (GibTyp() == Typ.EIGENSCHAFTSSATZ)
                    {
                        par_eFlaecheVerbunden = FlaecheVerbunden.FLAECHE_EIGENSCHAFTSSATZ;
                        ObjektIdFlaeche = OjektIDMenge;
                    }
                    else
                    {
                        Fehler.Info("Fläche nur bei Block oder Eigenschaftsatz möglich.");
                    }
                    // Only a successful lookup is cached. A miss leaves the cache empty, so the
                    // next call searches the drawing again instead of remembering the failure.
                    if (!ObjektIdFlaeche.IstNull)
                    {
                        m_ObjektIDFlaeche = ObjektIdFlaeche;
                        m_eFlaecheVerbunden = par_eFlaecheVerbunden;
                    }
                }
                else
                {
                    Fehler.Info("ObjektID==null");
                }
            }
            else
            {
                // The link kind is stored with the area id, by the lookup above or by SetzeFlaeche,
                // and is returned here with it.
                par_eFlaecheVerbunden = m_eFlaecheVerbunden;
            }
            return m_ObjektIDFlaeche;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FlaecheVerbunden GibFlaecheVerbunden()
        {
            return m_eFlaecheVerbunden;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GibGUID()
        {
            return m_sGUID;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GibName()
        {
            SetzeNamen();
            if (m_lNamen == null || m_lNamen.Count == 0)
            { return ""; }
            return m_lNamen[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GibNamen()
        {
            SetzeNamen();
            return m_lNamen;
        }


        /// <summary>
        /// Measures the gross area of the linked area object. An INTERN area is measured through
        /// the block so that the block reference's transformation is applied. The result is 0 when
        /// no area is linked or the measurement fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GibBruttoFlaeche()
        {
            Zeichnung Zeichnung = new Zeichnung();
            FlaecheVerbunden FlaecheVerbunden = FlaecheVerbunden.FLAECHE_KEINE;
            var dWert = 0.0;
            ObjektID ObjektId = GibFlaeche(ref FlaecheVerbunden);
            if (!ObjektId.IstNull)
            {
                bool bOk;
                if (FlaecheVerbunden == FlaecheVerbunden.FLAECHE_INTERN)
                {
                    bOk = Block.GibTransformierteFlaeche(this.GibObjektID(), ObjektId, ref dWert);
                }
                else
                {
                    bOk = Objekt.GibFlaeche(ObjektId, ref dWert);
                }
                if (bOk)
                {
                    // Area grows with the square of length, so the scale factor is applied twice.
                    // For example, a scale value of 0.01 and a drawing area of 2,000,000 give
                    // 2,000,000 × 0.01 × 0.01 = 200.
                    dWert *= Zeichnung.Massstab.GibMassstabsWert();
                    dWert *= Zeichnung.Massstab.GibMassstabsWert();
                }
                else
                {
                    Fehler.Info("GibTransformierteFlaeche ok=false");
                }
            }
            return dWert;
        }

        /// <summary>
        /// When the object has an Xrecord, the net area is the stored gross area minus the stored
        /// construction area, for example 120 − 15 = 105, and nothing is measured. Without an
        /// Xrecord it falls back to the live gross area, so construction areas are not subtracted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GibNettoFlaeche()
        {
            XrecordMenge XrecordMenge = new XrecordMenge();
            if (XrecordMenge.GibtEsXrecordFuerObjekt(m_ObjektID))
            {
                double dBruttoFlaeche = XrecordMenge.GibBruttoFlaeche(m_ObjektID);
                double dKonstruktionsFlaeche = XrecordMenge.GibKonstruktionsFlaeche(m_ObjektID);
                return dBruttoFlaeche - dKonstruktionsFlaeche;
            }
            else
            {
                return GibBruttoFlaeche();
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GibKonstruktionsFlaeche()
        {
            Zeichnung Zeichnung = new Zeichnung();
            XrecordMenge XrecordMenge = new XrecordMenge();
            double dKonstruktions = 0.0;
            double dWert = 0.0;

            // Returns 0 unless the Xrecord lists construction-area addresses. Each listed address
            // is read as a curve, its Area is summed, and the total is scaled twice like the gross
            // area.
            if (XrecordMenge.GibtEsXrecordFuerObjekt(m_ObjektID, XrecordMenge.Schluessel.AdressenKonstruktionsflaechen))
            {
                List<string> lKonstruktionsflaechen = XrecordMenge.GibAdressenKonstruktionsFlaechen(m_ObjektID, false);
                foreach (string sEintrag in lKonstruktionsflaechen)
                {
                    if (sEintrag != "")
                    {
                        // Each address gets its own transaction, so a failure on one entry is
                        // logged and aborted, contributes nothing to the sum, and does not stop
                        // the remaining entries.
                        using (Transaction poTransaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                        {
                            ObjektID poObjektID = null;
                            try
                            {
                                poObjektID = new ObjektID(sEintrag);
                                if (!poObjektID.IstNull)
                                {
                                    Curve poCurve = poTransaction.GetObject(poObjektID.GibObjectID(), OpenMode.ForRead) as Curve;
                                    // A non-curve object or an unreadable curve adds nothing and
                                    // is only logged; the transaction is still committed.
                                    if ((poCurve != null) && poCurve.IsReadEnabled)
                                    {
                                        dKonstruktions += poCurve.Area;
                                    }
                                    else
                                    {
                                        Fehler.Info("Konstruktionsflaeche konnte nicht abgerufen werden");
                                    }
                                }
                                poTransaction.Commit();
                            }
                            catch (System.Exception ex)
                            {
                                if (poObjektID != null)
                                { Fehler.Info("Absturz beim Konvertieren Xrecord zu Adresse: " + sEintrag + " Street: " + (string)poObjektID, ex, true); }
                                else
                                { Fehler.Info("Absturz beim Konvertieren Xrecord zu Adresse: " + sEintrag, ex, true); }
                                poTransaction.Abort();
                            }
                        }
                    }
                }
                dWert = dKonstruktions;

                dWert *= Zeichnung.Massstab.GibMassstabsWert();
                dWert *= Zeichnung.Massstab.GibMassstabsWert();
            }
            return dWert;
        }

        /// <summary>
        /// Works like GibBruttoFlaeche but for the perimeter. A perimeter is a length, so the scale
        /// factor is applied once: 5,000 drawing units at scale 0.01 give 50.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GibUmfang()
        {
            Zeichnung Zeichnung = new Zeichnung();
            FlaecheVerbunden FlaecheVerbunden = FlaecheVerbunden.FLAECHE_KEINE;
            var dWert = 0.0;
            ObjektID ObjektId = GibFlaeche(ref FlaecheVerbunden);
            if (!ObjektId.IstNull)
            {
                bool bOk;
                if (FlaecheVerbunden == FlaecheVerbunden.FLAECHE_INTERN)
                {
                    bOk = Block.GibTransformiertenUmfang(this.GibObjektID(), ObjektId, ref dWert);
                }
                else
                {
                    bOk = Objekt.GibUmfang(ObjektId, ref dWert);
                }
                if (bOk)
                {
                    dWert *= Zeichnung.Massstab.GibMassstabsWert();
                }
                else
                {
                    Fehler.Info("GibTransformiertenUmfang==null");
                }
            }
            return dWert;
        }

        /// <summary>
        /// Builds a probe Wert with the given name and finds a match with the list's IndexOf, so
        /// whether an entry matches depends on how Wert compares. A found entry is returned from
        /// the list. Otherwise the new probe is returned, and it is added to the list only when
        /// bErzeuge is set and the list already exists; with a null list nothing is stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Wert GibWert(string name, bool bErzeuge)
        {
            Wert Wert = new Wert(name);
            if (m_lWerte != null)
            {
                int iIndex = m_lWerte.IndexOf(Wert);
                if (iIndex != -1)
                { Wert = m_lWerte[iIndex]; }
                else if (bErzeuge)
                { m_lWerte.Add(Wert); }
            }
            return Wert;
        }


        /// <summary>
        /// Always reads the values fresh from the drawing rather than using m_lWerte. The passed
        /// wert is renamed to serve as the search key and, on a hit, is replaced by the instance
        /// found; on a miss it keeps its new name and false is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GibWertAusZeichnung(string name, ref Wert wert)
        {
            var bOk = false;
            wert.Name = name;
            List<Wert> lWerte = GibWerteAusZeichnung();
            int iIndex = lWerte.IndexOf(wert);
            if (iIndex != -1)
            {
                bOk = true;
                wert = lWerte[iIndex];
            }
            return bOk;
        }


        /// <summary>
        /// Reads from the drawing only while m_bWerteGeladen is false. After a successful block or
        /// property-set read, later calls return the cached list, including any changes made
        /// through SetzeWert.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Wert> GibWerte()
        {
            if (!m_bWerteGeladen)
            {
                m_lWerte = GibWerteAusZeichnung();
            }
            return m_lWerte;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Wert> GibWerteAusZeichnung()
        {
            List<Wert> lWerte = new List<Wert>();
            CADprogramm CADprogramm = new CADprogramm();

            if (this.GibTyp() == Typ.BLOCK)
            {
                // Block values are the attributes followed by the dynamic block properties, in
                // that order.
                lWerte = Block.GibAttribute(m_ObjektID);
                lWerte.AddRange(Block.GibEigenschaftenDynamisch(m_ObjektID));
                m_bWerteGeladen = true;
            }
            else if (this.GibTyp() == Typ.EIGENSCHAFTSSATZ)
            {
                // Property-set values are read only under the ADT program type and when the
                // property-set singleton exists. Otherwise the list stays empty and
                // m_bWerteGeladen stays false.
                if (CADprogramm.GibTyp() == CADprogramm.Typ.AUTOCAD_ADT)
                {
                    ADTEigenschaftsSatz EigenschaftsSatzApp = ADTEigenschaftsSatz.GibSingleton();
                    if (EigenschaftsSatzApp != null)
                    {
                        SetzeNamen();
                        // Values from every attached set are appended to the same list, one call
                        // per name.
                        foreach (string sName in m_lNamen)
                        {
                            EigenschaftsSatzApp.GibEigenschaften(m_ObjektID, sName, lWerte);
                        }
                        m_bWerteGeladen = true;
                    }
                }
            }
            else
            {
                Fehler.Info("GibWerteAusZeichnung Typ Menge != UNDEFINIERT, BLOCK, EIGENSCHAFTSSATZ");
            }
            return lWerte;
        }


        /// <summary>
        /// The branches follow the type passed in, not the stored type. The first non-null result
        /// is cached and returned on later calls, whatever type is then requested. For other types
        /// nothing is cached, so the result stays null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GibWerteNamen(Typ par_eMengenTyp)
        {
            if (m_lWerteNamen == null)
            {
                if (par_eMengenTyp == Typ.BLOCK)
                {
                    // Attribute names are looked up by block name, which GibName may first have to
                    // read from the drawing.
                    m_lWerteNamen = Block.GibAttributNamen(this.GibName());
                }
                else if (par_eMengenTyp == Typ.EIGENSCHAFTSSATZ)
                {
                    m_lWerteNamen = new List<string>();
                    ADTEigenschaftsSatz.GibSingleton().GibEigenschaftenDefinitionen(GibName(), m_lWerteNamen);
                }
                else if (GibTyp() != Typ.ZEICHENELEMENT)
                {
                    Fehler.Info("GibWerteNamen nur für BLOCKs EIGENSCHAFTSSATZ");
                }
            }
            return m_lWerteNamen;
        }

        /// <summary>
        /// Returns the same list as GibEigenschaftsNamenFürAssistent: both ask a temporary
        /// Eigenschaft for the names of kind Menge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GibEigenschaftsNamen()
        {
            Eigenschaft EigenschaftTemp = new Eigenschaft();
            return EigenschaftTemp.GibNamenFürAssistent(Eigenschaft.ETyp.Menge);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GibEigenschaftsNamenFürAssistent()
        {
            Eigenschaft EigenschaftTemp = new Eigenschaft();
            return EigenschaftTemp.GibNamenFürAssistent(Eigenschaft.ETyp.Menge);
        }

        #endregion Selektoren

        #region Manipulatoren

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeTyp(Typ par_eTyp)
        {
            m_eTyp = par_eTyp;
        }

        /// <summary>
        /// Matches the exact, case-sensitive strings "Block" and "Eigenschaftssätze". Any other
        /// text sets ANDERES, so the type is detected again from the object id on the next GibTyp
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeTyp(string par_sTyp)
        {
            if (par_sTyp == "Block")
            { m_eTyp = Typ.BLOCK; }
            else if (par_sTyp == "Eigenschaftssätze")
            { m_eTyp = Typ.EIGENSCHAFTSSATZ; }
            else
            { m_eTyp = Typ.ANDERES; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeMassTyp(MassTyp par_eMassTyp)
        {
            m_eMassTyp = par_eMassTyp;
        }

        /// <summary>
        /// Replaces an entry that IndexOf reports as equal, otherwise appends it, and creates the
        /// list when none exists yet. The list holds at most one value per matching key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeWert(Wert par_Wert)
        {
            if (m_lWerte == null)
            {
                m_lWerte = new List<Wert>() { par_Wert };
            }
            else
            {
                int iIndex = m_lWerte.IndexOf(par_Wert);
                if (iIndex != -1)
                { m_lWerte[iIndex] = par_Wert; }
                else
                { m_lWerte.Add(par_Wert); }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeSchluessel(long par_nSchluessel)
        {
            m_nSchluessel = par_nSchluessel;
        }

        /// <summary>
        /// Points the quantity at another drawing object. The area id is reset and the names are
        /// dropped so that SetzeNamen reads them for the new object. The cached type and values are
        /// left as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeAdresse(ObjektID par_ObjektID)
        {
            m_ObjektID = par_ObjektID;
            m_ObjektIDFlaeche = "";
            m_lNamen = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeFlaeche(FlaecheVerbunden par_eFlaecheVerbunden, ObjektID par_ObjektIDFlaeche)
        {
            m_eFlaecheVerbunden = par_eFlaecheVerbunden;
            m_ObjektIDFlaeche = par_ObjektIDFlaeche;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeGUID(string par_sGUID)
        {
            m_sGUID = par_sGUID;
        }

        /// <summary>
        /// Replaces the name and discards every cached value that depends on the old name or
        /// object. Because the new name list is non-null, SetzeNamen keeps it instead of reading
        /// names from the drawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeName(string name)
        {
            m_lNamen = new List<string>() { name };
            m_ObjektID = "";
            m_ObjektIDFlaeche = "";
            m_lWerte = null;
            m_bWerteGeladen = false;
            m_lWerteNamen = null;
            m_lEigenschaft = null;
        }



        /// <summary>
        /// Loads names only while m_lNamen is null. Loading them also drops the values, value names
        /// and properties, since those were derived from the previous names. ZEICHENELEMENT is
        /// accepted silently without loading anything.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeNamen()
        {
            if (this.GibTyp() == Typ.BLOCK)
            {
                if (m_lNamen == null)
                {
                    m_lNamen = new List<string>() { Block.GibName(m_ObjektID) };
                    m_lWerte = null;
                    m_lWerteNamen = null;
                    m_lEigenschaft = null;
                }
            }
            else if (this.GibTyp() == Typ.EIGENSCHAFTSSATZ)
            {
                ADTEigenschaftsSatz EigenschaftsSatzApp = ADTEigenschaftsSatz.GibSingleton();
                if (m_lNamen == null)
                {
                    m_lNamen = new List<string>();
                    EigenschaftsSatzApp.GibEigenschaftsSatzNamen(m_ObjektID, m_lNamen);
                    m_lWerte = null;
                    m_lWerteNamen = null;
                    m_lEigenschaft = null;
                }
            }
            else if (this.GibTyp() != Typ.ZEICHENELEMENT)
            {
                Fehler.Info("SetzeName nur für BLOCK EIGENSCHAFTSSATZ ZEICHENELEMENT");
            }
        }



        /// <summary>
        /// Konstruktion is written before Netto because GibNettoFlaeche, when an Xrecord exists,
        /// reads the stored gross and construction areas. Writing Brutto and Konstruktion first
        /// makes Netto use the fresh figures.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeXrecordAlleFlaechenBerechnungen()
        {
            SetzeXrecordBruttoFlaeche();
            SetzeXrecordKonstruktionsFlaeche();
            SetzeXrecordNettoFlaeche();
            SetzeXrecordUmfang();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeXrecordBruttoFlaeche()
        {
            XrecordMenge XrecordMenge = new XrecordMenge();
            double dFlaeche = GibBruttoFlaeche();

            double dFlaecheXrecord = XrecordMenge.GibBruttoFlaeche(m_ObjektID);
            // Writes only when the measured and stored values differ according to
            // Flaeche.IstEtwaGleich. Only then is the export marked out of date, so an unchanged
            // area leaves the export flag untouched.
            if (!Flaeche.IstEtwaGleich(dFlaeche, dFlaecheXrecord))
            {
                XrecordMenge.SetzeBruttoFlaeche(m_ObjektID, dFlaeche);
                XrecordMenge.SetzeExportAktuell(m_ObjektID, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeXrecordNettoFlaeche()
        {
            XrecordMenge XrecordMenge = new XrecordMenge();
            double dFlaeche = GibNettoFlaeche();
            double dFlaecheXrecord = XrecordMenge.GibNettoFlaeche(m_ObjektID);
            if (!Flaeche.IstEtwaGleich(dFlaeche, dFlaecheXrecord))
            {
                XrecordMenge.SetzeNettoFlaeche(m_ObjektID, dFlaeche);
                XrecordMenge.SetzeExportAktuell(m_ObjektID, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeXrecordKonstruktionsFlaeche()
        {
            XrecordMenge XrecordMenge = new XrecordMenge();
            double dFlaeche = GibKonstruktionsFlaeche();
            double dFlaecheXrecord = XrecordMenge.GibKonstruktionsFlaeche(m_ObjektID);
            if (!Flaeche.IstEtwaGleich(dFlaeche, dFlaecheXrecord))
            {
                XrecordMenge.SetzeKonstruktionsFlaeche(m_ObjektID, dFlaeche);
                XrecordMenge.SetzeExportAktuell(m_ObjektID, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeXrecordUmfang()
        {
            XrecordMenge XrecordMenge = new XrecordMenge();
            double dFlaeche = GibUmfang();
            double dFlaecheXrecord = XrecordMenge.GibUmfang(m_ObjektID);
            if (!Flaeche.IstEtwaGleich(dFlaeche, dFlaecheXrecord))
            {
                XrecordMenge.SetzeUmfang(m_ObjektID, dFlaeche);
                XrecordMenge.SetzeExportAktuell(m_ObjektID, false);
            }
        }

        /// <summary>
        /// Stores the given list itself, so later SetzeWert calls modify the caller's list.
        /// m_bWerteGeladen is not changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeWerte(List<Wert> werte)
        {
            m_lWerte = werte;
        }

        /// <summary>
        /// SetzeNamen runs first because loading names can reset m_lWerte to null. Running it after
        /// the read would discard the values just loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeWerteAusZeichnung(string par_sEigenschaftsSatzName)
        {
            switch (this.GibTyp())
            {
                case Typ.BLOCK:
                    SetzeNamen();
                    // Unlike GibWerteAusZeichnung, only the attributes are stored here; dynamic
                    // block properties are not added.
                    m_lWerte = Block.GibAttribute(m_ObjektID);
                    break;
                case Typ.EIGENSCHAFTSSATZ:
                    SetzeNamen();
                    ADTEigenschaftsSatz objADTEigenschaftsSatz = ADTEigenschaftsSatz.GibSingleton();

                    if (m_lWerte == null)
                    { m_lWerte = new List<Wert>(); }
                    // Values of the named set are appended to any values already held; the list is
                    // not cleared first.
                    objADTEigenschaftsSatz.GibEigenschaften(m_ObjektID, par_sEigenschaftsSatzName, m_lWerte);
                    break;
                default:
                    Fehler.Info("GibWerteAusZeichnung funktioniert nur für Typ ==BLOCK oder EIGENSCHAFTSSATZ");
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeWerteAusZeichnung()
        {
            // Delegates with an empty string as the set name.
            SetzeWerteAusZeichnung("");
        }

        #endregion Manipulatoren

        #region REPRÄSENTANT
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ZeigeInDebugFensterAn(bool par_bWerteListeAnzeigen)
        {
        }

        /// <summary>
        /// Both display methods have empty bodies, so calling either has no effect; a subclass can
        /// override only the single-argument one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ZeigeInDebugFensterAn(List<Menge> par_lMenge, bool par_bWerteListeAnzeigen)
        {
        }
        #endregion // REPRÄSENTANT
    }
}
