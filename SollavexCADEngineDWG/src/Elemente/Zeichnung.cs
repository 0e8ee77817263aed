/*
 * Gives the rest of the engine one place to read and change the drawing that is currently loaded.
 * Static properties read and write header values of the engine singleton's database, such as
 * units, precision, geolocation and text size. Others go to a drawing-level xrecord (scale, UTM,
 * GIS number, angle) or to program-wide settings. Instance methods scan the current space in read
 * transactions to collect entity IDs by type, by closed state or by layer, and listing, selection,
 * deletion and xrecord cleanup are built on those scans. A list of deleted objects is kept in the
 * drawing xrecord as backslash-separated entries; FuegeHinzuObjektGeloescht writes them and
 * GibObjektGeloeschtAusEintrag parses them back. The next object ID is composed from stored
 * customer, property, building, level, separator and start-value parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Xrecordly;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Allgemein.Dummy;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using Teigha.Runtime;
using Exception = System.Exception;
using Point3d = Teigha.Geometry.Point3d;

namespace Sollavex.CAD.EngineDWG.Elemente
{
  public class Zeichnung : CADeditorBasis
  {
    #region private Membervariable

    /// <summary>
    /// Lower bound for the eye-space width and height of a zoom window in Fenster. A narrower
    /// window is ignored, so the zoom factor is never computed by dividing by a value near zero.
    /// </summary>
    private const double Toleranz = 1e-10;

    /// <summary>
    /// Cache filled lazily by GibLayerNamen on first use. Once it is non-empty it is not reloaded,
    /// so layers created later are missing from this instance's list.
    /// </summary>
    private List<string> layerNamen;
    /// <summary>
    /// Zoom labels and zoom values are parallel lists filled in the constructor: the label at index
    /// i belongs to the value at index i.
    /// </summary>
    private List<string> zoomModusDBprogrammBezeichnungen;
    private List<int> zoomModusDBprogrammWerte;
    private List<string> zoomModusDialogBezeichnungen;
    private List<int> zoomModusDialogWerte;
    private List<ObjektID> objektIDs;

    /// <summary>
    /// Backing field of the instance property Massstab. It is independent of the static double
    /// property Maßstab, which reads the drawing xrecord.
    /// </summary>
    private Maßstab massstab;

    private List<Layer> layerListe;
    private List<Eigenschaft> eigenschaften;

    #endregion

    #region public Eigenschaften

    /// <summary>
    /// Returns an empty string when the database is missing or disposed, so GibPfadOderName, Pruefe
    /// and Zeige can compare strings without null checks.
    /// </summary>
    public static string DateiPfadUndName
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        if (CADengineService.GibSingleton().DataBase == null || CADengineService.GibSingleton().DataBase.IsDisposed)
        {
          return "";
        }
        return CADengineService.GibSingleton().DataBase.Filename;
      }
    }

    /// <summary>
    /// Returns the text after the last backslash. For "D:\Plaene\a.dwg" (15 chars) the last
    /// backslash is at index 9, so Substring(10, 15 - 9 - 1 = 5) gives "a.dwg". With no backslash,
    /// LastIndexOf yields -1 and the whole name is returned.
    /// </summary>
    public static string DateiName
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        string filename = CADengineService.GibSingleton().DataBase.Filename;
        if (string.IsNullOrEmpty(filename))
        {
          return "";
        }
        int pfadTrennZeichen = filename.LastIndexOf(@"\");
        return DateiPfadUndName.Substring(pfadTrennZeichen + 1, filename.Length - pfadTrennZeichen - 1);
      }
    }

    /// <summary>
    /// Maps the database Measurement flag to the two-value EinheitsWerte enum. Any value other than
    /// English or Metric reads as Metrisch and is reported through Fehler.Info; the setter writes
    /// Metric for any unexpected enum value.
    /// </summary>
    public static EinheitsWerte Einheit
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        EinheitsWerte einheitsWert;
        MeasurementValue measurementValue = CADengineService.GibSingleton().DataBase.Measurement;
        switch (measurementValue)
        {
          case MeasurementValue.English:
            einheitsWert = EinheitsWerte.Englisch;
            break;
          case MeasurementValue.Metric:
            einheitsWert = EinheitsWerte.Metrisch;
            break;
          default:
            einheitsWert = EinheitsWerte.Metrisch;
            Fehler.Info("Measurement Standard neu gesetzt auf Metrisch");
            break;
        }
        return einheitsWert;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        switch (value)
        {
          case EinheitsWerte.Metrisch:
            CADengineService.GibSingleton().DataBase.Measurement = MeasurementValue.Metric;
            break;
          case EinheitsWerte.Englisch:
            CADengineService.GibSingleton().DataBase.Measurement = MeasurementValue.English;
            break;
          default:
            CADengineService.GibSingleton().DataBase.Measurement = MeasurementValue.Metric;
            Fehler.Info("Measurement Standard neu gesetzt auf Metrisch");
            break;
        }
      }
    }

    /// <summary>
    /// Casts Insunits straight to EinheitsTypen, so the enum's numeric values must match the
    /// database unit codes. Returns Undefiniert when no database is loaded; the setter does nothing
    /// in that case.
    /// </summary>
    public static EinheitsTypen Einheitstyp
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        EinheitsTypen einheitsTyp = EinheitsTypen.Undefiniert;
        if (CADengineService.GibSingleton().DataBase != null)
        {
          einheitsTyp = (EinheitsTypen)CADengineService.GibSingleton().DataBase.Insunits;
        }
        return einheitsTyp;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        if (CADengineService.GibSingleton().DataBase != null)
        {
          CADengineService.GibSingleton().DataBase.Insunits = (UnitsValue)value;
        }
      }
    }

    /// <summary>
    /// Linear unit precision taken from the database's Luprec value. It reads 0 without a database,
    /// and writes are dropped in that case.
    /// </summary>
    public static int Genauigkeit
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        if (CADengineService.GibSingleton().DataBase == null)
        {
          return 0;
        }
        return CADengineService.GibSingleton().DataBase.Luprec;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        if (CADengineService.GibSingleton().DataBase != null)
        {
          CADengineService.GibSingleton().DataBase.Luprec = value;
        }
      }
    }

    /// <summary>
    /// The setter silently keeps the old value for out-of-range input. For example, 95 is ignored
    /// because only -90 to 90 is accepted.
    /// </summary>
    public static double GeografischeBreite
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        if (CADengineService.GibSingleton().DataBase == null)
        {
          return 0;
        }
        return CADengineService.GibSingleton().DataBase.Latitude;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        if (CADengineService.GibSingleton().DataBase != null)
        {
          if (value >= -90 && value <= 90)
          {
            CADengineService.GibSingleton().DataBase.Latitude = value;
          }
        }
      }
    }

    /// <summary>
    /// Each access creates a fresh XrecordZeichnung and delegates to it, so this class holds no
    /// copy of the value. The same pattern is used by Maßstab, Symbolgröße, UTMNorden, UTMZone and
    /// Winkel.
    /// </summary>
    internal static int GISKennziffer
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        return xRecordZeichnung.GISKennziffer;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        xRecordZeichnung.GISKennziffer = value;
      }
    }

    /// <summary>
    /// Read-only fingerprint GUID of the database, or an empty string when no database is loaded.
    /// </summary>
    public static string Guid
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        if (CADengineService.GibSingleton().DataBase == null)
        {
          return "";
        }
        return CADengineService.GibSingleton().DataBase.FingerprintGuid;
      }
    }

    /// <summary>
    /// The setter accepts only -180 to 180; for example, 200 leaves the stored longitude unchanged.
    /// </summary>
    public static double GeografischeLänge
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        if (CADengineService.GibSingleton().DataBase == null)
        {
          return 0;
        }
        return CADengineService.GibSingleton().DataBase.Longitude;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        if (CADengineService.GibSingleton().DataBase != null)
        {
          if (value >= -180 && value <= 180)
          {
            CADengineService.GibSingleton().DataBase.Longitude = value;
          }
        }
      }
    }

    public static double Höhe
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        if (CADengineService.GibSingleton().DataBase == null)
        {
          return 0;
        }
        return CADengineService.GibSingleton().DataBase.Elevation;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        if (CADengineService.GibSingleton().DataBase != null)
        {
          CADengineService.GibSingleton().DataBase.Elevation = value;
        }
      }
    }

    /// <summary>
    /// Stored in the program-wide settings under a fixed key rather than in the drawing, so it is
    /// the same for every open drawing. IstOrthogonal, IstGitterFang and GitterFangGröße follow the
    /// same pattern.
    /// </summary>
    public static bool IstKontinuierlich
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        return Sollavex.Einstellung.Programm.Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["Flaeche.Kontinuierlich"];
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        Sollavex.Einstellung.Programm.Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["Flaeche.Kontinuierlich"] = value;
      }
    }

    /// <summary>
    /// Reads false when the database is missing or disposed. The setter triggers a full refresh
    /// with Aktualisiere(true) so the display reflects the change at once.
    /// </summary>
    public static bool IstLinienStärkeAngezeigt
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        return CADengineService.GibSingleton().DataBase != null && !CADengineService.GibSingleton().DataBase.IsDisposed && CADengineService.GibSingleton().DataBase.LineWeightDisplay;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        if (CADengineService.GibSingleton().DataBase != null && !CADengineService.GibSingleton().DataBase.IsDisposed)
        {
          CADengineService.GibSingleton().DataBase.LineWeightDisplay = value;
          Aktualisiere(true);
        }
      }
    }

    public static bool IstOrthogonal
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        return Sollavex.Einstellung.Programm.Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["Zeichnung.ortho"];
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        Sollavex.Einstellung.Programm.Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["Zeichnung.ortho"] = value;
      }
    }

    internal static bool IstGitterFang
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        return Sollavex.Einstellung.Programm.Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["Zeichnung.GitterFang"];
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        Sollavex.Einstellung.Programm.Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["Zeichnung.GitterFang"] = value;
      }
    }

    internal static double GitterFangGröße
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        return Sollavex.Einstellung.Programm.Einstellungen.Programm.EigenschaftenListe.EigenschaftenDouble["Zeichnung.GitterFangGröße"];
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        Sollavex.Einstellung.Programm.Einstellungen.Programm.EigenschaftenListe.EigenschaftenDouble["Zeichnung.GitterFangGröße"] = value;
      }
    }

    /// <summary>
    /// Scale as a double kept in the drawing xrecord, read and written through GibMassstab and
    /// SetzeMassstab.
    /// </summary>
    internal static double Maßstab
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        return xRecordZeichnung.GibMassstab();
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        xRecordZeichnung.SetzeMassstab(value);
      }
    }

    internal static double Symbolgröße
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        return xRecordZeichnung.Symbolgröße;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        xRecordZeichnung.Symbolgröße = value;
      }
    }

    /// <summary>
    /// Falls back to 1 when there is no database or when reading throws; the exception is logged
    /// and not rethrown. Exceptions in the setter are also logged and swallowed.
    /// </summary>
    public static double Textgröße
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        double tgr = 1;
        try
        {
          tgr = CADengineService.GibSingleton().DataBase != null ? CADengineService.GibSingleton().DataBase.Textsize : 1;
        }
        catch (Exception ex)
        {
          Fehler.Info(ex, true);
        }
        return tgr;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        try
        {
          if (CADengineService.GibSingleton().DataBase != null)
          {
            CADengineService.GibSingleton().DataBase.Textsize = value;
          }
        }
        catch (Exception ex)
        {
          Fehler.Info(ex, true);
        }
      }
    }

    internal static bool UTMNorden
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        return xRecordZeichnung.UTMNorden;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        xRecordZeichnung.UTMNorden = value;
      }
    }

    internal static int UTMZone
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        return xRecordZeichnung.UTMZone;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        xRecordZeichnung.UTMZone = value;
      }
    }

    internal static double Winkel
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        return xRecordZeichnung.Winkel;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
        xRecordZeichnung.Winkel = value;
      }
    }

    /// <summary>
    /// Instance-level Maßstab object created in the constructor; the static Maßstab property does
    /// not touch it.
    /// </summary>
    internal Maßstab Massstab
    {
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      get
      {
        return massstab;
      }
      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      set
      {
        massstab = value;
      }
    }

    /// <summary>
    /// Values are numeric unit codes cast to and from the database's UnitsValue in Einheitstyp.
    /// They are grouped by system rather than listed in numeric order, so changing a number breaks
    /// that mapping.
    /// </summary>
    public enum EinheitsTypen
    {
      // Basis
      Undefiniert = 0,
      // metrisch
      Millimeter = 4,
      Zentimeter = 5,
      Meter = 6,
      Kilometer = 7,
      // englisch
      Zoll = 1,
      Fuß = 2,
      Meilen = 3,
      MikroZoll = 8,
      Mils = 9,
      Yards = 10,
      // Optional
      Angstrom = 11,
      Nanometer = 12,
      Mikrometer = 13,
      Dezimeters = 14,
      Dekameter = 15,
      Hektometers = 16,
      Gigameter = 17,
      Astronomical = 18,
      Lichtjahre = 19,
      Parsecs = 20,
    }

    /// <summary>
    /// Only two values; Einheit maps them to the database Measurement flag.
    /// </summary>
    public enum EinheitsWerte
    {
      Metrisch,
      Englisch
    }

    #endregion

    #region Konstruktor

    /// <summary>
    /// Each new instance starts with empty caches and rebuilt zoom lists. Static helpers such as
    /// LöscheAlleElemente and SelektiereAlle create a throwaway instance just to call GibAlle.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public Zeichnung() 
    {
      layerNamen = new List<string>();

      #region Zoom

      zoomModusDBprogrammBezeichnungen = new List<string>();
      zoomModusDBprogrammWerte = new List<int>();
      zoomModusDialogBezeichnungen = new List<string>();
      zoomModusDialogWerte = new List<int>();

      #endregion  Zoom

      objektIDs = new List<ObjektID>();
      layerListe = new List<Layer>();
      eigenschaften = new List<Eigenschaft>();
      Massstab = new Maßstab();

      #region Zoom

      // The DB-program zoom list holds values 1 and 2. Each label is added in the same order as
      // its value so the indexes line up.
      zoomModusDBprogrammBezeichnungen.Add(Lokalisierer.GibSingleton().LokalisiereText(""));
      zoomModusDBprogrammBezeichnungen.Add(Lokalisierer.GibSingleton().LokalisiereText(""));
      zoomModusDBprogrammWerte.Add(1);
      zoomModusDBprogrammWerte.Add(2);

      // The dialog zoom list holds values 0, 1 and 2, again paired with labels by index.
      zoomModusDialogBezeichnungen.Add(Lokalisierer.GibSingleton().LokalisiereText(""));
      zoomModusDialogBezeichnungen.Add(Lokalisierer.GibSingleton().LokalisiereText(""));
      zoomModusDialogBezeichnungen.Add(Lokalisierer.GibSingleton().LokalisiereText(""));
      zoomModusDialogWerte.Add(0);
      zoomModusDialogWerte.Add(1);
      zoomModusDialogWerte.Add(2);

      #endregion  Zoom
    }

    #endregion

    #region Öffentliche Methoden
    
    /// <summary>
    /// Bounds is a System.Drawing rectangle in which Bottom has the larger y value. The left/bottom
    /// corner is converted to world coordinates as min and the right/top corner as max.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void GibAnsichtsAusmaße(out Punkt min, out Punkt max)
    {
      System.Drawing.Rectangle r = CADengineService.GibSingleton().CADeditorForm.panelViewer.Bounds;
      min = Punkt.GibWCS(r.Left, r.Bottom);
      max = Punkt.GibWCS(r.Right, r.Top);
    }

    /// <summary>
    /// Reads the extents stored in the database header (Extmin/Extmax). They are not recalculated
    /// here.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void GibAusmaße(out Punkt min, out Punkt max)
    {
      min = Punkt.GibPunkt(CADengineService.GibSingleton().DataBase.Extmin);
      max = Punkt.GibPunkt(CADengineService.GibSingleton().DataBase.Extmax);
    }

    /// <summary>
    /// An empty result is not cached as such: while the drawing has no layer names, every call
    /// queries Layer.GibNamen again.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public List<string> GibLayerNamen()
    {
      if (layerNamen.Count == 0)
      {
        layerNamen = GibAlleLayerNamen();
      }
      return layerNamen;
    }

    /// <summary>
    /// Builds a new Layer object and only sets its name. No lookup is made here to check that such
    /// a layer exists.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public Layer GibLayer(string name)
    {
      Layer layer = new Layer();
      layer.SetzeName(name);

      return layer;
    }

    /// <summary>
    /// Asks a new Eigenschaft instance for the property names of type Zeichnung used by the
    /// assistant.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static List<string> GibEigenschaftsNamen()
    {
      Eigenschaft eigenschaft = new Eigenschaft();
      return eigenschaft.GibNamenFürAssistent(Eigenschaft.ETyp.Zeichnung);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static List<string> GibEigenschaftsNamenFürAssistent()
    {
      Eigenschaft eigenschaft = new Eigenschaft();
      return eigenschaft.GibNamenFürAssistent(Eigenschaft.ETyp.Zeichnung);
    }

    /// <summary>
    /// Same value as Genauigkeit, so it returns 0 when no database is loaded.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static int GibMassgenauigkeit()
    {
      return Genauigkeit;
    }

    /// <summary>
    /// Name part only, taken from GibPfadOderName(true).
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static string GibName()
    {
      return GibPfadOderName(true);
    }

    /// <summary>
    /// Parses one deletion-list entry back into its fields. The ref outputs are changed only for
    /// fields that are found, so callers keep their prior values otherwise.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal bool GibObjektGeloeschtAusEintrag(string par_sLoeschListeEintrag, ref ObjektID par_ObjektID, ref string par_sGUID, ref string par_sIDinDBprogramm, ref int par_nObjektArtNummerInDBprogramm, ref string par_sMandantInDBprogramm)
    {
      XrecordMenge xRecordMenge = new XrecordMenge();
      List<string> aufgeteilter_String = new List<string>();
      bool bObjektGefunden = false;

      // The regex pattern matches one literal backslash. An entry built by
      // GibObjektGeloeschtEintrag ends with a backslash, so it splits into five fields plus a
      // trailing empty sixth.
      aufgeteilter_String = new List<string>(System.Text.RegularExpressions.Regex.Split(par_sLoeschListeEintrag, @"\\"));
      if (aufgeteilter_String.Count == 6)
      {
        bObjektGefunden = true;
        // The last character of the first field is dropped before it is converted to an ID. For
        // example, parts ["K12,","g","42","3","M",""] yield ID text "K12", GUID "g", DB ID "42",
        // type 3 and mandant "M". A one-character first field leaves par_ObjektID unchanged.
        if (aufgeteilter_String[0].Length > 1)
        {
          par_ObjektID = (ObjektID)aufgeteilter_String[0].Substring(0, aufgeteilter_String[0].Length - 1);
        }
        par_sGUID = aufgeteilter_String[1];
        par_sIDinDBprogramm = aufgeteilter_String[2];
        // A non-numeric fourth field makes Convert.ToInt32 throw, and the exception reaches the
        // caller.
        par_nObjektArtNummerInDBprogramm = Convert.ToInt32(aufgeteilter_String[3]);
        par_sMandantInDBprogramm = aufgeteilter_String[4];
      }
      else if (aufgeteilter_String.Count == 1)
      {
        // An entry without any backslash is taken as a bare object ID. The remaining fields are
        // then read from that object's Menge xrecord, and the entry counts as found only if the ID
        // is not null.
        par_ObjektID = (ObjektID)par_sLoeschListeEintrag;
        if (!par_ObjektID.IstNull)
        {
          bObjektGefunden = true;
          par_sGUID = xRecordMenge.GibGUID(par_ObjektID);
          par_sIDinDBprogramm = xRecordMenge.GibIDinDBprogramm_LetzterAbgleich(par_ObjektID);
          par_nObjektArtNummerInDBprogramm = xRecordMenge.GibObjektArtNummerInDBprogramm(par_ObjektID);
          par_sMandantInDBprogramm = xRecordMenge.GibMandantInDBprogramm(par_ObjektID);
        }
      }
      else
      {
        // Any other field count, for example from a field value that itself contains a backslash,
        // is logged and the method returns false.
        Fehler.Info("Falscher Eintrag in Liste gelöschter Objekt in Zeichnung gefunden!");
      }
      return bObjektGefunden;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static string GibObjektGeloeschtEintrag(ObjektID par_ObjektID, string par_sGUID, string par_sIDinDBprogramm, int par_nObjektArtNummerInDBprogramm, string par_sMandantInDBprogramm)
    {
      // Joins the five fields with backslashes and appends a trailing one. Fields must not contain
      // a backslash, or the split in GibObjektGeloeschtAusEintrag produces a count other than 6
      // and the entry is rejected.
      return (string)par_ObjektID + @"\" + par_sGUID + @"\" + par_sIDinDBprogramm + @"\" + par_nObjektArtNummerInDBprogramm + @"\" + par_sMandantInDBprogramm + @"\";     
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static string GibPfadUndName()
    {
      return DateiPfadUndName;
    }

    /// <summary>
    /// Directory part including the trailing separator, taken from GibPfadOderName(false).
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static string GibPfad()
    {
      return GibPfadOderName(false);
    }

    /// <summary>
    /// Splits the current file path into directory or file name. Results come only from paths
    /// longer than the reference string; one of 8 characters or fewer yields an empty string.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private static string GibPfadOderName(bool nurName)
    {
      string Ergebnis = "";
      string PfadUndName = GibPfadUndName();
      string Zeichenkette = @"C:\x.dwg";
      string TrennungsZeichen = @"\";

      if (PfadUndName.Length > Zeichenkette.Length)
      {
        // Example: "D:\Plaene\a.dwg" has its last backslash at 9. The name result is Remove(0, 10)
        // = "a.dwg" and the path result is Remove(10) = "D:\Plaene\".
        int Position = PfadUndName.LastIndexOf(TrennungsZeichen);

        // If no backslash is found, "//" is tried as the separator. If neither occurs, the result
        // stays empty.
        if (Position < 0)
        {
          TrennungsZeichen = "//";
          Position = PfadUndName.LastIndexOf(TrennungsZeichen);
        }

        if (Position >= 0)
        {
          if (nurName)
          {
            Position = PfadUndName.LastIndexOf(TrennungsZeichen);
            if (Position >= 0)
            {
              Ergebnis = PfadUndName.Remove(0, Position + TrennungsZeichen.Length);
            }
          }
          else
          {
            Ergebnis = PfadUndName.Remove(Position + 1);
          }
        }
      }

      return Ergebnis;
    }

    /// <summary>
    /// Turns the DWG version the file was last saved with into a display label. Enum values not
    /// listed get one of two labels, depending on whether their numeric value lies between 1 and
    /// 49. A null database yields an empty string.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static string GibVersion(Database database)
    {
      string Ergebnis = "";
      if (database != null)
      {
        DwgVersion Version = database.OriginalFileSavedByVersion;
        switch (Version)
        {
          case DwgVersion.MC0To0: Ergebnis = "R1.x"; break;
          case DwgVersion.AC1_2: Ergebnis = ""; break;
          case DwgVersion.AC1_40: Ergebnis = ""; break;
          case DwgVersion.AC1_50: Ergebnis = ""; break;
          case DwgVersion.AC2_20: Ergebnis = ""; break;
          case DwgVersion.AC2_21: Ergebnis = ""; break;
          case DwgVersion.AC2_22:
          case DwgVersion.AC1001: Ergebnis = ""; break;
          case DwgVersion.AC1002: Ergebnis = ""; break;
          case DwgVersion.AC1003: Ergebnis = ""; break;
          case DwgVersion.AC1004:
          case DwgVersion.AC1005: Ergebnis = ""; break;
          case DwgVersion.AC1006: Ergebnis = "R10"; break;
          case DwgVersion.AC1009: Ergebnis = "R12/LT12"; break;
          case DwgVersion.AC1012: Ergebnis = "R13/LT95"; break;
          case DwgVersion.AC1014: Ergebnis = "R14/LT98/LT97"; break;
          case DwgVersion.AC1015: Ergebnis = "AC1015"; break;
          case DwgVersion.AC1021: Ergebnis = "AutoCAD 2007/2008/2009"; break;
          case DwgVersion.AC1024: Ergebnis = "AutoCAD 2010/2011/212"; break;
          case DwgVersion.AC1027: Ergebnis = "AutoCAD 2013/2014/2015/2016/2017/2018 "; break;
          default:
            if ((int)Version > 0 && (int)Version < 50)
            {
              Ergebnis = "AutoCAD R1.2/1.4";
            }
            else
            {
              Ergebnis = "Neuere Version";
            }
            break;
        }
      }
      return Ergebnis;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal string GibZeichnungstyp()
    {
      return "";
    }

    /// <summary>
    /// These four getters hand out the live lists, not copies, so changes made by a caller alter
    /// this instance's zoom data.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<string> GibZoomModusDBprogrammBezeichnungen()
    {
      return zoomModusDBprogrammBezeichnungen;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<int> GibZoomModusDBprogrammWerte()
    {
      return zoomModusDBprogrammWerte;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<string> GibZoomModusDialogBezeichnungen()
    {
      return zoomModusDialogBezeichnungen;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<int> GibZoomModusDialogWerte()
    {
      return zoomModusDialogWerte;
    }

    #endregion

    #region Interne Methoden

    /// <summary>
    /// Gibt alle vorhandenen Layer in der aktiven DWG zurück
    /// </summary>
    /// <returns>liste aller vorhandener Layer</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private List<string> GibAlleLayerNamen()
    {
      return Layer.GibNamen();
    }

    /// <summary>
    /// Opens a transaction on the working database and walks the current space record. Before
    /// opening each object it skips those for which Objekt.IstAufGesperrtemLayer is true, and it
    /// keeps entities assignable to T. On any exception the error is logged, the transaction is
    /// aborted and the IDs gathered so far are returned.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<ObjektID> GibAlle<T>()
    {
      List<ObjektID> Ids = new List<ObjektID>();
      Database database = HostApplicationServices.WorkingDatabase;
      var createFontTransaction = database.TransactionManager.StartTransaction();
      using (createFontTransaction)
      {
        try
        {
          var blkTbl = (BlockTableRecord) createFontTransaction.GetObject(database.CurrentSpaceId, OpenMode.ForRead);
          if (blkTbl != null && blkTbl.IsReadEnabled)
          {
            foreach (ObjectId objId in blkTbl)
            {
              if (!Objekt.IstAufGesperrtemLayer(ObjektID.Gib(objId)))
              {
                var ent = createFontTransaction.GetObject(objId, OpenMode.ForRead) as Entity;
                if (ent != null && ent.IsReadEnabled && ent is T)
                {
                  Ids.Add(ObjektID.Gib(ent.Id));
                }
              }
            }
          }

          // Commit is reached only when the scan finished; the objects were opened for read only.
          createFontTransaction.Commit();
        }
        catch (Exception e)
        {
          Fehler.Info(e, true);
          createFontTransaction.Abort();
        }
      }

      return Ids;
    }

    /// <summary>
    /// Like GibAlle&lt;T&gt;() but also requires the entity to be a Curve whose Closed flag equals
    /// the argument. Non-curves are excluded whatever T is, so GibAlle&lt;Curve&gt;(true) returns
    /// only closed curves.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<ObjektID> GibAlle<T>(bool closed)
    {
      List<ObjektID> Ids = new List<ObjektID>();
      Database database = HostApplicationServices.WorkingDatabase;
      var createFontTransaction = database.TransactionManager.StartTransaction();
      using (createFontTransaction)
      {
        try
        {
          var blkTbl = (BlockTableRecord) createFontTransaction.GetObject(database.CurrentSpaceId, OpenMode.ForRead);
          if (blkTbl != null && blkTbl.IsReadEnabled)
          {
            foreach (ObjectId objId in blkTbl)
            {
              if (!Objekt.IstAufGesperrtemLayer(ObjektID.Gib(objId)))
              {
                var ent = createFontTransaction.GetObject(objId, OpenMode.ForRead) as Entity;
                var curve = ent as Curve;
                if (ent != null && curve != null && ent.IsReadEnabled && ent is T && curve.Closed == closed)
                {
                  Ids.Add(ObjektID.Gib(ent.Id));
                }
              }
            }
          }

          createFontTransaction.Commit();
        }
        catch (Exception e)
        {
          Fehler.Info(e, true);
          createFontTransaction.Abort();
        }
      }

      return Ids;
    }

    /// <summary>
    /// Layer-filtered scan that, unlike the other two overloads, does not skip objects on the
    /// layers excluded by Objekt.IstAufGesperrtemLayer. Entities are matched by comparing their
    /// layer ID with the given one using ==.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<ObjektID> GibAlle<T>(ObjektID layerId)
    {
      List<ObjektID> Ids = new List<ObjektID>();
      Database database = HostApplicationServices.WorkingDatabase;
      var createFontTransaction = database.TransactionManager.StartTransaction();
      using (createFontTransaction)
      {
        try
        {
          var blkTbl = (BlockTableRecord) createFontTransaction.GetObject(database.CurrentSpaceId, OpenMode.ForRead);
          if (blkTbl != null && blkTbl.IsReadEnabled)
          {
            // The per-object try keeps one failing object from ending the scan. WrongObjectType
            // errors are skipped silently, other engine errors are logged with the layer ID, and
            // the loop continues.
            foreach (ObjectId objId in blkTbl)
            try
            {
              var ent = createFontTransaction.GetObject(objId, OpenMode.ForRead) as Entity;
              if (ent != null && ent.IsReadEnabled && ent is T && ObjektID.Gib(ent.LayerId) == layerId)
              {
                Ids.Add(ObjektID.Gib(ent.Id));
              }
            }
            catch (Teigha.Runtime.Exception e)
            {
              if (e.ErrorStatus != ErrorStatus.WrongObjectType)
              {
                Fehler.Info("Zeichnung.GibAlle(ObjektID par_Layer.S: " + (string)layerId, false, true);
              }
            }
          }

          createFontTransaction.Commit();
        }
        catch (Exception e)
        {
          Fehler.Info(e, true);
          createFontTransaction.Abort();
        }
      }

      return Ids;
    }

    /// <summary>
    /// Gibt alle Layer und die dazugehörigen Blocknamen zurück
    /// </summary>
    /// <param name="layerOhneBlöcke">True wenn Layer ohne Blöcke mit aufgeführt werden sollen</param>
    /// <returns>Layername und Blocknamen</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal Dictionary<string, List<string>> GibAlleLayerUndDerenBlocknamen(bool layerOhneBlöcke)
    {
      // Keys come from the cached GibLayerNamen list, and empty names are skipped. A layer with no
      // block references is added with an empty list only when layerOhneBlöcke is true.
      Dictionary<string, List<string>> layerUndBlöcke = new Dictionary<string, List<string>>();

      foreach (string layer in GibLayerNamen())
      {
        if (string.IsNullOrEmpty(layer))
        {
          continue;
        }

        List<string> blockNamen = GibAlle_BlockNamen_AufLayer(layer);
        // Example: with layerOhneBlöcke false and zero block names, both operands are false, so
        // the layer is skipped.
        if (!(blockNamen.Count > 0 | layerOhneBlöcke))
        {
          continue;
        }

        layerUndBlöcke.Add(layer, blockNamen);
      }

      return layerUndBlöcke;
    }

    /// <summary>
    /// Gibt alle Blocknamen aus einem Layer zurück
    /// </summary>
    /// <param name="layerName">layer</param>
    /// <returns>Blocknamen, falls nicht vorhanden leere Liste</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<string> GibAlle_BlockNamen_AufLayer(string layerName)
    {
      List<string> blockNamen = new List<string>();
      // Resolves the layer ID by name and collects block references in the current space on that
      // layer. Names are then resolved only if at least one reference was found.
      ObjektID layerId = Layer.GibID(layerName);
      List<ObjektID> idBlöcke_imLayer = GibAlle<BlockReference>(layerId);
      if (idBlöcke_imLayer.Count > 0)
      {
        blockNamen = Block.GibAlleBlockReferenzNamen(idBlöcke_imLayer);
      }
      else
      {
        blockNamen.Clear();
      }

      return blockNamen;
    }

    /// <summary>
    /// Gibt alle Blocknamen aus einem Layer zurück
    /// </summary>
    /// <param name="layerName">layer</param>
    /// <returns>Blocknamen, falls nicht vorhanden leere Liste</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<string> GibAlle_BlockNamen_AufLayer_Alternative(string layerName)
    {
      // Takes a different route from GibAlle_BlockNamen_AufLayer. It starts from
      // Block.GibAlleBlockReferenzenIDs and filters by layer inside one transaction, keeping each
      // name once in first-seen order. A null layer ID returns an empty list without opening a
      // transaction.
      List<string> blockNamen = new List<string>();
      List<ObjektID> ids = new List<ObjektID>();
      ObjektID layerId = Layer.GibID(layerName);

      ids = Block.GibAlleBlockReferenzenIDs();

      if (!layerId.IstNull)
      {
        using (Transaction transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
        {
          foreach (ObjektID id in ids)
          {
            // Exceptions from GetObject are not caught here: they leave the method, and the using
            // block disposes the transaction.
            if (transaktion.GetObject(id.GibObjectID(), OpenMode.ForRead) is BlockReference blockReferenz && blockReferenz.IsReadEnabled && ObjektID.Gib(blockReferenz.LayerId) == layerId)
            {
              string blockname = Block.GibName(id);
              if (!blockNamen.Contains(blockname))
              {
                blockNamen.Add(blockname);
              }
            }
          }
          transaktion.Commit();
        }
      }

      return blockNamen;
    }

    /// <summary>
    /// Gibt alle ADT Eigenschaftssatz Namen zurück
    /// </summary>
    /// <param name="par_sLayerName">layer</param>
    /// <returns>Eigenschaftssatz Namen, falls nicht vorhanden leere Liste</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<string> GibAlle_ADTeigenschaftsSatzNamen_AufLayer(string par_sLayerName)
    {
      // Returns the names of all property set definitions the ADTEigenschaftsSatz singleton
      // reports, in dictionary order. The list is empty when the singleton is not initialised.
      Dictionary<long, string> sEigenschaftsSatzDefinitionen = new Dictionary<long, string>();
      List<string> sEigenschaftsSatzDefinitionen_NamenUndLayer = new List<string>();      

      ADTEigenschaftsSatz adtRecord = ADTEigenschaftsSatz.GibSingleton();

      if (adtRecord.IstInitialisiert())
      {
        Fehler.Info("ADTEigenschaftsSatz.IstInitialisiert: ");
        adtRecord.GibEigenschaftsSatzDefinitionen(sEigenschaftsSatzDefinitionen);
        foreach (var item in sEigenschaftsSatzDefinitionen)
        {
          string name = item.Value;
          sEigenschaftsSatzDefinitionen_NamenUndLayer.Add(name);
        }
      }
      return sEigenschaftsSatzDefinitionen_NamenUndLayer;
    }

    /// <summary>
    /// Gibt alle Flaechen (geschlossene Polylinien) in der aktiven DWG zurück
    /// </summary>
    /// <returns></returns>
    /// Siehe: http://help.autodesk.com/view/OARX/2017/ENU/?guid=OARX-ManagedRefGuide-Teigha_DatabaseServices_Curve_Closed
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<ObjektID> GibAlle_Flaechen()
    {
      // Closed curves of the current space, with objects on locked layers excluded by the GibAlle
      // filter.
      List<ObjektID> Ids = GibAlle<Curve>(true);

      if (Ids.Count == 0)
      {
        Ids.Clear();
      }

      return Ids;
    }

    /// <summary>
    /// Gibt alle Faces in der aktiven DWG zurück
    /// </summary>
    /// <returns></returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal List<ObjektID> GibAlle_Faces()
    {
      // Face entities of the current space, collected with the same locked-layer filter.
      List<ObjektID> Ids = GibAlle<Face>();

      if (Ids.Count == 0)
      {
        Ids.Clear();
      }

      return Ids;
    }

    /// <summary>
    /// Prüft ob Objekt in aktueller Zeichnung vorhanden ist.
    /// </summary>
    /// <param name="objektID">ObjektID</param>
    /// <returns>true wenn in der aktuellen Zeichnung vorhanden ist</returns>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public bool IstObjektVorhanden(ObjektID objektID)
    {
      return Objekt.IstVorhanden(objektID);
    }

    /// <summary>
    /// Prüft welchen Typ erwartetes Objekt hat (Menge/Wert/Flaeche)
    /// </summary>
    /// <param name="par_pObjekt">Zu überprüfendes Autocad Objekt</param>
    /// <param name="par_bMenge">Objekt ist Menge</param>
    /// <param name="par_bWert">Objekt ist Wert</param>
    /// <param name="par_bFlaeche">Objekt ist Flaeche</param>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void IstObjekt(DBObject par_pObjekt, ref bool par_bMenge, ref bool par_bEigenschaft, ref bool par_bWert, ref bool par_bFlaeche, ref bool par_bSchraffur)
    {
      // All flags are reset first. The checks then run in the order block, Wert, Flaeche,
      // Eigenschaft, Schraffur and stop at the first match, so at most one flag ends up true.
      par_bMenge = par_bWert = par_bFlaeche = par_bEigenschaft = par_bSchraffur = false;

      // An object not open for reading leaves every flag false.
      if (par_pObjekt.IsReadEnabled)
      {
        par_bMenge = Block.IstBlock(par_pObjekt);
        if (!par_bMenge)
        {
          par_bWert = Wert.IstWert(par_pObjekt);
          if (!par_bWert)
          {
            par_bFlaeche = Flaeche.IstFlaeche(par_pObjekt);

            if (!par_bFlaeche)
            {
              par_bEigenschaft = Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Eigenschaft.IstEigenschaft(par_pObjekt);
              if (!par_bEigenschaft)
              {
                par_bSchraffur = Schraffur.IstSchraffur(par_pObjekt);
              }
            }
          }
        }
      }
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static bool IstVersionFreigegeben(Database database)
    {
      // Relies on the numeric order of DwgVersion: any version up to and including AC1032 is
      // accepted. A null database returns false.
      bool istFreigegeben = false;
      if (database != null)
      {
        DwgVersion Version = database.OriginalFileSavedByVersion;
        if (Version <= DwgVersion.AC1032)
        {
          istFreigegeben = true;
        }
      }
      return istFreigegeben;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static bool IstVersionEigenschaftenFreigegeben()
    {
      // Reads the version string stored in the drawing xrecord and accepts only build 4 with
      // revision 173 or higher.
      bool istFreigegeben = false;

      XrecordZeichnung xRecordClassZeichnung = new XrecordZeichnung();
      string xrecord_Version = xRecordClassZeichnung.GibDateiVersion();
      if (xrecord_Version != null)
      {
        if (!string.IsNullOrEmpty(xrecord_Version))
        {
          System.Version version = System.Version.Parse(xrecord_Version);
          int build = version.Build;
          int revision = version.Revision;
          istFreigegeben = build == 4 && revision >= 173;
        }
      }

      return istFreigegeben;
    }

    #endregion

    #region Interne Zeichnungsdatei Methoden

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void Aktiviere()
    {
      // Only calls the base-class initialisation check; its return value is discarded.
      IstCADeditorInitialisiert();
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void Aktualisiere(bool alle = true)
    {
      // Does nothing when the editor is not initialised. Exceptions during the refresh are logged,
      // not rethrown.
      try
      {
        if (!IstCADeditorInitialisiert())
        {
          return;
        }

        CADeditorForm.Aktualisiere(alle);
      }
      catch (Exception ex)
      {
        Fehler.Info(ex, true);
      }
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void AktualisiereMinimal()
    {
      // Unlike Aktualisiere, this makes no initialisation check and catches no exceptions.
      CADeditorForm.AktualisiereMinimal();
    }

    /// <summary>
    /// Diese Methode überprüft jedes Element in der aktuellen Zeichnung, ob darin SollaVex Eigenschaften enthalten werden.
    /// Falls welche enthalten sind, werden die Eigenschaften vollständig gelöscht.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal void Bereinige()
    {
      XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
      XrecordMenge xRecordMenge = new XrecordMenge();
      XrecordWert xRecordWert = new XrecordWert();
      XrecordFlaeche xRecordFlaeche = new XrecordFlaeche();
      
      // The drawing-level xrecord is removed first, then per-object data is removed in three
      // passes: block definitions, block references, and closed curves outside blocks.
      xRecordZeichnung.Loesche();      
      List<ObjektID> xIds1 = Block.GibAlleBlockEintraegeIDs();
      foreach (ObjektID id in xIds1)
      {
        // For each block definition, its Menge xrecord and the Wert xrecords of its attribute
        // definitions are removed.
        xRecordMenge.Loesche(id);
        List<AttributeDefinition> attDefList = Block.GibAttributDefinitionen(id, null);
        if (attDefList.Count > 0)
        {
          foreach (AttributeDefinition attributeDefinition in attDefList)
          {
            xRecordWert.Loesche(ObjektID.Gib(attributeDefinition.Id));
          }
        }
      }
      List<ObjektID> xIds2 = Block.GibAlleBlockReferenzenIDs();
      foreach (ObjektID id in xIds2)
      {
        // For each block reference, its Menge xrecord is removed, along with the Wert xrecords of
        // its attributes and the Flaeche xrecords of surfaces inside the block.
        xRecordMenge.Loesche(id);
        List<Wert> attribute = Block.GibAttribute(id);
        if (attribute != null)
        {
          foreach (Wert wert in attribute)
          {
            xRecordWert.Loesche((ObjektID)wert.ObjektId);
          }
        }

        List<ObjektID> xIds4 = Flaeche.GibFlaechenImBlock(id);
        foreach (ObjektID flaeche in xIds4)
        {
          xRecordFlaeche.Loesche(flaeche);
        }
      }
      // Closed curves come from GibAlle_Flaechen, so curves on locked layers are not cleaned in
      // this pass.
      List<ObjektID> xIds3 = GibAlle_Flaechen();
      foreach (ObjektID id in xIds3)
      {
        // könnte durch die blockname.Contains(".BLOCK_MITEIGEN") abgedeckt sein, 
        // aber hier wird genauso gelöscht wie gemalt. Daher beide Teile explizit behandelt.
        if (Flaeche.IstMitEigenschaftsatz(id))
        {
          xRecordMenge.Loesche(id);
        }
        else
        {
          xRecordFlaeche.Loesche(id);
        }
      }

      // Test Debug waehrend bereinige
      if (Debuggen.IstDebugging)
      {
        xRecordZeichnung.IstVorhanden();
        foreach (ObjektID id in Block.GibAlleBlockReferenzenIDs())
        {
          xRecordZeichnung.IstVorhanden();
        }
        foreach (ObjektID id in GibAlle_Flaechen())
        {
          xRecordZeichnung.IstVorhanden();
        }
      }
      
      Konsole.GibAus(Lokalisierer.GibSingleton().LokalisiereText("Gelöscht: Alle SollaVex Eigenschaften in dieser Zeichnung"));
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void LöscheAlleElemente()
    {
      // Collects entities of the current space, leaving out those on locked layers, which
      // therefore survive.
      Zeichnung zeichnung = new Zeichnung();

      List<ObjektID> objektIds = zeichnung.GibAlle<Entity>();

      // nach selektieren entfernen, sonst Absturzliste steigt
      SelektiereKeine();
      Objekt.Lösche(objektIds);      
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void SelektiereAlle()
    {
      // Selects entities of the current space, leaving out those on locked layers.
      Zeichnung zeichnung = new Zeichnung();
      List<ObjektID> ids = zeichnung.GibAlle<Entity>();
      CADengineService.GibSingleton().Selektion.SelektiereObjekte(ids);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void SelektiereKeine()
    {
      CADengineService.GibSingleton().Selektion.WaehleKeins();
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static ErrorStatus Sperre()
    {
      ErrorStatus err = ErrorStatus.OK;
      return err;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static ErrorStatus EntSperre()
    {
      ErrorStatus err = ErrorStatus.OK;
      return err;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void MarkiereUndoSchritt()
    {
      // Starts a new undo record on the working database; Rückgängig later steps back through
      // these records.
      HostApplicationServices.WorkingDatabase.StartUndoRecord();
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void FuehreFortUndoAufzeichnung()
    {
      // Recording is switched back on before the new undo record starts. This method is the
      // counterpart to StoppeUndoAufzeichnung.
      HostApplicationServices.WorkingDatabase.DisableUndoRecording(false);
      HostApplicationServices.WorkingDatabase.StartUndoRecord();
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void StoppeUndoAufzeichnung()
    {
      HostApplicationServices.WorkingDatabase.DisableUndoRecording(true);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void FuegeElementHinzuUndSchliesseEs(Entity entity)
    {
      // Appends a new, not yet database-resident entity to the current space and registers it with
      // the transaction in the required order. On failure the error is logged and the transaction
      // aborted, so the entity is not added.
      Database database = HostApplicationServices.WorkingDatabase;
      var createFontTransaction = database.TransactionManager.StartTransaction();
      using (createFontTransaction)
      {
        try
        {
          var acadInstantPojects = (BlockTableRecord) createFontTransaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite);
          acadInstantPojects.AppendEntity(entity);
          createFontTransaction.AddNewlyCreatedDBObject(entity, true);
          createFontTransaction.Commit();
        }
        catch (Exception ex)
        {
          Fehler.Info(ex, true);
          createFontTransaction.Abort();
        }
      }
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal void Audit()
    {
      // Runs only when the editor is initialised. The database audit fills AuditInfo, and its
      // entity, error and fix counts are shown in a message box.
      if (!IstCADeditorInitialisiert())
      {
        return;
      }

      Database database = HostApplicationServices.WorkingDatabase;
      AuditInfo auditInfo = new AuditInfo();
      database.Audit(auditInfo);

      MessageBox.Show(string.Format(
          "Zeichnung wurde geprüft:\n{0} Elemente, {1} Fehler, {2} Reparaturen",
          auditInfo.NumEntities,
          auditInfo.NumErrors,
          auditInfo.NumFixes),
          "Zeichnung Prüfung",
          MessageBoxButton.OK,
          MessageBoxImage.Information);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void Rückgängig()
    {
      Database database = HostApplicationServices.WorkingDatabase;

      // The selection is cleared before the undo step, and the view is then refreshed minimally.
      if (database.HasUndo)
      {
        CADeditorForm.Selektion.Lösche();
        database.Undo();
        AktualisiereMinimal();
      }

      // Checked even when nothing was undone. Once no undo steps remain, the drawing is marked as
      // unchanged.
      if (!database.HasUndo)
      {
        CADeditorForm.BearbeitungsModus.ZeichnungUnGeändert();
      }
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void Wiederholen()
    {
      // After a successful redo the drawing is marked as changed again. Without redo steps nothing
      // happens.
      Database database = HostApplicationServices.WorkingDatabase;
      if (database.HasRedo)
      {
        CADeditorForm.Selektion.Lösche();
        database.Redo();
        AktualisiereMinimal();
        CADeditorForm.BearbeitungsModus.ZeichnungGeändert();
      }
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static bool Zeige(string pfadDateiName)
    {
      // An exact, case-sensitive match with the current file returns true at once. Otherwise the
      // request is passed to the console and the editor form reports whether that file is loaded.
      if (DateiPfadUndName == pfadDateiName)
      {
        return true;
      }
      Konsole.FühreAus("Versuche Doku zu Zeigen: ");
      Konsole.FühreAus(pfadDateiName);
      return CADeditorForm != null && CADeditorForm.IstGeladen(pfadDateiName);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void ZoomeFenster(double par_PunktMin_X, double par_PunktMin_Y, double par_PunktMax_X, double par_PunktMax_Y)
    {
      // Both corners are placed at z = 0 before the window zoom.
      Fenster(new Point3d(par_PunktMin_X, par_PunktMin_Y, 0), new Point3d(par_PunktMax_X, par_PunktMax_Y, 0));
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void ZoomeFensterPerBefehl(double punktMinX, double par_PunktMin_Y, double par_PunktMax_X, double par_PunktMax_Y)
    {
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public static void ZoomAlles()
    {
      Zoomen.Alles();
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void Fenster(Point3d pt1, Point3d pt2)
    { 
      // Converts both corners to eye coordinates and zooms only if the window's width and height
      // both exceed Toleranz. The view is moved to the window centre, and the smaller of the two
      // zoom factors is used so the whole window fits.
      View view = CADengineService.GibSingleton().HelperDevice.ActiveView;

      using (AbstractViewPE abstr = new AbstractViewPE(view))
      {
        pt1 = pt1.TransformBy(abstr.WorldToEye);
        pt2 = pt2.TransformBy(abstr.WorldToEye);
        Teigha.Geometry.Vector3d pixstek = pt2 - pt1;

        if (pixstek.X < -Toleranz || pixstek.X > Toleranz)
          if (pixstek.Y < -Toleranz || pixstek.Y > Toleranz)
          {
            Point3d zed = pt1 + pixstek / 2;
            view.Dolly(zed.GetAsVector());
            // Example: FieldWidth 100 and FieldHeight 60 with a 20 by 20 window give zsm = 5 and
            // zss = 3. Zoom(3) is used, so the height, the tighter side, fills the view and the
            // width stays visible.
            double zsm = view.FieldWidth / Math.Abs(pixstek.X);
            double zss = view.FieldHeight / Math.Abs(pixstek.Y);
            view.Zoom(zsm < zss ? zsm : zss);
          }
      }
      // The refresh runs even when the window was too small and the view was left unchanged.
      AktualisiereMinimal();      
    }

    #region Objektklick

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private bool IstPunktInFlaeche(ObjektID id, Punkt par_Punkt)
    {
      try
      {
        return Flaeche.IstPunktInFlaeche(id, par_Punkt);
      }
      catch (Exception ex)
      {
        Fehler.Info(ex, true);
      }
      return false;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private bool IstPunktInPolylinie(Polyline polylineA, Punkt par_Punkt)
    {
      try
      {
        return Flaeche.IstPunktInFlaeche(ObjektID.Gib(polylineA.Id), par_Punkt);
      }
      catch (Exception ex)
      {
        Fehler.Info(ex, true);
      }
      return false;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private bool IstPolylinieInPolylinie(Polyline polylineA, Polyline polylineB)
    {
      // Returns false for a null argument. Otherwise every vertex of A must lie inside B, so a
      // polyline A with no vertices counts as inside. Only vertices are tested.
      if (polylineA == null || polylineB == null)
      {
        return false;
      }

      int c;
      int vertexNumber = polylineA.NumberOfVertices;
      Punkt pX;
      for (c = 0, pX = new Punkt(0, 0, 0); c < vertexNumber; c++)
      {
        pX = Punkt.GibPunkt(polylineA.GetPoint3dAt(c));
        if (!IstPunktInPolylinie(polylineB, pX))
        {
          return false;
        }
      }
      return true;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    private bool IstKreisInPolylinie(Circle circleA, Polyline polylineB)
    {
      // Takes the point on B (extended) nearest the circle's centre, then the point on the circle
      // nearest to that, and tests only this one point for being inside B.
      Point3d pX = polylineB.GetClosestPointTo(circleA.Center, true);
      Point3d pY = circleA.GetClosestPointTo(pX, true);
      if (!IstPunktInPolylinie(polylineB, Punkt.GibPunkt(pY)))
      {
        return false;
      }

      return true;
    }

    #endregion Objektklick

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static string GibLetzterZeichnungsPfadUndDateiname()
    {
      // Path and file name recorded in the drawing xrecord, which Pruefe compares with the actual
      // file.
      XrecordZeichnung xRecordClass = new XrecordZeichnung();
      return xRecordClass.GibLetzterZeichnungsPfadUndDateiname();
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal bool GibObjektGeloescht(ObjektID par_MengeID, ref string par_sGUID, ref string par_sIDinDBprogramm, ref int par_nObjektArtNummerInDBprogramm, ref string par_sMandantInDBprogramm)
    {
      // Reads the deletion list and looks for an element exactly equal to the ID text followed by
      // a comma; List.IndexOf compares whole elements. The ID parsed from the entry goes into a
      // local and is discarded, and only the ref fields reach the caller.
      XrecordZeichnung xRecordZeichnung = new XrecordZeichnung();
      List<string> sLöschliste = new List<string>();
      ObjektID objektID = new ObjektID();
      bool objektGefunden = false;

      sLöschliste = xRecordZeichnung.GibObjekteGeloescht(false);

      int sLöschlistePosition_Menge = sLöschliste.IndexOf((string)par_MengeID + @",");
      if (sLöschlistePosition_Menge >= 0)
      {
        objektGefunden = GibObjektGeloeschtAusEintrag(sLöschliste[sLöschlistePosition_Menge], ref objektID, ref par_sGUID, ref par_sIDinDBprogramm, ref par_nObjektArtNummerInDBprogramm, ref par_sMandantInDBprogramm);       
      }

      return objektGefunden;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static string GibZeichnungsinfo(bool startwert)
    {
      // Returns the stored next object ID. When startwert is false, the text is cut at the last
      // occurrence of the start value; for example, "K-G1-007" with start value "007" gives
      // "K-G1-".
      XrecordZeichnung xRecordClassZeichnung = new XrecordZeichnung();
      string aktuelleID = xRecordClassZeichnung.GibNaechsteObjektID();
      if (!startwert && aktuelleID.Length > 0)
      {
        string startwertPosition = xRecordClassZeichnung.GibStartwertID();
        int pos = aktuelleID.LastIndexOf(startwertPosition);
        if (pos >= 0)
        {
          aktuelleID = aktuelleID.Substring(0, pos);
        }
      }
      return aktuelleID;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void SetzeZeichnungsinfo(Dictionary<string, string> eigenschaftenZeichnung, bool startWert)
    {
      // Writes each known key to the drawing xrecord and logs unknown keys. It then rebuilds the
      // next object ID without incrementing the start value.
      XrecordZeichnung xRecordClassZeichnung = new XrecordZeichnung();

      foreach (KeyValuePair<string, string> eigenschaft in eigenschaftenZeichnung)
      {
        string schlüssel = eigenschaft.Key;
        string inhalt = eigenschaft.Value;
        switch (schlüssel)
        {
          case "Kunde":
            xRecordClassZeichnung.SetzeKunde(inhalt);
            break;
          case "Liegenschaft":
            xRecordClassZeichnung.SetzeLiegenschaft(inhalt);
            break;
          case "Gebäude":
            xRecordClassZeichnung.SetzeGebaeude(inhalt);
            break;
          case "Ebene":
            xRecordClassZeichnung.SetzeEbene(inhalt);
            break;
          case "Trennzeichen":
            xRecordClassZeichnung.SetzeTrennzeichen(inhalt);
            break;
          case "Startwert":
            if (startWert)
            {
              // A start value is written only when startWert is true and none is stored yet, so an
              // existing counter is never reset here.
              if (xRecordClassZeichnung.GibStartwertID().Length == 0)
              {
                xRecordClassZeichnung.SetzeStartwertID(inhalt);
              }
            }
            break;
          default:
            Fehler.Info("ZeichnungsEigenschaft ungeklärt vorhanden");
            break;
        }
      }
      SetzeNaechsteObjektIDinDBprogramm(false);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static bool Pruefe(bool zeigeMeldung)
    {
      // An empty stored path counts as correct. Otherwise the stored and actual paths are compared
      // case-insensitively.
      bool korrekterPfad = true;
      string dokumentierterPfadUndDateiname = GibLetzterZeichnungsPfadUndDateiname();
      if (!string.IsNullOrEmpty(dokumentierterPfadUndDateiname))
      {
        string tatsächlicherPfadUndDateiname = GibPfadUndName();
        string dokumentierterPfadUndDateinameUppercase = dokumentierterPfadUndDateiname.ToUpper();

        if (tatsächlicherPfadUndDateiname.ToUpper() != dokumentierterPfadUndDateinameUppercase)
        {
          if (zeigeMeldung)
          {
            string Meldung = Lokalisierer.GibSingleton().LokalisiereText("Die ursprünglich in SollaVex gespeicherte Zeichnung heißt bzw. wurde wo gespeichert: \n\n") +
              dokumentierterPfadUndDateiname +
              Lokalisierer.GibSingleton().LokalisiereText("\n wurde angepasst, damit die Zeichnung korrekt ist \n\n") +
              tatsächlicherPfadUndDateiname +
              Lokalisierer.GibSingleton().LokalisiereText("Es wird empfohlen, die SollaVex Eigenschaften der übernommenen Zeichnung nun aktiv zu zerstören.");

            CADprogramm.Protokolliere(Meldung);

            // Yes overwrites the stored path with the current one and keeps the result true; No or
            // Cancel returns false.
            if (MessageBox.Show(Meldung, "", MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
              SetzeLetzterZeichnungsPfadUndDateiname();
            }
            else
            {
              korrekterPfad = false;
            }
          }
          else
          {
            // Without a message box the mismatch is only logged, and the method still returns
            // true.
            CADprogramm.Protokolliere(Lokalisierer.GibSingleton().LokalisiereText("WARNUNG: In der SollaVex Eigenschaftensatzdefinition \n") +
                                      dokumentierterPfadUndDateiname +
                                      Lokalisierer.GibSingleton().LokalisiereText("\n wurde angepasst, damit die Zeichnung korrekt ist \n\n") +
                                      tatsächlicherPfadUndDateiname +
                                      Lokalisierer.GibSingleton().LokalisiereText("\n\nUM SICH VOR FEHLERN ZU SCHÜTZEN WIRD EMPFOHLEN, DATEI IN CAD ZU ÖFFNEN."));
          }
        }
      }
      return korrekterPfad;
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void FuegeHinzuObjektGeloescht(ObjektID par_MengeID)
    {
      // Reads GUID, DB ID, type number and mandant from the object's Menge xrecord, so it must be
      // called while that data can still be read. The formatted entry is then appended to the
      // deletion list.
      XrecordZeichnung xRecordClassZeichnung = new XrecordZeichnung();
      XrecordMenge xRecordMenge = new XrecordMenge();

      string sIDinDBprogramm = xRecordMenge.GibIDinDBprogramm_LetzterAbgleich(par_MengeID);
      string sGUID = xRecordMenge.GibGUID(par_MengeID);
      int nObjektArtNummerInDBprogramm = xRecordMenge.GibObjektArtNummerInDBprogramm(par_MengeID);
      string sMandantInDBprogramm = xRecordMenge.GibMandantInDBprogramm(par_MengeID);
      string sLöschEintrag = GibObjektGeloeschtEintrag(par_MengeID, sGUID, sIDinDBprogramm, nObjektArtNummerInDBprogramm, sMandantInDBprogramm);

      xRecordClassZeichnung.FuegeHinzuObjektGeloescht(sLöschEintrag);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void SetzeLetzterZeichnungsPfadUndDateiname()
    {
      XrecordZeichnung xRecordClass = new XrecordZeichnung();
      string aktuellerPfadUndDateiname = GibPfadUndName();
      xRecordClass.SetzeLetzterZeichnungsPfadUndDateiname(aktuellerPfadUndDateiname);
    }

    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    internal static void SetzeNaechsteObjektIDinDBprogramm(bool par_bZaehleHoch)
    {
      // Optionally advances the stored start value with Strings.ZaehleHoch. It then joins the
      // non-empty parts, each followed by the separator, and appends the start value last without
      // a separator.
      XrecordZeichnung xRecordClass = new XrecordZeichnung();

      string sNachsteObjektID = "";
      if (par_bZaehleHoch)
      {
        string sAktuellerStartwert = xRecordClass.GibStartwertID();
        Strings.ZaehleHoch(ref sAktuellerStartwert);
        xRecordClass.SetzeStartwertID(sAktuellerStartwert);
      }

      string sKunde = xRecordClass.GibKunde();
      string sLiegenschaft = xRecordClass.GibLiegenschaft();
      string sGebaeude = xRecordClass.GibGebaeude();
      string sEbene = xRecordClass.GibEbene();
      string sStartwert = xRecordClass.GibStartwertID();
      string sTrennzeichen = xRecordClass.GibTrennzeichen();

      // Example: customer "K", property "", building "G1", level "E2", start value "007" and
      // separator "-" give "K-G1-E2-007". With an empty start value the result is "K-G1-E2-",
      // which GibZeichnungsinfo(false) would also return.
      if (sKunde.Length > 0)
      {
        sNachsteObjektID = sKunde + sTrennzeichen;
      }

      if (sLiegenschaft.Length > 0)
      {
        sNachsteObjektID = sNachsteObjektID + sLiegenschaft + sTrennzeichen;
      }

      if (sGebaeude.Length > 0)
      {
        sNachsteObjektID = sNachsteObjektID + sGebaeude + sTrennzeichen;
      }

      if (sEbene.Length > 0)
      {
        sNachsteObjektID = sNachsteObjektID + sEbene + sTrennzeichen;
      }

      if (sStartwert.Length > 0)
      {
        sNachsteObjektID = sNachsteObjektID + sStartwert;
      }

      xRecordClass.SetzeNaechsteObjektID(sNachsteObjektID);
    }

    #endregion
  }
}
