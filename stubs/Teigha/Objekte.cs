// Stand-in for the database objects of the Teigha CAD library (not served): objects, symbol
// tables, dictionaries and extended data, as the project calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.GraphicsInterface;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public abstract class DBObject : Drawable
    {
        private ObjectId _erweiterung;

        public Database Database { get; internal set; }
        public Handle Handle { get; internal set; }
        public ObjectId ObjectId => Database == null ? ObjectId.Null : new ObjectId(this);
        public override ObjectId Id => ObjectId;
        public ObjectId OwnerId { get; set; }
        public bool IsErased { get; private set; }
        public bool IsWriteEnabled { get; internal set; } = true;
        public bool IsReadEnabled => !IsDisposed;
        public bool IsNotifyEnabled => false;
        public bool IsNewObject => Database == null;
        public bool IsAProxy => false;
        public bool IsModified { get; private set; }
        public ObjectId ExtensionDictionary => _erweiterung;
        public ResultBuffer XData { get; set; }
        public Drawable Drawable => this;
        public override bool IsPersistent => Database != null;

        public event ObjectEventHandler Modified;
        public event ObjectErasedEventHandler Erased;

        public void UpgradeOpen() { IsWriteEnabled = true; }
        public void DowngradeOpen() { IsWriteEnabled = false; }
        public void UpgradeFromNotify() { }
        public void DowngradeToNotify(bool schreiben) { }
        public void Close() { }

        /// <summary>Schließt nur den Zugriff: ein Objekt der Datenbank bleibt in ihr lesbar.</summary>
        public override void Dispose() { if (Database == null) base.Dispose(); }
        public void Cancel() { }

        public void Erase() => Erase(true);

        public void Erase(bool löschen)
        {
            // There is no check that the object is open for write, whereas the library throws when
            // an object that is open only for read is erased.
            IsErased = löschen;
            Erased?.Invoke(this, new ObjectErasedEventArgs(this, löschen));
            Database?.MeldeGelöscht(this, löschen);
        }

        /// <summary>Meldet eine Änderung an die Beobachter des Objekts und der Datenbank.</summary>
        public void RecordGraphicsModified(bool neu) => Geändert();

        protected internal void Geändert()
        {
            IsModified = true;
            Modified?.Invoke(this, new ObjectEventArgs(this));
            Database?.MeldeGeändert(this);
        }

        public void CreateExtensionDictionary()
        {
            if (!_erweiterung.IsNull || Database == null)
                return;
            var d = Database.Registriere(new DBDictionary { OwnerId = ObjectId });
            _erweiterung = d.ObjectId;
        }

        public void ReleaseExtensionDictionary() { _erweiterung = ObjectId.Null; }

        public ResultBuffer GetXDataForApplication(string anwendung)
        {
            if (XData == null)
                return null;
            var werte = XData.AsArray();
            int i = Array.FindIndex(werte, v => v.TypeCode == (short)DxfCode.ExtendedDataRegAppName && (string)v.Value == anwendung);
            return i < 0 ? null : new ResultBuffer(werte.Skip(i).TakeWhile((v, n) => n == 0 || v.TypeCode != (short)DxfCode.ExtendedDataRegAppName).ToArray());
        }

        /// <summary>Eine flache Kopie ohne Datenbank; die Erweiterungsdaten gehen nicht mit.</summary>
        public virtual DBObject Clone()
        {
            var kopie = (DBObject)MemberwiseClone();
            kopie.Database = null;
            kopie.Handle = default;
            kopie._erweiterung = ObjectId.Null;
            kopie.IsErased = false;
            kopie.Modified = null;
            kopie.Erased = null;
            return kopie;
        }

        public virtual void SwapIdWith(ObjectId anderes, bool xdata, bool erweiterung) { }
    }

    public class DBObjectEnumerable : IEnumerable<ObjectId>
    {
        internal readonly List<ObjectId> Ids = new List<ObjectId>();
        public IEnumerator<ObjectId> GetEnumerator() => Ids.Where(i => !i.IsErased).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class SymbolTableRecord : DBObject
    {
        private string _name = "";
        public string Name { get => _name; set { _name = value; Geändert(); } }
        public bool IsDependent => Name.Contains("|");
        public bool IsResolved => true;
    }

    /// <summary>Eine Symboltabelle: Einträge nach Namen, ohne Unterschied von Groß- und Kleinschreibung.</summary>
    public abstract class SymbolTable : DBObject, IEnumerable<ObjectId>
    {
        internal readonly List<ObjectId> Einträge = new List<ObjectId>();

        public bool Has(string name) => Einträge.Any(i => !i.IsErased && string.Equals(((SymbolTableRecord)i.Objekt).Name, name, StringComparison.OrdinalIgnoreCase));

        public bool Has(ObjectId id) => Einträge.Contains(id) && !id.IsErased;

        public ObjectId this[string name] =>
            Einträge.FirstOrDefault(i => !i.IsErased && string.Equals(((SymbolTableRecord)i.Objekt).Name, name, StringComparison.OrdinalIgnoreCase)) is ObjectId id && !id.IsNull
                ? id : throw new Runtime.Exception(ErrorStatus.KeyNotFound, name);

        public ObjectId Add(SymbolTableRecord eintrag)
        {
            if (Has(eintrag.Name))
                throw new Runtime.Exception(ErrorStatus.DuplicateRecordName, eintrag.Name);
            Database.Registriere(eintrag);
            eintrag.OwnerId = ObjectId;
            Einträge.Add(eintrag.ObjectId);
            Geändert();
            return eintrag.ObjectId;
        }

        public IEnumerator<ObjectId> GetEnumerator() => Einträge.Where(i => !i.IsErased).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// The same table is returned, so enumerating it still skips erased records; in the
        /// library, IncludingErased also yields the erased ones.
        /// </summary>
        public SymbolTable IncludingErased => this;
    }

    public class BlockTable : SymbolTable { }
    public class LayerTable : SymbolTable
    {
        public void GenerateUsageData() { }
    }
    public class LinetypeTable : SymbolTable { }
    public class TextStyleTable : SymbolTable { }
    public class DimStyleTable : SymbolTable { }
    public class ViewportTable : SymbolTable { }
    public class ViewTable : SymbolTable { }
    public class RegAppTable : SymbolTable { }

    public class RegAppTableRecord : SymbolTableRecord { }

    public class LayerTableRecord : SymbolTableRecord
    {
        public Colors.Color Color { get; set; } = Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, 7);
        public ObjectId LinetypeObjectId { get; set; }
        public LineWeight LineWeight { get; set; } = LineWeight.ByLineWeightDefault;
        public Colors.Transparency Transparency { get; set; } = new Colors.Transparency(255);
        public bool IsOff { get; set; }
        public bool IsFrozen { get; set; }
        public bool IsLocked { get; set; }
        public bool IsHidden { get; set; }
        public bool IsPlottable { get; set; } = true;
        /// <summary>
        /// IsUsed always reports true and GenerateUsageData does nothing, whereas in the library
        /// IsUsed reflects the usage data that GenerateUsageData computes.
        /// </summary>
        public bool IsUsed => true;
        public string Description { get; set; } = "";
        public ObjectId PlotStyleNameId { get; set; }
    }

    public class LinetypeTableRecord : SymbolTableRecord
    {
        private readonly List<double> _striche = new List<double>();
        public string AsciiDescription { get; set; } = "";
        public string Comments { get; set; } = "";
        public double PatternLength { get; set; }
        public int NumDashes { get => _striche.Count; set { while (_striche.Count < value) _striche.Add(0); while (_striche.Count > value) _striche.RemoveAt(_striche.Count - 1); } }
        public bool IsScaledToFit { get; set; }
        public double DashLengthAt(int i) => _striche[i];
        public void SetDashLengthAt(int i, double länge) { _striche[i] = länge; PatternLength = _striche.Sum(Math.Abs); }
        /// <summary>
        /// This setter and the other shape and text setters below ignore their arguments, so a dash
        /// never keeps a shape or text here; the library stores them on the dash.
        /// </summary>
        public void SetShapeStyleAt(int i, ObjectId stil) { }
        public void SetShapeNumberAt(int i, int nummer) { }
        public void SetShapeOffsetAt(int i, Geometry.Vector2d versatz) { }
        public void SetShapeScaleAt(int i, double maßstab) { }
        public void SetShapeIsUcsOrientedAt(int i, bool ucs) { }
        public void SetShapeRotationAt(int i, double drehung) { }
        public void SetTextAt(int i, string text) { }
    }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public GraphicsInterface.FontDescriptor Font { get; set; } = new GraphicsInterface.FontDescriptor("Arial", false, false, 0, 0);
        public string FileName { get; set; } = "";
        public double TextSize { get; set; }
        public double XScale { get; set; } = 1;
        public double ObliquingAngle { get; set; }
    }

    public class DimStyleTableRecord : SymbolTableRecord
    {
        public double Dimexo { get; set; } = 0.0625;
        public double Dimtxt { get; set; } = 0.18;
        public double Dimasz { get; set; } = 0.18;
        public double Dimscale { get; set; } = 1;
    }

    public class ViewportTableRecord : SymbolTableRecord
    {
        public Geometry.Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 1;
        public double Width { get; set; } = 1;
        public Geometry.Vector3d ViewDirection { get; set; } = Geometry.Vector3d.ZAxis;
        public Geometry.Point3d Target { get; set; }
        public bool GridEnabled { get; set; }
        public Geometry.Point2d GridIncrements { get; set; }
        public Geometry.Point2d SnapIncrements { get; set; }
        public Geometry.Point2d SnapBase { get; set; }
        public bool SnapEnabled { get; set; }
        public Geometry.Point2d LowerLeftCorner { get; set; }
        public Geometry.Point2d UpperRightCorner { get; set; } = new Geometry.Point2d(1, 1);
        public GraphicsSystem.View GsView { get; set; }
    }

    public class ViewTableRecord : ViewportTableRecord { }

    public class DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
        public ObjectId m_value => Value;
    }

    /// <summary>Ein Wörterbuch: Objekte nach Schlüssel.</summary>
    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        private readonly List<DBDictionaryEntry> _einträge = new List<DBDictionaryEntry>();

        public int Count => Aktive().Count();
        public bool TreatElementsAsHard { get; set; }

        private IEnumerable<DBDictionaryEntry> Aktive() => _einträge.Where(e => !e.Value.IsErased);

        public bool Contains(string key) => Aktive().Any(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase));

        public bool Contains(ObjectId id) => Aktive().Any(e => e.Value == id);

        /// <summary>Die Id zum Schlüssel; für einen fehlenden Schlüssel Null, wie die Aufrufer prüfen.</summary>
        public ObjectId GetAt(string key) =>
            Aktive().FirstOrDefault(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase))?.Value ?? ObjectId.Null;

        public ObjectId SetAt(string key, DBObject wert)
        {
            if (Database == null)
                throw new Runtime.Exception(ErrorStatus.NotApplicable);
            Remove(key);
            Database.Registriere(wert);
            wert.OwnerId = ObjectId;
            _einträge.Add(new DBDictionaryEntry(key, wert.ObjectId));
            Geändert();
            return wert.ObjectId;
        }

        public ObjectId Remove(string key)
        {
            var e = _einträge.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
            if (e == null)
                return ObjectId.Null;
            _einträge.Remove(e);
            return e.Value;
        }

        public void Remove(ObjectId id) => _einträge.RemoveAll(e => e.Value == id);

        public string NameAt(ObjectId id) => _einträge.FirstOrDefault(e => e.Value == id)?.Key;

        public IEnumerator<DBDictionaryEntry> GetEnumerator() => Aktive().ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct TypedValue
    {
        public TypedValue(int typ, object wert) { TypeCode = (short)typ; Value = wert; }
        public TypedValue(int typ) : this(typ, null) { }
        public short TypeCode { get; }
        public object Value { get; }
        public override string ToString() => $"({TypeCode},{Value})";
    }

    public class ResultBuffer : IEnumerable<TypedValue>, IDisposable
    {
        private readonly List<TypedValue> _werte = new List<TypedValue>();
        public ResultBuffer() { }
        public ResultBuffer(params TypedValue[] werte) { _werte.AddRange(werte); }
        public void Add(TypedValue wert) => _werte.Add(wert);
        public TypedValue[] AsArray() => _werte.ToArray();
        public ResultBufferEnumerator GetEnumerator() => new ResultBufferEnumerator(_werte.GetEnumerator());
        IEnumerator<TypedValue> IEnumerable<TypedValue>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class ResultBufferEnumerator : IEnumerator<TypedValue>
    {
        private List<TypedValue>.Enumerator _e;
        internal ResultBufferEnumerator(List<TypedValue>.Enumerator e) { _e = e; }
        public TypedValue Current => _e.Current;
        object IEnumerator.Current => Current;
        public bool MoveNext() => _e.MoveNext();
        public void Reset() { }
        public void Dispose() { }
    }

    public class Xrecord : DBObject
    {
        public ResultBuffer Data { get; set; }
        public bool XlateReferences { get; set; }
    }

    public class Layout : PlotSettings
    {
        public string LayoutName { get; set; } = "";
        public ObjectId BlockTableRecordId { get; set; }
        public int TabOrder { get; set; }
        public bool ModelType => LayoutName == "Model";
        /// <summary>
        /// An empty collection is always returned, whereas the library returns the ids of the
        /// layout's viewports.
        /// </summary>
        public ObjectIdCollection GetViewports() => new ObjectIdCollection();
        public Geometry.Point2d PlotPaperSize { get; set; }
        public Geometry.Extents3d Extents { get; set; }
        public ObjectId CurrentViewportId { get; set; }
        public bool PlotPlotStyles { get; set; }
        public bool ShowPlotStyles { get; set; }
        public bool PrintLineweights { get; set; }
        public string CurrentStyleSheet { get; set; } = "";
        public Extents2d PlotPaperMargins { get; set; }
        public double StdScale { get; set; } = 1;
        public CustomScale CustomPrintScale { get; set; } = new CustomScale(1, 1);
    }

    public struct CustomScale
    {
        public CustomScale(double zähler, double nenner) { Numerator = zähler; Denominator = nenner; }
        public double Numerator { get; }
        public double Denominator { get; }
    }

    public enum PlotType { Display, Extents, Limits, View, Window, Layout }
    public enum PlotRotation { Degrees000, Degrees090, Degrees180, Degrees270 }
    public enum PlotPaperUnit { Inches, Millimeters, Pixels }
    public enum StdScaleType { ScaleToFit = 0, StdScale1To1 = 16 }
    public enum PlotSettingsShadePlotType { AsDisplayed, Wireframe, Hidden, Rendered, VisualStyle, RenderPreset }
    public enum ShadePlotResLevel { Draft, Preview, Normal, Presentation, Maximum, Custom }

    /// <summary>Die Druckeinstellungen eines Layouts; gedruckt wird im Stand-in nicht.</summary>
    public class PlotSettings : DBObject
    {
        public string PlotConfigurationName { get; internal set; } = "None";
        public string CanonicalMediaName { get; internal set; } = "ISO_A4_(210.00_x_297.00_MM)";
        public PlotType PlotType { get; set; } = PlotType.Layout;
        public PlotRotation PlotRotation { get; set; }
        public PlotPaperUnit PlotPaperUnits { get; set; } = PlotPaperUnit.Millimeters;
        public StdScaleType StdScaleType { get; set; } = StdScaleType.ScaleToFit;
        public bool UseStandardScale { get; set; } = true;
        public bool PlotCentered { get; set; }
        public Geometry.Point2d PlotOrigin { get; set; }
        public PlotSettingsShadePlotType ShadePlot { get; set; }
        public ShadePlotResLevel ShadePlotResLevel { get; set; } = ShadePlotResLevel.Normal;
        public short ShadePlotCustomDpi { get; set; } = 300;
    }

    public class PlotSettingsValidator
    {
        public static PlotSettingsValidator Current { get; } = new PlotSettingsValidator();
        public void RefreshLists(PlotSettings ps) { }
        public void SetPlotConfigurationName(PlotSettings ps, string gerät, string papier)
        {
            // Any device name is accepted as given, whereas the library validates it against the
            // available plot configurations and throws for an unknown one.
            ps.PlotConfigurationName = gerät;
            if (!string.IsNullOrEmpty(papier))
                ps.CanonicalMediaName = papier;
        }
        /// <summary>
        /// The list holds only the layout's current media name, whereas the library lists every
        /// media name that the configured device offers.
        /// </summary>
        public System.Collections.Specialized.StringCollection GetCanonicalMediaNameList(PlotSettings ps) =>
            new System.Collections.Specialized.StringCollection { ps.CanonicalMediaName };
    }

    public enum ObjectSnapModes { ModeEnd = 1, ModeMid, ModeCenter, ModeNode, ModeQuad, ModeIntersection, ModeIns, ModePerpendicular, ModeTangent, ModeNear }

    public class LayoutEventArgs : EventArgs
    {
        public LayoutEventArgs(string name) { Name = name; }
        public string Name { get; }
    }

    public delegate void LayoutEventHandler(object sender, LayoutEventArgs e);

    public class LayoutManager
    {
        private string _aktuell = "Model";
        public static LayoutManager Current { get; } = new LayoutManager();
        public event LayoutEventHandler LayoutSwitched;
        public string CurrentLayout { get => _aktuell; set { _aktuell = value; LayoutSwitched?.Invoke(this, new LayoutEventArgs(value)); } }
        public ObjectId GetLayoutId(string name) =>
            HostApplicationServices.WorkingDatabase is Database db && ((DBDictionary)db.LayoutDictionaryId.GetObject(OpenMode.ForRead)).Contains(name)
                ? ((DBDictionary)db.LayoutDictionaryId.GetObject(OpenMode.ForRead)).GetAt(name) : ObjectId.Null;
    }
}

namespace Teigha.DatabaseServices
{
    using Teigha.Geometry;

    public struct Extents2d
    {
        public Extents2d(Point2d min, Point2d max) { MinPoint = min; MaxPoint = max; }
        public Extents2d(double minX, double minY, double maxX, double maxY) : this(new Point2d(minX, minY), new Point2d(maxX, maxY)) { }
        public Point2d MinPoint { get; }
        public Point2d MaxPoint { get; }
    }
}
