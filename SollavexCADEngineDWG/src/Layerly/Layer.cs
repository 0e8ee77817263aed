/*
 * Wraps the Teigha layer table of the working database in static helpers that look up, create,
 * rename, recolour, switch, lock, freeze and erase layers by name or ObjektID. Each helper opens
 * its own transaction on HostApplicationServices.WorkingDatabase, so helpers that call other
 * helpers nest transactions inside the outer one. Failures are almost never thrown to the caller:
 * they are reported through Fehler.Info and the method returns a default value such as "", false,
 * an empty list or a fresh ObjektID. A Layer instance adds a cached name used for equality and
 * hashing, an ID that the Name and Farbe properties resolve against the database, and per-instance
 * caches of block and property-set names.
 */
namespace Sollavex.CAD.EngineDWG.Layerly
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Gemeinsam.Allgemein;
    using Gemeinsam.Allgemein.Dummy;
    using CAD.EngineDWG.Elemente.Eigenschaften;
    using CAD.EngineDWG.Modus;
    using Elemente;
    using Gemeinsam.Logbuch;
    using Teigha.Colors;
    using Teigha.DatabaseServices;
    using Teigha.LayerManager;
    using Teigha.Runtime;
    using Color = Teigha.Colors.Color;
    using Exception = Teigha.Runtime.Exception;

    #endregion

    /// <summary>
    /// Eine Abstraktion der Teigha Funktionen
    /// Es wird immer die Layer Struktur benutzt
    /// </summary>
    public class Layer : IDisposable
    {
        #region Felder

        /// <summary>
        /// The four characters a layer name must not contain; IstGültig(string) rejects names with
        /// any of them and KorrigiereName replaces them, while MacheNamenGültig keeps its own
        /// literal copy of the same set.
        /// </summary>
        public const string VerboteneZeichen = ":/|.";

        /// <summary>
        /// Cached layer name, written only by SetzeName(string) and the Name setter; Equals,
        /// GetHashCode and GibName() read this field, never the database.
        /// </summary>
        private string _name;

        /// <summary>
        /// Per-instance cache filled lazily by GibMengeNamen; an empty list means not loaded yet,
        /// so an empty query result is fetched again on every call.
        /// </summary>
        private List<string> _mengeBlockNamen;

        private List<string> _mengeEigenschaftsatzNamen;

        private ObjektID pObjektId;

        #endregion

        #region Interfaces

        /// <summary>
        /// Returns the same list as the static GibLayerElemente, covering every layer of the
        /// working database, not just this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<LayerElement> LayerListe()
        {
            return GibLayerElemente();
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Gibt die ID des Layers
        /// </summary>
        public ObjektID ObjektID
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return pObjektId; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { pObjektId = value; }
        }


        /// <summary>
        ///     Layerfarbe
        /// </summary>
        public Farbe Farbe
        {
            // Read straight from the layer record on each access; no colour is cached in the
            // instance.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return GibFarbe(ObjektID); }

            // SetzeFarbe resolves its target through GibID by name, so the string form of this
            // instance's ObjektID is what gets looked up.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetzeFarbe((string) ObjektID, value); }
        }


        /// <summary>
        ///     Layername
        /// </summary>
        public string Name
        {
            // Reads the current record name through GibName(ObjektID), which gives "" when the ID
            // is null or the record cannot be read; this may differ from the cached _name returned
            // by GibName().
            [MethodImpl(MethodImplOptions.NoInlining)] get { return GibName(ObjektID); }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // SetzeName does nothing when the ID is null or IstNull, so for an unbound Layer
                // only the cached name below changes.
                SetzeName(ObjektID, value);

                // The database rename happens first, and the cache follows afterwards. If
                // the record does not carry the new name afterwards, _name keeps its old value.
                if (ObjektID == null || ObjektID.IstNull || GibName(ObjektID) == value)
                    _name = value;
            }
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Both name caches start empty, so the first GibMengeNamen call for either type queries
        /// the drawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Layer()
        {
            _mengeBlockNamen = new List<string>();

            _mengeEigenschaftsatzNamen = new List<string>();
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Only empties the two name caches, so the next GibMengeNamen call queries the drawing
        /// again; no database object or transaction is held by the instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            _mengeBlockNamen.Clear();

            _mengeEigenschaftsatzNamen.Clear();
        }

        #endregion


        #region Überladene Operatoren

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(Layer vergleiche, Layer mit)
        {
            // A null left side equals only a null right side, for both == and !=.
            if ((object) vergleiche == null)
                return (object) mit == null;

            // Delegates to Equals, so two Layer instances compare equal when their cached _name
            // strings match, whatever their ObjektID.
            return vergleiche.Equals(mit);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(Layer vergleiche, Layer mit)
        {
            // Mirror of operator ==: a null left side is unequal only to a non-null right side.
            if ((object) vergleiche == null)
                return (object) mit != null;

            return !vergleiche.Equals(mit);
        }


        /// <summary>
        /// Equal only for the exact same runtime type and an ordinal match of the cached _name; two
        /// Layers that never had a name set (both null) are equal, and "Wand" differs from "wand".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object mit)
        {
            return mit != null && GetType() == mit.GetType() && _name == ((Layer) mit)._name;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // The hash depends on _name. A freshly constructed Layer whose name was never set
            // hashes to 0. Changing the name while the instance sits in a
            // hash set or dictionary key breaks the lookup.
            return _name?.GetHashCode() ?? 0;
        }

        #endregion

        #region Zustände des Layers

        /// <summary>
        ///     Hilfsfunktion. Setzt einen Layer an bzw. aus.
        ///     Entspricht der Einstellung  "Ein/Ausschalten"
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void An(string name, bool an)
        {
            // Resolves the name first so a missing layer returns early without touching any flag.
            var layerId = GibID(name);

            if (layerId.IstNull) return;

            // Current frozen and locked states are read and written back unchanged, so only the
            // on/off flag actually changes; each state read opens its own transaction.
            _setzeEigenschaften(name, an, IstGefroren(layerId), IstGesperrt(layerId));
        }

        #endregion

        #region Informationen zum Layer

        /// <summary>
        ///     Gibt den Layername zurück
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GibName()
        {
            // Returns the cached name only; it does not query the database and is null until a
            // name has been set.
            return _name;
        }

        /// <summary>
        ///     Holt daten aus dem Layer
        /// </summary>
        /// <returns>Layername</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GibName(ObjektID layerId)
        {
            // Stays "" when the ID is null or IstNull, when the object is not a readable
            // LayerTableRecord, or when an exception is logged.
            var name = "";

            if ((layerId != null) && !layerId.IstNull)
            {
                using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                )
                {
                    try
                    {
                        // The pattern match rejects IDs of non-layer objects, which fall into the
                        // else branch and are logged.
                        if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForRead) is LayerTableRecord data &&
                            data.IsReadEnabled)
                        {
                            name = data.Name;
                        }
                        else
                        {
                            Fehler.Info("Konnte kein Layerrecord bekommen!");
                        }
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info("Es gibt Problem mit der Funktion: GibName!",
                            e, true);
                    }
                }
            }

            return name;
        }


        /// <summary>
        ///     Holt die Layernamen
        /// </summary>
        /// <returns>Liste mit Layernamen</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GibNamen()
        {
            // Collects names in layer-table iteration order; unreadable records are logged and
            // skipped, so the list may be shorter than the table.
            var namen = new List<string>();

            var database = HostApplicationServices.WorkingDatabase;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    if (transaction.GetObject(database.LayerTableId, OpenMode.ForRead) is LayerTable layerTable &&
                        layerTable.IsReadEnabled)
                    {
                        // Each record is opened individually inside the same read transaction,
                        // which is never committed because nothing is written.
                        foreach (var objId in layerTable)
                        {
                            if (transaction.GetObject(objId, OpenMode.ForRead) is LayerTableRecord layerTableRecord &&
                                layerTableRecord.IsReadEnabled)
                                namen.Add(layerTableRecord.Name);
                            else
                                Fehler.Info("Konnte kein Layerrecord bekommen!");
                        }
                    }
                    else
                    {
                        Fehler.Info("Konnte kein Layertable bekommen!");
                    }
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                }


                return namen;
            }
        }

        /// <summary>
        ///     Ermittelt eine Block- bzw Eigenschaftssatzmenge
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<string> GibMengeNamen(string layerName, Elemente.Menge.Typ mengenTyp)
        {
            // A new Zeichnung is created on every call, even when a cached list is returned.
            var zeichnung = new Zeichnung();

            var liste = new List<string>();

            switch (mengenTyp)
            {
                case Elemente.Menge.Typ.BLOCK:
                {
                    // The cache is not keyed by layerName: once filled, later calls return the
                    // stored list whatever layer name is passed, until Dispose clears it.
                    if (_mengeBlockNamen.Count == 0)
                        _mengeBlockNamen = zeichnung.GibAlle_BlockNamen_AufLayer(layerName);


                    return _mengeBlockNamen;
                }
                case Elemente.Menge.Typ.EIGENSCHAFTSSATZ:
                {
                    // Same lazy rule as the block branch: the property-set list is fetched only
                    // while the cached list is empty.
                    if (_mengeEigenschaftsatzNamen.Count == 0)
                        _mengeEigenschaftsatzNamen = zeichnung.GibAlle_ADTeigenschaftsSatzNamen_AufLayer(layerName);

                    return _mengeEigenschaftsatzNamen;
                }
                default:
                {
                    // Any other Menge.Typ value logs a prompt and returns a new empty list without
                    // touching either cache.
                    Fehler.Info("Bitte wählen Sie die Typ der Menge.");

                    return liste;
                }
            }
        }

        /// <summary>
        ///     Ermittelt den aktuellen Layer
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID GibAktuellen()
        {
            // Clayer is the working database's current-layer ID; it is only wrapped, not opened or
            // validated.
            return ObjektID.Gib(HostApplicationServices.WorkingDatabase.Clayer);
        }

        /// <summary>
        ///     Gibt den Namen des aktuellen Layers
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GibNameDesAktuellenLayers()
        {
            return GibName(ObjektID.Gib(HostApplicationServices.WorkingDatabase.Clayer));
        }

        /// <summary>
        ///     Ermittelt die Id des gegebenen Layers
        /// </summary>
        /// <param name="layerName">Layername</param>
        /// <returns>LayerId</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID GibID(string layerName)
        {
            // Starts with a fresh ObjektID that is returned unchanged when the table cannot be
            // read or the name lookup throws.
            var id = new ObjektID();

            var database = HostApplicationServices.WorkingDatabase;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    // Looks the name up with the layer table indexer; IstVorhanden(string) and
                    // _setzeLayerEigenschaften use the same indexer lookup.
                    if (transaction.GetObject(database.LayerTableId, OpenMode.ForRead) is LayerTable layertable &&
                        layertable.IsReadEnabled)
                        id = ObjektID.Gib(layertable[layerName]);
                    else
                        Fehler.Info("Die angefragte Layertabelle ist null!");
                }
                catch (System.Exception e)
                {
                    // A failed lookup is logged under the text of GibName, so log entries from
                    // this method carry that name.
                    Fehler.Info(
                        "Es gibt Problem mit der Funktion: GibName!", e,
                        true);
                }
            }

            return id;
        }

        /// <summary>
        ///     Gibt eine liste mit den ObjektIds aller Layers
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ObjektID> GibIDs()
        {
            // Wraps every entry of the layer table in table order, including any records the table
            // enumerator yields without opening them.
            var layerIds = new List<ObjektID>();

            var database = HostApplicationServices.WorkingDatabase;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    if (transaction.GetObject(database.LayerTableId, OpenMode.ForRead) is LayerTable layertable &&
                        layertable.IsReadEnabled)
                    {
                        foreach (var objektId in layertable) layerIds.Add(ObjektID.Gib(objektId));
                    }
                    else
                    {
                        Fehler.Info("Konnte kein Layertable bekommen!");
                    }
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                }


                return layerIds;
            }
        }

        /// <summary>
        ///     Holt die ObjektId der Layers das ObjektId gehört
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ObjektID> GibIDs(List<ObjektID> elementIds)
        {
            // Maps each element to its layer and keeps only the first occurrence, so the result is
            // ordered by first appearance; for elements A, B, C on layers L1, L2, L1 the result is
            // L1, L2.
            var layerIds = new List<ObjektID>();

            foreach (var objektId in elementIds)
            {
                var layerId = GibIDVonObjekt(objektId);

                // Duplicate detection relies on ObjektID's own Equals; elements that cannot be
                // read contribute the default ObjektID returned by GibIDVonObjekt.
                if (!layerIds.Contains(layerId)) layerIds.Add(layerId);
            }

            return layerIds;
        }

        /// <summary>
        ///     Holt Daten aus den Layer von dem gegebenen Objekt
        /// </summary>
        /// <param name="objektId">Objekt Id</param>
        /// <returns>Layername</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GibNameVonObjekt(ObjektID objektId)
        {
            // Returns "" for a null or IstNull ID, for a non-entity object, or after a logged
            // exception.
            var name = "";

            if ((objektId != null) && !objektId.IstNull)
            {
                using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                )
                {
                    try
                    {
                        // Only Entity objects carry a layer, so IDs of other database objects fall
                        // into the else branch.
                        if (transaction.GetObject(objektId.GibObjectID(), OpenMode.ForRead) is Entity data &&
                            data.IsReadEnabled)
                        {
                            name = data.Layer;
                        }
                        else
                        {
                            Fehler.Info("Die angefragte Objektdata ist null!");
                        }
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(
                            "Es gibt ein Problem mit der Funktion: GibIDVonObjekt!",
                            e, true);
                    }
                }
            }

            return name;
        }

        /// <summary>
        ///     Holt den LayerId von der Objekt
        /// </summary>
        /// <param name="objektId">Objekt Id</param>
        /// <returns>LayerId</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID GibIDVonObjekt(ObjektID objektId)
        {
            // Same path as GibNameVonObjekt but returns the entity's LayerId wrapped in an
            // ObjektID instead of the layer name.
            var layerId = new ObjektID();

            if ((objektId != null) && !objektId.IstNull)
            {
                using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                )
                {
                    try
                    {
                        if (transaction.GetObject(objektId.GibObjectID(), OpenMode.ForRead) is Entity data &&
                            data.IsReadEnabled)
                        {
                            layerId = ObjektID.Gib(data.LayerId);
                        }
                        else
                        {
                            Fehler.Info("Die angefragte Objektdata ist null!");
                        }
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(
                            "Es gibt ein Problem mit der Funktion: GibIDVonObjekt!",
                            e, true);
                    }
                }
            }

            return layerId;
        }


        /// <summary>
        ///     Hilfsfunktion, holt sich die Referenz auf den Layereintrag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static LayerTableRecord GibEintrag(ObjektID objektId)
        {
            // Returns null when the ID is null or IstNull, when the table is not readable, or when
            // the ID does not belong to a LayerTableRecord (the as cast yields null).
            LayerTableRecord layerEintrag = null;

            if ((objektId != null) && !objektId.IstNull)
            {
                var database = HostApplicationServices.WorkingDatabase;

                using (var transaction = database.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // The layer table is opened only as a readability gate before the record
                        // itself is fetched.
                        if (transaction.GetObject(database.LayerTableId, OpenMode.ForRead) is LayerTable layertable &&
                            layertable.IsReadEnabled)
                            layerEintrag =
                                transaction.GetObject(objektId.GibObjectID(), OpenMode.ForRead) as LayerTableRecord;
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(e, true);
                    }
                }
            }

            return layerEintrag;
        }


        /// <summary>
        ///     Holt die Farbe des Layers
        /// </summary>
        /// <param name="layerId">LayerId</param>
        /// <returns>Layerfarbe</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Farbe GibFarbe(ObjektID layerId)
        {
            // Starts from a default Farbe, which is what callers get for a null ID, a non-layer
            // object or a logged exception.
            Farbe color = new Farbe();

            using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    if ((layerId != null) && !layerId.IstNull)
                    {
                        // The record is opened for write and the transaction is committed,
                        // although only the Color value is read and converted through Farbe.Gib.
                        if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForWrite) is LayerTableRecord layer &&
                            layer.IsWriteEnabled)
                            color = Farbe.Gib(layer.Color);
                    }
                    else
                    {
                        // The null branch still reaches Commit below; only an exception leads to
                        // Abort.
                        Fehler.Info("Das ObjektID ist null!" + layerId);
                    }

                    transaction.Commit();
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                    transaction.Abort();
                }
            }


            return color;
        }

        /// <summary>
        ///     Hilfsfunktion, gibt alle Layerelement-Informationen zurück.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<LayerElement> GibLayerElemente()
        {
            // Builds one LayerElement per readable record with on (negated IsOff), frozen, locked
            // and ID, and marks the current layer.
            List<LayerElement> layerElemente = new List<LayerElement>();

            // The current layer name is fetched in its own transaction before the main one starts,
            // then compared against each record.
            string aktuellerLayername = GibNameDesAktuellenLayers();

            var database = HostApplicationServices.WorkingDatabase;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    if (transaction.GetObject(database.LayerTableId, OpenMode.ForRead) is LayerTable layertable &&
                        layertable.IsReadEnabled)
                        foreach (var id in layertable)
                            if (transaction.GetObject(id, OpenMode.ForRead) is LayerTableRecord layer &&
                                layer.IsReadEnabled)
                            {
                                // Aktuell uses an ordinal, case-sensitive comparison, so only an
                                // exact name match marks the element as current; with current
                                // layer "0", only the record named "0" gets Aktuell = true.
                                var attribute = new LayerElement(layer.Name, !layer.IsOff, layer.IsFrozen,
                                    layer.IsLocked,
                                    ObjektID.Gib(layer.ObjectId))
                                {
                                    Aktuell = string.CompareOrdinal(aktuellerLayername, layer.Name) == 0
                                };


                                layerElemente.Add(attribute);
                            }
                            else
                            {
                                Fehler.Info("Konnte kein Record bekommen.");
                            }
                    else
                        Fehler.Info("Das angefragte LayerTable ist null!");
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                }
            }


            return layerElemente;
        }

        /// <summary>
        ///     Hole vorhandene oder erzeuge den Layer
        /// </summary>
        /// <param name="layerName">Layername</param>
        /// <returns>LayerId</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID GibOderErzeuge(string layerName)
        {
            // Returns the existing ID when the raw name resolves, otherwise whatever Erzeuge
            // produces, including its default ID on failure.
            var objectId = new ObjektID();

            using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
            )
            {
                try
                {
                    // Erzeuge runs KorrigiereName before its own lookup, so a raw name that GibID
                    // cannot find may still resolve to an existing layer under the corrected name
                    // instead of creating a new one.
                    objectId = GibID(layerName);
                    // GibID already returns a non-null ObjektID. Erzeuge opens its own
                    // transaction, nested in the outer one, which is committed afterwards.
                    if ((objectId == null) || objectId.IstNull) objectId = Erzeuge(layerName);

                    transaction.Commit();
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                }
            }

            return objectId;
        }

        #endregion

        #region Ermittlungsfunktionen

        /// <summary>
        ///     Fügt die Layer ein wenn er nicht da ist. Ansonsten, holt den Layer.
        ///     Fügt es den generelle Layer
        /// </summary>
        /// <param name="name">Layername</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID Erzeuge(string name)
        {
            // Forwards with the second flag false; creation follows the same path either way.
            return Erzeuge(name, false);
        }

        /// <summary>
        ///     Fügt die Layer ein wenn er nicht da ist. Ansonsten, holt den Layer.
        ///     Fügt den temporäre Layer
        /// </summary>
        /// <param name="name">Layername</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID Erzeuge(string name, bool layerneu)
        {
            // A null or empty name skips everything and returns this default ID after logging.
            var objektId = new ObjektID();

            if (!string.IsNullOrEmpty(name))
            {
                // The name is corrected before the existence check, so both the lookup and the new
                // record use the corrected form.
                name = KorrigiereName(name);

                // An existing layer returns early, which also skips the console commands further
                // down.
                if (IstVorhanden(name))
                {
                    objektId = GibID(name);

                    return objektId;
                }

                var database = HostApplicationServices.WorkingDatabase;

                using (var transaction = database.TransactionManager.StartTransaction())
                {
                    try
                    {
                        if (transaction.GetObject(database.LayerTableId, OpenMode.ForWrite) is LayerTable layertable &&
                            layertable.IsWriteEnabled)
                        {
                            // The record is added to the table first and then registered with the
                            // transaction; the ID is read only after both steps, once the record
                            // belongs to the database.
                            var layer = new LayerTableRecord {Name = name};
                            layertable.Add(layer);

                            transaction.AddNewlyCreatedDBObject(layer, true);

                            objektId = ObjektID.Gib(layer.Id);
                        }
                        else
                        {
                            Fehler.Info("Die angefragte Layertabelle ist null!");
                        }


                        // Commit runs even when the table was not writable; in that case nothing
                        // was added and objektId stays default.
                        transaction.Commit();
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info("Es gibt ein Problem mit der Funktion: Erzeuge!", e,
                            true);
                        transaction.Abort();
                    }
                }


                // Runs after the transaction has ended, and also after a failed creation, whenever
                // the editor form reports the control as in the editor.
                if (CADengineService.GibSingleton().CADeditorForm.IstControlInEditor)
                {
                    Konsole.FühreAus("(setvar \"lunits\" 4)");
                    Konsole.FühreAus("(setvar \"luprec\" 4)");
                }
            }
            else
            {
                Fehler.Info("Der Layername ist null.");
            }

            return objektId;
        }

        /// <summary>
        ///     Prüfung ob der angesprochene Layer eingeschaltet ist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstAn(ObjektID layerId)
        {
            // Returns false for a null ID, an unreadable record or a logged exception, so false
            // does not tell an off layer from an unknown one.
            bool isOn = false;

            if ((layerId != null) && !layerId.IstNull)
                using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                )
                {
                    try
                    {
                        if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForRead) is LayerTableRecord layer &&
                            layer.IsReadEnabled)
                            isOn = !layer.IsOff;
                        else
                            Fehler.Info("Die angefragte Objektdata ist null!");
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(e, true);
                    }
                }

            return isOn;
        }

        /// <summary>
        ///     Prüfung ob der angesprochene Layer gefroren ist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstGefroren(ObjektID layerId)
        {
            bool isFrozen = false;

            if ((layerId != null) && !layerId.IstNull)
                using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                )
                {
                    try
                    {
                        // The two extra arguments are openErased false and forceOpenOnLockedLayer
                        // true; erased records are not opened, so they end in the else branch or
                        // the catch.
                        if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForRead, false, true) is
                                LayerTableRecord layer &&
                            layer.IsReadEnabled)
                            isFrozen = layer.IsFrozen;
                        else
                            Fehler.Info("Das angefragte Layer ist null!");
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(e, true);
                    }
                }

            return isFrozen;
        }

        /// <summary>
        ///     Prüfung ob der angesprochene Layer gesperrt ist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstGesperrt(ObjektID layerId)
        {
            bool isLocked = false;

            if ((layerId != null) && !layerId.IstNull)
                using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                )
                {
                    try
                    {
                        // Same read path and default as IstGefroren; a false result also covers
                        // null IDs and failed reads.
                        if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForRead, false, true) is
                                LayerTableRecord layer &&
                            layer.IsReadEnabled)
                            isLocked = layer.IsLocked;
                        else
                            Fehler.Info("Das angefragte Layer ist null!");
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(e, true);
                    }
                }

            return isLocked;
        }

        /// <summary>
        ///     Prüfung ob der angesprochene Layer zum aktiven Dokument gehört.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstVorhanden(string layerName)
        {
            // Existence is decided by the indexer lookup below; when it throws, the exception is
            // logged and false is returned.
            bool istVorhanden = false;

            var database = HostApplicationServices.WorkingDatabase;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    // The table is opened for write and the transaction committed, although only a
                    // lookup is performed.
                    if (transaction.GetObject(database.LayerTableId, OpenMode.ForWrite) is LayerTable layertable &&
                        layertable.IsWriteEnabled)
                        istVorhanden = IstVorhanden(ObjektID.Gib(layertable[layerName]));
                    else
                        Fehler.Info("Die angefragte Objektdata ist null!");

                    transaction.Commit();
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                    transaction.Abort();
                }
            }


            return istVorhanden;
        }

        /// <summary>
        ///     Prüfung ob der angesprochene Layer zum aktiven Dokument gehört.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstVorhanden(ObjektID layerId)
        {
            // Only checks that the ID is not IstNull; whether the record has been erased is what
            // IstGültig(ObjektID) checks.
            return !layerId.IstNull;
        }

        /// <summary>
        ///     Prüft das es keine ungültigen Zeichen in den Namen gibt, 
        ///     Prüft ob es wirklich ein Namen gibt ansonsten gibt es true Wert als Ergebnis zurück.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstGültig(string layerName)
        {
            // Null or empty names are invalid from the start, and the loop then stops at the first
            // forbidden character; "Wand.Nord" is invalid because of the '.', while "Wand Nord"
            // passes.
            bool gültig = !string.IsNullOrEmpty(layerName);

            // The loop condition includes gültig, so scanning ends as soon as one forbidden
            // character is found.
            for (int a = 0; a < VerboteneZeichen.Length && gültig; a++)
                gültig = gültig && !layerName.Contains(VerboteneZeichen[a].ToString());

            return gültig;
        }

        /// <summary>
        ///     Prüft ob der gegebene Layer nicht gelöscht ist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstGültig(ObjektID layerId)
        {
            // True only when the record can be opened and is not erased; null IDs and failed reads
            // give false.
            bool gültig = false;

            if ((layerId != null) && !layerId.IstNull)
                using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                )
                {
                    try
                    {
                        // With openErased false an erased record is not opened here, so it ends in
                        // the else branch or the catch and stays false.
                        if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForRead, false, true) is
                                LayerTableRecord layer &&
                            layer.IsReadEnabled)
                            gültig = !layer.IsErased;
                        else
                            Fehler.Info("Der angeforderte Layer ist null!");
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(e, true);
                    }
                }

            return gültig;
        }

        /// <summary>
        ///     kontrolliert, ob im Namen der verbotene zeichens sind. Danach ersetzt er diese zeichens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string KorrigiereName(string layerName)
        {
            // Null and empty names are returned unchanged; otherwise Strings.Ersetze is applied
            // with the forbidden-character set and a space, and the result is trimmed.
            if (!string.IsNullOrEmpty(layerName))
            {
                layerName = Strings.Ersetze(layerName, VerboteneZeichen, ' ');
                layerName = layerName.Trim();
            }

            return layerName;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LöscheObjekteAuf(ObjectId layerTableRecordId, string layerName)
        {
            // Walks a block definition and erases every entity on the named layer, recursing into
            // the definitions behind block references.
            if (layerTableRecordId.IsNull)
                return;

            using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
            )
            {
                try
                {
                    // The ID is opened as a BlockTableRecord despite the parameter name; IDs of
                    // other objects go to the else branch, which logs and aborts.
                    if (transaction.GetObject(layerTableRecordId, OpenMode.ForWrite) is BlockTableRecord block &&
                        block.IsWriteEnabled)
                    {
                        // The layer is resolved once per call, so each recursion level repeats
                        // this lookup in its own transaction.
                        var id = GibID(layerName);

                        foreach (var objId in block)
                        {
                            if (transaction.GetObject(objId, OpenMode.ForWrite) is Entity entity &&
                                entity.IsWriteEnabled)
                            {
                                // Nested definitions are handled first, each in its own
                                // transaction nested inside this one; a definition referenced
                                // several times is visited once per reference.
                                if (entity is BlockReference reference)
                                    LöscheObjekteAuf(reference.BlockTableRecord, layerName);

                                // Comparison uses ObjektID's == between the named layer's ID and
                                // the entity's layer, wrapped the same way.
                                if (id == ObjektID.Gib(entity.LayerId)) entity.Erase();
                            }
                            else
                            {
                                Fehler.Info("Die angefragte Objektdata ist null!");
                            }
                        }

                        // Commits this level's erasures; an exception anywhere in the loop aborts
                        // them all for this level.
                        transaction.Commit();
                    }
                    else
                    {
                        Fehler.Info("Konnte kein Layerrecord bekommen!");
                        transaction.Abort();
                    }
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                    transaction.Abort();
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        [Obsolete("Vorübergehende, nutze Objekt.Lösche(layername)", false)]
        public static void LöscheObjekte(string layerName)
        {
            // Forwards to Objekt.Lösche; the attribute marks the method obsolete but only as a
            // compiler warning, since its second argument is false.
            Objekt.Lösche(layerName);
        }

        /// <summary>
        ///     Entfernt ein Layer
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Lösche(string layerName)
        {
            try
            {
                // Nothing happens when the name does not resolve.
                if (IstVorhanden(layerName))
                {
                    // Sets all three flags false (off, thawed, unlocked) and refreshes the editor
                    // before the layer's objects are removed.
                    Setze(layerName, false, false, false);

                    // Objects on the layer are removed before the record itself is erased in the
                    // transaction below.
                    Objekt.Lösche(layerName);

                    using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                    )
                    {
                        try
                        {
                            // The name is resolved again inside the erase transaction; an already
                            // erased record goes to the logging branch and is not erased twice.
                            var id = GibID(layerName);
                            if (transaction.GetObject(id.GibObjectID(), OpenMode.ForWrite) is LayerTableRecord data &&
                                data.IsWriteEnabled && !data.IsErased)
                                data.Erase();
                            else
                                Fehler.Info("Die angefragte Objektdata ist null!");

                            transaction.Commit();
                        }
                        catch (System.Exception e)
                        {
                            Fehler.Info(e, true);
                            transaction.Abort();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A Teigha exception whose ErrorStatus is 116 is swallowed without a log entry;
                // any other status is logged. Only exceptions raised outside the inner try can
                // reach these handlers.
                if (e.ErrorStatus != (ErrorStatus) 116)
                    Fehler.Info(
                        "Es gibt ein Problem mit der Funktion: Lösche!",
                        e, true);
            }
            catch (System.Exception e)
            {
                Fehler.Info(e, true);
            }
        }

        #endregion

        #region Setze Eigenschaften

        /// <summary>
        /// Setze Layer "Ein" und "Aus"
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Setze(string name, bool an, bool gefroren, bool gesperrt)
        {
            try
            {
                // Flags are written first; the editor switches to selection mode and the drawing
                // refreshes only if that step does not throw, and any exception from the three
                // steps is logged.
                _setzeEigenschaften(name, an, gefroren, gesperrt);
                // Requires the CADengineService singleton and its editor form to be present;
                // otherwise the exception ends in the catch below.
                CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(ModusTyp.Selektieren);
                Zeichnung.AktualisiereMinimal();
            }
            catch (System.Exception e)
            {
                Fehler.Info(e, true);
            }
        }

        /// <summary>
        /// Setze den aktuellen Layer
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetzeAktuellenLayer(ObjektID layerId)
        {
            // Assigns Clayer directly without a transaction; null and IstNull IDs are ignored
            // silently.
            if ((layerId != null) && !layerId.IstNull)
                HostApplicationServices.WorkingDatabase.Clayer = layerId.GibObjectID();
        }

        /// <summary>
        ///     Setzt den Layer 'toggle' ein oder aus.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetzeAn(ObjektID layerId, bool an)
        {
            if ((layerId != null) && !layerId.IstNull)
            {
                var database = HostApplicationServices.WorkingDatabase;

                using (var transaction = database.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // The table must be readable and the ID non-null before the record is
                        // opened for write; IstVorhanden here does not check for erasure.
                        if (transaction.GetObject(database.LayerTableId, OpenMode.ForRead) is LayerTable layertable &&
                            layertable.IsReadEnabled && IstVorhanden(layerId))
                        {
                            if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForWrite) is LayerTableRecord
                                layer &&
                                layer.IsWriteEnabled)
                                layer.IsOff = !an;
                            else
                                Fehler.Info("Konnte kein Layerrecord bekommen!");
                        }
                        else
                        {
                            Fehler.Info("Konnte den Layer " + layerId + " nicht einschalten, da er nicht gefunden wurde.");
                        }


                        // Commits in every non-exception path, including the not-found branch
                        // where nothing changed.
                        transaction.Commit();
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(e, true);
                        transaction.Abort();
                    }
                }
            }
        }

        /// <summary>
        ///     Setzt der Layername und layerfarbe auf der angegebene Farbe
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID SetzeFarbe(string layerName, Farbe farbe)
        {
            var objektId = new ObjektID();

            using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
            )
            {
                try
                {
                    // GibID opens its own transaction, nested in this one, before the record is
                    // opened for write here.
                    var layerId = GibID(layerName);

                    if ((layerId != null) && !layerId.IstNull)
                    {
                        if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForWrite)
                                is LayerTableRecord layer &&
                            layer.IsWriteEnabled)
                        {
                            layer.Color = farbe.GibColor();

                            // The returned ID is set only when the colour was actually assigned; a
                            // missing or unwritable layer yields the default ID.
                            objektId = ObjektID.Gib(layer.Id);
                        }
                    }
                    else
                    {
                        Fehler.Info("Das ObjektID ist null!" + layerName);
                    }

                    transaction.Commit();
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                    transaction.Abort();
                }
            }

            return objektId;
        }

        /// <summary>
        ///     Setzt die Zustände "An", "Gefroren" und "Gesperrt" des Layers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void _setzeEigenschaften(string name, bool an, bool gefroren, bool gesperrt)
        {
            // The layer ID returned by the inner method is discarded here.
            _setzeLayerEigenschaften(name, an, gefroren, gesperrt);
        }

        /// <summary>
        ///     Setzt die Zustände des Layers und gibt seine ID zurück.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ObjektID _setzeLayerEigenschaften(string name, bool an, bool gefroren, bool gesperrt)
        {
            var database = HostApplicationServices.WorkingDatabase;

            var layerId = new ObjektID();

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    // The indexer lookup runs once for the existence check, again for the ID and a
                    // third time to open the record; a name that is missing or fails lookup ends
                    // in the catch, which logs and aborts.
                    if (transaction.GetObject(database.LayerTableId, OpenMode.ForRead) is LayerTable layertable &&
                        layertable.IsReadEnabled && IstVorhanden(ObjektID.Gib(layertable[name])))
                    {
                        layerId = ObjektID.Gib(layertable[name]);

                        if (transaction.GetObject(layertable[name], OpenMode.ForWrite) is LayerTableRecord layer &&
                            layer.IsWriteEnabled)
                        {
                            // All three flags are written on one record in one transaction, so a
                            // commit applies them together.
                            layer.IsOff = !an;

                            layer.IsFrozen = gefroren;

                            layer.IsLocked = gesperrt;
                        }
                        else
                        {
                            Fehler.Info("Konnte kein Layerrecord bekommen!");
                        }
                    }
                    else
                    {
                        Fehler.Info("Konnte den Layer " + name + " nicht einschalten, da er nicht gefunden wurde.");
                    }

                    transaction.Commit();
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                    transaction.Abort();
                }

                // Returned from inside the using block, so the transaction is disposed after
                // commit or abort.
                return layerId;
            }
        }


        /// <summary>
        ///     Sperrt alle Layer
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SperreAlle(bool sperre)
        {
            // Every layer is resolved by ID, converted to its name and resolved again by Sperre,
            // so each layer costs several transactions; layers whose names cannot be read are
            // skipped inside Sperre.
            foreach (var objektId in GibIDs())
                Sperre(GibName(objektId), sperre);
        }

        /// <summary>
        /// erstellt zuerst einen Ersatzname und ersetzt erst die ungültige Zeichens
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MacheNamenGültig(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // A null or empty input becomes the base name "Layer", which then still goes
                // through the uniqueness loop.
                name = "Layer";
            }
            else
            {
                // Same characters as VerboteneZeichen; each one is replaced by a space before
                // trimming, so "Wand.Nord" becomes "Wand Nord".
                var verboteneZeichen = @":/|.";

                foreach (var c in verboteneZeichen)
                    name = name.Replace(c, ' ');

                name = name.Trim();
            }

            var suffix = 0;

            var savename = name;

            // Numbers are appended to the saved base, not to the previous candidate: if "Wand
            // Nord" and "Wand Nord(1)" exist, the loop tries "Wand Nord(1)", then "Wand Nord(2)"
            // and returns that.
            while (IstVorhanden(name))
            {
                suffix++;

                // Each candidate is checked with IstVorhanden, one transaction per attempt.
                name = $"{savename}({suffix})";
            }

            return name;
        }

        /// <summary>
        ///     Erstellt und Einfügt Layer in das Dokument auf einem Namen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID FügeNeuenLayerEin(string name)
        {
            var objektId = new ObjektID();

            // Unlike Erzeuge, the name is made unique first, so this always attempts a new record
            // instead of returning an existing one.
            name = MacheNamenGültig(name);

            if (name != null)
            {
                var database = HostApplicationServices.WorkingDatabase;

                using (var transaction = database.TransactionManager.StartTransaction())
                {
                    try
                    {
                        if (transaction.GetObject(database.LayerTableId, OpenMode.ForWrite) is LayerTable layertable &&
                            layertable.IsWriteEnabled)
                        {
                            // Same add-then-register order as in Erzeuge; the ID is read after the
                            // record is part of the database.
                            var layer = new LayerTableRecord {Name = name};
                            layertable.Add(layer);

                            transaction.AddNewlyCreatedDBObject(layer, true);

                            objektId = ObjektID.Gib(layer.Id);
                        }
                        else
                        {
                            Fehler.Info("Die angefragte Layertabelle ist null!");
                        }

                        transaction.Commit();
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info("Es gibt ein Problem mit der Funktion: Erzeuge!", e,
                            true);
                        transaction.Abort();
                    }
                }


                // The same editor console commands as in Erzeuge, run after the transaction ends
                // whether or not creation succeeded.
                if (CADengineService.GibSingleton().CADeditorForm.IstControlInEditor)
                {
                    Konsole.FühreAus("(setvar \"lunits\" 4)");
                    Konsole.FühreAus("(setvar \"luprec\" 4)");
                }
            }
            else
            {
                Fehler.Info("Der Layername ist null.");
            }

            return objektId;
        }

        /// <summary>
        ///     Setzt einen neuen Namen zum angegeben Layer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeName(string name)
        {
            // Changes only the cached name used by Equals, GetHashCode and GibName(); the database
            // record is left as it is.
            _name = name;
        }


        /// <summary>
        ///     Setzt einen neuen Namen zum angegeben Layer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetzeName(ObjektID layerId, string neuerName)
        {
            if ((layerId != null) && !layerId.IstNull)
            {
                using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                )
                {
                    try
                    {
                        // Assigning the name on the writable record is the only change; the commit
                        // below makes it persistent.
                        if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForWrite) is LayerTableRecord data &&
                            data.IsWriteEnabled)
                            data.Name = neuerName;
                        else
                            Fehler.Info("Konnte kein Layerrecord bekommen!");

                        transaction.Commit();
                    }
                    catch (Exception e)
                    {
                        // A Teigha exception whose ErrorStatus is 5 is swallowed without a log
                        // entry and without an explicit Abort; other statuses are logged, also
                        // without Abort.
                        if (e.ErrorStatus != (ErrorStatus) 5)
                            Fehler.Info(
                                "Es gibt ein Problem mit der Funktion: SetzeName!",
                                e, true);
                    }
                    catch (System.Exception e)
                    {
                        // Other exceptions are logged under the text of GibName and the
                        // transaction is aborted.
                        Fehler.Info("Es gibt Problem mit der Funktion: GibName!", e,
                            true);
                        transaction.Abort();
                    }
                }
            }
        }

        /// <summary>
        ///     Setzt ein Objekt auf der gewünschten Layer. Erzeugt den Layer wenn er nicht existiert.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SetzeObjektAufLayer(ObjektID objektId, string layerName)
        {
            bool gesetzt = false;

            if ((objektId != null) && !objektId.IstNull)
                using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
                )
                {
                    try
                    {
                        // The entity is opened for write before the layer is resolved, so the
                        // target layer may be created inside this transaction.
                        if (transaction.GetObject(objektId.GibObjectID(), OpenMode.ForWrite) is Entity data &&
                            data.IsWriteEnabled)
                        {
                            // GibOderErzeuge runs its own nested transaction and may create the
                            // layer, including KorrigiereName on the name; an assignment failure
                            // ends in the catch and leaves gesetzt false.
                            data.LayerId = GibOderErzeuge(layerName).GibObjectID();

                            gesetzt = true;
                        }
                        else
                        {
                            Fehler.Info(
                                "Die gefragte Objekt in die Funktion: 'SetzeObjektAufLayer' ist null! oder es ist zu raus gelöscht TypelError");
                        }

                        // Commits in both branches; true is returned only after the layer was
                        // assigned.
                        transaction.Commit();
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(e, true);
                        transaction.Abort();
                    }
                }

            return gesetzt;
        }

        /// <summary>
        ///     Macht den Layer Sperre ein oder aus
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Sperre(string name, bool sperren)
        {
            // A name that does not resolve leaves the method before any state is read.
            var id = GibID(name);

            if (id.IstNull) return;

            // Current on and frozen states are written back unchanged, so only the locked flag
            // actually changes.
            _setzeEigenschaften(name, IstAn(id), IstGefroren(id), sperren);
        }

        #endregion


        /// <summary>
        ///     Macht den Layer ein oder aus
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZeigeLayerAn(string layerName, bool zeigeLayerAn, bool taueLayerAuf)
        {
            using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction()
            )
            {
                // Zeichnung.Sperre is called after the transaction has started and is released
                // after the using block ends, also when the layer is missing.
                Zeichnung.Sperre();

                // The lookup runs in its own transaction, nested in the one opened above.
                var layerId = GibID(layerName);

                if (layerId.IstNull == false)
                {
                    try
                    {
                        if (transaction.GetObject(layerId.GibObjectID(), OpenMode.ForWrite) is LayerTableRecord record &&
                            record.IsWriteEnabled)
                        {
                            record.IsOff = !zeigeLayerAn;

                            // Both flags are inverted from the parameters: zeigeLayerAn true with
                            // taueLayerAuf true gives an on, thawed layer, and false with false
                            // gives an off, frozen layer.
                            record.IsFrozen = !taueLayerAuf;
                        }
                        else
                        {
                            Fehler.Info("Das angefordert Layer ist null!");
                        }

                        transaction.Commit();
                    }
                    catch (System.Exception e)
                    {
                        Fehler.Info(e, true);
                        transaction.Abort();
                    }
                }
            }

            // Runs whether or not the layer was found or updated, pairing with the Sperre call
            // inside the using block.
            Zeichnung.EntSperre();
        }

        /// <summary>
        ///     Legt einen Verbund mit abgezweigten Zweigen auf die Abhängigkeiten der Gruppen von den Layern an.
        /// </summary>
        /// <param name="nameWurzel">name des Wurzelelementes</param>
        /// <returns>Der Wurzelzweig zu dem Verbund</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Gemeinsam.Allgemein.BaumElement GibGruppenFilter(string nameWurzel)
        {
            // The root node carries only the given name; layer-filter data is attached beneath it.
            var wurzel = new Gemeinsam.Allgemein.BaumElement(nameWurzel);

            // Starts at the nested filters of the database's root layer filter, so the root filter
            // itself gets no node.
            GibGruppenFilter(HostApplicationServices.WorkingDatabase.LayerFilters.Root.NestedFilters, wurzel);

            return wurzel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void GibGruppenFilter(LayerFilterCollection layerFilterCollection,
            Gemeinsam.Allgemein.BaumElement element)
        {
            try
            {
                // Only ID filters are turned into nodes, and each one is resolved depth-first: its
                // child filters are attached before the node is added to its parent.
                foreach (var filter in layerFilterCollection.Cast<LayerFilter>().Where(f => f.IsIdFilter))
                {
                    // The on state comes from a layer named like the filter, as IstAn reports it;
                    // when no such layer resolves, the lookup is logged and An ends up false.
                    var istAn = IstAn(GibID(filter.Name));

                    var unterelement = new Gemeinsam.Allgemein.BaumElement(filter.Name) {An = istAn};

                    // An exception at any depth is caught at that level and ends its loop, so
                    // nodes already added there are kept and later siblings are skipped.
                    GibGruppenFilter(filter.NestedFilters, unterelement);

                    element.BaumUnterElemente.Add(unterelement);
                }
            }
            catch (System.Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }
    }
}
