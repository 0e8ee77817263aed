// Stand-in for Teigha.DatabaseServices of the Teigha CAD library (not served): a database in
// memory with tables, dictionaries, entities and transactions as the project calls them. DWG
// files are not read or written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite, ForNotify }

    public enum DwgVersion { AC1, AC2, AC1_2, AC1_40, AC1_50, AC2_20, AC2_21, AC2_22, AC1001, AC1002, AC1003, AC1004, AC1005, AC1006, AC1009, AC1012, AC1014, AC1015, AC1021, AC1024, AC1027, AC1032, AC1800, MC0To0, Current = AC1032 }

    public enum LineWeight { ByLineWeightDefault = -3, ByBlock = -2, ByLayer = -1, LineWeight000 = 0, LineWeight005 = 5, LineWeight009 = 9, LineWeight013 = 13, LineWeight018 = 18, LineWeight025 = 25, LineWeight035 = 35, LineWeight050 = 50, LineWeight070 = 70, LineWeight100 = 100, LineWeight200 = 200 }

    public enum DxfCode { Invalid = -9999, Text = 1, XCoordinate = 10, Real = 40, Int16 = 70, Int32 = 90, Int8 = 280, Bool = 290, Handle = 320, ExtendedDataRegAppName = 1001, ExtendedDataAsciiString = 1000 }

    public enum AttachmentPoint { TopLeft = 1, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public enum Poly3dType { SimplePoly, QuadSplinePoly, CubicSplinePoly }

    public enum HatchPatternType { UserDefined, PreDefined, CustomDefined }

    [Flags]
    public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2 }

    public enum Intersect { OnBothOperands, ExtendThis, ExtendArgument, ExtendBoth }

    public enum FileOpenMode { OpenForReadAndReadShare, OpenForReadAndWriteNoShare, OpenForReadAndAllShare, OpenTryForReadShare }

    public enum SaveType { Dwg, Dxf }

    public struct Handle
    {
        public Handle(long wert) { Value = wert; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
        public static bool operator ==(Handle a, Handle b) => a.Value == b.Value;
        public static bool operator !=(Handle a, Handle b) => a.Value != b.Value;
        public override bool Equals(object o) => o is Handle h && h.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
    }

    /// <summary>Verweist auf ein Objekt der Datenbank; der Stand-in hält das Objekt selbst.</summary>
    public struct ObjectId : IComparable<ObjectId>
    {
        internal ObjectId(DBObject objekt) { Objekt = objekt; }
        /// <summary>Das Objekt zu einem Zeiger aus <see cref="OldIdPtr"/>, der den Handle trägt.</summary>
        public ObjectId(IntPtr zeiger) { Objekt = Database.AlleObjekte.TryGetValue(zeiger.ToInt64(), out var r) && r.TryGetTarget(out var o) ? o : null; }
        internal DBObject Objekt { get; }
        public static ObjectId Null => default;
        public bool IsNull => Objekt == null;
        public bool IsValid => Objekt != null;
        public bool IsErased => Objekt?.IsErased ?? false;
        public bool IsEffectivelyErased => IsErased;
        public Handle Handle => Objekt?.Handle ?? default;
        public Database Database => Objekt?.Database;
        public RXClass ObjectClass => Objekt == null ? null : new RXClass(Objekt.GetType());
        public IntPtr OldIdPtr => new IntPtr(Handle.Value);
        /// <summary>
        /// GetObject and Open ignore the mode and hand back the object as it is, without making it
        /// write-enabled, whereas Teigha opens it for read or write as asked.
        /// </summary>
        public DBObject GetObject(OpenMode modus) => Objekt;
        public DBObject GetObject(OpenMode modus, bool gelöschte, bool gesperrte) => Objekt;
        public DBObject Open(OpenMode modus) => Objekt;
        public int CompareTo(ObjectId o) => Handle.Value.CompareTo(o.Handle.Value);
        public static bool operator ==(ObjectId a, ObjectId b) => a.Objekt == b.Objekt;
        public static bool operator !=(ObjectId a, ObjectId b) => a.Objekt != b.Objekt;
        public static bool operator <(ObjectId a, ObjectId b) => a.CompareTo(b) < 0;
        public static bool operator >(ObjectId a, ObjectId b) => a.CompareTo(b) > 0;
        public override bool Equals(object o) => o is ObjectId i && i == this;
        public override int GetHashCode() => Objekt?.GetHashCode() ?? 0;
        public override string ToString() => $"({Handle.Value})";
    }

    public class ObjectIdCollection : List<ObjectId>, IDisposable
    {
        public void Dispose() { }
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) : base(ids) { }
    }

    public class DBObjectCollection : List<DBObject> { }

    public class IdPair
    {
        public IdPair(ObjectId key, ObjectId value) { Key = key; Value = value; }
        public ObjectId Key { get; }
        public ObjectId Value { get; }
        public bool IsCloned => !Value.IsNull;
    }

    public class IdMapping : IEnumerable<IdPair>, IDisposable
    {
        public IdPair Lookup(ObjectId key) => this[key];
        public void Dispose() { }
        internal readonly Dictionary<ObjectId, ObjectId> Paare = new Dictionary<ObjectId, ObjectId>();
        public IdPair this[ObjectId key] => new IdPair(key, Paare[key]);
        public bool Contains(ObjectId key) => Paare.ContainsKey(key);
        public IEnumerator<IdPair> GetEnumerator() => Paare.Select(p => new IdPair(p.Key, p.Value)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

public enum RenderMode { None = -1, Optimized2D, Wireframe, HiddenLine, FlatShaded, GouraudShaded, FlatShadedWithWireframe, GouraudShadedWithWireframe, BoundingBox }

    public enum MeasurementValue { English, Metric }

    public enum DuplicateRecordCloning { Ignore, Replace, MangleName }

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject o) { DBObject = o; }
        public DBObject DBObject { get; }
    }

    public class ObjectErasedEventArgs : ObjectEventArgs
    {
        public ObjectErasedEventArgs(DBObject o, bool erased) : base(o) { Erased = erased; }
        public bool Erased { get; }
    }

    public class DatabaseIOEventArgs : EventArgs
    {
        public DatabaseIOEventArgs(string datei) { FileName = datei; }
        public string FileName { get; }
    }

    public class BeginInsertEventArgs : EventArgs
    {
        public BeginInsertEventArgs(Database von) { From = von; }
        public Database From { get; }
    }

    public class SystemVariableChangingEventArgs : EventArgs
    {
        public SystemVariableChangingEventArgs(string name) { Name = name; }
        public string Name { get; }
    }

    public class SystemVariableChangedEventArgs : EventArgs
    {
        public SystemVariableChangedEventArgs(string name) { Name = name; }
        public string Name { get; }
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void ObjectErasedEventHandler(object sender, ObjectErasedEventArgs e);
    public delegate void DatabaseIOEventHandler(object sender, DatabaseIOEventArgs e);
    public delegate void BeginInsertEventHandler(object sender, BeginInsertEventArgs e);
    public delegate void SystemVariableChangingEventHandler(object sender, SystemVariableChangingEventArgs e);
    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);

    /// <summary>Die Zeichnungsdatenbank im Speicher: Tabellen, Wörterbücher und alle Objekte nach Handle.</summary>
    public class Database : RXObject
    {
        /// <summary>
        /// Handles come from one counter shared by every Database in the process, so no two
        /// databases here share a handle value, whereas in a Teigha drawing handles are only unique
        /// within that drawing; ObjectId(IntPtr) relies on this when it looks an object up by
        /// handle across all databases.
        /// </summary>
        private static long _nächsterHandle = 1;
        internal static readonly Dictionary<long, WeakReference<DBObject>> AlleObjekte = new Dictionary<long, WeakReference<DBObject>>();
        internal readonly Dictionary<long, DBObject> Objekte = new Dictionary<long, DBObject>();

        public Database() : this(true, true) { }

        public Database(bool standardZeichnung, bool ohneDokument)
        {
            TransactionManager = new TransactionManager(this);
            var blöcke = Registriere(new BlockTable());
            BlockTableId = blöcke.ObjectId;
            var layer = Registriere(new LayerTable());
            LayerTableId = layer.ObjectId;
            var linientypen = Registriere(new LinetypeTable());
            LinetypeTableId = linientypen.ObjectId;
            TextStyleTableId = Registriere(new TextStyleTable()).ObjectId;
            DimStyleTableId = Registriere(new DimStyleTable()).ObjectId;
            ViewportTableId = Registriere(new ViewportTable()).ObjectId;
            ViewTableId = Registriere(new ViewTable()).ObjectId;
            RegAppTableId = Registriere(new RegAppTable()).ObjectId;
            var wörterbuch = Registriere(new DBDictionary());
            NamedObjectsDictionaryId = wörterbuch.ObjectId;
            LayoutDictionaryId = wörterbuch.SetAt("ACAD_LAYOUT", new DBDictionary());
            MLStyleDictionaryId = wörterbuch.SetAt("ACAD_MLINESTYLE", new DBDictionary());
            if (!standardZeichnung)
                return;
            Clayer = layer.Add(new LayerTableRecord { Name = "0" });
            foreach (var name in new[] { "ByBlock", "ByLayer", "Continuous" })
                linientypen.Add(new LinetypeTableRecord { Name = name });
            Textstyle = ((SymbolTable)TextStyleTableId.Objekt).Add(new TextStyleTableRecord { Name = "Standard" });
            Dimstyle = ((SymbolTable)DimStyleTableId.Objekt).Add(new DimStyleTableRecord { Name = "Standard" });
            var modell = new BlockTableRecord { Name = BlockTableRecord.ModelSpace };
            CurrentSpaceId = blöcke.Add(modell);
            var papier = new BlockTableRecord { Name = BlockTableRecord.PaperSpace };
            blöcke.Add(papier);
            var layout = new Layout { LayoutName = "Model", BlockTableRecordId = modell.ObjectId };
            ((DBDictionary)LayoutDictionaryId.Objekt).SetAt("Model", layout);
            modell.LayoutId = layout.ObjectId;
            CurrentViewportTableRecordId = ((SymbolTable)ViewportTableId.Objekt).Add(new ViewportTableRecord { Name = "*Active" });
        }

        internal T Registriere<T>(T objekt) where T : DBObject
        {
            if (objekt.Database != null)
                return objekt;
            objekt.Database = this;
            objekt.Handle = new Handle(_nächsterHandle++);
            Objekte[objekt.Handle.Value] = objekt;
            AlleObjekte[objekt.Handle.Value] = new WeakReference<DBObject>(objekt);
            ObjectAppended?.Invoke(this, new ObjectEventArgs(objekt));
            return objekt;
        }

        internal void MeldeGeändert(DBObject o) => ObjectModified?.Invoke(this, new ObjectEventArgs(o));
        internal void MeldeGelöscht(DBObject o, bool gelöscht) => ObjectErased?.Invoke(this, new ObjectErasedEventArgs(o, gelöscht));

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId LinetypeTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId DimStyleTableId { get; }
        public ObjectId ViewportTableId { get; }
        public ObjectId ViewTableId { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId NamedObjectsDictionaryId { get; }
        public ObjectId LayoutDictionaryId { get; }
        public ObjectId MLStyleDictionaryId { get; }
        public ObjectId CurrentSpaceId { get; set; }
        public ObjectId CurrentViewportTableRecordId { get; }
        public ObjectId Clayer { get; set; }
        public ObjectId Textstyle { get; set; }
        public ObjectId Dimstyle { get; set; }
        public ObjectId Celtype { get; set; }
        public Color Cecolor { get; set; } = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        public LineWeight Celweight { get; set; } = LineWeight.ByLayer;
        public double Dimexo { get; set; } = 0.0625;
        public UnitsValue Insunits { get; set; }
        public bool TileMode { get; set; } = true;
        public void DisableUndoRecording(bool aus) { }
        public MeasurementValue Measurement { get; set; } = MeasurementValue.Metric;
        public int Luprec { get; set; } = 4;
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Elevation { get; set; }
        public string FingerprintGuid { get; } = Guid.NewGuid().ToString("B").ToUpperInvariant();
        public bool LineWeightDisplay { get; set; }
        public double Textsize { get; set; } = 0.2;
        public bool HasUndo => false;
        public bool HasRedo => false;
        public double Ltscale { get; set; } = 1;
        public Point2d Limmin { get; set; }
        public Point2d Limmax { get; set; } = new Point2d(12, 9);
        public string Filename { get; private set; } = "";
        public DwgVersion OriginalFileSavedByVersion { get; private set; } = DwgVersion.Current;
        public DwgVersion OriginalFileVersion => OriginalFileSavedByVersion;
        public Point3d Extmin { get; set; }
        public Point3d Extmax { get; set; }
        public DateTime Tduupdate { get; private set; } = DateTime.Now;
        public LayerManager.LayerFilterTree LayerFilters { get; set; } = new LayerManager.LayerFilterTree();

        /// <summary>Der Graph der externen Referenzen; der Stand-in lädt keine, die Zeichnung ist allein.</summary>
        public XrefGraph GetHostDwgXrefGraph(bool mitGhosts) => new XrefGraph(new XrefGraphNode { Name = System.IO.Path.GetFileNameWithoutExtension(Filename), Database = this, XrefStatus = XrefStatus.Resolved });

        /// <summary>
        /// Of these events this stub can raise only ObjectAppended, ObjectModified, ObjectErased,
        /// BeginSave and BeginInsert; the others are never raised, whereas Teigha raises them as
        /// objects are opened, unappended or reappended, the file is opened or saved, or system
        /// variables change.
        /// </summary>
        public event ObjectEventHandler ObjectAppended;
        public event ObjectEventHandler ObjectModified;
        public event ObjectEventHandler ObjectOpenedForModify;
        public event ObjectEventHandler ObjectUnappended;
        public event ObjectEventHandler ObjectReappended;
        public event ObjectErasedEventHandler ObjectErased;
        public event DatabaseIOEventHandler BeginSave;
        public event DatabaseIOEventHandler SaveComplete;
        public event DatabaseIOEventHandler DwgFileOpened;
        public event BeginInsertEventHandler BeginInsert;
        public event SystemVariableChangingEventHandler SystemVariableWillChange;
        public event SystemVariableChangedEventHandler SystemVariableChanged;

        /// <summary>
        /// The erzeugen flag is ignored: an unknown handle always throws InvalidKey here, whereas
        /// Teigha creates an ObjectId for the handle when that flag is true.
        /// </summary>
        public ObjectId GetObjectId(bool erzeugen, Handle handle, int reserviert) =>
            Objekte.TryGetValue(handle.Value, out var o) ? o.ObjectId : throw new Runtime.Exception(ErrorStatus.InvalidKey);

        public bool TryGetObjectId(Handle handle, out ObjectId id)
        {
            id = Objekte.TryGetValue(handle.Value, out var o) ? o.ObjectId : ObjectId.Null;
            return !id.IsNull;
        }

        /// <summary>DWG-Dateien kann der Stand-in nicht lesen.</summary>
        /// <summary>DXF-Dateien liest der Stand-in so wenig wie DWG-Dateien.</summary>
        public void DxfIn(string datei, string protokoll) => ReadDwgFile(datei, System.IO.FileShare.Read, false, protokoll);

        public void ReadDwgFile(string datei, System.IO.FileShare freigabe, bool konvertieren, string passwort)
        {
            if (!System.IO.File.Exists(datei))
                throw new Runtime.Exception(ErrorStatus.FileSharingViolation, datei);
            throw new Runtime.Exception(ErrorStatus.UnknownFileType, datei);
        }

        public void ReadDwgFile(string datei, FileOpenMode modus, bool konvertieren, string passwort) =>
            ReadDwgFile(datei, System.IO.FileShare.Read, konvertieren, passwort);

        /// <summary>DWG-Dateien kann der Stand-in nicht schreiben; er meldet nur Anfang und Ende.</summary>
        public void SaveAs(string datei, DwgVersion version)
        {
            BeginSave?.Invoke(this, new DatabaseIOEventArgs(datei));
            throw new Runtime.Exception(ErrorStatus.NotImplementedYet, datei);
        }

        public void SaveAs(string datei, bool bak, DwgVersion version, object sicherheit) => SaveAs(datei, version);
        public void SaveAs(string datei, DwgVersion version, bool bak) => SaveAs(datei, version);

        public void DxfOut(string datei, int genauigkeit, DwgVersion version) => SaveAs(datei, version);

        /// <summary>
        /// Audit(bool, bool) does nothing, and Audit(AuditInfo) only counts the model space
        /// entities, whereas Teigha checks the database for errors and repairs them when asked.
        /// </summary>
        public void Audit(bool reparieren, bool melden) { }
        public void Audit(AuditInfo info) => info.NumEntities = Modellbereich().Count();

        /// <summary>
        /// StartUndoRecord, Undo and Redo do nothing, DisableUndoRecording ignores its argument,
        /// and HasUndo and HasRedo are always false, whereas Teigha records changes so that they
        /// can be undone and redone.
        /// </summary>
        public void StartUndoRecord() { }
        public void Undo() { }
        public void Redo() { }

        public void ReclaimMemoryFromErasedObjects(ObjectIdCollection ids)
        {
            foreach (var id in ids)
                Objekte.Remove(id.Handle.Value);
        }

        /// <summary>Fügt die Objekte einer anderen Datenbank als Block mit dem Namen ein.</summary>
        public ObjectId Insert(string blockName, Database quelle, bool erhalten)
        {
            // Only the model space entities of quelle are cloned into the new block, and erhalten
            // is ignored; unlike Teigha, the source's layers, styles and other table records are
            // not brought over.
            BeginInsert?.Invoke(this, new BeginInsertEventArgs(quelle));
            var block = new BlockTableRecord { Name = blockName };
            var id = ((BlockTable)BlockTableId.Objekt).Add(block);
            foreach (var e in quelle.Modellbereich().Select(i => (Entity)i.Objekt))
                block.AppendEntity((Entity)e.Clone());
            return id;
        }

        public void Insert(Matrix3d transformation, Database quelle, bool erhalten)
        {
            // Unlike the overload with a block name, this one raises no BeginInsert, and like it,
            // it copies only model space entities without the source's table records.
            var ziel = (BlockTableRecord)CurrentSpaceId.Objekt;
            foreach (var e in quelle.Modellbereich().Select(i => (Entity)i.Objekt))
                ziel.AppendEntity(e.GetTransformedCopy(transformation));
        }

        /// <summary>Schreibt die Objekte in eine neue Datenbank.</summary>
        public Database Wblock(ObjectIdCollection ids, Point3d basis)
        {
            var db = new Database(true, true);
            var ziel = (BlockTableRecord)db.CurrentSpaceId.Objekt;
            foreach (var id in ids)
                if (id.Objekt is Entity e)
                    ziel.AppendEntity(e.GetTransformedCopy(Matrix3d.Displacement(-basis.GetAsVector())));
            return db;
        }

        public void Wblock(Database ziel, ObjectIdCollection ids, Point3d basis, DuplicateRecordCloning art)
        {
            // The DuplicateRecordCloning argument is ignored; only entities are copied, moved by
            // minus the base point, into the target's current space.
            var raum = (BlockTableRecord)ziel.CurrentSpaceId.Objekt;
            foreach (var id in ids)
                if (id.Objekt is Entity e)
                    raum.AppendEntity(e.GetTransformedCopy(Matrix3d.Displacement(-basis.GetAsVector())));
        }

        public Database Wblock() => Wblock(new ObjectIdCollection(Modellbereich().ToArray()), Point3d.Origin);

        public void WblockCloneObjects(ObjectIdCollection ids, ObjectId besitzer, IdMapping abbildung, DuplicateRecordCloning art, bool verzögern)
        {
            var ziel = besitzer.Objekt;
            foreach (var id in ids)
            {
                var kopie = id.Objekt.Clone();
                if (ziel is BlockTableRecord btr && kopie is Entity e)
                    btr.AppendEntity(e);
                else if (ziel is SymbolTable t && kopie is SymbolTableRecord r)
                {
                    // A record whose name already exists is mapped to the existing record whatever
                    // art says, so Replace and MangleName act like Ignore here, unlike Teigha,
                    // which overwrites or renames the record.
                    if (t.Has(r.Name))
                    {
                        abbildung.Paare[id] = t[r.Name];
                        continue;
                    }
                    t.Add(r);
                }
                else
                    ziel.Database.Registriere(kopie);
                abbildung.Paare[id] = kopie.ObjectId;
            }
        }

        public void DeepCloneObjects(ObjectIdCollection ids, ObjectId besitzer, IdMapping abbildung, bool verzögern) =>
            WblockCloneObjects(ids, besitzer, abbildung, DuplicateRecordCloning.Ignore, verzögern);

        internal IEnumerable<ObjectId> Modellbereich() => ((BlockTable)BlockTableId.Objekt)[BlockTableRecord.ModelSpace].Objekt is BlockTableRecord m ? m : Enumerable.Empty<ObjectId>();

        public override void Dispose() { base.Dispose(); }
    }

    public class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
        public static HostApplicationServices Current { get; set; } = new HostApplicationServices();
        /// <summary>
        /// Only the name as given is checked, and an empty string comes back if that file does not
        /// exist, with no search of the drawing's folder or support paths as Teigha's host services
        /// do.
        /// </summary>
        public virtual string FindFile(string datei, Database db, FindFileHint hinweis) => System.IO.File.Exists(datei) ? datei : "";
        public int GRIPSIZE { get; set; } = 5;
        public int GRIPOBJLIMIT { get; set; } = 100;
        public short GRIPCOLOR { get; set; } = 150;
        public short GRIPHOVER { get; set; } = 11;
        public short GRIPHOT { get; set; } = 12;
    }

    public enum FindFileHint { Default, kDefault = Default, FontFile, CompiledShapeFile, TrueTypeFontFile, EmbeddedImageFile, XRefDrawing, PatternFile, ARXApplication, FontMapFile }

    public class TransactionManager
    {
        private readonly Database _db;
        private readonly Stack<Transaction> _offen = new Stack<Transaction>();
        internal TransactionManager(Database db) { _db = db; }
        public Transaction TopTransaction => _offen.Count > 0 ? _offen.Peek() : null;
        public int NumberOfActiveTransactions => _offen.Count;
        public Transaction StartTransaction() { var t = new Transaction(this); _offen.Push(t); return t; }
        public Transaction StartOpenCloseTransaction() => StartTransaction();
        internal void Ende(Transaction t) { if (_offen.Count > 0 && _offen.Peek() == t) _offen.Pop(); }
        /// <summary>
        /// Both overloads ignore the mode and gelöschte: the object is returned even when erased
        /// and is not made write-enabled, and a null id gives null instead of an exception, unlike
        /// Transaction.GetObject here and Teigha, which opens it for the given mode.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode modus) => id.Objekt;
        public DBObject GetObject(ObjectId id, OpenMode modus, bool gelöschte) => id.Objekt;
        public void AddNewlyCreatedDBObject(DBObject o, bool addToTransaction) { }
        public void QueueForGraphicsFlush() { }
    }

    /// <summary>Eine Transaktion; der Stand-in schreibt sofort und nimmt bei Abort nichts zurück.</summary>
    public class Transaction : IDisposable
    {
        private readonly TransactionManager _manager;
        internal Transaction(TransactionManager manager) { _manager = manager; }
        public TransactionManager TransactionManager => _manager;
        public bool IsDisposed { get; private set; }

        public DBObject GetObject(ObjectId id, OpenMode modus) => GetObject(id, modus, false);

        public DBObject GetObject(ObjectId id, OpenMode modus, bool gelöschte)
        {
            if (id.IsNull)
                throw new Runtime.Exception(ErrorStatus.InvalidInput);
            if (id.IsErased && !gelöschte)
                throw new Runtime.Exception(ErrorStatus.WasErased);
            id.Objekt.IsWriteEnabled = modus == OpenMode.ForWrite;
            return id.Objekt;
        }

        public DBObject GetObject(ObjectId id, OpenMode modus, bool gelöschte, bool gesperrte) => GetObject(id, modus, gelöschte);

        /// <summary>
        /// This does nothing; an object already belongs to the database once it is added to a table
        /// or block, whereas Teigha ties a new object to the transaction so that aborting it
        /// removes the object again.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject o, bool addToTransaction) { }
        public void Commit() { Dispose(); }
        public void Abort() { Dispose(); }
        public void Dispose() { IsDisposed = true; _manager.Ende(this); }
    }


    public enum XrefStatus { NotAnXref, Resolved, Unloaded, Unreferenced, FileNotFound, Unresolved }

    public class GraphNode
    {
        internal readonly List<GraphNode> Ausgänge = new List<GraphNode>();
        public int NumOut => Ausgänge.Count;
        public GraphNode Out(int i) => Ausgänge[i];
    }

    public class XrefGraphNode : GraphNode
    {
        public string Name { get; set; }
        public Database Database { get; set; }
        public XrefStatus XrefStatus { get; set; }
        public ObjectId BlockTableRecordId { get; set; }
    }

    public class XrefGraph
    {
        public XrefGraph(GraphNode wurzel) { RootNode = wurzel; }
        public GraphNode RootNode { get; }
        public int NumNodes => 1;
    }
}
