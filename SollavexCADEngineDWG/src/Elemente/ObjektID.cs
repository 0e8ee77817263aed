using System;
using System.Collections.Generic;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    public class ObjektID : ObjektID_Allgemein
    {
        #region Datenfelder

        Teigha.DatabaseServices.ObjectId _mObjektID;

        internal Teigha.DatabaseServices.Handle m_oHandle;
        internal bool m_bAktuell_ObjectId;
        internal bool m_bAktuell_Handle;
        #endregion

        #region Eigenschaften

        /// <summary>
        /// ist gelöscht
        /// </summary>
        public bool IstGelöscht
        {
            get
            {
                Setze_ObjectId();
                return _mObjektID.IsErased;
            }
        }

        /// <summary>
        /// ist wirklich gelöscht
        /// </summary>
        public bool IstGelöschtWirklich
        {
            get
            {
                Setze_ObjectId();
                return _mObjektID.IsEffectivelyErased;
            }
        }

        /// <summary>
        /// ist gültig und damit keine Null
        /// </summary>
        /// <returns>Ist es gültig</returns>
        public bool IstGueltig
        {
            get
            {
                Setze_ObjectId();
                return _mObjektID.IsValid;
            }
        }

        /// <summary>
        /// es gibt ein ObjektID mit 0
        /// </summary>
        public bool IstNull
        {
            get
            {
                Setze_ObjectId();
                return _mObjektID.IsNull;
            }
        }

        /// <summary>
        /// gibt ein null- Objekt
        /// </summary>
        public static ObjektID Null
        {
            get
            {
                // Each access builds a new instance marked as an ObjectId, so callers may change
                // it without affecting other users.
                return new ObjektID(Teigha.DatabaseServices.ObjectId.Null);
            }
        }
        #endregion

        #region GrundMethoden

        /// <summary>
        /// konstruiert den Bezeichner
        /// </summary>
        public ObjektID()
        {
            // No form is marked current, so every Setze_ method leaves its field unchanged until
            // an ObjektID is assigned in one of the forms.
            m_sID = "";
            m_nID = 0;
            m_bAktuell_ObjectId = false;
            m_bAktuell_Handle = false;
            m_bAktuell_string = false;
            m_bAktuell_long = false;
        }

        /// <summary>
        /// konstruiert ObjektID
        /// </summary>
        /// <param name="par_oID">Teigha- Objektadresse ID</param>
        internal ObjektID(Teigha.DatabaseServices.ObjectId par_oID)
        {
            m_sID = "";
            m_nID = 0;
            // The field is assigned before the flags are set, so the other forms are derived later
            // from this value.
            _mObjektID = par_oID;
            SetzeAusschliesslichAktuell_ObjectId();
        }

        internal ObjektID(string par_sAdresse)
        {
            m_sID = par_sAdresse;
            m_nID = 0;
            SetzeAusschliesslichAktuell_string();
        }

        internal ObjektID(ulong par_nID)
        {
            m_sID = "";
            m_nID = par_nID;
            SetzeAusschliesslichAktuell_long();
        }

        internal ObjektID(Teigha.DatabaseServices.Handle par_oHandle)
        {
            m_sID = "";
            m_nID = 0;
            m_oHandle = par_oHandle;
            SetzeAusschliesslichAktuell_Handle();
        }
        #endregion

        #region Über_Bord

        /// <summary>
        /// konvertiert eine Adresse in ein ObjektID
        /// </summary>
        /// <param name="par_sAdresse">die Adresse (ebenso ein Handle)</param>
        /// <returns>1. ist die Adresse nicht gültig, wird null- Objekt zurück geben;
        /// 2. konstruiertes Objekt (implizit so zurück geben)</returns>
        public static implicit operator ObjektID(string par_sAdresse)
        {
            // Null and empty text both give the blank ObjektID, with no form current, instead of
            // an address to resolve.
            if (!String.IsNullOrEmpty(par_sAdresse))
                return new ObjektID(par_sAdresse);
            else
                return new ObjektID();
        }

        public static implicit operator ObjektID(ulong par_nAdresseLong)
        {
            return new ObjektID(par_nAdresseLong);
        }

        public static implicit operator string(ObjektID par_ObjektID)
        {
            return par_ObjektID.GibAdresse();
        }

        public static explicit operator ObjektID(Teigha.DatabaseServices.ObjectId par_oID)
        {
            return Gib(par_oID);
        }

        public static implicit operator ulong(ObjektID par_ObjektID)
        {
            return par_ObjektID.GibAdresseLong();
        }
        #endregion

        #region Vergleichsmethoden

        /// <summary>
        /// sind die Objekte gleich
        /// </summary>
        /// <param name="vergleiche">das erste ObjektID</param>
        /// <param name="mit">das zweite ObjektID</param>
        /// <returns>sind die Objekte gleich</returns>
        public static bool operator ==(ObjektID vergleiche, ObjektID mit)
        {

            // When the left operand is null, the result depends only on whether the right
            // operand is null too.
            if ((object)vergleiche == null)
                return (object)mit == null;
            return (vergleiche.Equals(mit));
        }

        /// <summary>
        /// sind die Objekte ungleich
        /// </summary>
        public static bool operator !=(ObjektID vergleiche, ObjektID mit)
        {
            if ((object)vergleiche == null)
                return (object)mit != null;
            return (!vergleiche.Equals(mit));
        }

        public static bool operator <(ObjektID par_ObjektIDvergleiche, ObjektID par_ObjektIDmit)
        {
            // Resolves both ObjectIds from their current forms before comparing them.
            return par_ObjektIDvergleiche.GibObjectID() < par_ObjektIDmit.GibObjectID();
        }

        public static bool operator >(ObjektID par_ObjektIDvergleiche, ObjektID par_ObjektIDmit)
        {
            return par_ObjektIDvergleiche.GibObjectID() > par_ObjektIDmit.GibObjectID();
        }

        public int CompareTo(ObjektID par_Vergleiche, ObjektID par_Mit)
        {
            int nVergleich = base.CompareTo(par_Vergleiche, par_Mit);

            // Only when the base comparison finds a tie does the current form of par_Vergleiche
            // decide the order.
            if (nVergleich == 0)
            {
                if(par_Vergleiche.m_bAktuell_ObjectId)
                    nVergleich = par_Vergleiche < par_Mit ? -1 : (par_Vergleiche > par_Mit ? 1 : 0);
                else if (par_Vergleiche.m_bAktuell_Handle)
                    nVergleich = GibAdresse(par_Vergleiche.m_oHandle).CompareTo(par_Mit.GibAdresse());
                else if (par_Vergleiche.m_bAktuell_long)
                    nVergleich = par_Vergleiche.m_nID.CompareTo(par_Mit.GibAdresseLong());
                else if (par_Vergleiche.m_bAktuell_string)
                    nVergleich = par_Vergleiche.m_sID.CompareTo(par_Mit.GibAdresse());
                else
                    Gemeinsam.Logbuch.Fehler.Info("unbekannte Anforderung in ObjektID CompareTo");
            }
            return nVergleich;
        }

        /// <summary>
        /// vergleicht zwei ObjektIDs
        /// </summary>
        /// <param name="mit">mit diesem ObjektID</param>
        /// <returns>gleich ja oder nein</returns>
        public override bool Equals(object mit)
        {

            bool bETrgb = base.Equals(mit);

            if (!bETrgb)
            {
                ObjektID oMit = mit as ObjektID;
                if (oMit != null)
                {
                    // This branch runs only when the base comparison is false. The other side's
                    // current form picks the comparison: ObjectId against ObjectId when its
                    // ObjectId is current, otherwise the hex address when its handle is current. A
                    // string- or number-only argument adds nothing beyond the base result.
                    if (oMit.m_bAktuell_ObjectId)
                        bETrgb = (oMit.GibObjectID() == GibObjectID() ? true : false);
                    else if (oMit.m_bAktuell_Handle)
                        bETrgb = (oMit.GibAdresse() == GibAdresse() ? true : false);
                }
            }

            return bETrgb;
        }

        /// <summary>
        /// liefert den Hashcode
        /// </summary>
        /// <returns>der Hashcode</returns>
        public override int GetHashCode()
        {
            // The hash comes from the base class, which keeps it consistent with base.Equals. The
            // ObjectId and handle forms do not take part in it.
            return base.GetHashCode();
        }
        #endregion

        #region Konvertierer

        /// <summary>
        /// holt aus einem ObjektID die tatsächliche ID
        /// </summary>
        /// <param name="par_oID">das ObjektID</param>
        /// <returns>die tatsächliche ID</returns>
        internal static ObjektID Gib(Teigha.DatabaseServices.ObjectId par_oID)
        {
            return new ObjektID(par_oID);
        }

        /// <summary>
        /// holt das ObjektID
        /// </summary>
        /// <returns>ObjektID- Verzeichnisstruktur</returns>
        internal Teigha.DatabaseServices.ObjectId GibObjectID()
        {
            Setze_ObjectId();
            return _mObjektID;
        }

        /// <summary>
        /// Holt das ObjektID
        /// </summary>
        /// <param name="par_Handle">eine Adresse</param>
        /// <returns>das gesammelte Objekt</returns>
        internal static Teigha.DatabaseServices.ObjectId GibObjectID(Teigha.DatabaseServices.Handle par_Handle)
        {
            Teigha.DatabaseServices.ObjectId oKlasse = new Teigha.DatabaseServices.ObjectId();
            try
            {
                // The lookup always uses the working database. With no working database, the
                // result is the default ObjectId. A handle the database cannot resolve ends in the
                // catch and returns ObjectId.Null.
                Teigha.DatabaseServices.Database odb = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
                if (odb != null)
                    oKlasse = odb.GetObjectId(false, par_Handle, 0);
            }
            catch (System.Exception ex)
            {
                Gemeinsam.Logbuch.Fehler.Info(ex, true);
                Gemeinsam.Logbuch.Fehler.Info("nicht gültige Adresse gefunden");
                oKlasse = Teigha.DatabaseServices.ObjectId.Null;
            }
            return oKlasse;
        }

        /// <summary>
        /// erlaubt ein liefert eine Handle- Adresse
        /// </summary>
        /// <param name="par_sAdresse">die betreffende Handle- Adresse dazu</param>
        /// <returns>gibt eine Adresse mit Handle- Information zurück</returns>
        internal static Teigha.DatabaseServices.ObjectId GibObjectID(string par_sAdresse)
        {
            try
            {
                if (!String.IsNullOrEmpty(par_sAdresse))
                    return GibObjectID(new Teigha.DatabaseServices.Handle(Convert.ToInt64(par_sAdresse, 16)));
                else
                    return Teigha.DatabaseServices.ObjectId.Null;
            }
            catch (System.Exception ex)
            {
                Gemeinsam.Logbuch.Fehler.Info(par_sAdresse, ex, true);
                return Teigha.DatabaseServices.ObjectId.Null;
            }
        }

        /// <summary>
        /// liefert eine Liste von IDs
        /// </summary>
        /// <param name="par_lObjektIDs">die Adressen dazu</param>
        /// <returns>Liste mit typisierten Adressen</returns>
        internal static List<ObjektID> GibObjektIDs(Teigha.DatabaseServices.ObjectIdCollection par_lObjektIDs)
        {
            List<ObjektID> oKlasse = new List<ObjektID>();

            foreach (Teigha.DatabaseServices.ObjectId oID in par_lObjektIDs)
                oKlasse.Add(Gib(oID));

            return oKlasse;
        }

        internal static List<ObjektID> GibObjektIDs(List<string> adressen)
        {
            ObjektID oKlasse;
            List<ObjektID> oErgebnis = new List<ObjektID>();

            foreach (string sAdr in adressen)
            {
                // This goes through the implicit string conversion, so null or empty entries
                // become blank ObjektIDs.
                oKlasse = sAdr;
                oErgebnis.Add(oKlasse);
            }
            return oErgebnis;
        }
        #endregion

        #region Methoden

        #region GrundMethoden

        /// <summary>
        /// holt die Dingadresse
        /// </summary>
        /// <param name="par_nHandle">eine Adresse als long- Zahl (ulong)</param>
        /// <returns>die ganze Dingadresse</returns>
        internal static Teigha.DatabaseServices.ObjectId GibObjectID(ulong par_nHandle)
        {
            // Zero is treated as "no object" and returns ObjectId.Null without touching the
            // database. Values above Int64.MaxValue wrap to negative numbers in the cast to long.
            if (par_nHandle > 0)
                return GibObjectID(new Teigha.DatabaseServices.Handle((long)par_nHandle));
            return Teigha.DatabaseServices.ObjectId.Null;
        }

        /// <summary>
        /// bei einigen Dingen war die Adresse ausschließlich als Handle gespeichert:
        /// Ortsadresse(blockAusUnterpalette) > Bezeichneradresse(ObjectId) > Handle- Adresse
        /// </summary>
        /// <param name="par_Handle">den Handle</param>
        /// <returns>die Handleadresse zurück</returns>
        internal static string GibAdresse(Teigha.DatabaseServices.Handle par_Handle)
        {
            // Uppercase hex without leading zeros, so handle value 675 gives "2A3". This is the
            // same text form that GibObjectID(string) parses back.
            return string.Format("{0:X}", par_Handle.Value);
        }

        /// <summary>
        /// erlaubt ein liefert eine Handle- Adresse
        /// </summary>
        /// <param name="par_ObjektID">die betreffende Handle- Adresse dazu</param>
        /// <returns>gibt eine Adresse mit Handle- Information zurück</returns>
        internal static string GibAdresse(Teigha.DatabaseServices.ObjectId par_ObjektID)
        {
            return GibAdresse(par_ObjektID.Handle);
        }

        /// <summary>
        /// erlaubt ein liefert eine Handle- Adresse
        /// </summary>
        /// <param name="par_sAdresse">die betreffende Handle- Adresse</param>
        /// <returns>gibt eine Adresse mit Handle- Information zurück</returns>
        internal static Teigha.DatabaseServices.Handle GibAdresse(string par_sAdresse)
        {
            // The text is converted to a number by the base class, and the cast to long maps
            // values above Int64.MaxValue to negative handles.
            return new Teigha.DatabaseServices.Handle((long)ObjektID_Allgemein.GibAdresseLong(par_sAdresse));
        }

        internal ulong GibAdresseLong(Teigha.DatabaseServices.ObjectId par_ObjektID)
        {
            return Convert.ToUInt64(par_ObjektID.Handle.Value);
        }

        internal ulong GibAdresseLong(Teigha.DatabaseServices.Handle par_Handle)
        {
            return Convert.ToUInt64(par_Handle.Value);
        }

        /// <summary>
        /// erlaubt ein liefert eine Handle- Adresse
        /// </summary>
        /// <param name="par_lAdressen">die betreffende Handle- Adresse dazu</param>
        /// <param name="par_sTrennzeichen">teilt mehrere Adressen dazu</param>
        /// <returns>gibt eine Adresse mit Handle- Information zurück</returns>
        internal static string GibAdressen(ref List<ObjektID> par_lAdressen, string par_sTrennzeichen)
        {
            string sTrgb = "";

            foreach (ObjektID oID in par_lAdressen)
            {
                // A separator is written before every item, and the first one is then removed. For
                // ["1A","2B"] with "," the text builds as ",1A,2B" and ends as "1A,2B". An empty
                // list gives "".
                sTrgb += par_sTrennzeichen;
                sTrgb += oID.GibAdresse();
            }

            int nPosition = sTrgb.IndexOf(par_sTrennzeichen);
            if (sTrgb.Length > 0 && nPosition != -1)
                sTrgb = sTrgb.Remove(nPosition, par_sTrennzeichen.Length);

            return sTrgb;
        }

        /// <summary>
        /// erlaubt ein liefert eine Handle- Adresse
        /// </summary>
        /// <param name="par_lAdressen">die betreffende Handle- Adresse dazu</param>
        /// <param name="par_sTrennzeichen">teilt mehrere Adressen dazu</param>
        /// <returns>gibt eine Adresse mit Handle- Information zurück</returns>
        internal static string GibAdressen(List<Teigha.DatabaseServices.Handle> par_lAdressen,
            string par_sTrennzeichen)
        {
            string sTrgb = "";

            foreach (Teigha.DatabaseServices.Handle oID in par_lAdressen)
            {
                sTrgb += par_sTrennzeichen;
                sTrgb += oID;
            }

            // The same leading-separator removal as in the other overload. Each handle is written
            // through its own ToString, not through GibAdresse.
            int nPosition = sTrgb.IndexOf(par_sTrennzeichen);
            if (sTrgb.Length > 1 && nPosition != -1)
                sTrgb = sTrgb.Remove(nPosition, par_sTrennzeichen.Length);

            return sTrgb;
        }

        /// <summary>
        /// verbindet mehrere Adressen zu einer Zeichenkette
        /// </summary>
        /// <param name="par_lAdressen">die Adressen im String-Format</param>
        /// <param name="par_sTrennzeichen">teilt mehrere Adressen dazu</param>
        /// <returns>die verbundenen Adressen</returns>
        internal static string GibAdressen(List<string> par_lAdressen, string par_sTrennzeichen)
        {
            string sTrgb = "";

            foreach (string sAdr in par_lAdressen)
            {
                sTrgb += par_sTrennzeichen;
                sTrgb += sAdr;
            }

            int nPosition = sTrgb.IndexOf(par_sTrennzeichen);
            if (sTrgb.Length > 0 && nPosition != -1)
                sTrgb = sTrgb.Remove(nPosition, par_sTrennzeichen.Length);

            return sTrgb;
        }

        /// <summary>
        /// gibt eine Liste von Handle- Adressen zurück
        /// </summary>
        /// <param name="par_sAdressen">Liste der zu Handle zu formulierenden Nummern mit Trennzeichen</param>
        /// <param name="par_sTrennzeichen">das Trennzeichen zwischen</param>
        /// <returns>Liste der Handleadressen</returns>
        internal static List<Teigha.DatabaseServices.Handle> GibAdressenHandle(string par_sAdressen,
            string par_sTrennzeichen)
        {
            List<Teigha.DatabaseServices.Handle> oHandle = new List<Teigha.DatabaseServices.Handle>();
            Teigha.DatabaseServices.Handle oID;

            // Regex.Split treats the separator as a regular expression, so characters such as "|"
            // or "." act as pattern symbols, not as literal text. An empty input yields one empty
            // piece.
            List<string> lAdressen = new List<string>(System.Text.RegularExpressions.Regex.Split(par_sAdressen, par_sTrennzeichen));
            foreach (string sAdr in lAdressen)
            {
                // Each piece goes through the implicit conversions. An empty piece becomes a blank
                // ObjektID, and its address is read back as a handle.
                oID = GibAdresse((string)(ObjektID)sAdr);
                oHandle.Add(oID);
            }
            return oHandle;
        }

        /// <summary>
        /// gibt eine Liste von Handle- Adresse zurück
        /// </summary>
        /// <param name="par_lAdressen">Liste der Nummern im String-Format</param>
        /// <returns>Liste der Handleadresse</returns>
        internal List<Teigha.DatabaseServices.Handle> GibAdressen(List<string> par_lAdressen)
        {
            List<Teigha.DatabaseServices.Handle> oHandle = new List<Teigha.DatabaseServices.Handle>();
            Teigha.DatabaseServices.Handle oID;

            foreach (string sAdr in par_lAdressen)
            {
                oID = GibAdresse(sAdr);
                oHandle.Add(oID);
            }
            return oHandle;
        }

        /// <summary>
        /// erlaubt ein liefert eine Handle- Adresse
        /// </summary>
        /// <param name="par_ID">die betreffende Handle- Adresse dazu</param>
        /// <returns>gibt List von Handleadressen zurück</returns>
        internal static List<string> GibAdressen(ref List<ObjektID> par_ID)
        {
            List<string> oTrgb = new List<string>();
            string sID;

            foreach (ObjektID oklasse in par_ID)
            {
                // Reading the address triggers a conversion from the current form; ObjectId-based
                // entries turn into hex text here.
                sID = oklasse;
                oTrgb.Add(sID);
            }

            return oTrgb;
        }

        /// <summary>
        /// erlaubt ein liefert eine Handle- Adresse
        /// </summary>
        /// <param name="par_lAdressen">die Liste der betreffenden Handle- Adressen dazu</param>
        /// <returns>gibt eine Liste von Adressen mit Handle- Information zurück</returns>
        internal List<string> GibAdressen(List<Teigha.DatabaseServices.Handle> par_lAdressen)
        {
            List<string> oTrgb = new List<string>();
            string sID;

            foreach (Teigha.DatabaseServices.Handle klasse in par_lAdressen)
            {
                sID = GibAdresse(klasse);
                oTrgb.Add(sID);
            }
            return oTrgb;
        }
        #endregion

        #region Setzmethoden

        /// <summary>
        /// Ausschließlich als ObjektID, diese Aktualität veranlassen
        /// </summary>
        internal void SetzeAusschliesslichAktuell_ObjectId()
        {
            // Marking a single form current invalidates the others. Any setter of _mObjektID,
            // m_oHandle, m_sID or m_nID must be followed by the matching call, or stale forms
            // would be returned.
            m_bAktuell_ObjectId = true;
            m_bAktuell_Handle = m_bAktuell_string = m_bAktuell_long = false;
        }
        /// <summary>
        /// Ausschließlich als Handle, diese Aktualität veranlassen
        /// </summary>
        internal void SetzeAusschliesslichAktuell_Handle()
        {
            m_bAktuell_Handle = true;
            m_bAktuell_ObjectId = m_bAktuell_string = m_bAktuell_long = false;
        }

        /// <summary>
        /// Ausschließlich als String, diese Aktualität veranlassen
        /// </summary>
        internal override void SetzeAusschliesslichAktuell_string()
        {
            // The base resets the string and number flags; here the two forms that only this class
            // knows about are cleared as well.
            base.SetzeAusschliesslichAktuell_string();
            m_bAktuell_Handle = false;m_bAktuell_ObjectId = false;

        }
        /// <summary>
        /// Ausschließlich als Long, diese Aktualität veranlassen
        /// </summary>
        internal override void SetzeAusschliesslichAktuell_long()
        {
            base.SetzeAusschliesslichAktuell_long();
            m_bAktuell_Handle = false; m_bAktuell_ObjectId = false;
        }

        /// <summary>
        /// Es bekommt kein Ergebnis zurück- Null
        /// </summary>
        public override void SetzeNull()
        {
            // The ObjectId.Null value becomes the only current form; the string and number forms
            // are derived from it on demand.
            _mObjektID = Teigha.DatabaseServices.ObjectId.Null;
            SetzeAusschliesslichAktuell_ObjectId();
        }

        /// <summary>
        /// fragt ab, ob es aktuell ist
        /// </summary>
        internal void Setze_ObjectId()
        {
            // Fills the ObjectId from whichever other form is current, in the order string,
            // handle, number. If no form is current, the field stays as it is and no lookup
            // happens.
            if (!m_bAktuell_ObjectId)
            {
                if (m_bAktuell_string)
                {
                    // A string-built ID is resolved against the working database at the moment of
                    // the first request, and the result is cached; later changes to that database
                    // do not refresh it until another form is marked current.
                    _mObjektID = GibObjectID(m_sID);
                    m_bAktuell_ObjectId = true;
                }
                else if (m_bAktuell_Handle)
                {
                    _mObjektID = GibObjectID(m_oHandle);
                    m_bAktuell_ObjectId = true;
                }
                else if (m_bAktuell_long)
                {
                    _mObjektID = GibObjectID(m_nID);
                    m_bAktuell_ObjectId = true;
                }
            }
        }

        internal override void Setze_string()
        {
            if (!m_bAktuell_string)
            {
                if (m_bAktuell_ObjectId)
                {
                    // The hex text is derived from the ObjectId's handle without any database
                    // lookup.
                    m_sID = GibAdresse(_mObjektID);
                    m_bAktuell_string = true;
                }
                else if (m_bAktuell_Handle)
                {
                    m_sID = GibAdresse(m_oHandle);
                    m_bAktuell_string = true;
                }
                else if (m_bAktuell_long)
                {
                    m_sID = base.GibAdresse(m_nID);
                    m_bAktuell_string = true;
                }
            }
        }

        /// <summary>
        /// A handle can only be derived from the string form. With any other current form,
        /// m_oHandle stays unchanged.
        /// </summary>
        internal void Setze_Handle()
        {
            if (!m_bAktuell_Handle)
            {
                if (m_bAktuell_string)
                {
                    m_oHandle = GibAdresse(m_sID);
                    m_bAktuell_Handle = true;
                }
            }
        }

        internal override void Setze_long()
        {
            if (!m_bAktuell_long)
            {
                if (m_bAktuell_ObjectId)
                {
                    // The number is the raw handle value. Convert.ToUInt64 throws for negative
                    // handle values.
                    m_nID = GibAdresseLong(_mObjektID);
                    m_bAktuell_long = true;
                }
                else if (m_bAktuell_Handle)
                {
                    m_nID = GibAdresseLong(m_oHandle);
                    m_bAktuell_long = true;
                }
                else if (m_bAktuell_string)
                {
                    m_nID = ObjektID_Allgemein.GibAdresseLong(m_sID);
                    m_bAktuell_long = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Vorübergehende, ansonsten alles mit List&lt;ObjektID&gt; verwenden
        /// </summary>
        [Obsolete("Vorübergehende, ansonsten alles mit List<ObjektID> verwenden", false)]
        internal static Teigha.DatabaseServices.ObjectIdCollection Konvertiere(List<ObjektID> listeObjektIds)
        {
            Teigha.DatabaseServices.ObjectIdCollection oDing = new Teigha.DatabaseServices.ObjectIdCollection();
            foreach (ObjektID objID in listeObjektIds)
            {
                // Every entry is resolved through the working database, so the collection holds
                // ObjectId.Null for addresses that cannot be found.
                Teigha.DatabaseServices.ObjectId oID = objID.GibObjectID();
                oDing.Add(oID);
            }
            return oDing;
        }

        /// <summary>
        /// Vorübergehende, ansonsten alles mit List&lt;ObjektID&gt; verwenden
        /// </summary>
        [Obsolete("Vorübergehende, ansonsten alles mit List<ObjektID> verwenden", false)]
        internal static List<ObjektID> Konvertiere(Teigha.DatabaseServices.ObjectIdCollection listeObjectIds)
        {
            List<ObjektID> oInfo = new List<ObjektID>();
            foreach (Teigha.DatabaseServices.ObjectId oi in listeObjectIds)
            {
                oInfo.Add(new ObjektID(oi));
            }
            return oInfo;
        }
        #endregion
    }

}
