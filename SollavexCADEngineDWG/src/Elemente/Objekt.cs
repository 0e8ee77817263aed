using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente
{
/// <summary>
/// Standard Klasse für CAD-Objekte.
/// </summary>
public class Objekt
{
/// <summary>
/// Id des Objektes in der Datenbank.
/// </summary>
public ObjektID ObjektID { get; set; }

/// <summary>
/// Layer der roten Linien (Modus RoteLinie, Befehl RoteLinienLöschen).
/// </summary>
internal const string geometrieRot = "geometrieRot";

/// <summary>
/// Prüft, ob das Klassenobjekt zwar Eigenschaften, aber keinen gültigen Id hat.
/// </summary>
public bool IstGelöscht
{
  get => IstGeloescht(this.ObjektID);
}

/// <summary>
/// Farbe des Objektes.
/// </summary>
public Farbe Farbe
{
  get => GibFarbe(this.ObjektID);
set => SetzeFarbe(this.ObjektID, value);
}

/// <summary>
/// Fläche des Objektes.
/// </summary>
public double Fläche
{
  get
  {
    double fläche = 0.0;
    // The success flag is dropped, so a failure and a real value of 0 both give 0.0.
    GibFlaeche( this.ObjektID, ref fläche);
    return fläche;
  }
}

/// <summary>
/// Layer des Objektes.
/// </summary>
public ObjektID LayerID
{
  get=> GibLayer(this.ObjektID);
set => SetzeLayer(this.ObjektID, value);
}

/// <summary>
/// Name des Layers des Objektes.
/// </summary>
public ObjektID LayerName
{
  // The layer id of the object is passed to Layer.GibName, and the name is cast to ObjektID.
  get => (ObjektID)Layer.GibName(this.LayerID);
  set => Layer.SetzeName(this.LayerID, (string)value);
}

/// <summary>
/// Linienstärke des Objektes.
/// </summary>
public LinienStärke Linienstärke
{
  // The engine value is cast via int, so LinienStärke values must match the LineWeight numbers.
  get => (LinienStärke)(int)GibLinienstärke( this.ObjektID);
set => SetzeLinienstärke( this.ObjektID, LinienStärke.GibLineWeight( value));
}

/// <summary>
/// Typ der Linie des Objektes.
/// </summary>
public string Linientyp
{
  get => GibLinientyp( this.ObjektID);
set => SetzeLinientyp( this.ObjektID, value);
}

/// <summary>
/// Id des Linientyps des Objektes.
/// </summary>
public ObjektID LinientypId
{
  get => GibLinientypId( this.ObjektID);
set => SetzeLinientypId( this.ObjektID, value);
}

/// <summary>
/// Faktor der Linie des Objektes.
/// </summary>
public double LinientypFaktor
{
  get => GibLinientypFaktor( this.ObjektID);
set => SetzeLinientypFaktor( this.ObjektID, value);
}

/// <summary>
/// Mittelpunkt des Objektes.
/// </summary>
public Punkt Mittelpunkt
{
  get
  {
    Punkt elementMittelpunkt = new Punkt();
    GibMittelpunkt(this.ObjektID, ref elementMittelpunkt);
    return elementMittelpunkt;
  }
}

/// <summary>
/// Umfang des Objektes.
/// </summary>
public double Umfang
{
  get
  {
    double umfang = 0.0;
    GibUmfang( this.ObjektID, ref umfang);
    return umfang;
  }
}

/// <summary>
/// Konstruktor.
/// </summary>
public Objekt()
{
  // The empty constructor sets the Null id, so every property needs an id assigned before it is
  // used.
  Logbuch.Aufruf();
  this.ObjektID = ObjektID.Null;
}

/// <summary>
/// Konstruktor.
/// </summary>
/// <param name="objektID">Id des Objektes.</param>
public Objekt(ObjektID objektID)
{
  Logbuch.Aufruf();
  this.ObjektID = objektID;
}

/// <summary>
/// Allgemeine Methode für den Zugriff auf das ID-basierte Objekt.
/// Im Fehlerfall erhält die angegebene Fehler-Aktion eine Exception.
/// Typ T muss ein DBObject des Teigha-CAD sein.
/// </summary>
/// <param name="aktion">Auszuführende Aktion mit dem Objekt und der Transaktion.</param>
/// <param name="fehlgeschlagen">Ist die Aktion nicht erfolgreich, wird diese Methode aufgerufen.</param>
/// <typeparam name="T">Generischer Typ.</typeparam>
internal void BearbeiteEntity<T>( Action<T, Transaction> aktion, Action<Exception> fehlgeschlagen = null) where T : DBObject
{
  using Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction();
  try
  {
    // The object is opened only for reading; an action that needs to write must upgrade it itself.
    DBObject cadObjekt = transaktion.GetObject(this.ObjektID.GibObjectID(), OpenMode.ForRead);
    if (cadObjekt is T entity)
    {
      if (entity.IsReadEnabled)
      {
        // Nothing is committed after the action, so disposing the transaction aborts it; changes
        // made by the action are not kept.
        aktion.Invoke(entity, transaktion);

      }
      else
      {
        fehlgeschlagen?.Invoke(new(typeof(T).Name + @" Objekt ist nicht lesbar."));
      }
    }
    else
    {
      // A type mismatch is passed only to the failure callback and is not logged, unlike
      // exceptions.
      fehlgeschlagen?.Invoke(new(typeof(T).Name + @" Objekt ist nicht vom gleichen Typ, sondern " + cadObjekt.GetType().Name + @" Objekt."));
    }
  }
  catch (Exception fehler)
  {
    // Exceptions thrown by the action are caught here as well and reach the failure callback.
    transaktion.Abort();
    Fehler.Info(typeof(T).Name + @" Objekt kann nicht aufgerufen werden.", fehler);
    fehlgeschlagen?.Invoke(fehler);
  }

}

/// <summary>
/// Allen Objekten aktualisiert.
/// </summary>
internal static void Aktualisiere(ObjektID objektId)
{
  Aktualisiere(objektId, true);
}

/// <summary>
/// Die angegebenen id-basierten Elemente werden aktualisiert.
/// </summary>
internal static void Aktualisiere(ObjektID objektId, bool aktualisiereZeichnung)
{
  // The drawing stays locked for the whole write and for the redraw; EntSperre is only reached
  // because all exceptions are caught inside the transaction.
  Zeichnung.Sperre();
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Entity element = transaktion.GetObject( objektId.GibObjectID() , OpenMode.ForWrite) as Entity;
      if (element != null && element.IsWriteEnabled)
      {
        // The object is only marked as graphically changed; the redraw is done by
        // Zeichnung.Aktualisiere afterwards.
        element.RecordGraphicsModified(true);
      }
      else
      {
        Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
      }

      // The commit also runs when the element could not be opened for writing, in which case there
      // is nothing to save.
      transaktion.Commit();
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
      transaktion.Abort();
    }
  }

  if (aktualisiereZeichnung)
  {
    Zeichnung.Aktualisiere(false);
  }

  Zeichnung.EntSperre();
}

/// <summary>
/// Objekte aus einer Liste miteinander aktualisieren.
/// </summary>
internal static void Aktualisiere(List<ObjektID> objektIdListe)
{
  // Each element is refreshed without its own redraw, and the drawing is redrawn once at the end,
  // so a list of n elements costs one redraw.
  foreach (ObjektID objektId in objektIdListe)
  {
    Aktualisiere(objektId, false);
  }
  Zeichnung.Aktualisiere(false);
}


/// <summary>
/// Berechnet die Ausmaße des Objektes.
/// </summary>
/// <param name="objektId">Id des Elementes.</param>
/// <param name="ausmasse">Referenz für das ausgewählte Ausmaß.</param>
/// <returns>Hat die Methode funktioniert.</returns>
internal static bool GibAusmasse(ObjektID objektId, ref Extents3d ausmasse)
{
  bool alsErfolgreichMarkieren = false;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Entity element = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead) as Entity;
      if (element != null && element.IsReadEnabled)
      {
        // The ref value is only written on success; on failure the caller keeps whatever it passed
        // in.
        ausmasse = element.GeometricExtents;
        alsErfolgreichMarkieren = true;
      }
      else
      {
        Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
    return alsErfolgreichMarkieren;
  }
}

/// <summary>
/// Gibt die Farbe des Objektes zurück.
/// </summary>
/// <param name="objektId">Id des Elementes.</param>
/// <returns>Farbe des Elementes.</returns>
public static Farbe GibFarbe(ObjektID objektId)
{
  Farbe elementFarbe = null;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Entity element = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead) as Entity;
      if (element != null && element.IsReadEnabled)
      {
        // The alpha value of the transparency is carried over into the returned colour; on failure
        // null is returned.
        elementFarbe = Farbe.Gib(element.Color);
        Transparency elementTransparenz = element.Transparency;
        elementFarbe.A = elementTransparenz.Alpha;
      }
      else
      {
        Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
    return elementFarbe;
  }
}

/// <summary>
/// Gibt die Fläche des Objektes zurück.
/// </summary>
/// <param name="objektId">Id des Elementes.</param>
/// <returns>Gibt an, ob das Element gefunden wurde. Die Flächengröße steht mit der Referenz bereit.</returns>
internal static bool GibFlaeche(ObjektID objektId, ref double flaeche)
{
  bool nachbearbeitet = false;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Curve curve = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead) as Curve;
      if (curve != null && curve.IsReadEnabled)
      {
        // Only curves have an area here; for other elements the value stays as passed in, yet the
        // result is still true.
        flaeche = curve.Area;
      }
      else
      {
        Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
      }

      // This is also reached when the element is not a readable curve, so true only means that no
      // exception occurred.
      nachbearbeitet = true;
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
  }
  return nachbearbeitet;
}

/// <summary>
/// Ruft die Eigenschaft Layer id des Objektes ab.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <returns>Layer id des Elementes.</returns>
public static ObjektID GibLayer(ObjektID objektId)
{
  // The result is null when the element is not a readable entity or an exception occurred.
  ObjektID layerId = null;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      // Erased objects are opened too (fourth argument), so an erased element still reports its
      // layer.
      if (transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead, false, true) is Entity element)
      {
        if (element != null && element.IsReadEnabled)
        {
          layerId = ObjektID.Gib(element.LayerId);
        }
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
  }
  return layerId;
}

/// <summary>
/// Gibt den Typ des Objektes zurück.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <returns>Typ des Objektes.</returns>
internal static string GibTyp(ObjektID objektId)
{
  GibTyp(objektId, out _, out string typ);
  return typ;
}

/// <summary>
/// Gibt im Ref-Parameter den Typ des Objektes zurück.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <param name="typ">Gibt den Typ des Objektes zurück.</param>
/// <param name="typName">Gibt den Typ des Objektes als Text zurück.</param>
internal static void GibTyp(ObjektID objektId, out Eigenschaft.ETyp typ, out string typName)
{
  // Invalid or erased ids give Unbekannt and an empty name without opening the object.
  if (objektId.IstGueltig && !objektId.IstGelöscht)
  {
    // The object is opened outside any transaction and disposed in the finally block, so it must
    // not be used after this method returns.
    Entity element = (Entity)objektId.GibObjectID().GetObject(OpenMode.ForRead);
    try
    {
      // Order matters wherever one class derives from another; AttributeReference must be tested
      // before DBText, which it derives from.
      if (element is Teigha.DatabaseServices.Arc)
      {
        typ = Eigenschaft.ETyp.Objekt;
        typName = @"Kreisbogen";
        return;
      }
      if (element is AttributeReference)
      {
        typ = Eigenschaft.ETyp.Wert;
        typName = @"Attribut";
        return;
      }
      if (element is AttributeDefinition)
      {
        typ = Eigenschaft.ETyp.Wert;
        typName = @"Attribut";
        return;
      }
      if (element is BlockReference)
      {
        typ = Eigenschaft.ETyp.Menge;
        typName = @"Block";
        return;
      }
      if (element is Circle)
      {
        typ = Eigenschaft.ETyp.Fläche;
        typName = @"Kreis";
        return;
      }
      // AttributeDefinition is tested before this check, because it also derives from DBText and
      // would otherwise be reported as Text.
      if (element is DBText)
      {
        typ = Eigenschaft.ETyp.Wert;
        typName = @"Text";
        return;
      }
      if (element is DBPoint)
      {
        typ = Eigenschaft.ETyp.Objekt;
        typName = @"Punkt";
        return;
      }
      if (element is Teigha.DatabaseServices.Dimension)
      {
        typ = Eigenschaft.ETyp.Objekt;
        typName = @"Bemassung";
        return;
      }
      if (element is Hatch)
      {
        typ = Eigenschaft.ETyp.Fläche;
        typName = @"Schraffur";
        return;
      }
      if (element is Line)
      {
        typ = Eigenschaft.ETyp.Objekt;
        typName = @"Linie";
        return;
      }
      if (element is MText)
      {
        typ = Eigenschaft.ETyp.Wert;
        typName = @"Mehrfachtext";
        return;
      }
      if (element is Polyline || element is Polyline3d)
      {
        typ = Eigenschaft.ETyp.Objekt;
        typName = @"Polylinie";
        return;
      }
      if (element is RasterImage)
      {
        typ = Eigenschaft.ETyp.Bild;
        typName = @"Bild";
        return;
      }
      typ = Eigenschaft.ETyp.Unbekannt;
      // Unknown entity types return their .NET class name, so the text is not always a German
      // label.
      typName = element.GetType().Name;
      Fehler.Info("Elementtyp uninteressant.");
    }
    finally
    {
      element?.Dispose();
    }
  }
  else
  {
    typ = Eigenschaft.ETyp.Unbekannt;
    typName = "";
  }
}

/// <summary>
/// Gibt im Ref-Parameter den Typ des Objektes zurück.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <param name="elementtyp">Gibt den Typ des Objektes als Id zurück.</param>
internal static void GibTyp(ObjektID objektId, out Gemeinsam.Basis.Einstellung.Befehl.Elementtyp elementtyp)
{
  if (objektId.IstGueltig && !objektId.IstGelöscht)
  {
    Entity element = (Entity)objektId.GibObjectID().GetObject(OpenMode.ForRead);
    try
    {
      if (element is Teigha.DatabaseServices.Arc)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Bogen;
        return;
      }
      if (element is AttributeReference)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Attribut;
        return;
      }
      if (element is AttributeDefinition)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Attribut;
        return;
      }
      if (element is BlockReference)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Block;
        return;
      }
      if (element is Circle)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Kreis;
        return;
      }
      if (element is DBText)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Text;
        return;
      }
      if (element is DBPoint)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Punkt;
        return;
      }
      if (element is Teigha.DatabaseServices.Dimension)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Bemaßung;
        return;
      }
      if (element is Hatch)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Schraffur;
        return;
      }
      if (element is Line)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Linie;
        return;
      }
      // MText is mapped to the same Text value as DBText.
      if (element is MText)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Text;
        return;
      }
      if (element is Polyline || element is Polyline3d)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Polylinie;
        return;
      }
      if (element is RasterImage)
      {
        elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Bild;
        return;
      }
      elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Unbekannt;
      Fehler.Info("Elementtyp uninteressant.");
    }
    finally
    {
      element?.Dispose();
    }
  }
  else
  {
    elementtyp = Gemeinsam.Basis.Einstellung.Befehl.Elementtyp.Unbekannt;
  }
}

/// <summary>
/// Ermittelt das Objekt als DBDatabase-Objekt.
/// </summary>
/// <param name="objektId">Id des Elementes.</param>
/// <returns>Objekt.</returns>
internal static DBObject GibObjekt(ObjektID objektId)
{
  DBObject cadObjekt = null;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      // The object is read inside a transaction that ends when this method returns; the returned
      // object should not be used after that.
      cadObjekt = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead);
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
    return cadObjekt;
  }
}

/// <summary>
/// Ermittelt alle Objekte des angegeben Layers.
/// </summary>
/// <param name="layerName">Name des Layers.</param>
/// <returns>Liste von ObjektID-Objekt.</returns>
internal static List<ObjektID> Gib(string layerName)
{
  List<ObjektID> objektIdList = new List<ObjektID>();
  // An unknown layer name gives an empty list, and so does a locked layer.
  if (Layer.IstVorhanden(layerName))
  {
    Database layerDatenbank = HostApplicationServices.WorkingDatabase;

    using (Transaction transaktion = layerDatenbank.TransactionManager.StartTransaction())
    {
      try
      {
        ObjektID layerId = Layer.GibID( layerName);
        if (Layer.IstGültig( layerId) && !Layer.IstGesperrt( layerId))
        {
          BlockTableRecord blockZeichnung = (BlockTableRecord)layerDatenbank.CurrentSpaceId.GetObject(OpenMode.ForRead);
          if (blockZeichnung != null && blockZeichnung.IsReadEnabled)
          {
            // Only the current space is searched; elements in other blocks or layouts are not
            // listed.
            foreach (ObjectId objectId in blockZeichnung)
            {
              try
              {
                Entity element = transaktion.GetObject( objectId, OpenMode.ForRead, false, true) as Entity;
                if ((element != null && element.IsReadEnabled) && ObjektID.Gib( element.LayerId) == layerId)
                {
                  objektIdList.Add( ObjektID.Gib( objectId));
                }
                if (element != null)
                {
                  element.Dispose();
                }
              }
              catch (Teigha.Runtime.Exception ee)
              {
                _ = ee.ErrorStatus;
                continue;
              }
            }
            blockZeichnung.Dispose();
          }
        }
      }
      catch (Exception fehler)
      {
        Fehler.Info("Layerreferenzen konnten nicht aufgelistet werden:", fehler);
      }
    }
  }
  return objektIdList;
}

/// <summary>
/// Ermittelt für das angebene Objekt die Linienstärke.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <returns>Linienstärke für das angegeben Objekt.</returns>
internal static LineWeight GibLinienstärke(ObjektID objektId)
{
  // If reading fails, LineWeight000 is returned and cannot be told apart from a real line weight
  // of 0.
  LineWeight linienstärke = LineWeight.LineWeight000;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Entity element = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead) as Entity;
      if (element != null && element.IsReadEnabled)
      {
        linienstärke = element.LineWeight;
      }
      else
      {
        Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
  }
  return linienstärke;
}

/// <summary>
/// Ermittelt für das angebene Objekt den Linientyp.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <returns>Linientyp für das angegeben Objekt.</returns>
public static string GibLinientyp(ObjektID objektId)
{
  string linientyp = null;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Entity element = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead) as Entity;
      if (element != null && element.IsReadEnabled)
      {
        linientyp = element.Linetype;
      }
      else
      {
        Fehler.Info("Element nicht lesbar.");
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
  }
  return linientyp;
}

/// <summary>
/// Ermittelt für das angebene Objekt die Id des Linientyps.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <returns>Linientyp-Id für das angegeben Objekt.</returns>
public static ObjektID GibLinientypId(ObjektID objektId)
{
  // On failure an ObjektID made with the default constructor is returned, not null.
  ObjektID linientypId = new();
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Entity element = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead) as Entity;
      if (element != null && element.IsReadEnabled)
      {
        linientypId = new ObjektID( element.LinetypeId);
      }
      else
      {
        Fehler.Info("Element nicht lesbar.");
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
  }
  return linientypId;
}

/// <summary>
/// Ermittelt für das angebene Objekt den Linientypfaktor.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <returns>Linientypfaktor für das angegeben Objekt.</returns>
public static double GibLinientypFaktor(ObjektID objektId)
{
  // A factor of 0.0 means that reading failed, since a valid line type scale is never 0.
  double linientypFaktor = 0.0;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Entity element = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead) as Entity;
      if (element != null && element.IsReadEnabled)
      {
        linientypFaktor = element.LinetypeScale;
      }
      else
      {
        Fehler.Info("Element nicht lesbar.");
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
  }
  return linientypFaktor;
}

/// <summary>
/// Berechnet den Mittelpunkt automatisch.
/// </summary>
/// <param name="objektId">Id des Elementes.</param>
/// <param name="elementMittelpunkt">Ausgewählter Mittelpunkt.</param>
/// <returns>Hat die Methode funktioniert.</returns>
internal static bool GibMittelpunkt(ObjektID objektId, ref Punkt elementMittelpunkt)
{
  bool alsErfolgreichMarkieren = false;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Entity element = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead) as Entity;
      if (element != null && element.IsReadEnabled)
      {
        Extents3d elementAusmasse = element.GeometricExtents;
        // The centre is the midpoint of the bounding box, not a centroid. Example: extents from
        // (0,0) to (10,4) give (5,2).
        elementMittelpunkt = Punkt.BerechneMittelpunkt(Punkt.GibPunkt(elementAusmasse.MinPoint), Punkt.GibPunkt(elementAusmasse.MaxPoint));
        alsErfolgreichMarkieren = true;
      }
      else
      {
        Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
    return alsErfolgreichMarkieren;
  }
}

/// <summary>
/// Gibt den Umfang des Elementes in DB-Units an, falls das Element eine DBCurve-Element ist.
/// </summary>
/// <param name="objektId">Id des Elementes.</param>
/// <returns>Gibt an, ob das Element gefunden wurde. Die Umfangsangabe steht mit der Referenz bereit.</returns>
internal static bool GibUmfang(ObjektID objektId, ref double umfang)
{
  bool alsErfolgreichMarkieren = false;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      Curve curve = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead) as Curve;
      if (curve != null && curve.IsReadEnabled)
      {
        // The length up to EndParam is the full length of the curve; for a closed curve this is
        // its perimeter.
        double parameter = curve.EndParam;
        umfang = curve.GetDistanceAtParameter(parameter);
        alsErfolgreichMarkieren = true;
      }
      else
      {
        Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
    return alsErfolgreichMarkieren;
  }
}

/// <summary>
/// Fügt ein clone des angebenen Element in die 'current space zeichnung' ein.
/// </summary>
/// <param name="originaleIdListe">Id der zu klonenden Elemente.</param>
/// <param name="kopierteIdListe">Id der geklonten Elemente.</param>
internal static void FügeEin(List<ObjektID> originaleIdListe, out List<ObjektID> kopierteIdListe)
{
  kopierteIdListe = null;
  Database aktiveDatenbank = HostApplicationServices.WorkingDatabase;
  using (Transaction transaktion = aktiveDatenbank.TransactionManager.StartTransaction())
  {
    try
    {
      IdMapping mapping = new();
      ObjectIdCollection originaleGeklonteElemente = ObjektID.Konvertiere(originaleIdListe);
      // DeepCloneObjects puts the copies into the current space of the same database; the mapping
      // pairs each source id with its copy.
      aktiveDatenbank.DeepCloneObjects(originaleGeklonteElemente, aktiveDatenbank.CurrentSpaceId, mapping, false);

      foreach (IdPair idPaar in mapping)
      {
        // The mapping also holds entries that were not cloned, and a clone can be a non-entity
        // object owned by an entity, so only cloned entities are collected.
        if (idPaar.IsCloned)
        {
          DBObject clonedObjekt = transaktion.GetObject(idPaar.Value, OpenMode.ForRead, false);
          if (clonedObjekt != null && clonedObjekt.IsReadEnabled)
          {
            if (clonedObjekt is Entity || clonedObjekt.GetType().IsSubclassOf(typeof(Entity)))
            {
              // The out list stays null when nothing was cloned or when an exception occurred,
              // never an empty list; callers must check for null.
              if (kopierteIdListe == null)
              {
                kopierteIdListe = new List<ObjektID>();
              }
              kopierteIdListe.Add(ObjektID.Gib(clonedObjekt.Id));
            }
          }
        }
      }
      // On an exception nothing is committed, but the clones that DeepCloneObjects already created
      // are not removed here.
      transaktion.Commit();
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
  }
}

/// <summary>
/// Prüft, ob das Element wirklich gelöscht wurde.
/// </summary>
/// <param name="objektId">Id des Elementes.</param>
/// <returns>Gibt an, ob das Element gelöscht oder unzugängig ist.</returns>
internal static bool IstGeloescht(ObjektID objektId)
{
  return objektId.IstGelöscht;
}

/// <summary>
/// Prüft, ob das gesuchte Element auf einen gesperrten Layer ist.
/// </summary>
/// <param name="objektId">Id des Elementes.</param>
/// <returns>Gibt an, ob das Element auf einem gesperrten Layer ist.</returns>
internal static bool IstAufGesperrtemLayer(ObjektID objektId)
{
  ObjektID layerId = null;
  bool gesperrt = false;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      // If the element cannot be read, false is returned, so it counts as not being on a locked
      // layer.
      if (transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForRead, false, true) is Entity element)
      {
        if (element != null && element.IsReadEnabled)
        {
          layerId = ObjektID.Gib(element.LayerId);
          gesperrt = Layer.IstGesperrt( layerId);
        }
      }
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
    }
  }
  return gesperrt;
}

/// <summary>
/// Test, ob das Element nicht null, gültig und nicht gelöscht ist.
/// </summary>
/// <param name="objektId">Id des Elementes.</param>
/// <returns>Gibt true wenn das Element maximal gelöscht, aber noch kopiertfähig ist.</returns>
internal static bool IstVorhanden(ObjektID objektId)
{
  // Unlike IstGeloescht, an erased but still valid id counts as present.
  return objektId != null && !objektId.IstNull && objektId.IstGueltig;
}

/// <summary>
/// Löscht das id-basierte Element.
/// </summary>
public void Lösche()
{
  Lösche( this.ObjektID);
}

/// <summary>
/// Löscht das id-basierte Element.
/// </summary>
/// <param name="elementId">Id des Elementes.</param>
public static void Lösche(ObjektID elementId)
{
  Debug.Assert(elementId != null);
  // Ids that are null, already erased or erased in effect are skipped without a message.
  if ((elementId != null && !elementId.IstNull && !elementId.IstGelöscht) && !elementId.IstGelöschtWirklich)
  {
    CADengineService.GibSingleton().Selektion.WaehleKeins();
    Database zeichnung = HostApplicationServices.WorkingDatabase;
    ObjectIdCollection aktuelleElemente = new();
    using (Transaction transaktion = zeichnung.TransactionManager.StartTransaction())
    {
      try
      {
        if (transaktion.GetObject( elementId.GibObjectID(), OpenMode.ForWrite) is Entity element)
        {
          if (element != null && element.IsWriteEnabled)
          {
            // The id is added after Erase; memory is reclaimed after the transaction has ended.
            element.Erase();
            aktuelleElemente.Add( element.Id);
          }
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        Fehler.Info(fehler);
        transaktion.Abort();
        aktuelleElemente.Clear();
      }
    }
    zeichnung.ReclaimMemoryFromErasedObjects(aktuelleElemente);
  }
}

/// <summary>
/// Löscht ein id-basierte Element.
/// </summary>
/// <param name="elementId">Id des Elementes.</param>
internal static void Lösche(ObjectId elementId)
{
  Debug.Assert(elementId != null);
  if (!elementId.IsNull && !elementId.IsErased && !elementId.IsEffectivelyErased)
  {
    CADengineService.GibSingleton().Selektion.WaehleKeins();
    Database zeichnung = HostApplicationServices.WorkingDatabase;
    ObjectIdCollection aktuelleElemente = new();
    using (Transaction transaktion = zeichnung.TransactionManager.StartTransaction())
    {
      try
      {
        if (transaktion.GetObject( elementId, OpenMode.ForWrite) is Entity element)
        {
          if (element != null && element.IsWriteEnabled)
          {
            element.Erase();
            aktuelleElemente.Add( element.Id);
          }
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        Fehler.Info(fehler);
        transaktion.Abort();
        aktuelleElemente.Clear();
      }
    }
    zeichnung.ReclaimMemoryFromErasedObjects(aktuelleElemente);
  }
}

/// <summary>
/// Löscht die id-basierten Elemente.
/// </summary>
/// <param name="elementIds">Id-basierten Elemente.</param>
public static void Lösche(List<ObjektID> elementIds)
{
  ObjectIdCollection aktuelleElemente = new();
  //vordefinierte Selektion löschen
  CADengineService.GibSingleton().Selektion?.WaehleKeins();
  Database zeichnung = HostApplicationServices.WorkingDatabase;
  using (Transaction transaktion = zeichnung.TransactionManager.StartTransaction())
  {
    try
    {
      // All elements are erased in a single transaction, so one failure aborts the whole batch,
      // including erasures already done in the loop.
      foreach (ObjektID elementId in elementIds)
      {
        Debug.Assert(elementId != null);
        if (elementId != null && !elementId.IstNull)
        {
          if (!elementId.IstGelöscht && !elementId.IstGelöschtWirklich)
          {
            if (transaktion.GetObject( elementId.GibObjectID(), OpenMode.ForWrite) is Entity element)
            {
              if (element != null && element.IsWriteEnabled)
              {
                element.Erase();
                aktuelleElemente.Add( element.Id);
              }
            }
          }
        }
      }
      transaktion.Commit();
    }
    catch (Exception fehler)
    {
      Fehler.Info(fehler);
      transaktion.Abort();
    }
  }

  // Memory is reclaimed after the transaction is disposed and only for ids that were erased in it;
  // if the transaction was aborted, the ids collected so far are still passed in.
  zeichnung.ReclaimMemoryFromErasedObjects(aktuelleElemente);
}

/// <summary>
/// Löscht die Elemente, die im angegebenen Layer liegen.
/// </summary>
/// <param name="layerName">Name des Layers.</param>
public static void Lösche(string layerName)
{
  Lösche(Gib( layerName));
}

/// <summary>
/// Für das Element wird die Farbe gesetzt.
/// </summary>
/// <param name="elementId">Id des Elementes.</param>
/// <param name="farbe">Zu setzende Farbe.</param>
internal static void SetzeFarbe(ObjektID elementId, Farbe farbe)
{
  Debug.Assert(elementId != null);
  if (elementId != null && farbe != null)
  {
    using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
    {
      try
      {
        // The commit runs even when the id is not an entity, which leaves the element unchanged.
        if (transaktion.GetObject( elementId.GibObjectID(), OpenMode.ForWrite) is Entity element)
        {
          if (element != null && element.IsWriteEnabled)
          {
            element.Color = farbe.GibColor();
          }
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        Fehler.Info(fehler);
        transaktion.Abort();
      }
    }
  }
}

/// <summary>
/// Für das Element wird der Layer gesetzt.
/// </summary>
/// <param name="elementId">Id des Elementes.</param>
/// <param name="layerId">Zu setzender Layer.</param>
public static void SetzeLayer(ObjektID elementId, ObjektID layerId)
{
  Debug.Assert(elementId != null);
  if (elementId != null)
  {
    using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
    {
      try
      {
        if (transaktion.GetObject( elementId.GibObjectID(), OpenMode.ForWrite) is Entity element)
        {
          if (element != null && element.IsWriteEnabled)
          {
            // A null layerId throws here; the catch logs the exception and aborts the transaction.
            element.LayerId = layerId.GibObjectID();
          }
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        Fehler.Info(fehler);
        transaktion.Abort();
      }
    }
  }
}

/// <summary>
/// Für das Element wird die Linienstärke gesetzt.
/// </summary>
/// <param name="elementId">Id des Elementes.</param>
/// <param name="linienstärke">Zu setzende Linienstärke.</param>
internal static void SetzeLinienstärke(ObjektID elementId, LineWeight linienstärke)
{
  Debug.Assert(elementId != null);
  if (elementId != null)
  {
    using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
    {
      try
      {
        if (transaktion.GetObject( elementId.GibObjectID(), OpenMode.ForWrite) is Entity element)
        {
          if (element != null && element.IsWriteEnabled)
          {
            element.LineWeight = linienstärke;
          }
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        Fehler.Info(fehler);
        transaktion.Abort();
      }
    }
  }
}

/// <summary>
/// Für das Element wird der Linientyp gesetzt.
/// </summary>
/// <param name="elementId">Id des Elementes.</param>
/// <param name="linientyp">Zu setzender Linientyp.</param>
public static void SetzeLinientyp(ObjektID elementId, string linientyp)
{
  Debug.Assert(elementId != null);
  if (elementId != null)
  {
    using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
    {
      try
      {
        Entity element = transaktion.GetObject( elementId.GibObjectID(), OpenMode.ForWrite) as Entity;
        if (element != null && element.IsWriteEnabled)
        {
          element.Linetype = linientyp;
        }
        else
        {
          Fehler.Info("Das Element ist nicht bearbeitbar.");
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        Fehler.Info(fehler);
        transaktion.Abort();
      }
    }
  }
}

/// <summary>
/// Für das Element wird die Id des Linientyps gesetzt.
/// </summary>
/// <param name="elementId">Id des Elementes.</param>
/// <param name="linientypId">Zu setzende Id des Linientyps.</param>
public static void SetzeLinientypId(ObjektID elementId, ObjektID linientypId)
{
  Debug.Assert(elementId != null);
  if (elementId != null)
  {
    using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
    {
      try
      {
        Entity element = transaktion.GetObject( elementId.GibObjectID(), OpenMode.ForWrite) as Entity;
        if (element != null && element.IsWriteEnabled)
        {
          element.LinetypeId = linientypId.GibObjectID();
        }
        else
        {
          Fehler.Info("Das Element ist nicht bearbeitbar.");
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        Fehler.Info(fehler);
        transaktion.Abort();
      }
    }
  }
}

/// <summary>
/// Für das Element wird der Linientypfaktor gesetzt.
/// </summary>
/// <param name="elementId">Id des Elementes.</param>
/// <param name="linientypFaktor">Zu setzender Linientypfaktor.</param>
public static void SetzeLinientypFaktor(ObjektID elementId, double linientypFaktor)
{
  Debug.Assert(elementId != null);
  if (elementId != null)
  {
    using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
    {
      try
      {
        Entity element = transaktion.GetObject( elementId.GibObjectID(), OpenMode.ForWrite) as Entity;
        if (element != null && element.IsWriteEnabled)
        {
          element.LinetypeScale = linientypFaktor;
        }
        else
        {
          Fehler.Info("Das Element ist nicht bearbeitbar.");
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        Fehler.Info(fehler);
        transaktion.Abort();
      }
    }
  }
}

/// <summary>
/// Test, ob das id-basierte Objekt zum höher Stellen geöffnet werden kann.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <returns>True, wenn das Objekt geöffnet werden kann.</returns>
internal bool TestKannObjektGeoeffnetWerden(ObjektID objektId)
{
  Zeichnung.Sperre();
  bool result;
  using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
  {
    try
    {
      // Opening for writing throws on a locked layer or a locked object, and the catch turns that
      // into false.
      result = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForWrite).IsWriteEnabled;
      transaktion.Commit();
    }
    catch
    {
      result = false;
      transaktion.Abort();
    }
  }
  Zeichnung.EntSperre();
  return result;
}

/// <summary>
/// Test für das bearbeitbare Zeichnen der Ausmaße des Objektes.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
internal void TestZeichneAusmasse(ObjektID objektId)
{
  // The transaction is disposed in the finally block because it is created without using.
  Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction();
  try
  {
    Entity element = transaktion.GetObject( objektId.GibObjectID(), OpenMode.ForWrite) as Entity;
    if (element != null && element.IsWriteEnabled)
    {
      Extents3d ausmasse = element.GeometricExtents;
      TestZeichneAusmasse(ausmasse);
    }
    else
    {
      Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
    }

    transaktion.Commit();
  }
  catch (Exception fehler)
  {
    Fehler.Info(fehler);
    transaktion.Abort();
  }
  finally
  {
    transaktion?.Dispose();
  }
}

/// <summary>
/// Test für das bearbeitbare Zeichnen der Ausmaße.
/// </summary>
/// <param name="ausmasse">Ausmaße des Objektes.</param>
internal void TestZeichneAusmasse(Extents3d ausmasse)
{
  Point2dCollection eckPunkte = new();
  Point3d ausmasseMaximum = ausmasse.MaxPoint;
  Point3d ausmasseMinimum = ausmasse.MinPoint;
  // The corners are inserted counter-clockwise and the Z values are dropped, so the rectangle lies
  // at elevation 0.
  eckPunkte.Insert(0, new Point2d(ausmasseMinimum.X, ausmasseMinimum.Y));
  eckPunkte.Insert(1, new Point2d(ausmasseMaximum.X, ausmasseMinimum.Y));
  eckPunkte.Insert(2, new Point2d(ausmasseMaximum.X, ausmasseMaximum.Y));
  eckPunkte.Insert(3, new Point2d(ausmasseMinimum.X, ausmasseMaximum.Y));
  Polyline rechteck = new Polyline(eckPunkte.Count);
  for (int i = 0; i < eckPunkte.Count; i++)
  {
    rechteck.AddVertexAt(i, eckPunkte[i], 0.0, 0.0, 0.0);
  }
  rechteck.SetDatabaseDefaults();
  Vector3d elementNormalrichtung = new(0.0, 0.0, 1.0);
  rechteck.Normal = elementNormalrichtung;
  rechteck.Elevation = 0.0;
  rechteck.Closed = true;
  // Thickness extrudes the rectangle 3 units along its normal; ColorIndex 2 is an index into the
  // colour table.
  rechteck.Thickness = 3;
  rechteck.ColorIndex = 2;
  //CAD-Engine erwartet intern keine Transformation des Elementes.
  rechteck.TransformBy(Matrix3d.Identity);
  Zeichnung.FuegeElementHinzuUndSchliesseEs( rechteck);
}

/// <summary>
/// Wählt das Element aus, falls es einen gültigen 'ElementId'.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <returns>Gibt true wenn das Element erfolgreich ausgewählt wurde.</returns>
internal bool WaehleAus(ObjektID objektId)
{
  ObjektID datenobjektID = objektId;
  bool highlightSuccess = false;
  if (datenobjektID.IstGueltig)
  {
    using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
    {
      try
      {
        Entity element = transaktion.GetObject( datenobjektID.GibObjectID(), OpenMode.ForRead) as Entity;
        if (element != null && element.IsReadEnabled)
        {
          // Highlighting changes only the display; the element is upgraded for writing to record
          // the graphics change and is not added to the selection.
          element.Highlight();
          element.UpgradeOpen();
          element.RecordGraphicsModified(true);
          highlightSuccess = true;
        }
        else
        {
          Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        // The message names paper space as one cause of the failure, for example an element that
        // cannot be highlighted there.
        Fehler.Info(@"Das Element kann nicht gewählt werden, bspw. ist es im Papierbereich.", fehler);
        transaktion.Abort();
      }
    }
  }
  return highlightSuccess;
}

/// <summary>
/// Zoomt die Zeichnung auf das Element mit entsprechendem Zoomfaktor.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <param name="vonDBprogrammAus">Wurde von der verwendeten Programm kontrolliert oder von der Datenbank ausgelöst.</param>
/// <param name="zoomeMitView">Nutzt automatisch reinzoomen und rauszoomen.</param>
/// <returns>True, wenn ein gültiger Zoommodus vorliegt.</returns>
internal static bool Zoome(ObjektID objektId, bool vonDBprogrammAus, bool zoomeMitView)
{
  bool nachbearbeitungErfolgreich = true;
  // The switch always tests ZoomModus.Einfach, so only the first case runs, and both bool
  // arguments except zoomeMitView have no effect on the result.
  switch (ZoomModus.Einfach)
  {
  case ZoomModus.Einfach:
    ZoomeMitAbstand(objektId, 0.2, zoomeMitView);
    break;
  case ZoomModus.AnimiertMitÜbersicht:
    ZoomeAnimiertMitUebersicht(objektId, zoomeMitView);
    break;
  case ZoomModus.Aus:
    break;
  default:
    Fehler.Info("Kein gültiger Zoommodus.");
    nachbearbeitungErfolgreich = false;
    break;
  }
  return nachbearbeitungErfolgreich;
}

/// <summary>
/// Zoomt die Zeichnung aufs Element.
/// Anfangs wird eine kleine Übersicht gezeigt, dann wird reingezoomt.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <param name="zoomeMitView">Nutzt automatisch reinzoomen und rauszoomen.</param>
/// <returns>True, wenn auf das Element gezoomt wurde.</returns>
internal static bool ZoomeAnimiertMitUebersicht(ObjektID objektId, bool zoomeMitView)
{
  // An abstand of 1 adds one full extent on each side, which gives the wide overview shown first.
  double abstand = 1;
  bool nachbearbeitet = ZoomeMitAbstand(objektId, abstand, zoomeMitView);
  // The pause blocks the calling thread for half a second so the wide overview is shown before the
  // closer view.
  System.Threading.Thread.Sleep(500);
  if (zoomeMitView)
  {
    // The loop starts at 1 with the condition abstand < 0.2, so its body never runs; with
    // zoomeMitView the call after the pause adds no further step.
    for (abstand = 1; abstand < 0.2; abstand++)
    {
      nachbearbeitet = ZoomeMitAbstand(objektId, abstand, zoomeMitView);
    }
  }
  else
  {
    ZoomeMitAbstand(objektId, 0.2, zoomeMitView);
  }

  return nachbearbeitet;
}

/// <summary>
/// Zoomt die Zeichnung auf das Element mit Umgebung.
/// </summary>
/// <param name="objektId">Id des Objektes.</param>
/// <param name="abstand">Wert für die Umgebung.</param>
/// <param name="zoomeMitView">Nutzt automatisch reinzoomen und rauszoomen.</param>
/// <returns>True, wenn auf das Element gezoomt wurde.</returns>
internal static bool ZoomeMitAbstand(ObjektID objektId, double abstand, bool zoomeMitView)
{
  Point3d ausmassenMinimumspunkt = new Point3d();
  Point3d ausmassenMaximumspunkt = new Point3d();
  bool nachbearbeitet = false;
  ObjektID datenobjektID = objektId;
  // An invalid id is logged and gives false without starting a transaction.
  if (datenobjektID.IstGueltig)
  {
    using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
    {
      try
      {
        Entity element = transaktion.GetObject( datenobjektID.GibObjectID(), OpenMode.ForRead) as Entity;
        if (element != null && element.IsReadEnabled)
        {
          Extents3d ausmasse = element.GeometricExtents;
          ausmassenMinimumspunkt = ausmasse.MinPoint;
          ausmassenMaximumspunkt = ausmasse.MaxPoint;
          // The margin added on each side is the extent multiplied by abstand, so a larger abstand
          // gives a wider frame. Example: a width of 10 with abstand 0.2 adds 2 on each side, a
          // window 14 wide; with abstand 1 it adds 10, a window 30 wide.
          double zoomFaktorX = Math.Abs((ausmassenMaximumspunkt.X - ausmassenMinimumspunkt.X) * abstand);
          double zoomFaktorY = Math.Abs((ausmassenMaximumspunkt.Y - ausmassenMinimumspunkt.Y) * abstand);
          if (zoomeMitView)
          {
            // With zoomeMitView the window is set on the view directly; otherwise the same window
            // goes through the command route.
            Zeichnung.ZoomeFenster(ausmassenMinimumspunkt.X - zoomFaktorX, ausmassenMinimumspunkt.Y - zoomFaktorY, ausmassenMaximumspunkt.X + zoomFaktorX, ausmassenMaximumspunkt.Y + zoomFaktorY);
          }
          else
          {
            Zeichnung.ZoomeFensterPerBefehl(ausmassenMinimumspunkt.X - zoomFaktorX, ausmassenMinimumspunkt.Y - zoomFaktorY, ausmassenMaximumspunkt.X + zoomFaktorX, ausmassenMaximumspunkt.Y + zoomFaktorY);
          }
          nachbearbeitet = true;
        }
        else
        {
          Fehler.Info("Das Element ist nicht les- oder bearbeitbar.");
        }

        transaktion.Commit();
      }
      catch (Exception fehler)
      {
        Fehler.Info(@"Element kann nicht gezoomt werden.", fehler);
        transaktion.Abort();
      }
    }
  }
  else
  {
    Fehler.Info(@"Elementreferenz ist kein gültiger Verweis.");
  }

  return nachbearbeitet;
}

/// <summary>
/// Aufgezählte Zoommodi im Objekt.
/// </summary>
internal enum ZoomModus
{
  /// <summary>
  /// Aus turns zooming off; Zoome then returns true without changing the view.
  /// </summary>
  Aus,
  Einfach,
  AnimiertMitÜbersicht,
}
}
}
