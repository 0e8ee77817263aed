/*
 * Reads, writes and inserts raster image entities in HostApplicationServices.WorkingDatabase. A
 * Bild instance wraps one entity ID and gives access to its insertion point, scale, name and path,
 * while static methods test an ID, read an origin, insert images from a file and reorient an
 * image. Each database access opens its own transaction; an exception inside it is logged through
 * Fehler.Info and the transaction aborted, so callers get a cached or default value instead. The
 * four FügeEin overloads share one path: check the file, register a uniquely keyed RasterImageDef,
 * build and orient a RasterImage, append it to the current space, associate and notify the display
 * model.
 */
namespace Sollavex.CAD.EngineDWG.Elemente
{
    using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Sollavex.Gemeinsam.Allgemein;
    using Sollavex.Gemeinsam.Logbuch;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Teigha.GraphicsInterface;

    /// <summary>
    /// Holds the ID of one entity, also passed to the Objekt base, and caches the last values read
    /// or written. For insertion point and scale the cache is only the fallback when a read fails;
    /// name and path are read from the database once and then served from their fields.
    /// </summary>
    internal class Bild : Objekt
    {
        #region Attribute
        /// <summary>
        /// The same ID handed to the base constructor; every instance lookup opens the entity
        /// through its GibObjectID.
        /// </summary>
        private ObjektID bildID;
        /// <summary>
        /// Last insertion point read from or written to the entity; the getter returns it unchanged
        /// when the entity cannot be opened as a readable RasterImage.
        /// </summary>
        private Punkt einfügePunkt;
        /// <summary>
        /// Last scale read or written; the setter compares against this field, not against a fresh
        /// read of the entity.
        /// </summary>
        private Punkt skalierung;
        /// <summary>
        /// Set to empty by the constructor; the Name getter treats null or empty as not yet loaded,
        /// so an image whose stored name is empty is queried again on every read.
        /// </summary>
        private string name;
        /// <summary>
        /// Set to empty by the constructor and filled lazily by the Pfad getter under the same
        /// null-or-empty rule as the name.
        /// </summary>
        private string pfad;
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Private accessor; in the shown code the ID is only assigned in the constructor.
        /// </summary>
        private ObjektID BildID
        {
            get
            {
                return this.bildID;
            }

            set
            {
                this.bildID = value;
            }
        }

        /// <summary>
        /// Gibt den Einfügepunkt des Bildes zurück.
        /// </summary>
        public Punkt EinfügePunkt
        {
            // Reads the origin of the entity's Orientation afresh on every call; when the ID does
            // not open as a RasterImage the as-cast yields null and the cache is left as it was.
            get
            {
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        RasterImage rasterImage = transaction.GetObject(this.BildID.GibObjectID(), OpenMode.ForRead) as RasterImage;
                        if (rasterImage != null && rasterImage.IsReadEnabled == true)
                        {
                            this.einfügePunkt = Punkt.GibPunkt(rasterImage.Orientation.Origin);
                        }

                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Any failure, such as an ID that cannot be opened, is logged and the
                        // transaction aborted; control then falls through to return the cached
                        // point instead of throwing.
                        Fehler.Info("Fehler:", ex, true);
                        transaction.Abort();
                    }
                }

                return this.einfügePunkt;
            }

            set
            {
                // The write is skipped when value compares equal to the cached point; the
                // comparison uses the cache, not the entity's current origin.
                if (value != this.einfügePunkt)
                {
                    using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            RasterImage rasterImage = transaction.GetObject(this.BildID.GibObjectID(), OpenMode.ForWrite) as RasterImage;
                            if (rasterImage != null && rasterImage.IsWriteEnabled == true)
                            {
                                // The cache takes the new point only after the entity has opened
                                // for write, so a failed open leaves the old point cached.
                                this.einfügePunkt = value;
                                // Only the origin is replaced; the existing axis vectors are
                                // reused, so the image keeps its size and rotation and is just
                                // moved. Example: origin (0,0,0) with X axis (100,0,0) set to
                                // (5,5,0) still has X axis (100,0,0).
                                var xAxis = rasterImage.Orientation.Xaxis;
                                var yAxis = rasterImage.Orientation.Yaxis;

                                rasterImage.Orientation = new CoordinateSystem3d(
                                                this.einfügePunkt.GibPoint3d(),
                                                xAxis,
                                                yAxis);
                            }

                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            Fehler.Info("Fehler:", ex, true);
                            transaction.Abort();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gibt die Skalierung des Bildes zurück.
        /// </summary>
        public Punkt Skalierung
        {
            // Converts the entity's Scale through Punkt.GibPunkt on every call; on failure or a
            // non-image ID the cached scale is returned.
            get
            {
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        RasterImage rasterImage = transaction.GetObject(this.BildID.GibObjectID(), OpenMode.ForRead) as RasterImage;
                        if (rasterImage != null && rasterImage.IsReadEnabled == true)
                        {
                            this.skalierung = Punkt.GibPunkt(rasterImage.Scale);
                        }

                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        Fehler.Info("Fehler:", ex, true);
                        transaction.Abort();
                    }
                }

                return this.skalierung;
            }

            set
            {
                // As for the insertion point, equality with the cached scale skips the database
                // write entirely.
                if (value != this.skalierung)
                {
                    using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            RasterImage rasterImage = transaction.GetObject(this.BildID.GibObjectID(), OpenMode.ForWrite) as RasterImage;
                            if (rasterImage != null && rasterImage.IsWriteEnabled == true)
                            {
                                this.skalierung = value;

                                // Each axis keeps its direction (GetNormal gives unit length) and
                                // gets the length ImageWidth or ImageHeight times the matching
                                // scale component. Example: X axis (3,4,0), ImageWidth 100,
                                // skalierung.X 2 gives (0.6,0.8,0) times 200 = (120,160,0). The
                                // scale is therefore absolute, not multiplied onto the current
                                // size.
                                var xAxis = rasterImage.Orientation.Xaxis.GetNormal() * (rasterImage.ImageWidth * this.skalierung.X);
                                var yAxis = rasterImage.Orientation.Yaxis.GetNormal() * (rasterImage.ImageHeight * this.skalierung.Y);

                                // The origin is kept, so scaling grows or shrinks the image away
                                // from its insertion point.
                                rasterImage.Orientation = new CoordinateSystem3d(
                                                rasterImage.Orientation.Origin,
                                                xAxis,
                                                yAxis);
                            }

                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            Fehler.Info("Fehler:", ex, true);
                            transaction.Abort();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prüfung ob das Bild ist.
        /// </summary>
        public bool Ist
        {
            get
            {
                // Delegates to IstBild, so each read of this property opens a new transaction.
                return IstBild(this.BildID);
            }
        }

        /// <summary>
        /// USAGE: Um den Namen abzufragen.
        /// </summary>
        public string Name
        {
            get
            {
                // The database is only queried while the cache is null or empty; after a non-empty
                // name has been loaded or set, renames made elsewhere are not seen by later reads.
                if (string.IsNullOrEmpty(this.name))
                {
                    using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            // A direct cast rather than as: an entity that is not a RasterImage
                            // throws InvalidCastException, which the catch logs, and the getter
                            // returns the cached string, empty after construction.
                            var rasterImage = (RasterImage)transaction.GetObject(this.BildID.GibObjectID(), OpenMode.ForRead);
                            if (rasterImage != null && rasterImage.IsReadEnabled == true)
                            {
                                this.name = rasterImage.Name;
                            }

                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            Fehler.Info("Fehler:", ex, true);
                            transaction.Abort();
                        }
                    }
                }

                return this.name;
            }

            set
            {
                // The cache takes the new name before the transaction starts, so it holds value
                // even when opening or writing the entity fails.
                this.name = value;
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // Also a direct cast; a non-image ID ends in the catch with the
                        // transaction aborted.
                        var rasterImage = (RasterImage)transaction.GetObject(this.BildID.GibObjectID(), OpenMode.ForWrite);
                        if (rasterImage != null && rasterImage.IsWriteEnabled == true)
                        {
                            rasterImage.Name = this.name;
                        }

                        transaction.Commit();

                        // Reached only after a successful commit; an exception skips this call to
                        // Zeichnung.AktualisiereMinimal.
                        Zeichnung.AktualisiereMinimal();
                    }
                    catch (Exception ex)
                    {
                        Fehler.Info("Fehler:", ex, true);
                        transaction.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// USAGE: Um den Pfad abzufragen.
        /// </summary>
        public string Pfad
        {
            get
            {
                // Same lazy load as Name; with no setter, the path only ever comes from the
                // entity's Path.
                if (string.IsNullOrEmpty(this.pfad))
                {
                    using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            var rasterImage = (RasterImage)transaction.GetObject(this.BildID.GibObjectID(), OpenMode.ForRead);
                            if (rasterImage != null && rasterImage.IsReadEnabled == true)
                            {
                                this.pfad = rasterImage.Path;
                            }

                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            Fehler.Info("Fehler:", ex, true);
                            transaction.Abort();
                        }
                    }
                }

                return this.pfad;
            }
        }
        #endregion

        #region Lebenszyklus

        /// <summary>
        /// Stores the ID for the base and for this class and marks name and path as not loaded.
        /// Nothing is read from the database here, so an ID that is no raster image is accepted;
        /// Ist tells whether later reads can succeed.
        /// </summary>
        public Bild(ObjektID objektID)
            : base(objektID)
        {
            this.BildID = objektID;
            this.pfad = string.Empty;
            this.name = string.Empty;
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Prüfung ob die ID ein Bild ist Statisch
        /// </summary>
        /// <param name="bildID">Die zu prüfende ID</param>
        /// <returns>Ist</returns>
        public static bool IstBild(ObjektID bildID)
        {
            // Starts false and becomes true only when the object opens readable and is a
            // RasterImage.
            bool ist = false;
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    var objekt = transaction.GetObject(bildID.GibObjectID(), OpenMode.ForRead);
                    if (objekt != null && objekt.IsReadEnabled == true)
                    {
                        // The is-test is done on the opened object, so any entity type can be
                        // checked without an exception.
                        ist = objekt is RasterImage;
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception, for example from an ID that cannot be opened, is logged and
                    // the result stays false.
                    Fehler.Info("Fehler:", ex, true);
                    transaction.Abort();
                }
            }

            return ist;
        }

        /// <summary>
        /// Gibt den Einfügepunkt des Bildes zurück.
        /// </summary>
        /// <param name="elementID">Die ID des Bildes.</param>
        /// <returns></returns>
        public static Punkt GibEinfügePunkt(ObjektID elementID)
        {
            // Static counterpart of the EinfügePunkt getter, without a cache: (0,0,0) is returned
            // when the ID is no readable RasterImage or the read throws, so a real origin at
            // (0,0,0) cannot be told apart from failure.
            Punkt einfügePunkt = new Punkt(0, 0, 0);
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    RasterImage rasterImage = transaction.GetObject(elementID.GibObjectID(), OpenMode.ForRead) as RasterImage;
                    if (rasterImage != null && rasterImage.IsReadEnabled == true)
                    {
                        einfügePunkt = Punkt.GibPunkt(rasterImage.Orientation.Origin);
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    Fehler.Info("Fehler:", ex, true);
                    transaction.Abort();
                }
            }

            return einfügePunkt;
        }

        /// <summary>
        /// Gibt die Punkte verbunden mit dem Bild zurück
        /// </summary>
        /// <returns>Die Punkte.</returns>
        public List<Punkt> GibPunkte()
        {
            // Stays empty on failure or for a non-image ID.
            List<Punkt> punkte = new List<Punkt>();
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    var rasterImage = transaction.GetObject(this.BildID.GibObjectID(), OpenMode.ForRead) as RasterImage;
                    if (rasterImage != null && rasterImage.IsReadEnabled == true)
                    {
                        // Four entries in fixed order: origin, X axis, Y axis, Z axis. The axes
                        // are vectors turned into Punkt, not corner points, and their lengths
                        // carry the image size. The first three entries match the list layout
                        // Verschiebe and the list overload of FügeEin read.
                        punkte.Add(Punkt.GibPunkt(rasterImage.Orientation.Origin));
                        punkte.Add(Punkt.GibPunkt(rasterImage.Orientation.Xaxis));
                        punkte.Add(Punkt.GibPunkt(rasterImage.Orientation.Yaxis));
                        punkte.Add(Punkt.GibPunkt(rasterImage.Orientation.Zaxis));
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    Fehler.Info("Fehler:", ex, true);
                    transaction.Abort();
                }
            }

            return punkte;
        }

        /// <summary>
        /// Füge ein Bild durch einen Quell Dateiname, Einfuegepunkt und Skalierung in eine bestehende Zeichnung hinzu.
        /// </summary>
        public static ObjektID FügeEin(string dateiPfadUndName, Punkt einfügePunkt, Punkt skalierung, ObjektID layerId, Farbe farbe)
        {
            // objID stays null unless the image is appended. Both raster objects are declared
            // outside the try so the catch can dispose them.
            ObjektID objID = null;
            RasterImageDef rasterImageDef = null;
            RasterImage rasterImage = null;

            // Ansaetze für die Entwicklung kommen von:
            // http://help.autodesk.com/view/OARX/2017/ENU/?guid=OARX-Managed_CommandLine_0105
            Database database = HostApplicationServices.WorkingDatabase;
            // The image dictionary is fetched before the transaction starts and outside the try,
            // so an exception here reaches the caller instead of Fehler.Info.
            ObjectId rasterImages = RasterImageDef.GetImageDictionary(database);

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    // A missing file only logs a message; nothing is written, the transaction ends
                    // without commit and objID stays null.
                    if (Datei.IstDateiVorhanden(dateiPfadUndName))
                    {
                        using (DBDictionary dbDictionary = rasterImages.GetObject(OpenMode.ForWrite) as DBDictionary)
                        {
                            if (dbDictionary != null && dbDictionary.IsWriteEnabled == true)
                            {
                                // Zähler für den Fall das der gleiche Dateiname schon vorhanden ist
                                int zähler = 0;
                                // The dictionary key comes from the path via
                                // GibDateinameNurAusString with a backslash separator, then
                                // GibDateinameOhneTyp.
                                string dateiName = Datei.GibDateinameNurAusString(dateiPfadUndName, "\\");
                                dateiName = Datei.GibDateinameOhneTyp(dateiName);
                                string bildName = dateiName;

                                // Prüfen ob der Name schon vorhanden ist, wenn ja ändern des Namens durch Anhängen einer Zahl
                                while (dbDictionary.Contains(bildName))
                                {
                                    // Post-increment makes the first retry suffix _0: with keys
                                    // plan and plan_0 already taken, the loop tries plan_0 and
                                    // then settles on plan_1. Each insertion therefore gets its
                                    // own definition, even for a file already in the dictionary.
                                    bildName = dateiName + "_" + zähler++;
                                }

                                // Vorbereitungen: Weist die Eigenschaften zu und fügt es der Datenbank/dem Dictionairy hinzu
                                rasterImageDef = new RasterImageDef
                                {
                                    SourceFileName = dateiPfadUndName
                                };
                                // SetAt adds the definition under the unique key and returns its
                                // ObjectId, which the new image references through ImageDefId.
                                ObjectId rasterImageDefId = dbDictionary.SetAt(bildName, rasterImageDef);
                                // The definition is loaded before the image entity is created and
                                // its orientation is computed from ImageWidth and ImageHeight.
                                rasterImageDef.Load();

                                // Erstellung des RasterImages von der Dokumentation: http://help.autodesk.com/view/OARX/2017/ENU/?guid=OARX-ManagedRef_ApplicationsM__3
                                rasterImage = new RasterImage()
                                {
                                    ImageDefId = rasterImageDefId,
                                    ShowImage = true,
                                    ImageTransparency = true
                                };

                                // Color is set here and again after SetDatabaseDefaults, which
                                // replaces it with the database's current color. The orientation
                                // that follows anchors the image at einfügePunkt with an X axis of
                                // ImageWidth times skalierung.X and a Y axis of ImageHeight times
                                // skalierung.Y, both along world axes; width 400 and scale 0.25
                                // give an X axis of (100,0,0).
                                rasterImage.Color = farbe.GibColor();

                                // Setze die Einstellungen des Bildes
                                rasterImage.Orientation = new CoordinateSystem3d(
                                    einfügePunkt.GibPoint3d(),
                                    new Vector3d(rasterImage.ImageWidth * skalierung.X, 0, 0),
                                    new Vector3d(0, rasterImage.ImageHeight * skalierung.Y, 0));

                                // The same three display flags are combined in every insert
                                // overload.
                                rasterImage.DisplayOptions =
                                    ImageDisplayOptions.Show
                                    | ImageDisplayOptions.Transparent
                                    | ImageDisplayOptions.ShowUnAligned;

                                // Fügt das Bild der Zeichnung hinzu
                                BlockTableRecord blockTableRecord =
                                    database.CurrentSpaceId.GetObject(
                                        OpenMode.ForWrite)
                                        as BlockTableRecord;

                                // The finally disposes the current-space record however the append
                                // ends; if it cannot be opened for write, nothing is appended and
                                // objID stays null.
                                try
                                {
                                    if (blockTableRecord != null && blockTableRecord.IsWriteEnabled == true)
                                    {
                                        // Defaults are applied first and then color and layer, so
                                        // the explicit values win; a null layerId keeps the layer
                                        // chosen by SetDatabaseDefaults.
                                        rasterImage.SetDatabaseDefaults(database);
                                        rasterImage.Color = farbe.GibColor();
                                        if (layerId != null)
                                        {
                                            rasterImage.LayerId = layerId.GibObjectID();
                                        }
                                        // The image is appended first, so it has a database Id;
                                        // only then is it associated with its definition and its
                                        // Id wrapped into objID.
                                        blockTableRecord.AppendEntity(rasterImage);
                                        rasterImage.AssociateRasterDef(rasterImageDef);
                                        objID = ObjektID.Gib(rasterImage.Id);
                                    }
                                }
                                finally
                                {
                                    // The null-conditional call covers a current space that did
                                    // not open as a BlockTableRecord.
                                    blockTableRecord?.Dispose();
                                }

                                // Aktualisiert den Bildschirm
                                CADengineService.GibSingleton().HelperDevice.Model.OnAdded(rasterImage, rasterImage.OwnerId.GetObject(OpenMode.ForRead) as Drawable);

                                // Both wrappers are disposed before the transaction commits; the
                                // display model has already been told about the image and its
                                // owner.
                                rasterImage.Dispose();
                                rasterImageDef.Dispose();
                            }
                        }

                        // Commit also runs when the dictionary could not be opened for write, in
                        // which case nothing was added and objID is null; AktualisiereMinimal
                        // follows only this commit.
                        transaction.Commit();
                        Zeichnung.AktualisiereMinimal();
                    }
                    else
                    {
                        // The file check failing is reported as a plain message without an
                        // exception object.
                        Fehler.Info("Fehler: Die Bilddatei konnte nicht gefunden werden");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the file check to the commit lands here; the built
                    // objects are disposed and the abort rolls back the transaction's changes, and
                    // AktualisiereMinimal is skipped.
                    Fehler.Info("Fehler: Fehler beim hinzufügen einer Bilddatei.", ex, true);
                    rasterImage?.Dispose();
                    rasterImageDef?.Dispose();
                    transaction.Abort();
                }
            }

            return objID;
        }

        /// <summary>
        /// Fügt Ein.
        /// </summary>
        /// <param name="dateiPfadUndName">Der Datei pfad und name.</param>
        /// <param name="orientierung">Die Orientierung.</param>
        /// <param name="layerId">Der Ebene Id.</param>
        /// <param name="farbe">Die Farbe.</param>
        /// <returns>Das Obj ekt ID.</returns>
        public static ObjektID FügeEin(string dateiPfadUndName, List<Punkt> orientierung, ObjektID layerId, Farbe farbe)
        {
            // Same flow as the scale overload, but the caller supplies the whole orientation:
            // orientierung[0] is the origin, [1] and [2] the X and Y axis vectors, the layout
            // GibPunkte returns. A list with fewer than three entries throws inside the try and is
            // logged.
            ObjektID objID = null;

            // Ansaetze für die Entwicklung kommen von:
            // http://help.autodesk.com/view/OARX/2017/ENU/?guid=OARX-Managed_CommandLine_0105
            Database database = HostApplicationServices.WorkingDatabase;
            ObjectId rasterImages = RasterImageDef.GetImageDictionary(database);

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    if (Datei.IstDateiVorhanden(dateiPfadUndName))
                    {
                        using (DBDictionary dbDictionary = rasterImages.GetObject(OpenMode.ForWrite) as DBDictionary)
                        {
                            if (dbDictionary != null && dbDictionary.IsWriteEnabled == true)
                            {
                                // Zähler für den Fall das der gleiche Dateiname schon vorhanden ist
                                int zähler = 0;
                                string dateiName = Datei.GibDateinameNurAusString(dateiPfadUndName, "\\");
                                dateiName = Datei.GibDateinameOhneTyp(dateiName);
                                string bildName = dateiName;

                                // Prüfen ob der Name schon vorhanden ist, wenn ja ändern des Namens durch Anhängen einer Zahl
                                while (dbDictionary.Contains(bildName))
                                {
                                    bildName = dateiName + "_" + zähler++;
                                }

                                // Vorbereitungen: Weist die Eigenschaften zu und fügt es der Datenbank/dem Dictionairy hinzu
                                RasterImageDef rasterImageDef = new RasterImageDef
                                {
                                    SourceFileName = dateiPfadUndName
                                };
                                ObjectId rasterImageDefId = dbDictionary.SetAt(bildName, rasterImageDef);
                                rasterImageDef.Load();

                                // Erstellung des RasterImages von der Dokumentation: http://help.autodesk.com/view/OARX/2017/ENU/?guid=OARX-ManagedRef_ApplicationsM__3
                                RasterImage rasterImage = new RasterImage()
                                {
                                    ImageDefId = rasterImageDefId,
                                    ShowImage = true,
                                    ImageTransparency = true
                                };

                                // Color is set before and after SetDatabaseDefaults as in the
                                // first overload; the axis lengths from orientierung set the image
                                // size directly, with no ImageWidth or ImageHeight factor.
                                rasterImage.Color = farbe.GibColor();

                                // Setze die Einstellungen des Bildes
                                rasterImage.Orientation = new CoordinateSystem3d(
                                    orientierung[0].GibPoint3d(),
                                    orientierung[1].GibVector3d(),
                                    orientierung[2].GibVector3d());

                                rasterImage.DisplayOptions =
                                    ImageDisplayOptions.Show
                                    | ImageDisplayOptions.Transparent
                                    | ImageDisplayOptions.ShowUnAligned;

                                // Fügt das Bild der Zeichnung hinzu
                                BlockTableRecord blockTableRecord =
                                    database.CurrentSpaceId.GetObject(
                                        OpenMode.ForWrite)
                                        as BlockTableRecord;

                                try
                                {
                                    if (blockTableRecord != null && blockTableRecord.IsWriteEnabled == true)
                                    {
                                        rasterImage.SetDatabaseDefaults(database);
                                        rasterImage.Color = farbe.GibColor();
                                        if (layerId != null)
                                        {
                                            rasterImage.LayerId = layerId.GibObjectID();
                                        }
                                        blockTableRecord.AppendEntity(rasterImage);
                                        rasterImage.AssociateRasterDef(rasterImageDef);
                                        objID = ObjektID.Gib(rasterImage.Id);
                                    }
                                }
                                finally
                                {
                                    // Disposes the current-space record whether or not the append
                                    // succeeded.
                                    blockTableRecord?.Dispose();
                                }

                                // Aktualisiert den Bildschirm
                                CADengineService.GibSingleton().HelperDevice.Model.OnAdded(rasterImage, rasterImage.OwnerId.GetObject(OpenMode.ForRead) as Drawable);

                                rasterImage.Dispose();
                                rasterImageDef.Dispose();
                            }
                        }

                        // Commit and AktualisiereMinimal run only on the success path; a missing
                        // file or an exception skips both.
                        transaction.Commit();
                        Zeichnung.AktualisiereMinimal();
                    }
                    else
                    {
                        Fehler.Info("Fehler: Die Bilddatei konnte nicht gefunden werden");
                    }
                }
                catch (Exception ex)
                {
                    Fehler.Info("Fehler: Fehler beim hinzufügen einer Bilddatei.", ex, true);
                    // The failure is logged and the transaction aborted; in this overload the
                    // catch disposes neither raster object.
                    transaction.Abort();
                }
            }

            return objID;
        }

        /// <summary>
        /// Fügt Ein.
        /// </summary>
        /// <param name="dateiPfadUndName">Der Datei pfad und name.</param>
        /// <param name="layerId">Der Ebene Id.</param>
        /// <param name="punkt1">Der Punkt 1.</param>
        /// <param name="punkt2">Der Punkt 2.</param>
        /// <param name="punkt3">Der Punkt 3.</param>
        /// <param name="punkt4">Der Punkt 4.</param>
        /// <returns>Das Obj ekt ID.</returns>
        public static ObjektID FügeEin(string dateiPfadUndName, ObjektID layerId, Punkt punkt1, Punkt punkt2, Punkt punkt3, Punkt punkt4)
        {
            // Builds the orientation from corner points: punkt1 and punkt2 define the X axis and
            // punkt4 the Y axis, while punkt3 is only used as the origin in the second branch. No
            // color is passed, so the image keeps the database default color.
            ObjektID objID = null;

            // Ansaetze für die Entwicklung kommen von:
            // http://help.autodesk.com/view/OARX/2017/ENU/?guid=OARX-Managed_CommandLine_0105
            Database database = HostApplicationServices.WorkingDatabase;
            ObjectId rasterImages = RasterImageDef.GetImageDictionary(database);

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    if (Datei.IstDateiVorhanden(dateiPfadUndName))
                    {
                        using (DBDictionary dbDictionary = rasterImages.GetObject(OpenMode.ForWrite) as DBDictionary)
                        {
                            if (dbDictionary != null && dbDictionary.IsWriteEnabled == true)
                            {
                                // Zähler für den Fall das der gleiche Dateiname schon vorhanden ist
                                int zähler = 0;
                                string dateiName = Datei.GibDateinameNurAusString(dateiPfadUndName, "\\");
                                dateiName = Datei.GibDateinameOhneTyp(dateiName);
                                string bildName = dateiName;

                                // Prüfen ob der Name schon vorhanden ist, wenn ja ändern des Namens durch Anhängen einer Zahl
                                while (dbDictionary.Contains(bildName))
                                {
                                    bildName = dateiName + "_" + zähler++;
                                }

                                // Vorbereitungen: Weist die Eigenschaften zu und fügt es der Datenbank/dem Dictionairy hinzu
                                RasterImageDef rasterImageDef = new RasterImageDef
                                {
                                    SourceFileName = dateiPfadUndName
                                };
                                ObjectId rasterImageDefId = dbDictionary.SetAt(bildName, rasterImageDef);
                                rasterImageDef.Load();

                                // Erstellung des RasterImages von der Dokumentation: http://help.autodesk.com/view/OARX/2017/ENU/?guid=OARX-ManagedRef_ApplicationsM__3
                                RasterImage rasterImage = new RasterImage()
                                {
                                    ImageDefId = rasterImageDefId,
                                    ShowImage = true,
                                    ImageTransparency = true
                                };

                                // Only punkt1, punkt2 and punkt4 become Point3d here; the branch
                                // below is chosen by comparing the X coordinates of punkt1 and
                                // punkt2 alone.
                                Point3d einFüge = punkt1.GibPoint3d();
                                Point3d vektor = punkt2.GibPoint3d();
                                Point3d vektorH = punkt4.GibPoint3d();

                                // Setze die Einstellungen des Bildes durch den Punkt 1 als Einfuegepoint, Punkt 2 als Endpunkt der x-Achse und Punkt 4 als Endpunkt der y-Achse.
                                if (punkt1.X < punkt2.X)
                                {
                                    // punkt1 lies left of punkt2: origin punkt1, X axis punkt1 to
                                    // punkt2, Y axis punkt1 to punkt4. Example: punkt1 (0,0),
                                    // punkt2 (10,0), punkt4 (0,5) give axes (10,0,0) and (0,5,0).
                                    var xAxis = einFüge.GetVectorTo(vektor);           // Vector3d from InsertionPoint to point NE
                                    var yAxis = einFüge.GetVectorTo(vektorH);          // Vector3d from InsertionPoint to point NW
                                    rasterImage.Orientation = new CoordinateSystem3d(
                                                    punkt1.GibPoint3d(),
                                                    xAxis,
                                                    yAxis);
                                }
                                else
                                {
                                    // Drehung
                                    var xAxis = vektor.GetVectorTo(einFüge);
                                    // Reached when punkt1.X is not less than punkt2.X, equal X
                                    // included; both axes point back at punkt1 and the origin is
                                    // punkt3. Example: punkt1 (10,5), punkt2 (0,5), punkt4 (10,0),
                                    // punkt3 (0,0) give X axis (10,0,0) and Y axis (0,5,0) from
                                    // origin (0,0).
                                    var yAxis = vektorH.GetVectorTo(einFüge);
                                    rasterImage.Orientation = new CoordinateSystem3d(
                                                    punkt3.GibPoint3d(),
                                                    xAxis,
                                                    yAxis);
                                }

                                rasterImage.DisplayOptions =
                                    ImageDisplayOptions.Show
                                    | ImageDisplayOptions.Transparent
                                    | ImageDisplayOptions.ShowUnAligned;

                                // Fügt das Bild der Zeichnung hinzu
                                BlockTableRecord blockTableRecord =
                                    database.CurrentSpaceId.GetObject(
                                        OpenMode.ForWrite)
                                        as BlockTableRecord;

                                try
                                {
                                    if (blockTableRecord != null && blockTableRecord.IsWriteEnabled == true)
                                    {
                                        // No color here; the image keeps what SetDatabaseDefaults
                                        // assigns, and layerId overrides the layer when given.
                                        rasterImage.SetDatabaseDefaults(database);
                                        if (layerId != null)
                                        {
                                            rasterImage.LayerId = layerId.GibObjectID();
                                        }
                                        blockTableRecord.AppendEntity(rasterImage);
                                        rasterImage.AssociateRasterDef(rasterImageDef);
                                        objID = ObjektID.Gib(rasterImage.Id);
                                    }
                                }
                                finally
                                {
                                    // Disposes the current-space record whether or not the append
                                    // succeeded.
                                    blockTableRecord?.Dispose();
                                }

                                // Aktualisiert den Bildschirm
                                CADengineService.GibSingleton().HelperDevice.Model.OnAdded(rasterImage, rasterImage.OwnerId.GetObject(OpenMode.ForRead) as Drawable);

                                rasterImage.Dispose();
                                rasterImageDef.Dispose();
                            }
                        }

                        // In this overload AktualisiereMinimal is called after the using block
                        // instead of after the commit.
                        transaction.Commit();
                    }
                    else
                    {
                        Fehler.Info("Fehler: Die Bilddatei konnte nicht gefunden werden");
                    }
                }
                catch (Exception ex)
                {
                    Fehler.Info("Fehler: Fehler beim hinzufügen einer Bilddatei.", ex, true);
                    // After logging and the abort, control still reaches AktualisiereMinimal below
                    // the using block, so it runs on success, on a missing file and on failure
                    // alike.
                    transaction.Abort();
                }
            }

            ////Aktualisiert den Bildschirm
            Zeichnung.AktualisiereMinimal();
            // Null when the file is missing, the dictionary or current space could not be opened
            // for write, or an exception occurred before the append.
            return objID;
        }

        /// <summary>
        /// Fügt Ein.
        /// </summary>
        /// <param name="dateiPfadUndName">Der Datei pfad und name.</param>
        /// <param name="layerId">Der Ebene Id.</param>
        /// <param name="punkt1">Der Punkt 1.</param>
        /// <param name="punkt2">Der Punkt 2.</param>
        /// <returns>Das Obj ekt ID.</returns>
        public static ObjektID FügeEin(string dateiPfadUndName, ObjektID layerId, Punkt punkt1, Punkt punkt2)
        {
            // Takes two opposite corners in any order and builds an axis-aligned rectangle in the
            // XY plane; the Z coordinates of both points are ignored and the image lies at Z 0. No
            // color is passed.
            ObjektID objID = null;

            // Ansaetze für die Entwicklung kommen von:
            // http://help.autodesk.com/view/OARX/2017/ENU/?guid=OARX-Managed_CommandLine_0105
            Database database = HostApplicationServices.WorkingDatabase;
            ObjectId rasterImages = RasterImageDef.GetImageDictionary(database);

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    if (Datei.IstDateiVorhanden(dateiPfadUndName))
                    {
                        using (DBDictionary dbDictionary = rasterImages.GetObject(OpenMode.ForWrite) as DBDictionary)
                        {
                            if (dbDictionary != null && dbDictionary.IsWriteEnabled == true)
                            {
                                // Zähler für den Fall das der gleiche Dateiname schon vorhanden ist
                                int zähler = 0;
                                string dateiName = Datei.GibDateinameNurAusString(dateiPfadUndName, "\\");
                                dateiName = Datei.GibDateinameOhneTyp(dateiName);
                                string bildName = dateiName;

                                // Prüfen ob der Name schon vorhanden ist, wenn ja ändern des Namens durch Anhängen einer Zahl
                                while (dbDictionary.Contains(bildName))
                                {
                                    bildName = dateiName + "_" + zähler++;
                                }

                                // Vorbereitungen: Weist die Eigenschaften zu und fügt es der Datenbank/dem Dictionairy hinzu
                                RasterImageDef rasterImageDef = new RasterImageDef
                                {
                                    SourceFileName = dateiPfadUndName
                                };
                                ObjectId rasterImageDefId = dbDictionary.SetAt(bildName, rasterImageDef);
                                rasterImageDef.Load();

                                // Erstellung des RasterImages von der Dokumentation: http://help.autodesk.com/view/OARX/2017/ENU/?guid=OARX-ManagedRef_ApplicationsM__3
                                RasterImage bild = new RasterImage()
                                {
                                    ImageDefId = rasterImageDefId,
                                    ShowImage = true,
                                    ImageTransparency = true
                                };

                                // Berechnung der Minimal und Maximal Punkte des Rasters
                                double punkt1X = (punkt1.X < punkt2.X) ? punkt1.X : punkt2.X;
                                // The lower-left corner takes the smaller X and smaller Y, and the
                                // sizes are the absolute differences. Example: punkt1 (10,20),
                                // punkt2 (4,30) give origin (4,20,0), X axis (6,0,0) and Y axis
                                // (0,10,0). Equal X or equal Y values give a zero-length axis.
                                double punkt1Y = (punkt1.Y < punkt2.Y) ? punkt1.Y : punkt2.Y;
                                double höheX = punkt1.X < punkt2.X ? punkt2.X - punkt1.X : punkt1.X - punkt2.X;
                                double höheY = punkt1.Y < punkt2.Y ? punkt2.Y - punkt1.Y : punkt1.Y - punkt2.Y;

                                // Setzte die Einstellungen des Bildes durch den Punkt1 als Einfuegepoint, Dimensionswerten in X Richtung und Dimensionswerten in Y Richtung
                                bild.Orientation = new CoordinateSystem3d(
                                new Point3d(punkt1X, punkt1Y, 0),
                                new Vector3d(höheX, 0, 0),
                                new Vector3d(0, höheY, 0));

                                bild.DisplayOptions =
                                    ImageDisplayOptions.Show
                                    | ImageDisplayOptions.Transparent
                                    | ImageDisplayOptions.ShowUnAligned;

                                // Fuegt das Bild an den ersten freien Platz innerhalb der BlockTableRecord (im Modelspace (der aktuell Aktive)) der Zeichnung hinzu
                                BlockTableRecord blockTableRecord =
                                    database.CurrentSpaceId.GetObject(
                                        OpenMode.ForWrite)
                                        as BlockTableRecord;

                                try
                                {
                                    if (blockTableRecord != null && blockTableRecord.IsWriteEnabled == true)
                                    {
                                        // Database defaults first, then the optional layer; no
                                        // color is set in this overload.
                                        bild.SetDatabaseDefaults(database);
                                        if (layerId != null)
                                        {
                                            bild.LayerId = layerId.GibObjectID();
                                        }
                                        blockTableRecord.AppendEntity(bild);
                                        bild.AssociateRasterDef(rasterImageDef);
                                        objID = ObjektID.Gib(bild.Id);
                                    }
                                }
                                finally
                                {
                                    // Disposes the current-space record whether or not the append
                                    // succeeded.
                                    blockTableRecord?.Dispose();
                                }

                                // Aktualisiert den Bildschirm
                                CADengineService.GibSingleton().HelperDevice.Model.OnAdded(bild, bild.OwnerId.GetObject(OpenMode.ForRead) as Drawable);

                                bild.Dispose();
                                rasterImageDef.Dispose();
                            }
                        }

                        // As in the corner-point overload, AktualisiereMinimal runs after the
                        // using block rather than after this commit.
                        transaction.Commit();
                    }
                    else
                    {
                        Fehler.Info("Fehler: Die Bilddatei konnte nicht gefunden werden");
                    }
                }
                catch (Exception ex)
                {
                    Fehler.Info("Fehler: Fehler beim hinzufügen einer Bilddatei.", ex, true);
                    // Logged and aborted; AktualisiereMinimal below the using block still runs.
                    transaction.Abort();
                }
            }

            // Aktualisiert den Bildschirm
            Zeichnung.AktualisiereMinimal();
            // Null on a missing file, a failed open for write or an exception before the append.
            return objID;
        }

        /// <summary>
        /// Verschiebt.
        /// </summary>
        /// <param name="elementID">Die Element Id.</param>
        /// <param name="punkte">Die Punkte.</param>
        public static void Verschiebe(ObjektID elementID, List<Punkt> punkte)
        {
            // Replaces the whole orientation of an existing image: punkte[0] is the new origin and
            // punkte[1] and punkte[2] the new X and Y axis vectors, so a single call can move,
            // rotate and resize; a list from GibPunkte fits this layout.
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    var objekt = transaction.GetObject(elementID.GibObjectID(), OpenMode.ForWrite);
                    // The object is opened for write before its type is checked; a non-image ID is
                    // left unchanged and the transaction still commits.
                    if (objekt != null && objekt.IsWriteEnabled == true && objekt is RasterImage)
                    {
                        ((RasterImage)objekt).Orientation = new CoordinateSystem3d(
                                                                                   punkte[0].GibPoint3d(),
                                                                                   punkte[1].GibVector3d(),
                                                                                   punkte[2].GibVector3d());
                    }

                    // No AktualisiereMinimal call follows the move, unlike the insert methods.
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // A list with fewer than three entries or an ID that cannot be opened ends
                    // here; the failure is only logged and nothing is reported to the caller.
                    Fehler.Info("Fehler:", ex, true);
                    transaction.Abort();
                }
            }
        }
        #endregion
    }
}
