using System;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Sollavex.CAD.EngineDWG.Xrecordly
{
    /// <summary>
    /// Klasse fur Flaechen aus der ZRH Zeichnung
    /// </summary>
    internal class XrecordFlaeche : XrecordEigenschaft
    {
        #region Grundeinstellungen

        /// <summary>
        /// Records the default buffer for the given key; only Schluessel.Eigenschaften has a layout
        /// here.
        /// </summary>
        public void SetzeGrundeinstellung(Schluessel schluessel)
        {
            SetzeSchluessel(schluessel);
            switch (schluessel)
            {
                // Layout: index 0 is an Int8 area type starting at 0, index 1 a text reference
                // starting empty, matching SchluesselEigenschaft.
                case Schluessel.Eigenschaften:
                {
                    // Info welche am Ende an jedem Ojekt dran hängt.
                    base.SetzeGrundeinstellung(new ResultBuffer
                    {
                        new TypedValue((int) DxfCode.Int8, (byte) 0),
                        new TypedValue((int) DxfCode.Text, "")
                    });
                }
                    break;

                // Any other key leaves the default buffer unset and only logs.
                default:
                {
                    // Fehlermeldung
                    Fehler.Info(
                        "Der Schlüssel konnte nicht identifiziert werden.");
                }
                    break;
            }
        }

        /// <summary>
        /// Setzt das Xrecord auf die Grundeinstellung zurück für die ZRH Zeichnung
        /// </summary>
        /// <param name="schluessel">Welches Xrecord auf Grundeinstellung gesetzt wird</param>
        public bool SetzeGrundeinstellung(String schluessel)
        {
            bool loWert;
            // Only the Eigenschaften key name is accepted; any other string returns false without
            // changing anything.
            if (GibSchluessel(Schluessel.Eigenschaften).Equals(schluessel))
            {
                loWert = true;
                SetzeGrundeinstellung(Schluessel.Eigenschaften);
            }
            else
            {
                loWert = false;
            }
            return loWert;
        }

        /// <summary>
        /// Funktion zum setzen der Grundeinstellung für kopiertes Xrecord-Objekte
        /// </summary>
        /// <param name="xrecord">Referenz auf das Xrecord Objekt</param>
        /// <param name="elementId">Element des Xrecords</param>
        /// <param name="xrecordName">Name des Transfer-Schluessels (z.B. 'Sanitaer_2_0940')</param>
        public void SetzeEinstellungenFuerKopiertesXrecord(ref Xrecord xrecord, ObjektID elementId, String xrecordName)
        {
            // Never changed below, so the close-error branch cannot trigger.
            ErrorStatus loFehler = ErrorStatus.OK;

            // Xrecord aus GLZ
            int loGLZKennung = 1; // 1=GLZ, 2=ZRH
            // A record not open for reading is left untouched without a message.
            if (xrecord.IsReadEnabled)
            {
                // String-Schlüssel Vergleich
                if (SetzeGrundeinstellung(xrecordName))
                {
                    // Wenn der Datenbuffer keinen Eintrag, also keine GLZ-Kennung-Flag besitzt dann ist das Xrecord ein GLZ und hat keine Kennung, genauso für ZRH
                    ResultBuffer loResultBuffer = xrecord.Data;
                    // Durchlaufe den Datenbuffer
                    foreach (TypedValue loBufferObjekt in loResultBuffer)
                    {
                        // Wenn der Wert in der TypedValue Code 280 hat, dann hat es die Kennung 0 oder 1 und somit liegt hier ein GLZ-Xrecord vor.
                        if (loBufferObjekt.TypeCode == 280)
                        {
                            // Das Flag für den GLZ ist eine 1. Dieser Wert ist unten das Flag für den Grundbuffer
                            loGLZKennung = Convert.ToUInt16(loBufferObjekt.Value);
                        }
                    }
                    // Wenn das Xrecord kein ZRH ist, dann Falg setzen. Wird interpretiert als GLZ
                    loResultBuffer = GibGrundeinstellung();
                    // For any marker other than 2 the data is replaced by a single Int8 entry
                    // carrying it, for example 1 when no code 280 was found; only 2 gets the full
                    // default buffer.
                    if (loGLZKennung != 2)
                    {
                        loResultBuffer = new ResultBuffer
                        {
                            new TypedValue((int) DxfCode.Int8, 
                                (sbyte) loGLZKennung)
                        };
                    }
                    // Update vom Xrecord
                    xrecord.UpgradeOpen();
                    // Replaces the whole data buffer; all previous entries are dropped.
                    xrecord.Data = loResultBuffer;
                    // Fehler ausgeben falls einer kommt
                    if (loFehler != ErrorStatus.OK)
                    {
                        Fehler.Info(
                            "Das Xrecord konnte nicht geschlossen werden!");
                    }
                }
                else
                {
                    // Fehlermeldung
                    Fehler.Info(
                        "Der Schlüssel für Xrecord wurde nicht erkannt oder es ist ein unbekannter Schlüssel.");
                }
            }
        }

        #endregion Grundeinstellungen

        #region GibEintrag

        /// <summary>
        /// Gibt den Flaechen Typ vom Xrecord für die ZRH Zeichnung aus
        /// </summary>
        /// <param name="objektId">Objekt-Id des Gewerkes wo das Xrecord ausgelesen wird.</param>
        /// <returns></returns>
        public int GibFlaechenTyp(ObjektID objektId)
        {
            // Resets the default buffer first so a record created by the read gets the
            // Eigenschaften layout.
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            // The type is read from index 0 as Int8; a failed read yields 0.
            return GibEintragInt(objektId, GibSchluessel(Schluessel.Eigenschaften),
                DxfCode.Int8, (int) SchluesselEigenschaft.Flaechentyp);
        }

        /// <summary>
        /// Gibt die Adresse von der MengeOderFlaeche vom Xrecord für die ZRH Zeichnung aus
        /// </summary>
        /// <param name="objektId">Objekt-Id des Gewerkes wo das Xrecord ausgelesen wird.</param>
        /// <returns></returns>
        public String GibAdresseMengeOderFlaeche(ObjektID objektId)
        {
            // Resets the default buffer first so a record created by the read gets the
            // Eigenschaften layout.
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            // Reads index 1 as text; a failed read yields an empty string.
            return GibEintragString(objektId, GibSchluessel(Schluessel.Eigenschaften),
                DxfCode.Text,
                (int) SchluesselEigenschaft.AdresseMengeOderFlaeche);
        }

        #endregion GibEintrag

        #region SetzeEintrag

        /// <summary>
        /// Setzt den Flaechen Typ ins Xrecord für die ZRH Zeichnung
        /// </summary>
        /// <param name="objektId">Objekt-Id des Gewerkes wo das Xrecord gesetzt wird.</param>
        /// <param name="par_nFlaechenTyp">Eintrag ob der FlaechenTyp 1=Menge oder 2=Flaeche ist.</param>
        public void SetzeFlaechenTyp(ObjektID objektId, int par_nFlaechenTyp)
        {
            // Resets the default buffer first so a record created by the write gets the
            // Eigenschaften layout.
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            // Goes through the int overload, so the value is cast to byte before storing.
            SetzeEintrag(objektId, GibSchluessel(Schluessel.Eigenschaften),
                DxfCode.Int8, (int) SchluesselEigenschaft.Flaechentyp,
                par_nFlaechenTyp);
        }

        /// <summary>
        /// Setzt die Adresse von der MengeOderFlaeche ins Xrecord für die ZRH Zeichnung
        /// </summary>
        /// <param name="objektId">Objekt-Id des Gewerkes wo das Xrecord gesetzt wird.</param>
        /// <param name="par_MengeOderFlaecheID">Objekt-Id der Menge oder Flaeche, deren Adresse gesetzt wird.</param>
        public void SetzeAdresseMengeOderFlaeche(ObjektID objektId, ObjektID par_MengeOderFlaecheID)
        {
            // Resets the default buffer first so a record created by the write gets the
            // Eigenschaften layout.
            SetzeGrundeinstellung(Schluessel.Eigenschaften);
            // The id is stored as its ToString text, which the read side returns unchanged.
            SetzeEintrag(objektId, GibSchluessel(Schluessel.Eigenschaften),
                DxfCode.Text,
                (int) SchluesselEigenschaft.AdresseMengeOderFlaeche, par_MengeOderFlaecheID.ToString());
        }

        #endregion SetzeEintrag

        /// <summary>
        /// Löscht das Xrecord vom Flaechen Objekt für die ZRH Zeichnung
        /// </summary>
        public void Loesche(ObjektID objektId)
        {
            // Passes an empty key with both flags true.
            LoescheDictionaryFuerObjekt(objektId, "", true, true);
        }

        /// <summary>
        /// Index der einzelnen Eintraege im Xrecord.
        /// </summary>
        public enum SchluesselEigenschaft
        {
            /// <summary>
            /// Positions in the Eigenschaften buffer; they must match the order in
            /// SetzeGrundeinstellung.
            /// </summary>
            Flaechentyp = 0,
            AdresseMengeOderFlaeche = 1,
        }
    }
}
