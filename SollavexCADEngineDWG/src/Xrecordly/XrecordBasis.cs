using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.Gemeinsam.Logbuch;
namespace Sollavex.CAD.EngineDWG.Xrecordly
{
  /// <summary>
  /// Praefix = "Xrb"
  ///
  /// Basisklasse für XRecord-Verwaltung.
  /// 
  /// Jede Anwendung hat seinen eigenen Schlüssel.
  ///  
  /// In der Zeichnung wird ein Dictionary zur Speicherung unter diesem Schlüssel angelegt. 
  /// </summary>
  /// 
  
  /// <summary> Klasse für die XRecordVerwaltung </summary>
  internal class XrecordBasis
  {
    #region ---------- privateFelder ----------

    /// <summary> Der Dictinary-Schlüssel zur Speicherung der Werte </summary>
    private string zeichnungsDictionaryName;

    /// <summary> Der Schlüssel zur Speicherung der Werte </summary>
    private string xrecordSchluessel;

    /// <summary> Die Daten, die gespeichert werden sollen </summary>
    private ResultBuffer grundeinstellung;

    private bool istFuerZeichnung;

    #endregion ---------- privateFelder ----------

    #region ---------- Properties ----------

    /// <summary> Der Verwendungszweck des Xrecord's <br/>
    /// z.B. "Dokument Einstellungen" oder "SOLLAVEX.HTI.Bmk.Bauteil"</summary>
    protected string ZeichnungsDictionarySchluessel { [MethodImpl(MethodImplOptions.NoInlining)]get { return zeichnungsDictionaryName; } [MethodImpl(MethodImplOptions.NoInlining)]private set { zeichnungsDictionaryName = value; } }
    
    /// <summary> Ist der Xrecord für die Zeichnung? </summary>
    protected bool IstFürZeichnung { [MethodImpl(MethodImplOptions.NoInlining)]get { return istFuerZeichnung; } [MethodImpl(MethodImplOptions.NoInlining)]set { istFuerZeichnung = value; } }

    #endregion ---------- Properties ----------

    #region ---------- Konstruktoren und Destruktoren ----------

    /// <summary>konstruktor</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]public XrecordBasis()
    {
      xrecordSchluessel = "";
      // "?" is the placeholder used until a derived class sets a real key.
      // LoescheDictionaryFuerZeichnung checks for this exact value so it does not log when no key
      // was ever set.
      ZeichnungsDictionarySchluessel = "?";
      grundeinstellung = null;
      IstFürZeichnung = false;
    }

    /// <summary>destruktor</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]~XrecordBasis()
    {
      grundeinstellung = null;
    }

    #endregion ---------- Konstruktoren und Destruktoren ----------

    #region ---------- Zugriffsmethoden ----------

    /// <summary> Gibt den Dictionary-Schlüssel zurück.<br/>
    /// (Verwendungszweck des Xrecords) </summary>
    /// <returns>Der Schlüssel</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public string GibSchluessel() { return xrecordSchluessel; }

    /// <summary> Setzt den Dictionary-Schlüssel.<br/>
    /// (Verwendungszweck des Xrecords) </summary>
    /// <param name="schluessel">Der Schlüssel</param>
    [MethodImpl(MethodImplOptions.NoInlining)]public void SetzeSchluessel(string schluessel)
    {
      xrecordSchluessel = schluessel;
    }

    /// <summary> Gibt die Grundeinstellung der Xrecordeinträge zurück.</summary>
    /// <returns>Die Grundeinstellung</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ResultBuffer GibGrundeinstellung() { return grundeinstellung; }

    /// <summary> Setzt die Grundeinstellung der Xrecordeinträge.<br/>
    /// Diese Einstellung wird verwendet, wenn neu Xrecord-Einträge angelegt werden.</summary>
    /// <param name="xrecordGrundeinstellung">Die Grundeinstellung</param>
    [MethodImpl(MethodImplOptions.NoInlining)]public void SetzeGrundeinstellung(ResultBuffer xrecordGrundeinstellung)
    {
      grundeinstellung = xrecordGrundeinstellung;
    }

    #endregion ---------- Zugriffsmethoden ----------

    #region ---------- Xrecord(s) ----------
    #region ---------- XRecord - Objekt lesen bzw. schreiben ----------

    /// <summary> Lesen der diversen festen Eigenschaften einer Xrecord.
    /// </summary>
    /// <param name="xrecordId">Die Gesamt-ObjektID der Xrecord</param>
    /// <param name="speicherIndex">Index des Eintrags innerhalb der Xrecord</param>
    /// <param name="ergebnisSpeicher">Der Rückgabespeicher für den abzufragenden Eintrag.</param>
    /// <returns>Fehlerstatus des Lesens</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus GibXrecord_Eintrag(ObjektID xrecordId, int speicherIndex, ref TypedValue ergebnisSpeicher)
    {
      Fehler.Prüfe(xrecordId != null && !xrecordId.IstNull, "xrecordId ungültig");

      ErrorStatus status;

      // A negative index is rejected here, before any transaction is started.
      if ((xrecordId != null) && (!xrecordId.IstNull) && (speicherIndex >= 0))
      {
        // Datenbank manager holen
        using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
          try
          {
            Xrecord objXrecord = tr.GetObject(xrecordId.GibObjectID(), OpenMode.ForRead) as Xrecord;

            // auslesen ?
            if ((objXrecord != null) && objXrecord.IsReadEnabled)
            {
              try
              {
                // Only the element at the requested index is copied out. For example, with three
                // entries an index of 3 returns InvalidResBuf and leaves ergebnisSpeicher
                // unchanged.
                TypedValue[] daten = objXrecord.Data.AsArray();
                // gültiger Index?
                if (daten.Length > speicherIndex)
                {
                  ergebnisSpeicher = daten[speicherIndex];
                  status = ErrorStatus.OK;
                }
                else
                {
                  status = ErrorStatus.InvalidResBuf;
                  Fehler.Info("speicherIndex zu groß");
                }
              }
              catch (InvalidOperationException ex)
              {
                status = ErrorStatus.NotApplicable;
                Fehler.Info("GibXrecord_Eintrag() fehlgeschlagen", ex, true);
              }
              objXrecord.Dispose();
            }
            else
            {
              status = ErrorStatus.WasOpenForRead;
              Fehler.Info("GibXrecord_Eintrag() fehlgeschlagen, WasOpenForRead");
            }

            // Transaktion abschließen
            tr.Commit();
          }
          catch (System.Exception ex)
          {
            status = ErrorStatus.NotApplicable;
            Fehler.Info(ex, true);
            tr.Abort();
          }
        }
      }
      else
      {
        status = ErrorStatus.InvalidInput;
        Fehler.Info("xrecordId ungültig oder speicherIndex < 0");
      }

      return status;
    }

    /// <summary> Korrigiert einen Eintrag in den übergebenen TypedValue-Datenspeicher, wenn es ein <br/> 
    /// sbyte ist. Diese werden in einen byte umgewandelt </summary>
    /// <param name="ergebnisSpeicher">Der zu korrigierende TypedValue</param>
    [MethodImpl(MethodImplOptions.NoInlining)]public void KorrigiereXrecord_Eintrag_sbyte(ref TypedValue[] ergebnisSpeicher)
    {
      // Every element is converted, not just one. A value of type sbyte is replaced by a byte with
      // the same type code, and all other values are kept as they are.
      for (int ergebnisSpeicherIndex = 0; ergebnisSpeicherIndex < ergebnisSpeicher.Length; ergebnisSpeicherIndex++)
      {
        if (ergebnisSpeicher[ergebnisSpeicherIndex].Value is sbyte)
        {
          ergebnisSpeicher[ergebnisSpeicherIndex] = new TypedValue((int)ergebnisSpeicher[ergebnisSpeicherIndex].TypeCode, 
                                                                   unchecked((byte)(sbyte)ergebnisSpeicher[ergebnisSpeicherIndex].Value));
        }
      }
    }

    /// <summary> Schreibt einen einzelnen Xrecord-Eintrag in ein Xrecord eines Dokuments zurück </summary>
    /// <param name="xrecordId">Die GesamtObjektID das Xrecord-Objekts im Dokument</param>
    /// <param name="speicherIndex">Index des Eintrags innerhalb der Xrecord</param>
    /// <param name="newTypedValue">Der jetzige Eintrag für den abzufragenden Rückgabespeicher</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus SetzeXrecord_Eintrag(ObjektID xrecordId, int speicherIndex, ref TypedValue newTypedValue)
    {
      Fehler.Prüfe(xrecordId != null && !xrecordId.IstNull, "xrecordId ungültig");

      ErrorStatus status;

      using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
      {
        try
        {
          Xrecord objXrecord = tr.GetObject(xrecordId.GibObjectID(), OpenMode.ForWrite) as Xrecord;

          // schreiben erlaubt?
          if ((objXrecord != null) && objXrecord.IsWriteEnabled)
          {
            ResultBuffer eintraege = objXrecord.Data;
            if (eintraege != null)
            {
              TypedValue[] daten = eintraege.AsArray();

              // gültiger Index?
              if (daten.Length > speicherIndex)
              {
                daten[speicherIndex] = newTypedValue;

                // Konvention: Byte-Typ von AutoCAD ist sbyte -> Umwandeln ist notwendig
                KorrigiereXrecord_Eintrag_sbyte(ref daten);

                ResultBuffer neueEintraege = new ResultBuffer(daten);
                objXrecord.Data = neueEintraege;

                status = ErrorStatus.OK;
              }
              else
              {
                status = ErrorStatus.InvalidResBuf;
              }
            }
            else
            {
              status = ErrorStatus.KeyNotFound;
              Fehler.Info("objXrecord.Data ist NULL");
            }

            // Transaktion abschließen
            tr.Commit();
            objXrecord.Dispose();
          }
          else
          {
            status = ErrorStatus.WasOpenForWrite;
            Fehler.Info("objXrecord ungültig");
          }
        }
        catch (System.Exception exception)
        {
          status = ErrorStatus.NotApplicable;
          Fehler.Info(exception, true);
          tr.Abort();
        }
      }

      return status;
    }

    /// <summary> Schreibt einen einzelnen Xrecord-Eintrag in ein Xrecord eines Dokuments zurück </summary>
    /// <param name="ergebnisSpeicher">Der jetzige Eintrag für den abzufragenden Rückgabespeicher</param>
    /// <param name="speicherIndex">Index des Eintrags innerhalb der Xrecord</param>
    /// <param name="eintragDouble">Der Eintrag innerhalb der Xrecord, falls der Index entspricht.</param>
    /// <param name="eintragInt">Der Eintrag innerhalb der Xrecord, falls der Index entspricht.</param>
    /// <param name="eintragString">Der Eintrag innerhalb der Xrecord, falls der Index entspricht.</param>
    /// <param name="speicherTyp">Der Eintrag innerhalb der Xrecord, falls der Index entspricht.</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus SetzeXrecord_Eintrag(ref ResultBuffer ergebnisSpeicher, int speicherIndex, DxfCode speicherTyp, int eintragInt, double eintragDouble, string eintragString)
    {
      ErrorStatus status;

      // gültiger Ergebnisspeicher?
      if (ergebnisSpeicher != null)
      {
        TypedValue[] daten = ergebnisSpeicher.AsArray();

        // gültiger Index?
        if (daten.Length > speicherIndex)
        {
          // gültiger DxfCode?
          if (daten[speicherIndex].TypeCode == (short)speicherTyp)
          {
            status = ErrorStatus.OK;

            // je nach Eintrag diesen TypdeValue erstellen
            switch (speicherTyp)
            {
              case DxfCode.Text:
                daten[speicherIndex] = new TypedValue((short)speicherTyp, eintragString);
                break;
              case DxfCode.Bool:
                // Bool entries are stored as an 8-bit value. The int is narrowed, so 1 stays 1 and
                // 256 becomes 0.
                daten[speicherIndex] = new TypedValue((short)speicherTyp, (byte)eintragInt);
                break;
              case DxfCode.XCoordinate:
                daten[speicherIndex] = new TypedValue((short)speicherTyp, eintragDouble);
                break;
              default:
                // Any DxfCode other than Text, Bool or XCoordinate leaves the buffer unchanged,
                // because status is no longer OK and the buffer is not rebuilt.
                status = ErrorStatus.InvalidOpenState;
                Fehler.Info("Undefinierter 'speicherTyp'");
                break;
            }
          }
          else
          {
            status = ErrorStatus.InvalidOpenState;
            Fehler.Info("Xrecord-Typ, stimmt nicht mit übergebenem Typ überein");
          }

          // soll alles in den RückgabeSpeicher abgespeichert werden?
          if (status == ErrorStatus.OK)
          {
            // The caller's buffer is replaced only on success. Nothing is written to the database
            // here; the caller must store the buffer itself.
            ergebnisSpeicher = new ResultBuffer(daten);
          }
        }
        else
        {
          status = ErrorStatus.InvalidResBuf;
          Fehler.Info("Index liegt außerhalb des 'ergebnisSpeicher-Speichers'");
        }
      }
      else
      {
        status = ErrorStatus.InvalidInput;
        Fehler.Info("Xrecord ist nicht vorhanden");
      }

      return status;
    }

    /// <summary> Fügt einen Wert zu einem Xrecord hinzu </summary>
    /// <param name="xrecordId">Die Gesamt-ObjektID der Xrecord</param>
    /// <param name="ergebnisSpeicher">Der Eintrag, der hinzugefügt werden soll.</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus FuegeHinzuXrecord_Eintrag(ObjektID xrecordId, TypedValue ergebnisSpeicher)
    {
      Fehler.Prüfe(xrecordId != null && !xrecordId.IstNull, "xrecordId ungültig");

      ErrorStatus status;

      using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
      {
        try
        {
          Xrecord objXrecord = tr.GetObject(xrecordId.GibObjectID(), OpenMode.ForWrite) as Xrecord;

          // Schreiben ?
          if ((objXrecord != null) && objXrecord.IsWriteEnabled)
          {
            ResultBuffer neueEintraege;
            // A record whose first value prints as empty text counts as unused, as with the Text
            // default "" from ErzeugeGrundeintrag. The new entry then replaces the whole list
            // instead of being appended. For example, the record [""] with "A" added becomes
            // ["A"], while ["x"] becomes ["x","A"].
            if (objXrecord.Data.AsArray()[0].Value.ToString() == "")
            {
              neueEintraege = new ResultBuffer(new TypedValue[] { ergebnisSpeicher });
            }
            else
            {
              neueEintraege = objXrecord.Data;
              neueEintraege.Add(ergebnisSpeicher);
            }
            objXrecord.Data = neueEintraege;

            status = ErrorStatus.OK;

            // Transaktion abschließen
            tr.Commit();
            objXrecord.Dispose();
          }
          else
          {
            status = ErrorStatus.WasOpenForRead;
            Fehler.Info("objXrecord ungültig bzw. WasOpenForRead");
          }
        }
        catch (System.Exception ex)
        {
          status = ErrorStatus.NotApplicable;
          Fehler.Info(ex, true);
          tr.Abort();
        }
      }

      return status;
    }

    /// <summary> Löscht einen bestimmten Eintrag in einem Xrecord </summary>
    /// <param name="xrecordId">Die Gesamt-ObjektID der Xrecord</param>
    /// <param name="speicherIndex">
    /// Index des Eintrags innerhalb der Xrecord
    /// Index wird bei dieser Funktion für die Löschung benutzt.
    /// </param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus LoescheXrecord_Eintrag(ObjektID xrecordId, int speicherIndex)
    {
      Fehler.Prüfe(xrecordId != null && !xrecordId.IstNull, "xrecordId ungültig");

      // Index-Zähler
      long indexZaehler = 0;
      Fehler.Prüfe(speicherIndex >= 0, "SpeicherIndex ist kleiner als 0: " + speicherIndex);

      using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
      {
        ErrorStatus status;

        try
        {
          Xrecord objXrecord = tr.GetObject(xrecordId.GibObjectID(), OpenMode.ForWrite) as Xrecord;

          // Schreiben ?
          if ((objXrecord != null) && objXrecord.IsWriteEnabled)
          {
            ResultBuffer alteEintraege = objXrecord.Data;
            ResultBuffer neueEintraege;

            // alter 'AsArray().Length' Wert ist 1, dann korrigieren
            if ((alteEintraege.AsArray().Length <= 1) && (speicherIndex == 0))
            {
              TypedValue alteVergleichsEintraege = alteEintraege.AsArray()[0];
              status = ErzeugeGrundeintrag((DxfCode)alteVergleichsEintraege.TypeCode, out neueEintraege);
            }
            else
            {
              // The list is rebuilt without the entry at speicherIndex. For example, [a,b,c] with
              // index 1 becomes [a,c]. An index past the end copies everything unchanged and still
              // reports OK.
              neueEintraege = new ResultBuffer();
              ResultBufferEnumerator rbe;

              // RB liegt der 'payloadList' zugrunde, sie beinhaltet die Listeneinträge in einem Array.
              for (rbe = alteEintraege.GetEnumerator(); rbe.MoveNext();)
              {
                TypedValue typedValue = rbe.Current;

                // speicherIndex, wird für die Löschung benötigt
                if (indexZaehler != speicherIndex)
                {
                  // Hinzufügen zum 'neueEintraege'
                  neueEintraege.Add(typedValue);
                }

                // nächstes Listenelement
                indexZaehler++;
              }
            }

            // Assigned before Commit so the shortened list is stored by this transaction.
            objXrecord.Data = neueEintraege;

            // Transaktion abschließen
            tr.Commit();
            neueEintraege.Dispose();
            alteEintraege.Dispose();
            objXrecord.Dispose();

            status = ErrorStatus.OK;
          }
          else
          {
            status = ErrorStatus.WasOpenForWrite;
            Fehler.Info("objXrecord ungültig bzw. WasOpenForRead");
          }
        }
        catch (System.Exception ex)
        {
          status = ErrorStatus.NotApplicable;
          Fehler.Info(ex, true);
          tr.Abort();
        }

        return status;
      }
    }

    /// <summary> Erzeugt ein neues Xrecord unter dem Objekt und schreibt die Grundeinstellung ein</summary>
    /// <param name="objektId">Das Objekts im Dokument unter dem das Xrecord anzulegen ist.</param>
    /// <param name="ergebnisSpeicher">Die Grundeinstellung des Xrecords</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus ErzeugeXrecordMitGrundeinstellungFuerObjekt(ObjektID objektId, ResultBuffer ergebnisSpeicher)
    {
      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      // neue Grundeinstellung
      grundeinstellung = ergebnisSpeicher;
      return ErzeugeXrecordMitGrundeinstellungFuerObjekt(objektId);
    }

    /// <summary> Erzeugt ein neues Xrecord unter dem Objekt und schreibt die Grundeinstellung ein</summary>
    /// <param name="objektId">Das Objekts im Dokument unter dem das Xrecord anzulegen ist.</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus ErzeugeXrecordMitGrundeinstellungFuerObjekt(ObjektID objektId)
    {
      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      ErrorStatus status;

      // Creating a record needs both a key and a default. If either is missing, no lock is taken
      // and InvalidResBuf is returned.
      if (xrecordSchluessel.Length > 0 && grundeinstellung != null)
      {
        // Datenbank sperren
        status = Zeichnung.Sperre();

        // NotApplicable from Sperre is accepted the same way as OK, so the work also runs when no
        // lock is taken.
        if (status == ErrorStatus.OK || status == ErrorStatus.NotApplicable)
        {
          // Datenbank manager holen
          using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
          {
            try
            {
              DBObject tempDBObject = tr.GetObject(objektId.GibObjectID(), OpenMode.ForRead);

              // auslesen ?
              if ((tempDBObject != null) && tempDBObject.IsReadEnabled)
              {
                // Dictionary, muss um ein property des Objekts erstellt werden
                ObjectId dictId;
                dictId = tempDBObject.ExtensionDictionary;
                if (dictId.IsNull)
                {
                  // wird es nicht gefunden, dann muss es erstellt werden
                  tempDBObject.UpgradeOpen();
                  tempDBObject.CreateExtensionDictionary();
                  dictId = tempDBObject.ExtensionDictionary;
                  tempDBObject.DowngradeOpen();
                }

                // Dictionary verfügbar
                if (!dictId.IsNull)
                {
                  DBDictionary tempDBDictionary = tr.GetObject(dictId, OpenMode.ForWrite) as DBDictionary;
                  if ((tempDBDictionary != null) && tempDBDictionary.IsWriteEnabled)
                  {
                    // Die Einträge (XRecord) erstellen
                    Xrecord infoData = new Xrecord
                    {
                      Data = grundeinstellung
                    };
                    // SetAt on an existing key replaces the old Xrecord, so calling this again
                    // resets the record to the default.
                    tempDBDictionary.SetAt(xrecordSchluessel, infoData);
                    infoData.Dispose();
                    tempDBDictionary.Dispose();

                    status = ErrorStatus.OK;
                  }
                  else
                  {
                    status = ErrorStatus.WasOpenForWrite;
                    Fehler.Info("tempDBDictionary ungültig bzw. WasOpenForRead");
                  }
                }
                else
                {
                  status = ErrorStatus.DatabaseObjectsOpen;
                  Fehler.Info("Dictionary-Erzeugung fehlgeschlagen");
                }

                // Transaktion abschließen
                tr.Commit();
                tempDBObject.Dispose();
              }
              else
              {
                status = ErrorStatus.WasOpenForRead;
                Fehler.Info("tempDBObject ungültig bzw. WasOpenForRead");
              }
            }
            catch (System.Exception ex)
            {
              status = ErrorStatus.NotApplicable;
              Fehler.Info(ex, true);
              tr.Abort();
            }
          }
        }
      }
      else
      {
        status = ErrorStatus.InvalidResBuf;
        Fehler.Info("xrecordSchluessel.Length <= 0 || grundeinstellung ist NULL");
      }

      return status;
    }

    /// <summary> Gibt eine Standardeinstellung für einzelne 'DxfCodes' zurück. </summary>
    /// <param name="speicherTyp">    
    /// Der gewünschte TypedValue:
    /// DxfCode.Text, 		        // 1 	Text String
    /// DxfCode.Bool, 		        // 280 	8 bit Integer value
    /// DxfCode.XCoordinate, 	    // 40 	Double precision floating-point value that represents the X component of the value
    /// </param>
    /// <param name="eintraege">Der Rückgabewert</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]private static ErrorStatus ErzeugeGrundeintrag(DxfCode speicherTyp, out ResultBuffer eintraege)
    {
      ErrorStatus status;

      switch (speicherTyp)
      {
        // Defaults are 0.0 for XCoordinate, "" for Text and byte 0 for Bool. An unknown code still
        // returns a Text "" entry, but with InvalidOpenState.
        case DxfCode.XCoordinate:
          eintraege = new ResultBuffer(new TypedValue((int)DxfCode.XCoordinate, 0.0));
          status = ErrorStatus.OK;
          break;

        case DxfCode.Text:
          eintraege = new ResultBuffer(new TypedValue((int)DxfCode.Text, ""));
          status = ErrorStatus.OK;
          break;

        default:
          if (speicherTyp == DxfCode.Bool)
          {
            eintraege = new ResultBuffer(new TypedValue((int)DxfCode.Bool, Convert.ToByte(0)));
            status = ErrorStatus.OK;
          }
          else
          {
            Fehler.Info("'speicherTyp' undefiniert");
            eintraege = new ResultBuffer(new TypedValue((int)DxfCode.Text, ""));
            status = ErrorStatus.InvalidOpenState;
          }
          break;
      }

      return status;
    }

    /// <summary> Gibt den Xrecord des Objekts im Dokument zurück</summary>
    /// <param name="objektId">Das Objekt im Dokument</param>
    /// <param name="xrecordId">Die Gesamt-ObjektID für das Xrecord</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus GibXrecordFuerObjekt(ObjektID objektId, ref ObjektID xrecordId)
    {
      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      ErrorStatus status;

      if (xrecordSchluessel.Length > 0 && objektId != null && !objektId.IstNull)
      {
        // Datenbank manager holen
        using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
          try
          {
            DBObject tempDBObject = tr.GetObject(objektId.GibObjectID(), OpenMode.ForRead);

            // auslesen ?
            if ((tempDBObject != null) && tempDBObject.IsReadEnabled)
            {
              // Dictionary, muss um ein property des Objekts erstellt werden
              ObjectId dictId;
              dictId = tempDBObject.ExtensionDictionary;
              if (!dictId.IsNull)
              {
                // vorhanden
                DBDictionary tempDBDictionary = tr.GetObject(dictId, OpenMode.ForRead) as DBDictionary;
                if ((tempDBDictionary != null) && tempDBDictionary.IsReadEnabled)
                {
                  // Den Eintrag (XRecord) holen
                  xrecordId = ObjektID.Gib(tempDBDictionary.GetAt(xrecordSchluessel));
                  // OK only when the dictionary returned a non-null id for the key. An object
                  // without an extension dictionary gives NilExtensionDictionary instead.
                  status = (xrecordId != null && !xrecordId.IstNull) ? ErrorStatus.OK : ErrorStatus.KeyNotFound;
                  tempDBDictionary.Dispose();
                }
                else
                {
                  status = ErrorStatus.WasOpenForRead;
                  Fehler.Info("tempDBDictionary ungültig bzw. WasOpenForRead");
                }
              }
              else
              {
                // nicht vorhanden
                xrecordId = new ObjektID();
                status = ErrorStatus.NilExtensionDictionary;
              }
            }
            else
            {
              status = ErrorStatus.WasOpenForRead;
              Fehler.Info("tempDBObject ungültig bzw. WasOpenForRead");
            }

            // Transaktion abschließen
            tr.Commit();
          }
          catch (System.Exception ex)
          {
            status = ErrorStatus.NotApplicable;
            Fehler.Info(ex, true);
            tr.Abort();
          }
        }
      }
      else
      {
        status = ErrorStatus.InvalidResBuf;
        Fehler.Info("xrecordSchluessel.Length <= 0 || objektId ist NULL");
      }

      return status;
    }

    /// <summary> Prüft, ob es ein Xrecord-Eintrag für das übergebene Objekt im Dokument gibt </summary>
    /// <param name="objektId">Das Objekt im Dokument</param>   
    /// <returns>Gibt true zurück, wenn XRecord-Eintrag gefunden wurde.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public virtual bool GibtEsXrecordFuerObjekt(ObjektID objektId)
    {
      // auswertung mit GibXrecord
      ObjektID xrecordId = new ObjektID();

      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      return (GibXrecordFuerObjekt(objektId, ref xrecordId) == ErrorStatus.OK);
    }

    /// <summary> Prüft, ob es ein Xrecord-Eintrag für das übergebene Objekt im Dokument gibt </summary>
    /// <param name="objektId">Das Objekt im Dokument</param>   
    /// <param name="dictionarySchluessel">Der Dictionary-Schlüssel als Vorgabewert</param>
    /// <returns>Gibt true zurück, wenn XRecord-Eintrag gefunden wurde.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public bool GibtEsXrecordFuerObjekt(ObjektID objektId, string dictionarySchluessel)
    {
      // auswertung mit GibXrecord
      ObjektID xrecordId = new ObjektID();

      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      // Overwrites the stored key for every later call on this instance, not just for this check.
      xrecordSchluessel = dictionarySchluessel;

      return (GibXrecordFuerObjekt(objektId, ref xrecordId) == ErrorStatus.OK);
    }

    /// <summary> Gibt einen Xrecord - Eintrag eines Objekts im Dokument zurück; ist keiner eingetragen, wird einer eingetragen -Grundeinstellung</summary>
    /// <param name="objektId">Das Objekt im Dokument</param>
    /// <param name="xrecordId">Die Gesamt-ObjektID für das Xrecord</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus GibXrecordFuerObjektUndErzeugeEs(ObjektID objektId, ref ObjektID xrecordId)
    {
      // auswertung mit GibXrecord
      ErrorStatus status = GibXrecordFuerObjekt(objektId, ref xrecordId);

      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      // Fehlt für des aktuelle Objekt ein Eintrag in seinem XRecord?
      if (status != ErrorStatus.OK)
      {
        // Grundeintrag für das Xrecord des Bauteilelements erzeugen
        status = ErzeugeXrecordMitGrundeinstellungFuerObjekt(objektId);

        // Umschreiben des Speichers
        status = GibXrecordFuerObjekt(objektId, ref xrecordId);
      }
      return status;
    }

    /// <summary> Gibt einen XrecordEintrag eines Objekts im Dokument zurück; ist keiner eingetragen? </summary>
    /// <param name="objektId">Das Objekt im Dokument</param>
    /// <param name="speicherIndex">Index des Eintrags innerhalb der Xrecord</param>
    /// <param name="ergebnisSpeicher">Der Rückgabespeicher für den abzufragenden Eintrag.</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus GibXrecordFuerObjektUndErzeugeEs(ObjektID objektId, int speicherIndex, ref TypedValue ergebnisSpeicher)
    {
      ObjektID xrecordId = new ObjektID();

      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      ErrorStatus objektStatus = GibXrecordFuerObjektUndErzeugeEs(objektId, ref xrecordId);
      if (objektStatus == ErrorStatus.OK)
      {
        // Auslesen
        objektStatus = GibXrecord_Eintrag(xrecordId, speicherIndex, ref ergebnisSpeicher);
      }

      return objektStatus;
    }

    /// <summary> Schreibt einen einzelnen Xrecord-Eintrag in ein Xrecord eines Objekts im Dokument zurück; wenn es keinen gibt, so wird der eingegebene Wert eingefügt. </summary>
    /// <param name="objektId">Das Objekt im Dokument</param>
    /// <param name="speicherIndex">Index des Eintrags innerhalb der Xrecord</param>
    /// <param name="ergebnisSpeicher">Der jetzige Eintrag für den abzufragenden Rückgabespeicher</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus SetzeXrecordFuerObjekt(ObjektID objektId, int speicherIndex, ref TypedValue ergebnisSpeicher)
    {
      ErrorStatus objektStatus;
      ObjektID xrecordId = new ObjektID();

      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      // A Handle entry with empty text is only logged. The write still goes ahead.
      if (ergebnisSpeicher.TypeCode == (int)DxfCode.Handle && ergebnisSpeicher.Value.ToString().Length <= 0)
      {
        Fehler.Info("string ist zu kurz (leer) - nutze: {V27_XrecordBasis.SetzeXrecordFuerObjektOhneIdentFallsLeer()}");
      }

      // Datenbank sperren
      objektStatus = Zeichnung.Sperre();

      if (objektStatus == ErrorStatus.OK || objektStatus == ErrorStatus.NotApplicable)
      {
        // Xrecord-Referenzierung holen
        objektStatus = GibXrecordFuerObjektUndErzeugeEs(objektId, ref xrecordId);
        if (objektStatus == ErrorStatus.OK)
        {
          // Umschreiben des Speichers
          objektStatus = SetzeXrecord_Eintrag(xrecordId, speicherIndex, ref ergebnisSpeicher);
        }
      }

      // Called on every path, including when Sperre did not return OK.
      Zeichnung.EntSperre();

      return objektStatus;
    }

    /// <summary> Fügt einen Xrecord-Eintrag in ein Xrecord eines Objekts im Dokument zurück; wenn es keinen gibt, so wird der eingegebene Wert eingefügt. </summary>
    /// <param name="objektId">Das Objekt im Dokument</param>
    /// <param name="ergebnisSpeicher">Der Eintrag, der hinzugefügt werden soll.</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus FuegeHinzuXrecordFuerObjekt(ObjektID objektId, TypedValue ergebnisSpeicher)
    {
      ObjektID xrecordId = new ObjektID();

      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      if (ergebnisSpeicher.TypeCode == (int)DxfCode.Handle && ergebnisSpeicher.Value.ToString().Length <= 0)
      {
        Fehler.Info("string ist zu kurz (leer) - nutze: {V27_XrecordBasis.SetzeXrecordFuerObjektOhneIdentFallsLeer()}");
      }

      // Datenbank sperren
      ErrorStatus objektStatus = Zeichnung.Sperre();

      if (objektStatus == ErrorStatus.OK || objektStatus == ErrorStatus.NotApplicable)
      {
        // Xrecord-Referenzierung holen
        objektStatus = GibXrecordFuerObjektUndErzeugeEs(objektId, ref xrecordId);
        if (objektStatus == ErrorStatus.OK)
        {
          // Umschreiben des Speichers
          objektStatus = FuegeHinzuXrecord_Eintrag(xrecordId, ergebnisSpeicher);
        }
      }

      Zeichnung.EntSperre();

      return objektStatus;
    }

    /// <summary> Löscht den XrecordEintrag eines Objekts im Dokument </summary>
    /// <param name="objektId">Das Objekt im Dokument</param>
    /// <param name="speicherIndex">Index des Eintrags innerhalb der Xrecord</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus LoescheXrecordFuerObjekt(ObjektID objektId, int speicherIndex)
    {
      ObjektID xrecordId = new ObjektID();

      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      // Datenbank sperren
      ErrorStatus objektStatus = Zeichnung.Sperre();

      if (objektStatus == ErrorStatus.OK || objektStatus == ErrorStatus.NotApplicable)
      {
        objektStatus = GibXrecordFuerObjektUndErzeugeEs(objektId, ref xrecordId);
        if (objektStatus == ErrorStatus.OK)
        {
          // Löschen des Speichers
          objektStatus = LoescheXrecord_Eintrag(xrecordId, speicherIndex);
        }
      }

      Zeichnung.EntSperre();

      return objektStatus;
    }

    /// <summary> Löscht den XrecordEintrag eines Objekts im Dokument </summary>
    /// <param name="objektId">Das Objekt im Dokument</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus LoescheXrecordFuerObjekt(ObjektID objektId)
    {
      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      ErrorStatus status;

      if (xrecordSchluessel.Length > 0)
      {
        // Datenbank manager holen
        using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
          try
          {
            DBObject tempDBObject = tr.GetObject(objektId.GibObjectID(), OpenMode.ForWrite);

            // schreiben ?
            if ((tempDBObject != null) && tempDBObject.IsWriteEnabled)
            {
              // Dictionary, muss um ein property des Objekts erstellt werden
              ObjectId dictId;
              dictId = tempDBObject.ExtensionDictionary;

              // eventuell ist kein Eintrag da ... 
              if (dictId != ObjectId.Null)
              {
                DBDictionary tempDBDictionary = tr.GetObject(dictId, OpenMode.ForWrite) as DBDictionary;
                if ((tempDBDictionary != null) && tempDBDictionary.IsWriteEnabled)
                {
                  // Eintrag holen
                  ObjectId objXrecordId = tempDBDictionary.GetAt(xrecordSchluessel);

                  // Kompletten Xrecord löschen
                  Xrecord objXrecord = tr.GetObject(objXrecordId, OpenMode.ForWrite) as Xrecord;
                  if ((objXrecord != null) && objXrecord.IsWriteEnabled)
                  {
                    objXrecord.Erase();
                    status = ErrorStatus.OK;
                    objXrecord.Dispose();
                  }
                  else
                  {
                    status = ErrorStatus.WasOpenForWrite;
                    Fehler.Info("objXrecord ungültig bzw. WasOpenForRead");
                  }

                  tempDBDictionary.Dispose();
                }
                else
                {
                  status = ErrorStatus.WasOpenForWrite;
                  Fehler.Info("tempDBDictionary ungültig bzw. WasOpenForRead");
                }
              }
              else
              {
                status = ErrorStatus.OK;
              }
            }
            else
            {
              status = ErrorStatus.WasOpenForWrite;
              Fehler.Info("tempDBObject ungültig bzw. WasOpenForRead");
            }

            // Transaktion abschließen
            tr.Commit();
          }
          catch (System.Exception ex)
          {
            status = ErrorStatus.NotApplicable;
            Fehler.Info(ex, true);
            tr.Abort();
          }
        }
      }
      else
      {
        status = ErrorStatus.InvalidResBuf;
        Fehler.Info("xrecordSchluessel.Length <= 0 || grundeinstellung ist NULL");
      }

      return status;
    }

    /// <summary> Löscht einen Eintrag aus einem Dictionary eines Objekts im Dokument </summary>
    /// <param name="objektId">Das Objekt im Dokument</param>
    /// <param name="xrecordTeilName">Teilname eines Xrecord</param>
    /// <param name="loescheDictionaryMitXrecords">Soll das Dictionary mit seinem Inhalt gelöst werden?</param>
    /// <param name="loescheDictionaryMitXrecordsFallsProxie">Sollen Proxien, die zu diesem Dictionary gehören, gelöscht werden? (Vorsicht)</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus LoescheDictionaryFuerObjekt(ObjektID objektId,
                                                           string xrecordTeilName,
                                                           bool loescheDictionaryMitXrecords,
                                                           bool loescheDictionaryMitXrecordsFallsProxie)
    {
      int indexZaehler = 0;

      Fehler.Prüfe((objektId != null && !objektId.IstNull), "objektId ungültig");

      string inhalt;
      ErrorStatus status;
      using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
      {
        // Datenbank manager holen
        try
        {
          DBObject tempDBObject = tr.GetObject(objektId.GibObjectID(), OpenMode.ForWrite);

          // schreiben ?
          if ((tempDBObject != null) && tempDBObject.IsWriteEnabled)
          {
            // Dictionary, muss um ein property des Objekts erstellt werden
            ObjectId dictId;
            dictId = tempDBObject.ExtensionDictionary;

            // eventuell ist kein Eintrag da ... 
            if (!dictId.IsNull)
            {
              DBDictionary tempDBDictionary = tr.GetObject(dictId, OpenMode.ForWrite) as DBDictionary;
              if ((tempDBDictionary != null) && tempDBDictionary.IsWriteEnabled)
              {
                status = ErrorStatus.OK;

                // löschen der Unterpunkte
                foreach (DBDictionaryEntry dbde in tempDBDictionary)
                {
                  indexZaehler++;

                  inhalt = dbde.Key;
                  // An entry is chosen when its key contains xrecordTeilName, or
                  // for every entry when the proxy flag is set. Only entries that open as Entity
                  // are processed further.
                  if ((!string.IsNullOrEmpty(inhalt) && inhalt.IndexOf(xrecordTeilName) != -1) || loescheDictionaryMitXrecordsFallsProxie)
                  {
                    Entity objXrecord = tr.GetObject(dbde.m_value, OpenMode.ForWrite) as Entity;
                    if ((objXrecord != null) && objXrecord.IsWriteEnabled)
                    {
                      // status is reset for each entry, so after the loop it reflects the last
                      // entry handled.
                      status = ErrorStatus.OK;

                      // spezielle Behandlung für Proxie
                      if (objXrecord.IsAProxy && loescheDictionaryMitXrecordsFallsProxie)
                      {
                        ProxyEntity proxy = (ProxyEntity)objXrecord;
                        if ((proxy != null) && proxy.OriginalClassName != xrecordTeilName)
                        {
                          status = ErrorStatus.IllegalProxyEntity;
                        }
                      }
                      else if (inhalt.IndexOf(xrecordTeilName, StringComparison.Ordinal) == -1)
                      {
                        status = ErrorStatus.InvalidInput;
                      }

                      // Proxie endgültig löschen
                      if (status == ErrorStatus.OK)
                      {
                        objXrecord.Erase();
                      }
                      objXrecord.Dispose();
                    }
                    else
                    {
                      status = ErrorStatus.WasOpenForWrite;
                      Fehler.Info("objXrecord ungültig bzw. WasOpenForRead");
                    }
                  }
                }

                // löschen des Dictionary
                if ((indexZaehler == 0) || loescheDictionaryMitXrecords)
                {
                  tempDBDictionary.Erase();
                }

                tempDBDictionary.Dispose();
              }
              else
              {
                status = ErrorStatus.WasOpenForWrite;
                Fehler.Info("tempDBDictionary ungültig bzw. WasOpenForRead");
              }
            }
            else
            {
              status = ErrorStatus.OK;
            }

            tempDBObject.Dispose();
          }
          else
          {
            status = ErrorStatus.WasOpenForWrite;
            Fehler.Info("tempDBObject ungültig bzw. WasOpenForRead");
          }

          // Transaktion abschließen
          tr.Commit();
        }
        catch (System.Exception ex)
        {
          status = ErrorStatus.NotApplicable;
          Fehler.Info(ex, true);
          tr.Abort();
        }
      }

      return status;
    }

    #endregion ---------- XRecord - Objekt lesen bzw. schreiben ----------

    #region ---------- XRecord - Zeichnung lesen bzw. schreiben ----------

    /// <summary> Erzeugt ein neues Xrecord für die Zeichnung und schreibt die Grundeinstellung ein</summary>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus ErzeugeXrecordMitGrundeinstellungFuerZeichnung()
    {
      ErrorStatus status;

      if (xrecordSchluessel.Length > 0 && grundeinstellung != null)
      {
        // Datenbank sperren
        status = Zeichnung.Sperre();

        if (status == ErrorStatus.OK || status == ErrorStatus.NotApplicable)
        {
          // Zeiger aufs aktuelle Dokument holen
          Database tempDatabase = HostApplicationServices.WorkingDatabase;

          // Datenbank manager holen
          Transaction tr = tempDatabase.TransactionManager.StartTransaction();

          try
          {
            // The drawing's data sits under ZeichnungsDictionarySchluessel in the named-objects
            // dictionary. That container dictionary is created on first use.
            DBDictionary tempDBDictionary = tr.GetObject(tempDatabase.NamedObjectsDictionaryId, OpenMode.ForWrite) as DBDictionary;
            if ((tempDBDictionary != null) && tempDBDictionary.IsWriteEnabled)
            {
              // Dictionary der Zeichnung
              ObjectId dictId;
              DBDictionary zeichnungsDBDictionary;

              // gibt es im Dokument schon das Dictionary? 
              dictId = tempDBDictionary.GetAt(ZeichnungsDictionarySchluessel);
              if (!dictId.IsNull)
              {
                // vorhanden
                zeichnungsDBDictionary = tr.GetObject(dictId, OpenMode.ForWrite) as DBDictionary;
              }
              else
              {
                // nicht vorhanden
                zeichnungsDBDictionary = new DBDictionary();
                // SetAt returns the id of the newly added dictionary. This id is needed for the
                // check below.
                dictId = tempDBDictionary.SetAt(ZeichnungsDictionarySchluessel, zeichnungsDBDictionary);
              }

              if (!dictId.IsNull && zeichnungsDBDictionary != null && zeichnungsDBDictionary.IsWriteEnabled)
              {
                // Die Einträge (XRecord) erstellen
                Xrecord infoData = new Xrecord();
                zeichnungsDBDictionary.SetAt(xrecordSchluessel, infoData);
                tr.AddNewlyCreatedDBObject(infoData, true);
                // The data is assigned after the Xrecord has been added to the dictionary, within
                // the same transaction.
                infoData.Data = GibGrundeinstellung();

                status = ErrorStatus.OK;

                zeichnungsDBDictionary.Dispose();
              }
              else
              {
                status = ErrorStatus.DatabaseObjectsOpen;
                Fehler.Info("Dictionary-Erzeugung fehlgeschlagen");
              }
              tempDBDictionary.Dispose();
            }
            else
            {
              status = ErrorStatus.WasOpenForWrite;
              Fehler.Info("tempDBDictionary ungültig bzw. WasOpenForRead");
            }

            // Transaktion abschließen
            tr.Commit();
          }
          catch (System.Exception ex)
          {
            status = ErrorStatus.NotApplicable;
            Fehler.Info(ex, true);
            tr.Abort();
          }
          finally
          {
            // There is no using block here, so the transaction is disposed in finally, on both
            // success and failure.
            tr?.Dispose();
          }
        }
      }
      else
      {
        status = ErrorStatus.InvalidResBuf;
        Fehler.Info("xrecordSchluessel.Length <= 0 || grundeinstellung ist NULL");
      }

      Zeichnung.EntSperre();

      return status;
    }

    /// <summary> Gibt den Xrecord der Zeichnung zurück</summary>
    /// <param name="xrecordId">Die Gesamt-ObjektID für das Xrecord</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus GibXrecordFuerZeichnung(ref ObjektID xrecordId)
    {
      ErrorStatus status;

      // Even a plain lookup requires a default to be set. Without one it returns InvalidResBuf and
      // does not look in the drawing.
      if (xrecordSchluessel.Length > 0 && grundeinstellung != null)
      {
        // Datenbank sperren
        status = Zeichnung.Sperre();
        if (status == ErrorStatus.OK || status == ErrorStatus.NotApplicable)
        {
          // Zeiger aufs aktuelle Dokument holen
          Database tempDatabase = HostApplicationServices.WorkingDatabase;

          // Datenbank manager holen
          using (Transaction tr = tempDatabase.TransactionManager.StartTransaction())
          {
            try
            {
              DBDictionary tempDBDictionary = tr.GetObject(tempDatabase.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;

              // auslesen bzw. Eintrag an Stelle hinzufügen?
              if ((tempDBDictionary != null) && tempDBDictionary.IsReadEnabled)
              {
                // Dictionary gibt es ja für alle Dokumente
                ObjectId dictId;
                dictId = tempDBDictionary.GetAt(ZeichnungsDictionarySchluessel);
                if (!dictId.IsNull)
                {
                  // vorhanden
                  DBDictionary zeichnungsDBDictionary = tr.GetObject(dictId, OpenMode.ForRead) as DBDictionary;
                  if ((zeichnungsDBDictionary != null) && zeichnungsDBDictionary.IsReadEnabled)
                  {
                    xrecordId = ObjektID.Gib(zeichnungsDBDictionary.GetAt(xrecordSchluessel));
                    // A missing Xrecord gives a status other than OK.
                    // GibXrecordFuerZeichnungUndErzeugeEs relies on this to create the record.
                    status = !xrecordId.IstNull ? ErrorStatus.OK : ErrorStatus.NilExtensionDictionary;

                    zeichnungsDBDictionary.Dispose();
                  }
                  else
                  {
                    status = ErrorStatus.WasOpenForRead;
                    Fehler.Info("tempDBDictionary ungültig bzw. WasOpenForRead");
                  }
                }
                else
                {
                  // nicht vorhanden, sollte nicht vorkommen, da man nachgucken muss, ob es eins gibt
                  status = ErrorStatus.InvalidKey;
                  Fehler.Info("Dictionaryname im 'tempDictionary' nicht gefunden!", false, true);
                }

                tempDBDictionary.Dispose();
              }
              else
              {
                status = ErrorStatus.WasOpenForRead;
                Fehler.Info("tempDBDictionary ungültig bzw. WasOpenForRead");
              }

              // Transaktion abschließen
              tr.Commit();
            }
            catch (System.Exception ex)
            {
              status = ErrorStatus.NotApplicable;
              Fehler.Info(ex, true);
              tr.Abort();
            }
          }
        }
      }
      else
      {
        status = ErrorStatus.InvalidResBuf;
        Fehler.Info("xrecordSchluessel.Length <= 0 || grundeinstellung ist NULL");
      }

      Zeichnung.EntSperre();

      return status;
    }

    /// <summary> Gibt den Xrecord der Zeichnung zurück; ist keiner vorhanden, wird einer mit Grundeinstellung angelegt</summary>
    /// <param name="xrecordId">Die Gesamt-ObjektID für das Xrecord</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus GibXrecordFuerZeichnungUndErzeugeEs(ref ObjektID xrecordId)
    {
      // auswertung mit GibXrecord
      ErrorStatus status = GibXrecordFuerZeichnung(ref xrecordId);

      // Fehlt für des aktuelle Objekt ein Eintrag in seinem XRecord?
      if (status != ErrorStatus.OK)
      {
        // Grundeintrag für das Xrecord des Bauteilelements erzeugen
        status = ErzeugeXrecordMitGrundeinstellungFuerZeichnung();

        // Umschreiben des Speichers
        status = GibXrecordFuerZeichnung(ref xrecordId);
      }
      return status;
    }

    /// <summary> Prüft, ob es ein Xrecord-Eintrag für die Zeichnung gibt </summary>
    /// <returns>Gibt true zurück, wenn XRecord-Eintrag gefunden wurde.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]protected bool GibtEsXrecordFuerZeichnung()
    {
      // auswertung mit GibXrecord
      ObjektID xrecordId = new ObjektID();

      return (GibXrecordFuerZeichnung(ref xrecordId) == ErrorStatus.OK);
    }

    /// <summary> Gibt einen XrecordEintrag der Zeichnung zurück; ist keiner vorhanden, wird einer angelegt</summary>
    /// <param name="speicherIndex">Index des Eintrags innerhalb der Xrecord</param>
    /// <param name="ergebnisSpeicher">Der Rückgabespeicher für den abzufragenden Eintrag.</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus GibXrecordFuerZeichnungUndErzeugeEs(int speicherIndex, ref TypedValue ergebnisSpeicher)
    {
      ObjektID xrecordId = new ObjektID();

      // Zuerst das Xrecord (die Liste der einzelnen Xrecord-Daten) holen
      ErrorStatus objektStatus = GibXrecordFuerZeichnungUndErzeugeEs(ref xrecordId);
      if (objektStatus == ErrorStatus.OK)
      {
        // Auslesen der Xrecord-Daten
        objektStatus = GibXrecord_Eintrag(xrecordId, speicherIndex, ref ergebnisSpeicher);
      }

      return objektStatus;
    }

    /// <summary> Schreibt einen einzelnen Xrecord-Eintrag in ein Xrecord der Zeichnung zurück; wenn es keinen gibt, so wird der eingegebene Wert eingefügt. </summary>
    /// <param name="speicherIndex">Index des Eintrags innerhalb der Xrecord</param>
    /// <param name="ergebnisSpeicher">Der jetzige Eintrag für den abzufragenden Rückgabespeicher</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus SetzeXrecordFuerZeichnung(int speicherIndex, ref TypedValue ergebnisSpeicher)
    {
      ObjektID xrecordId = new ObjektID();

      // Unlike the other writers, a Handle entry is logged here whenever its text is not exactly
      // 17 characters long. The write still goes ahead.
      if (ergebnisSpeicher.TypeCode == (int)DxfCode.Handle && ergebnisSpeicher.Value.ToString().Length != 17)
      {
        Fehler.Info("string ist zu kurz (leer) - nutze: {V27_XrecordBasis.SetzeXrecordFuerObjektOhneIdentFallsLeer()}");
      }

      // Datenbank sperren
      ErrorStatus objektStatus = Zeichnung.Sperre();

      if (objektStatus == ErrorStatus.OK || objektStatus == ErrorStatus.NotApplicable)
      {
        // Erhalte ich das XRecord?
        objektStatus = GibXrecordFuerZeichnungUndErzeugeEs(ref xrecordId);
        if (objektStatus == ErrorStatus.OK)
        {
          // Umschreiben des Speichers
          objektStatus = SetzeXrecord_Eintrag(xrecordId, speicherIndex, ref ergebnisSpeicher);
        }
      }

      Zeichnung.EntSperre();

      return objektStatus;
    }

    /// <summary> Fügt einen Xrecord-Eintrag in ein Xrecord der Zeichnung zu; wenn es kein Eintrag gibt, so wird der eingegebene Wert eingefügt. </summary>
    /// <param name="ergebnisSpeicher">Der Eintrag, der hinzugefügt werden soll.</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus FuegeHinzuXrecordFuerZeichnung(TypedValue ergebnisSpeicher)
    {
      ObjektID xrecordId = new ObjektID();

      if (ergebnisSpeicher.TypeCode == (int)DxfCode.Handle && ergebnisSpeicher.Value.ToString().Length <= 0)
      {
        Fehler.Info("string ist zu kurz (leer) - nutze: {V27_XrecordBasis.SetzeXrecordFuerObjektOhneIdentFallsLeer()}");
      }

      // Datenbank sperren
      ErrorStatus objektStatus = Zeichnung.Sperre();

      if (objektStatus == ErrorStatus.OK || objektStatus == ErrorStatus.NotApplicable)
      {
        // Erhalte ich das XRecord?
        objektStatus = GibXrecordFuerZeichnungUndErzeugeEs(ref xrecordId);
        if (objektStatus == ErrorStatus.OK)
        {
          // Umschreiben des Speichers
          objektStatus = FuegeHinzuXrecord_Eintrag(xrecordId, ergebnisSpeicher);
        }
      }
      Zeichnung.EntSperre();

      return objektStatus;
    }

    /// <summary> Löscht den gewünschten XrecordEintrag der Zeichnung </summary>
    /// <param name="speicherIndex">Index des Eintrags innerhalb der Xrecord</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus LoescheXrecordFuerZeichnung(int speicherIndex)
    {
      ObjektID xrecordId = new ObjektID();

      // Datenbank sperren
      ErrorStatus objektStatus = Zeichnung.Sperre();

      if (objektStatus == ErrorStatus.OK || objektStatus == ErrorStatus.NotApplicable)
      {
        // Erhalte ich das XRecord?
        objektStatus = GibXrecordFuerZeichnungUndErzeugeEs(ref xrecordId);
        if (objektStatus == ErrorStatus.OK)
        {
          // Löschen des Speichers
          objektStatus = LoescheXrecord_Eintrag(xrecordId, speicherIndex);
        }
      }

      Zeichnung.EntSperre();

      return objektStatus;
    }

    /// <summary> Löscht die XrecordEintrag der Zeichnung </summary>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus LoescheXrecordEintraegeFuerZeichnung()
    {
      // Uses this instance's own dictionary key. Passing true removes the container dictionary as
      // well as its Xrecords.
      return LoescheDictionaryFuerZeichnung(ZeichnungsDictionarySchluessel, true);
    }

    /// <summary> Löscht einen Eintrag aus einem Dictionary der Zeichnung</summary>
    /// <param name="dictionaryName">Name des Dictionaries</param>
    /// <param name="loescheDictionaryMitXrecords">Soll in der Dictionary das Dictionary mit seinem Inhalt gelöst werden?</param>
    /// <returns>Gibt den Status zurück</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]public ErrorStatus LoescheDictionaryFuerZeichnung(string dictionaryName, bool loescheDictionaryMitXrecords)
    {
      ErrorStatus status;

      // Zeiger aufs aktuelle Dokument holen
      Database tempDatabase = HostApplicationServices.WorkingDatabase;

      // Datenbank manager holen
      using (Transaction tr = tempDatabase.TransactionManager.StartTransaction())
      {
        try
        {
          DBDictionary tempDBDictionary = tr.GetObject(tempDatabase.NamedObjectsDictionaryId, OpenMode.ForWrite) as DBDictionary;
          if ((tempDBDictionary != null) && tempDBDictionary.IsWriteEnabled)
          {
            // Dictionary gibt es ja für alle Dokumente
            ObjectId dictId;
            dictId = tempDBDictionary.GetAt(dictionaryName);
            if (!dictId.IsNull)
            {
              // vorhanden
              DBDictionary zeichnungsDBDictionary = tr.GetObject(dictId, OpenMode.ForWrite) as DBDictionary;
              if ((zeichnungsDBDictionary != null) && zeichnungsDBDictionary.IsWriteEnabled)
              {
                // die einzelnen Dictionaries löschen
                status = ErrorStatus.OK;
                foreach (DBDictionaryEntry dbde in zeichnungsDBDictionary)
                {
                  // Einzelnen Eintrag holen
                  ObjectId objXrecordId = zeichnungsDBDictionary.GetAt(dbde.Key);
                  if (!objXrecordId.IsNull)
                  {
                    // Kompletten Xrecord löschen
                    Xrecord objXrecord = tr.GetObject(objXrecordId, OpenMode.ForWrite) as Xrecord;
                    if ((objXrecord != null) && objXrecord.IsWriteEnabled)
                    {
                      objXrecord.Erase();
                      objXrecord.Dispose();
                    }
                    else
                    {
                      status = ErrorStatus.WasOpenForWrite;
                      Fehler.Info("objXrecord ungültig bzw. WasOpenForRead");
                    }
                  }
                }

                // löschen des Dictionary
                if (loescheDictionaryMitXrecords)
                {
                  zeichnungsDBDictionary.Erase();
                }

                // freigeben
                zeichnungsDBDictionary.Dispose();
              }
              else
              {
                status = ErrorStatus.WasOpenForRead;
                Fehler.Info("tempDBDictionary ungültig bzw. WasOpenForRead");
              }
            }
            else
            {
              status = ErrorStatus.InvalidKey;
              // No log entry is written when the key is still the constructor placeholder "?".
              if (dictionaryName != "?")
              {
                Fehler.Info("Dictionaryname im 'tempDictionary' nicht gefunden! Dictionaryname=" + dictionaryName);
              }
            }

            tempDBDictionary.Dispose();
          }
          else
          {
            status = ErrorStatus.WasOpenForRead;
            Fehler.Info("tempDBDictionary ungültig bzw. WasOpenForRead");
          }

          // Transaktion abschließen
          tr.Commit();
        }
        catch (System.Exception ex)
        {
          status = ErrorStatus.NotApplicable;
          Fehler.Info(ex, true);
          tr.Abort();
        }
      }

      return status;
    }
    #endregion ---------- XRecord - Zeichnung lesen bzw. schreiben ----------
    #endregion ---------- Xrecord(s) ----------
  }
}
