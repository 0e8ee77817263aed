using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Runtime;

using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Xrecordly
{
    /// <summary>
    /// Klasse für den Zugriff auf ein Xrecord
    /// </summary>
    internal class XrecordZugriff : XrecordBasis
    {
        #region Eintrag Regionen Methoden

        /// <summary>
        /// Der Versuch einen Eintrag aus dem aktuellen Xrecord herauszulesen.
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <returns></returns>
        public Int32 GibEintragInt(ObjektID objektId, string schluessel, DxfCode speicherTyp,
            Int32 speicherIndex)
        {
            // Starts as a default TypedValue, so a failed lookup leaves the method on its zero
            // fallback.
            TypedValue loTypedValue = new TypedValue();
            // Zero is returned whenever the record is missing or the stored type code differs from
            // speicherTyp, so callers cannot tell a stored 0 from a failure.
            int loEintrag = 0;

            // The key must be set before the branch, because both lookups below search the
            // dictionary under the current key.
            SetzeSchluessel(schluessel);
            // IstFürZeichnung decides whether objektId is used at all; for the whole drawing it is
            // ignored, which is why the overloads without an id pass ObjektID.Null.
            if ((IstFürZeichnung == false ?
                GibXrecordFuerObjektUndErzeugeEs(objektId, speicherIndex, ref loTypedValue) :
                GibXrecordFuerZeichnungUndErzeugeEs(speicherIndex, ref loTypedValue)) ==
                ErrorStatus.OK)
            {
                // Gucken ob der Wert vom Xrecord stimmt.
                if (loTypedValue.TypeCode == ((long) speicherTyp))
                {
                    // Convert.ToInt16 throws OverflowException for stored values outside
                    // -32768..32767, even though the method returns Int32.
                    loEintrag = Convert.ToInt16(loTypedValue.Value);
                }
                else
                {
                    // A type-code mismatch is only logged; the zero default is still returned.
                    Fehler.Info("Der Wert vom Xrecord wird nicht richtig rausgelesen!");
                }
            }
            else
            {
                // Fehlermeldung
                Fehler.Info("Das Xrecord wird nicht richtig rausgelesen!");
            }
            // Returns the converted value, or zero when reading or the type check failed.
            return loEintrag;
        }

        /// <summary>
        /// Der Versuch einen Eintrag aus dem aktuellen Xrecord herauszulesen.
        /// </summary>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <returns></returns>
        public Int32 GibEintragInt(string schluessel, DxfCode speicherTyp, Int32 speicherIndex)
        {
            // Passes ObjektID.Null, so this overload is only meaningful when the accessor works on
            // the drawing.
            return GibEintragInt(ObjektID.Null, schluessel, speicherTyp, speicherIndex);
        }

        /// <summary>
        /// Der Versuch einen Eintrag aus dem aktuellen Xrecord herauszulesen.
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <returns></returns>
        public double GibEintragDouble(ObjektID objektId, string schluessel, DxfCode speicherTyp,
            Int32 speicherIndex)
        {
            // Starts as a default TypedValue, so a failed lookup leaves the method on its zero
            // fallback.
            TypedValue loTypedValue = new TypedValue();
            // 0.0 is returned on any failure, the same as a stored zero.
            double loEintrag = 0;

            SetzeSchluessel(schluessel);
            if ((IstFürZeichnung == false ?
                GibXrecordFuerObjektUndErzeugeEs(objektId, speicherIndex, ref loTypedValue) :
                GibXrecordFuerZeichnungUndErzeugeEs(speicherIndex, ref loTypedValue)) ==
                ErrorStatus.OK)
            {
                // Gucken ob der Wert vom Xrecord stimmt.
                if (loTypedValue.TypeCode == ((long) speicherTyp))
                {
                    // Only reached when the stored type code equals speicherTyp, so Value is
                    // expected to hold a number.
                    loEintrag = Convert.ToDouble(loTypedValue.Value);
                }
                else
                {
                    Fehler.Info("Der Wert vom Xrecord wird nicht richtig rausgelesen!");
                }
            }
            else
            {
                // Fehlermeldung
                Fehler.Info("Das Xrecord wird nicht richtig rausgelesen!");
            }
            return loEintrag;
        }

        /// <summary>
        /// Der Versuch einen Eintrag aus dem aktuellen Xrecord herauszulesen.
        /// </summary>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <returns></returns>
        public double GibEintragDouble(string schluessel, DxfCode speicherTyp, Int32 speicherIndex)
        {
            // Passes ObjektID.Null, so this overload is only meaningful when the accessor works on
            // the drawing.
            return GibEintragDouble(ObjektID.Null, schluessel, speicherTyp, speicherIndex);
        }

        /// <summary>
        /// Der Versuch einen Eintrag aus dem aktuellen Xrecord herauszulesen
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <returns></returns>
        public string GibEintragString(ObjektID objektId, string schluessel, DxfCode speicherTyp,
            Int32 speicherIndex)
        {
            TypedValue loTypedValue = new TypedValue();
            // An empty string is the fallback on failure, indistinguishable from a stored empty
            // text.
            string loEintrag = "";

            SetzeSchluessel(schluessel);
            if ((IstFürZeichnung == false ?
                GibXrecordFuerObjektUndErzeugeEs(objektId, speicherIndex, ref loTypedValue) :
                GibXrecordFuerZeichnungUndErzeugeEs(speicherIndex, ref loTypedValue)) ==
                ErrorStatus.OK)
            {
                // Gucken ob der Wert vom Xrecord stimmt.
                if (loTypedValue.TypeCode == ((long) speicherTyp))
                {
                    // ToString on the stored Value; when the type code matches DxfCode.Text this
                    // is the stored text itself.
                    loEintrag = loTypedValue.Value.ToString();
                }
                else
                {
                    Fehler.Info("Der Wert vom Xrecord wird nicht richtig rausgelesen!");
                }
            }
            else
            {
                // Fehlermeldung
                Fehler.Info("Das Xrecord wird nicht richtig rausgelesen!");
            }
            return loEintrag;
        }

        /// <summary>
        /// Der Versuch einen Eintrag aus dem aktuellen Xrecord herauszulesen
        /// </summary>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <returns></returns>
        public string GibEintragString(string schluessel, DxfCode speicherTyp, Int32 speicherIndex)
        {
            // Passes ObjektID.Null, so this overload is only meaningful when the accessor works on
            // the drawing.
            return GibEintragString(ObjektID.Null, schluessel, speicherTyp, speicherIndex);
        }

        #endregion Eintrag Regionen Methoden

        /// <summary>
        ///  Die Anzahl von Einträgen welche im Xrecord steht.
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <returns></returns>
        public Int32 GibEintraegeAnzahl(ObjektID objektId, string schluessel)
        {
            // Filled by the lookup below; stays Null when the record cannot be found or created.
            ObjektID loXrecordId = ObjektID.Null;
            int loAnzahl = 0;

            SetzeSchluessel(schluessel);
            if ((IstFürZeichnung == false ?
                GibXrecordFuerObjektUndErzeugeEs(objektId, ref loXrecordId) :
                GibXrecordFuerZeichnungUndErzeugeEs(ref loXrecordId)) == ErrorStatus.OK)
            {
                // Delegates to the id overload, which opens its own transaction.
                loAnzahl = GibEintraegeAnzahl(loXrecordId);
            }
            else
            {
                // Fehlermeldung
                Fehler.Info("Das Xrecord fehlt.");
            }
            return loAnzahl;
        }

        /// <summary>
        /// Die Anzahl von Einträgen welche im Xrecord steht.
        /// </summary>
        /// <param name="xrecordId">ObjektID vom Xrecord wo die Anzahl gelesen werden soll</param>
        /// <returns></returns>
        public Int32 GibEintraegeAnzahl(ObjektID xrecordId)
        {
            // Stays 0 for a missing, erased or unreadable record.
            int loAnzahl = 0;
            // Checks for both a null reference and a null id before opening a transaction.
            if (xrecordId != null && !xrecordId.IstNull)
            {
                // Start einer Transaction
                using (Transaction loTransaction =
                    HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // Noetige Objecte holen
                        Xrecord loXrecord =
                            loTransaction.GetObject(xrecordId.GibObjectID(), OpenMode.ForRead) as Xrecord;
                        // Erased records are skipped and count as 0 entries.
                        if (loXrecord != null && loXrecord.IsReadEnabled && !loXrecord.IsErased)
                        {
                            try
                            {
                                // Counts only DxfCode.Text entries, so Int8 flags or doubles in
                                // the same buffer are not included; LoescheAlleEintraege relies on
                                // this number.
                                loAnzahl += loXrecord.Data.Cast<TypedValue>()
                                    .Count(typedValue => typedValue.TypeCode == (int) DxfCode.Text);
                            }
                            catch (InvalidOperationException exception)
                            {
                                // An empty Data buffer is reported here instead of aborting the
                                // whole transaction.
                                Fehler.Info(
                                    "Die Anzahl von Xrecord auslesen ist nicht möglich, Buffer ist wohl leer!", exception, true);
                            }
                            // The record is disposed inside the transaction before Commit.
                            loXrecord.Dispose();
                        }
                        // Transaction bestetigen
                        loTransaction.Commit();
                    }
                    catch (System.Exception exception)
                    {
                        Fehler.Info(exception, true);
                        // Abort discards the read transaction; loAnzahl keeps whatever was counted
                        // before the failure.
                        loTransaction.Abort();
                    }
                }
            }
            else
            {
                // Fehlermeldung
                Fehler.Info("Das Xrecord fehlt.");
            }
            return loAnzahl;
        }

        /// <summary>
        /// Die Liste von allen Einträgen welche im Xrecord stehen.
        /// </summary>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="doppelteEintraegeBelassen">
        /// Gibt es ein Kriterium ob doppelte Einträge entfernt werden sollen.
        /// </param>
        /// <returns></returns>
        public List<string> GibEintraegeStrings(string schluessel, bool doppelteEintraegeBelassen)
        {
            // Passes ObjektID.Null, so this overload is only meaningful when the accessor works on
            // the drawing.
            return GibEintraegeStrings(ObjektID.Null, schluessel, doppelteEintraegeBelassen);
        }

        /// <summary>
        /// Die Liste von allen Einträgen welche im Xrecord stehen.
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="doppelteEintraegeBelassen">
        /// Gibt es ein Kriterium ob doppelte Einträge entfernt werden sollen
        /// </param>
        /// <returns></returns>
        public List<string> GibEintraegeStrings(ObjektID objektId, string schluessel, bool doppelteEintraegeBelassen)
        {
            // Filled by the lookup below; its value before the call does not matter because it is
            // passed by ref.
            ObjektID loXrecordId = new ObjektID();
            List<string> loEintraege = new List<string>();

            SetzeSchluessel(schluessel);
            if ((IstFürZeichnung == false ?
                GibXrecordFuerObjektUndErzeugeEs(objektId, ref loXrecordId) :
                GibXrecordFuerZeichnungUndErzeugeEs(ref loXrecordId)) == ErrorStatus.OK)
            {
                // Duplicates are removed inside the id overload when doppelteEintraegeBelassen is
                // false.
                loEintraege = GibEintraegeStrings(loXrecordId, doppelteEintraegeBelassen);
            }
            else
            {
                // Fehlermeldung
                Fehler.Info("Das Xrecord fehlt.");
            }
            return loEintraege;
        }

        /// <summary>
        /// Die Liste von allen Einträgen welche im Xrecord stehen.
        /// </summary>
        /// <param name="xrecordId">ObjektID vom Xrecord wo die Strings gelesen werden sollen</param>
        /// <param name="doppelteEintraegeBelassen">
        /// Gibt es ein Kriterium ob doppelte Einträge entfernt werden sollen.
        /// </param>
        /// <returns></returns>
        public List<string> GibEintraegeStrings(ObjektID xrecordId, bool doppelteEintraegeBelassen)
        {
            // An empty list is returned on every failure path.
            List<string> loEintraege = new List<String>();
            if (xrecordId != null && !xrecordId.IstNull)
            {
                // Start einer Transaction
                using (Transaction loTransaction =
                    HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // Noetige Objecte holen
                        // Zugriff auf die Xrecord
                        Xrecord loXrecord =
                            loTransaction.GetObject(xrecordId.GibObjectID(), OpenMode.ForRead) as Xrecord;
                        // Unlike the counting method, this read does not skip erased records.
                        if (loXrecord != null && loXrecord.IsReadEnabled)
                        {
                            try
                            {
                                // Only DxfCode.Text entries are collected, in buffer order, so
                                // list positions can differ from buffer indices when other types
                                // precede them.
                                loEintraege.AddRange(
                                    loXrecord.Data.Cast<TypedValue>()
                                        .Where(typedValue => typedValue.TypeCode == (int) DxfCode.Text)
                                        .Select(typedValue => typedValue.Value.ToString()));
                            }
                            catch (InvalidOperationException exception)
                            {
                                // An empty Data buffer is reported here instead of aborting the
                                // whole transaction.
                                Fehler.Info(
                                    "Die Anzahl von Xrecord auslesen ist nicht möglich, Buffer ist wohl leer!", exception, true);
                            }
                            loXrecord.Dispose();
                        }
                        else
                        {
                            // Fehlermeldung
                            Fehler.Info("Die Xrecord konnte nicht zum Lesen geoffnet werden!");
                        }
                        // Transaction bestetigen
                        loTransaction.Commit();
                    }
                    catch (System.Exception exception)
                    {
                        Fehler.Info(exception, true);
                        // Abort discards the read transaction; entries added before the failure
                        // stay in the list.
                        loTransaction.Abort();
                    }
                }
            }
            else
            {
                // Fehlermeldung
                Fehler.Info("Das Xrecord fehlt.");
            }

            // Duplicate removal runs after the transaction, on the collected list, and also on an
            // empty list.
            if (!doppelteEintraegeBelassen)
            {
                STL.LoescheDoppelte(ref loEintraege);
            }

            return loEintraege;
        }

        /// <summary>
        /// Die Liste von allen Einträgen welche im Xrecord stehen.
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="doppelteEintraegeBelassen">
        /// Gibt es ein Kriterium ob doppelte Einträge entfernt werden sollen
        /// </param>
        /// <returns></returns>
        public List<ObjektID> GibEintraegeObjektIDs(ObjektID objektId, string schluessel, bool doppelteEintraegeBelassen)
        {
            var loEintraege = GibEintraegeStrings(objektId, schluessel, doppelteEintraegeBelassen);
            // Every text entry is turned into an ObjektID, so the record is expected to hold only
            // id strings.
            return ObjektID.GibObjektIDs(loEintraege);
        }

        #region Setzen eines Eintrags regionen

        /// <summary>
        /// Der Versuch einen Eintrag im aktuellen Xrecord zu setzen.
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="eintragInt">Der Eintrag der gesetzt wird.</param>
        public void SetzeEintrag(ObjektID objektId, string schluessel, DxfCode speicherTyp, Int32 speicherIndex,
            int eintragInt)
        {
            SetzeSchluessel(schluessel);
            // The int is cast to byte, so only 0..255 survive; for example 300 is stored as 44 and
            // -1 as 255.
            TypedValue typedValue = new TypedValue((int) speicherTyp, (byte) eintragInt);
            // Overwrites the entry at speicherIndex rather than appending.
            if ((IstFürZeichnung == false ?
                SetzeXrecordFuerObjekt(objektId, speicherIndex, ref typedValue) :
                SetzeXrecordFuerZeichnung(speicherIndex, ref typedValue)) != ErrorStatus.OK)
            {
                Fehler.Info(
                    "Das Xrecord wird nicht richtig gesetzt!");
            }
        }

        /// <summary>
        /// Der Versuch einen Eintrag im aktuellen Xrecord herauszulesen.
        /// </summary>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="eintrag">Der Eintrag der gesetzt wird.</param>
        public void SetzeEintrag(string schluessel, DxfCode speicherTyp, Int32 speicherIndex, int eintrag)
        {
            // Passes ObjektID.Null, so this overload is only meaningful when the accessor works on
            // the drawing.
            SetzeEintrag(ObjektID.Null, schluessel, speicherTyp, speicherIndex, eintrag);
        }

        /// <summary>
        /// Der Versuch einen Eintrag im aktuellen Xrecord zu setzen.
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="eintragDouble">Der Eintrag der gesetzt wird.</param>
        public void SetzeEintrag(ObjektID objektId, string schluessel, DxfCode speicherTyp, Int32 speicherIndex,
            double eintragDouble)
        {
            SetzeSchluessel(schluessel);
            // The double is stored unchanged under the given type code.
            TypedValue typedValue = new TypedValue((int) speicherTyp, eintragDouble);
            if ((IstFürZeichnung == false ?
                SetzeXrecordFuerObjekt(objektId, speicherIndex, ref typedValue) :
                SetzeXrecordFuerZeichnung(speicherIndex, ref typedValue)) != ErrorStatus.OK)
            {
                Fehler.Info(
                    "Das Xrecord wird nicht richtig gesetzt!");
            }
        }

        /// <summary>
        /// Der Versuch einen Eintrag im aktuellen Xrecord herauszulesen.
        /// </summary>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="eintragDouble">Der Eintrag der gesetzt wird.</param>
        public void SetzeEintrag(string schluessel, DxfCode speicherTyp, Int32 speicherIndex, double eintragDouble)
        {
            // Passes ObjektID.Null, so this overload is only meaningful when the accessor works on
            // the drawing.
            SetzeEintrag(ObjektID.Null, schluessel, speicherTyp, speicherIndex, eintragDouble);
        }

        /// <summary>
        /// Der Versuch einen Eintrag im aktuellen Xrecord zu setzen.
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="eintragString">Der Eintrag der gesetzt wird.</param>
        public void SetzeEintrag(ObjektID objektId, string schluessel, DxfCode speicherTyp, Int32 speicherIndex,
            string eintragString)
        {
            SetzeSchluessel(schluessel);
            // Stores the text unchanged under the given type code.
            TypedValue typedValue = new TypedValue((int) speicherTyp, eintragString);
            if ((IstFürZeichnung == false ?
                SetzeXrecordFuerObjekt(objektId, speicherIndex, ref typedValue) :
                SetzeXrecordFuerZeichnung(speicherIndex, ref typedValue)) != ErrorStatus.OK)
            {
                Fehler.Info(
                    "Das Xrecord wird nicht richtig rausgelesen!");
            }
        }

        /// <summary>
        /// Der Versuch einen Eintrag im aktuellen Xrecord herauszulesen.
        /// </summary>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="eintragString">Der Eintrag der gesetzt wird.</param>
        public void SetzeEintrag(string schluessel, DxfCode speicherTyp, Int32 speicherIndex, string eintragString)
        {
            // Passes ObjektID.Null, so this overload is only meaningful when the accessor works on
            // the drawing.
            SetzeEintrag(ObjektID.Null, schluessel, speicherTyp, speicherIndex, eintragString);
        }

        #endregion Setzen eines Eintrags regionen

        #region Eintrag Anhängen Regionen Methoden

        /// <summary>
        /// Der Versuch einen Eintrag an das Xrecord hängen
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="eintragString">Der Eintrag der gesetzt wird.</param>
        /// <param name="doppelteEintraegeZulassen">
        /// Welches gibt an ob doppelte Eintraege zugelässig sind.
        /// </param>
        public void FuegeHinzuEintrag(ObjektID objektId, string schluessel, DxfCode speicherTyp, string eintragString,
            bool doppelteEintraegeZulassen)
        {
            SetzeSchluessel(schluessel);

            // Stays OK when a duplicate is found, so skipping a duplicate is not logged as an
            // error.
            var loFehler = ErrorStatus.OK;
            TypedValue typedValue = new TypedValue((int) speicherTyp, eintragString);
            if (IstFürZeichnung == false)
            {
                if (doppelteEintraegeZulassen == false)
                {
                    // Reads with duplicates kept so every stored text is compared; comparison is
                    // exact and case-sensitive.
                    var listEintraege = GibEintraegeStrings(objektId, schluessel, true);
                    bool loDoppe = false;
                    foreach (var eintrag in listEintraege)
                    {
                        if (eintrag == eintragString)
                        {
                            loDoppe = true;
                            break;
                        }
                    }
                    if (loDoppe == false)
                    {
                        loFehler = FuegeHinzuXrecordFuerObjekt(objektId, typedValue);
                    }
                }
                else
                {
                    loFehler = FuegeHinzuXrecordFuerObjekt(objektId, typedValue);
                }
            }
            else
            {
                if (doppelteEintraegeZulassen == false)
                {
                    // Reads with duplicates kept so every stored text is compared; comparison is
                    // exact and case-sensitive.
                    var listEintraege = GibEintraegeStrings(objektId, schluessel, true);
                    bool loDoppe = false;
                    foreach (var eintrag in listEintraege)
                    {
                        if (eintrag == eintragString)
                        {
                            loDoppe = true;
                            break;
                        }
                    }
                    if (loDoppe == false)
                    {
                        // Appended only when no equal text was found.
                        loFehler = FuegeHinzuXrecordFuerZeichnung(typedValue);
                    }
                }
                else
                {
                    loFehler = FuegeHinzuXrecordFuerZeichnung(typedValue);
                }
            }
            if (loFehler != ErrorStatus.OK)
            {
                Fehler.Info(
                    "Das auf das Xrecord hängen ist schief gegangen!");
            }
        }

        /// <summary>
        /// Der Versuch einen Eintrag an das Xrecord hängen
        /// </summary>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherTyp">Angabe vom Typen des Eintrages der Ausgelesen wird</param>
        /// <param name="eintragString">Der Eintrag der gesetzt wird.</param>
        /// <param name="doppelteEintraegeZulassen">
        /// Welches gibt an ob doppelte Eintraege zugelässig sind.
        /// </param>
        public void FuegeHinzuEintrag(string schluessel, DxfCode speicherTyp, string eintragString,
            bool doppelteEintraegeZulassen)
        {
            // Passes ObjektID.Null, so this overload is only meaningful when the accessor works on
            // the drawing.
            FuegeHinzuEintrag(ObjektID.Null, schluessel, speicherTyp, eintragString, doppelteEintraegeZulassen);
        }

        /// <summary>
        /// Der Versuch einen Eintrag an das Xrecord anzuhängen
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="eintragInt">Der Eintrag der gesetzt wird.</param>
        public void FuegeHinzuEintrag(ObjektID objektId, string schluessel, int eintragInt)
        {
            SetzeSchluessel(schluessel);
            // The value is stored as Int8 via a sbyte cast, so only -128..127 survive; 200 becomes
            // -56.
            TypedValue typedValue = new TypedValue((int) DxfCode.Int8, (sbyte) eintragInt);
            if ((IstFürZeichnung == false ?
                FuegeHinzuXrecordFuerObjekt(objektId, typedValue) : FuegeHinzuXrecordFuerZeichnung(typedValue)) !=
                ErrorStatus.OK)
            {
                Fehler.Info(
                    "Das auf das Xrecord hängen ist schief gegangen!");
            }
        }
        #endregion Eintrag Anhängen Regionen Methoden

        #region Eintrag löschen Regionen Methoden

        /// <summary>
        /// Der Versuch einen Eintrag aus dem Xrecord zu löschen
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        public void LoescheEintrag(ObjektID objektId, string schluessel, int speicherIndex)
        {
            // The key must be set before the branch, because both delete calls work on the record
            // under the current key.
            SetzeSchluessel(schluessel);
            // Removes the single entry at speicherIndex; entries behind it move up one place.
            if ((IstFürZeichnung == false ?
                LoescheXrecordFuerObjekt(objektId, speicherIndex) : LoescheXrecordFuerZeichnung(speicherIndex)) !=
                ErrorStatus.OK)
            {
                Fehler.Info(
                    "Xrecord Eintrag konnte nicht geloescht werden!");
            }
        }

        /// <summary>
        /// Der Versuch einen Eintrag aus dem Xrecord zu löschen
        /// </summary>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="speicherIndex">Angabe von der Stelle wo der Eintrag im Puffer steht</param>
        public void LoescheEintrag(string schluessel, int speicherIndex)
        {
            // Passes ObjektID.Null, so this overload is only meaningful when the accessor works on
            // the drawing.
            LoescheEintrag(ObjektID.Null, schluessel, speicherIndex);
        }

        /// <summary>
        /// Der Versuch einen ausgewählten Eintrag aus dem Xrecord zu löschen
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        /// <param name="listEintraege">Eine Liste mit Eintragtexten</param>
        /// <param name="eintragString">Der Text welcher gelöscht werden soll.</param>
        public void LoescheEintrag(ObjektID objektId, string schluessel, List<string> listEintraege,
            string eintragString)
        {
            // Reverse mutates the caller's list in place; it stays reversed after this method.
            int index = listEintraege.Count - 1;
            listEintraege.Reverse();
            foreach (string eintrag in listEintraege)
            {
                // Index decrements before use, so for a list of 3 the first compared entry gets
                // index 1 and the last gets -1.
                index -= 1;
                if (eintragString == eintrag)
                {
                    // Walking from the end means each removal happens behind the entries still to
                    // be visited.
                    LoescheEintrag(objektId, schluessel, index);
                }
            }
        }

        /// <summary>
        /// Der Versuch alle Einträge aus dem Xrecord zu löscheen
        /// </summary>
        /// <param name="objektId">ObjektID des Elementes wo das Xrecord rausgelesen wird.</param>
        /// <param name="schluessel">Name unter welchem im Wöterbuch nach dem Xrecord gesucht wird</param>
        public void LoescheAlleEintraege(ObjektID objektId, string schluessel)
        {
            // Counts only text entries, so the loop runs once per text entry.
            int anzahl = GibEintraegeAnzahl(objektId, schluessel);
            for (int index = 0; index < anzahl; index++)
            {
                // Always removes index 0, since every removal shifts the remaining entries
                // forward.
                LoescheEintrag(objektId, schluessel, 0);
            }
        }

        #endregion Eintrag löschen Regionen Methoden
    }
}
