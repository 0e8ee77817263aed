/*
 * Represents a named value of a drawing element: text content, a kind (eTyp), a MassTyp, and an
 * optional field name, field content and field ID. Equality and hashing depend only on Name, while
 * IstGleich_Inhalt and FindeInhaltIterator compare the Inhalt content instead. SetzeTyp maps a
 * lowercase keyword to the kind. SetzeInhaltInZeichnung uses that kind to write Inhalt either to a
 * block attribute found by Name or to an ADTEigenschaftsSatz property. IstWert reports whether a
 * database object is a DBText or MText, opening it in its own transaction when given an ID.
 */
using Sollavex.CAD.EngineDWG.Xrecordly;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    public class Wert
    {
        private List<Object> m_InhaltErlaubt;

        internal List<Object> InhaltErlaubt
        {
            get { return m_InhaltErlaubt; }
            set { m_InhaltErlaubt = value; }
        }

        internal enum Konstanten
        {
            feldID_UNGUELTIG = -1
        }

        internal enum MassTyp
        {
            NichtBestimmt = 0,
            BruttoFlaeche = 1,
            NettoFlaeche = 2,
            KonstruktionsFlaeche = 3,
            Umfang = 4
        };

        internal enum eTyp
        {
            Attribut = 0,
            Eigenschaft = 1,
            ADTeigenschaft = 2,
            Text = 3
        };

        public Wert(String name)
        {
            this.m_sFeldInhalt = "";
            this.m_sFeldName = "";
            this.Name = name;
            // -1 marks "no field ID", the same value as Konstanten.feldID_UNGUELTIG and the one
            // SetzeFeldID stores for non-positive input.
            this.m_nFeldID = -1;
        }

        public Wert()
        {
            this.m_sFeldInhalt = "";
            this.m_sFeldName = "";
            this.Name = "";
            this.m_nFeldID = -1;
        }

        public string Inhalt
        {
            get => m_Inhalt;
            set => m_Inhalt = value;
        }

        public string Name
        {
            get => m_Name;
            set => m_Name = value;
        }
        internal string ObjektId
        {
            get => m_sObjektId;
            set => m_sObjektId = value;
        }
        internal eTyp Typ
        {
            get => m_nTyp;
            set => m_nTyp = value;
        }
        /// <summary>
        /// The constructors do not set this, so it starts as Attribut (0) until SetzeTyp or Typ
        /// changes it. m_nMassTyp likewise starts as NichtBestimmt, and Inhalt and ObjektId start
        /// as null.
        /// </summary>
        private eTyp m_nTyp;
        private MassTyp m_nMassTyp;
        private string m_Name;
        private string m_Inhalt;
        private string m_sFeldInhalt;
        private string m_sFeldName;
        private string m_sObjektId;

        private int m_nFeldID;

        // Operanten
        //----------

        public static bool operator ==(Wert vergleiche, Wert mit)
        {
            // Null on the left yields true only against null.
            if (ReferenceEquals(vergleiche, null))
            {
                return ReferenceEquals(mit, null);
            }

            // Only names are compared, so two values with the same Name but different Inhalt are
            // equal.
            return vergleiche.Equals(mit);
        }

        public static bool operator !=(Wert vergleiche, Wert mit)
        {
            if (ReferenceEquals(vergleiche, null))
            {
                // Null on the left differs from anything but null.
                return !ReferenceEquals(mit, null);
            }
            return !vergleiche.Equals(mit);
        }

        public override bool Equals(object mit)
        {
            // The string == operator makes the name match ordinal and case-sensitive.
            return (mit != null) && (this.GetType() == mit.GetType()) && (((Wert)mit).Name == this.Name);
        }

        public override int GetHashCode()
        {
            // The hash follows Name, as Equals does, so Name must not change while the value is a
            // key in a hash-based collection. A null Name makes this throw.
            return this.Name.GetHashCode();
        }

        // Vergleichen
        //------------

        public Boolean IstGleich_Inhalt(ref Wert wert)
        {
            // Uses string ==, so two null contents count as equal. The ref parameter is only read.
            return this.m_Inhalt == wert.m_Inhalt;
        }

        // Lesen
        //------

        internal eTyp GibTyp()
        {
            return m_nTyp;
        }

        internal MassTyp GibMassTyp()
        {
            return m_nMassTyp;
        }

        internal string GibFeldInhalt()
        {
            return m_sFeldInhalt;
        }

        internal string GibFeldName()
        {
            return m_sFeldName;
        }

        internal int GibFeldID()
        {
            return m_nFeldID;
        }

        internal string GibFeldIDString()
        {
            return m_nFeldID.ToString();
        }

        // Schreiben
        //----------

        internal List<string> GibEigenschaftsNamenFürAssistent()
        {
            Eigenschaften.Eigenschaft eigenschaft = new Eigenschaften.Eigenschaft();
            return eigenschaft.GibNamenFürAssistent(Eigenschaften.Eigenschaft.ETyp.Wert);
        }

        internal List<string> GibEigenschaftsNamen()
        {
            Eigenschaften.Eigenschaft eigenschaft = new Eigenschaften.Eigenschaft();
            // Returns the same list as GibEigenschaftsNamenFürAssistent.
            return eigenschaft.GibNamenFürAssistent(Eigenschaften.Eigenschaft.ETyp.Wert);
        }

        internal void SetzeTyp(ref String typ)
        {
            // Keywords match exactly and case-sensitively, and "islink" and "attribut" both map to
            // Attribut. An unknown keyword is only logged and leaves m_nTyp unchanged. No keyword
            // yields eTyp.Text.
            if (typ == "islink" || typ == "attribut")
            {
                m_nTyp = eTyp.Attribut;
            }
            else if (typ == "objectdata")
            {
                m_nTyp = eTyp.ADTeigenschaft;
            }
            else if (typ == "eigenschaft")
            {
                m_nTyp = eTyp.Eigenschaft;
            }
            else
            {
                Fehler.Info("SetzeTyp(String typ) Eine unbekannte Werttyp wurde geliefert");
            }
        }

        internal void SetzeMassTyp(MassTyp massTyp)
        {
            m_nMassTyp = massTyp;
        }

        internal bool SetzeInhaltInZeichnung(ObjektID mengeObjektId, string mengeName)
        {
            bool bRueckgabewert = false;

            // Only the Attribut branch assigns the return value, from Attribut.SetzeInhalt. The
            // ADTeigenschaft branch leaves it false. Eigenschaft and Text fall through to the
            // logged else branch.
            if (m_nTyp == eTyp.Attribut)
            {
                bRueckgabewert = Attribut.SetzeInhalt((ObjektID)Block.GibAttribut(mengeObjektId, Name).ObjektId, Inhalt);
            }
            else if (m_nTyp == eTyp.ADTeigenschaft)
            {
                ADTEigenschaftsSatz.GibSingleton().SetzeEigenschaft(mengeObjektId, mengeName, this);
            }
            else
            {
                Fehler.Info("SetzeTyp(String typ) Eine unbekannte Werttyp wurde geliefert");
                bRueckgabewert = false;
            }

            return bRueckgabewert;
        }

        internal void SetzeFeldInhalt(String feldInhalt)
        {
            m_sFeldInhalt = feldInhalt;
        }

        internal void SetzeFeldName(String feldName)
        {
            m_sFeldName = feldName;
        }

        internal void SetzeFeldID(int feldID)
        {
            // Example: 5 stays 5, while 0 and -3 both become -1.
            m_nFeldID = 0 < feldID ? feldID : -1;
        }

        internal void SetzeFeldID(String feldID)
        {
            // A non-numeric string throws FormatException. A null string converts to 0 and is
            // stored as -1.
            SetzeFeldID(Convert.ToInt32(feldID));
        }

        // Angewandte Methoden
        //--------------------

        internal static Boolean IstWert(DBObject dbObject)
        {
            return ((dbObject is DBText) || (dbObject is MText));
        }

        internal bool IstWert(ObjektID objectId)
        {
            using (Transaction acTrans = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // The object is only read, so committing before the type test changes nothing
                    // in the database. Any exception aborts the transaction, is logged, and the
                    // method returns false.
                    DBObject dbObjekt = acTrans.GetObject(objectId.GibObjectID(), OpenMode.ForRead);
                    acTrans.Commit();

                    return IstWert(dbObjekt);
                }
                catch (Exception ex)
                {
                    acTrans.Abort();
                    Fehler.Info(ex, true);
                }

                return false;
            }
        }

        // Iteratoren
        internal int FindeInhaltIterator(ref List<Wert> par_Liste)
        {
            bool istGefunden;
            int index;


            istGefunden = false;

            // Linear search for the first entry whose Inhalt equals this one. For example,
            // contents "a", "b", "b" searched for "b" give 1. No match or an empty list gives -1.
            for (index = 0; index != par_Liste.Count; index++)
            {
                Wert vergleichswert = par_Liste[index];

                if (IstGleich_Inhalt(ref vergleichswert) == true)
                {
                    istGefunden = true;
                    break;
                }
            }

            if (istGefunden == false)
            {
                return -1;
            }

            return index;
        }
    };
}
