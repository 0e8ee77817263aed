/*
 * Holds an object identifier that can be given as a hexadecimal address string or as an unsigned
 * 64-bit number, and converts lazily between the two forms. Two flags record which of m_sID and
 * m_nID currently holds a valid value. The constructors and SetzeNull mark only one form as valid,
 * and Setze_string or Setze_long fills in the other form the first time GibAdresse or
 * GibAdresseLong asks for it. Implicit conversions let strings and ulongs stand in for IDs and
 * back. Equality, ordering, hashing and the null checks read through these accessors, so any of
 * them can fill the cached second form.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    public class ObjektID_Allgemein : IComparer, IComparable
    {
        /// <summary>
        /// Numeric form of the ID, valid only while m_bAktuell_long is true.
        /// </summary>
        internal ulong m_nID;
        /// <summary>
        /// Text form of the ID. When it is converted, "0x" is prepended and the result is parsed as
        /// hexadecimal.
        /// </summary>
        internal string m_sID;
        internal bool m_bAktuell_string;
        internal bool m_bAktuell_long;

        // Konstruktoren
        //--------------

        public ObjektID_Allgemein()
        {
            m_sID = "";
            m_nID = 0;

            // With neither flag set, neither Setze_ helper converts anything. GibAdresseLong then
            // returns 0, GibAdresse returns "", and IstNull is true.
            m_bAktuell_string = false;
            m_bAktuell_long = false;
        }

        public ObjektID_Allgemein(string par_sAdresse)
        {
            m_nID = 0;
            // m_nID stays 0 here and is replaced by the parsed text on the first numeric read.
            m_sID = par_sAdresse;
            SetzeAusschliesslichAktuell_string();
        }

        public ObjektID_Allgemein(ulong par_nID)
        {
            m_sID = "";
            m_nID = par_nID;
            SetzeAusschliesslichAktuell_long();
        }

        // Initialisieren
        //---------------

        public static implicit operator ObjektID_Allgemein(string par_sAdresse)
        {
            return new ObjektID_Allgemein(par_sAdresse);
        }

        public static implicit operator ObjektID_Allgemein(ulong par_nID)
        {
            return new ObjektID_Allgemein(par_nID);
        }

        // CAST Operatoren
        //----------------

        public static implicit operator ulong(ObjektID_Allgemein par_ObjektID)
        {
            // On a text-form ID this parses the address, and it caches the number for later reads.
            return par_ObjektID.GibAdresseLong();
        }

        public static implicit operator string(ObjektID_Allgemein par_ObjektID)
        {
            return par_ObjektID.GibAdresse();
        }

        /// <summary>
        /// Returns true when both sides are null, and false when only the left side is null.
        /// </summary>
        public static bool operator ==(ObjektID_Allgemein vergleiche, ObjektID_Allgemein mit)
        {
            bool bRueckgabewert_Equal = ReferenceEquals(mit, null);

            if (!ReferenceEquals(vergleiche, null))
            {
                // The result depends on the right side's flags. If the right side is a
                // default-constructed ID with neither form valid, the result is false, even when
                // both sides are the same instance.
                bRueckgabewert_Equal = vergleiche.Equals(mit);
            }

            return bRueckgabewert_Equal;
        }

        public static bool operator !=(ObjektID_Allgemein vergleiche, ObjektID_Allgemein mit)
        {
            // When the left side is null, the sides differ only when the right side is not null.
            bool bRueckgabewert_NotEqual = !ReferenceEquals(mit, null);

            if (!ReferenceEquals(vergleiche, null))
            {
                bRueckgabewert_NotEqual = !vergleiche.Equals(mit);
            }

            return bRueckgabewert_NotEqual;
        }

        public static bool operator <(ObjektID_Allgemein vergleiche, ObjektID_Allgemein mit)
        {
            bool bRueckgabewert = false;

            // These null checks go through the overloaded !=. Ordering compares the numeric forms,
            // converting text where needed.
            if (vergleiche != null && mit != null)
            {
                // Example: an ID built from text "1A" and one built from 27 compare as 26 < 27,
                // which is true.
                bRueckgabewert = vergleiche.GibAdresseLong() < mit.GibAdresseLong();
            }

            return bRueckgabewert;
        }

        public static bool operator >(ObjektID_Allgemein vergleiche, ObjektID_Allgemein mit)
        {
            bool bRueckgabewert = false;

            if (vergleiche != null && mit != null)
            {
                bRueckgabewert = vergleiche.GibAdresseLong() > mit.GibAdresseLong();
            }

            return bRueckgabewert;
        }

        public override bool Equals(object mit)
        {
            bool bRueckgabewert = false;

            // Requiring identical runtime types means an instance of a derived class never equals
            // a base-class instance with the same address.
            if (mit != null && GetType() == mit.GetType())
            {
                // The right side's flags choose the form: its number when that is valid, otherwise
                // its text matched against this side's text form. For example, right numeric 26
                // and left text "1A" compare 26 with the parsed 0x1A and are equal.
                if (((ObjektID_Allgemein)mit).m_bAktuell_long == true)
                {
                    bRueckgabewert = ((ObjektID_Allgemein)mit).GibAdresseLong() == GibAdresseLong();
                }
                else if (((ObjektID_Allgemein)mit).m_bAktuell_string)
                {
                    bRueckgabewert = ((ObjektID_Allgemein)mit).GibAdresse() == GibAdresse();
                }
            }

            return bRueckgabewert;
        }

        // Vergleichen
        //------------

        public int Compare(ObjektID_Allgemein vergleiche, ObjektID_Allgemein mit)
        {
            return CompareTo(vergleiche, mit);
        }

        public int Compare(object vergleiche, object mit)
        {
            int nRueckgabewert = 0;
            // A null on either side is reported as 0, which means equal. Arguments that are not
            // ObjektID_Allgemein make the casts throw InvalidCastException.
            if (vergleiche != null && mit != null)
            {
                nRueckgabewert = Compare((ObjektID_Allgemein)vergleiche, (ObjektID_Allgemein)mit);
            }

            return nRueckgabewert;
        }

        public int CompareTo(ObjektID_Allgemein vergleiche, ObjektID_Allgemein mit)
        {
            int rRueckgabewert = 0;

            // Here the left side's flags choose the form. Numbers compare as ulong. Text uses
            // String.Compare, which is culture-sensitive. A left side with neither flag set gives
            // 0.
            if (vergleiche.m_bAktuell_long == true)
            {
                rRueckgabewert = vergleiche.m_nID.CompareTo(mit.GibAdresseLong());
            }
            else if (vergleiche.m_bAktuell_string == true)
            {
                rRueckgabewert = String.Compare(vergleiche.m_sID, mit.GibAdresse());
            }

            return rRueckgabewert;
        }

        public int CompareTo(object mit)
        {
            return CompareTo(this, (ObjektID_Allgemein)mit);
        }

        public override int GetHashCode()
        {
            // Hashing uses the numeric form, which parses a text-form ID. In the default unchecked
            // context the cast keeps the low 32 bits, so 0x100000001 hashes to 1.
            return (int)GibAdresseLong();
        }

        // Tools
        //------

        internal ObjektID_Allgemein Gib(string par_sAdresse)
        {
            return new ObjektID_Allgemein(par_sAdresse);
        }

        public ObjektID_Allgemein GibNull()
        {
            ObjektID_Allgemein rRueckgabewert = new ObjektID_Allgemein("");
            // Switching to numeric 0 means the empty text is never parsed. The result reports
            // IstNull and prints as "0x0".
            rRueckgabewert.SetzeNull();

            return rRueckgabewert;
        }

        public static List<ObjektID_Allgemein> GibObjektIDs(List<string> par_lAdressen)
        {
            List<ObjektID_Allgemein> rRueckgabeliste = new List<ObjektID_Allgemein>();
            ObjektID_Allgemein aktuelleID;

            foreach (var aktuelleElementAdresse in par_lAdressen)
            {
                // The implicit string conversion yields a text-form ID, so nothing is parsed until
                // a numeric read.
                aktuelleID = aktuelleElementAdresse;
                rRueckgabeliste.Add(aktuelleID);
            }

            return rRueckgabeliste;
        }

        internal String GibAdresse()
        {
            Setze_string();
            return m_sID;
        }

        internal String GibAdresse(ulong par_nAdresse)
        {
            // Uppercase hex with a "0x" prefix, so 26 becomes "0x1A".
            return String.Format("0x{0:X}", par_nAdresse);
        }

        internal ulong GibAdresseLong()
        {
            Setze_long();
            return m_nID;
        }

        internal static ulong GibAdresseLong(String par_sAdresse)
        {
            // Example: "1A" becomes "0x1A" and is parsed to 26.
            return Convert.ToUInt64("0x" + par_sAdresse, 16);
        }

        internal static String GibAdressen(ref List<ObjektID_Allgemein> par_lAdressen, String par_sTrennzeichen)
        {
            String rRueckgabewert = "";

            foreach (ObjektID_Allgemein ElementAdresse in par_lAdressen)
            {
                // Each address gets a leading separator, and the first separator is removed
                // afterwards. For example, "a" and "b" with ";" build ";a;b" and return "a;b". An
                // empty list returns "".
                rRueckgabewert = rRueckgabewert + par_sTrennzeichen;
                rRueckgabewert = rRueckgabewert + ElementAdresse.GibAdresse();
            }

            int rNichtLeer = rRueckgabewert.IndexOf(par_sTrennzeichen);
            if (rRueckgabewert.Length > 0 && rNichtLeer >= 0)
            {
                rRueckgabewert = rRueckgabewert.Remove(rNichtLeer, par_sTrennzeichen.Length);
            }

            return rRueckgabewert;
        }

        internal List<string> GibAdressen(string par_sAdressen, string par_sTrennzeichen)
        {
            // The separator is used as a regular-expression pattern, so characters that have a
            // meaning in regex patterns split differently than the same text taken literally.
            return new List<string>(Regex.Split(par_sAdressen, par_sTrennzeichen));
        }

        internal static List<string> GibAdressen(ref List<ObjektID_Allgemein> par_ID)
        {
            List<String> rRueckgabewert = new List<string>();
            String AdresseaktuelleID;

            foreach (ObjektID_Allgemein aktuelleID in par_ID)
            {
                AdresseaktuelleID = aktuelleID.GibAdresse();
                rRueckgabewert.Add(AdresseaktuelleID);
            }

            return rRueckgabewert;
        }

        internal static string ErzeugeGUID()
        {
            return Guid.NewGuid().ToString();
        }

        internal virtual void SetzeAusschliesslichAktuell_string()
        {
            m_bAktuell_string = true;
            m_bAktuell_long = false;
        }

        internal virtual void SetzeAusschliesslichAktuell_long()
        {
            m_bAktuell_long = true;
            m_bAktuell_string = false;
        }

        internal virtual void Setze_string()
        {
            // Converts only when the number is valid and the text is not. Afterwards both flags
            // stay true, so later reads reuse both cached forms until a SetzeAusschliesslich call
            // clears one.
            if (m_bAktuell_string == false && m_bAktuell_long == true)
            {
                m_sID = GibAdresse(m_nID);
                m_bAktuell_string = true;
            }
        }

        internal virtual void Setze_long()
        {
            if (m_bAktuell_long == false && m_bAktuell_string == true)
            {
                m_nID = GibAdresseLong(m_sID);
                m_bAktuell_long = true;
            }
        }

        public virtual void SetzeNull()
        {
            // m_sID is left as it was, but its flag is cleared, so the next text read regenerates
            // it as "0x0".
            m_nID = 0;
            SetzeAusschliesslichAktuell_long();
        }

        public override string ToString()
        {
            // Goes through the numeric form, so an ID built from text "1A" prints as "0x1A".
            return GibAdresse(GibAdresseLong());
        }

        public virtual bool IstNull
        {
            get
            {
                // Parses a text-form ID first. A default-constructed ID counts as null because
                // m_nID is 0.
                Setze_long();
                return m_nID == 0;
            }
        }

        public virtual bool IstGueltig
        {
            get
            {
                Setze_long();
                return m_nID != 0;
            }
        }
    }
}
