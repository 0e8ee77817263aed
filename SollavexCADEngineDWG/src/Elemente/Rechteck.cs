/*
 * Inserts entities into the working drawing database: either a closed four-vertex 3D polyline
 * through the given points, or a raster image stretched between two corner points. Both insert
 * methods open a transaction, append the new entity to the current space, wrap its id in an
 * ObjektID, commit and then refresh the drawing view. On an exception they log through Fehler.Info
 * and abort the transaction. The raster method first registers an image definition under a unique
 * name in the database's raster image dictionary and links the new image to that definition.
 */
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Ein Rechteck.
    /// </summary>
    internal class Rechteck : Objekt
    {
        #region Gemeinsam
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="objektID">Id des Objektes</param>
        public Rechteck(ObjektID objektID) : base(objektID)
        {
        }
        #endregion

        #region Einfügen
        /// <summary>
        /// Fügt ein Rechteck ein
        /// </summary>
        /// <param name="punkt1">Punkt 1</param>
        /// <param name="punkt2">Punkt 2</param>
        /// <param name="punkt3">Punkt 3</param>
        /// <param name="punkt4">Punkt 4</param>
        /// <param name="layerId">Layer</param>
        /// <param name="farbe">Farbe</param>
        /// <returns>ObjektID des Rechtecks</returns>
        public static ObjektID FügeEin(Punkt punkt1, Punkt punkt2, Punkt punkt3, Punkt punkt4, ObjektID layerId, Eigenschaften.Farbe farbe)
        {
            // Stays null unless the current space could be opened for write, so callers must
            // expect a null result when nothing was inserted.
            ObjektID objectId = null;
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction eineTransaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    // Closed = true joins the fourth vertex back to the first, so four points give
                    // four edges. The vertices are used in argument order, so the corners must be
                    // passed in order around the outline.
                    Polyline3d eingefügt = new Polyline3d()
                    {
                        Closed = true,
                        LayerId = layerId.GibObjectID(),
                        Color = farbe.GibColor()
                    };
                    PolylineVertex3d _punkt1 = new PolylineVertex3d(new Point3d(punkt1.X, punkt1.Y, punkt1.Z));
                    PolylineVertex3d _punkt2 = new PolylineVertex3d(new Point3d(punkt2.X, punkt2.Y, punkt2.Z));
                    PolylineVertex3d _punkt3 = new PolylineVertex3d(new Point3d(punkt3.X, punkt3.Y, punkt3.Z));
                    PolylineVertex3d _punkt4 = new PolylineVertex3d(new Point3d(punkt4.X, punkt4.Y, punkt4.Z));
                    eingefügt.AppendVertex(_punkt1);
                    eingefügt.AppendVertex(_punkt2);
                    eingefügt.AppendVertex(_punkt3);
                    eingefügt.AppendVertex(_punkt4);
                    BlockTableRecord currentSpace = eineTransaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    if ((currentSpace != null) && currentSpace.IsWriteEnabled)
                    {
                        currentSpace.AppendEntity(eingefügt);
                        eineTransaction.AddNewlyCreatedDBObject(eingefügt, true);
                        objectId = ObjektID.Gib(eingefügt.Id);
                    }
                    _punkt1.Dispose();
                    _punkt2.Dispose();
                    _punkt3.Dispose();
                    _punkt4.Dispose();
                    // The refresh runs only after Commit succeeds; an exception thrown earlier
                    // jumps to the catch block and skips it.
                    eineTransaction.Commit();
                    Zeichnung.AktualisiereMinimal();
                }
                catch (System.Exception ex)
                {
                    Fehler.Info(ex, true);
                    eineTransaction.Abort();
                }
            }
            return objectId;
        }

        /// <summary>
        /// Fügt ein Raster ein
        /// </summary>
        /// <param name="dateiPfadUndName">Datei-Pfad und Name</param>
        /// <param name="layerId">Der Layer wo das Raster eingefügt wird</param>
        /// <param name="punkt1">Punkt 1</param>
        /// <param name="punkt2">Punkt 2</param>
        /// <returns>ObjektID des Rasters</returns>
        public static ObjektID FügeEin(string dateiPfadUndName, ObjektID layerId, Punkt punkt1, Punkt punkt2)
        {
            ObjektID objectId = null;
            Database database = HostApplicationServices.WorkingDatabase;
            // Only the dictionary id is fetched here; the dictionary itself is opened inside the
            // transaction further down.
            ObjectId rasterDictionaryId = RasterImageDef.GetImageDictionary(database);
            using (Transaction eineTransaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    // When the file is missing, only a message is logged. The using block then
                    // ends the transaction without Commit, and the method returns null.
                    if (Gemeinsam.Allgemein.Datei.IstDateiVorhanden(dateiPfadUndName))
                    {
                        using (DBDictionary rasterDictionary = rasterDictionaryId.GetObject(OpenMode.ForWrite) as DBDictionary)
                        {
                            if ((rasterDictionary != null) && rasterDictionary.IsWriteEnabled)
                            {
                                // Builds a dictionary key that is not yet taken, starting from the
                                // file name without its extension. For example, for "...\plan.png"
                                // the first try is "plan". If that key exists, "plan_0" is tried
                                // next, then "plan_1", because the counter is post-incremented and
                                // its first suffix is 0.
                                int zaehler = 0;
                                string nameMitTyp = Gemeinsam.Allgemein.Datei.GibDateinameNurAusString(dateiPfadUndName, "\\");
                                string name = Gemeinsam.Allgemein.Datei.GibDateinameOhneTyp(nameMitTyp);
                                string namePlusZaehler = name;
                                while (rasterDictionary.Contains(namePlusZaehler))
                                {
                                    namePlusZaehler = name + "_" + zaehler++;
                                }
                                RasterImageDef eingefügt = new RasterImageDef()
                                {
                                    SourceFileName = dateiPfadUndName
                                };
                                // SetAt stores the definition under the unique key and returns its
                                // id, which the image entity refers to. Load then reads the image
                                // file given in SourceFileName.
                                ObjectId imageDefectId = rasterDictionary.SetAt(namePlusZaehler, eingefügt);
                                eingefügt.Load();

                                RasterImage newRasterImage = new RasterImage()
                                {
                                    ImageDefId = imageDefectId,
                                    ShowImage = true,
                                    ImageTransparency = true
                                };
                                // Normalizes the two corners so either diagonal works. For
                                // example, punkt1 (10,5) and punkt2 (4,9) give origin (4,5), width
                                // 6 and height 4. Z values are ignored, so the image always lies
                                // at Z = 0.
                                double vergleichX = System.Math.Min(punkt1.X, punkt2.X);
                                double vergleichY = System.Math.Min(punkt1.Y, punkt2.Y);
                                double vergleichBreite = System.Math.Abs(System.Math.Max(punkt1.X, punkt2.X) - System.Math.Min(punkt1.X, punkt2.X));
                                double vergleichHöhe = System.Math.Abs(System.Math.Max(punkt1.Y, punkt2.Y) - System.Math.Min(punkt1.Y, punkt2.Y));
                                // The image is placed with its lower-left corner at the origin, a
                                // U vector along X of length width and a V vector along Y of
                                // length height. This maps the image onto the rectangle whatever
                                // its pixel proportions are.
                                newRasterImage.Orientation = new CoordinateSystem3d(new Point3d(vergleichX, vergleichY, 0), new Vector3d(vergleichBreite, 0, 0), new Vector3d(0, vergleichHöhe, 0));
                                newRasterImage.DisplayOptions = ImageDisplayOptions.Show | ImageDisplayOptions.ShowUnAligned;
                                using (BlockTableRecord currentSpace = database.CurrentSpaceId.GetObject(OpenMode.ForWrite) as BlockTableRecord)
                                {
                                    if ((currentSpace != null) && currentSpace.IsWriteEnabled)
                                    {
                                        // Database defaults are set before appending; the layer
                                        // is then taken from the layerId parameter.
                                        newRasterImage.SetDatabaseDefaults(database);
                                        // The layer is assigned after SetDatabaseDefaults, because
                                        // the defaults would otherwise replace the layer given by
                                        // the caller.
                                        newRasterImage.LayerId = layerId.GibObjectID();
                                        currentSpace.AppendEntity(newRasterImage);
                                        // The image is linked to its definition only after it has
                                        // been appended to the current space.
                                        newRasterImage.AssociateRasterDef(eingefügt);
                                        objectId = ObjektID.Gib(newRasterImage.Id);
                                    }
                                }
                                // Passes the new image and its owner, opened for read, to the
                                // helper device's model.
                                CADengineService.GibSingleton().HelperDevice.Model.OnAdded(newRasterImage, newRasterImage.OwnerId.GetObject(OpenMode.ForRead));
                            }
                        }
                        eineTransaction.Commit();
                        Zeichnung.AktualisiereMinimal();
                    }
                    else
                    {
                        Fehler.Info("Datei ist nicht vorhanden.");
                    }
                }
                catch (System.Exception ex)
                {
                    // The log entry names the method with a fixed label instead of passing the
                    // instance.
                    Fehler.Info(
                        "FügeEin([...])",
                        ex,
                        true);
                    eineTransaction.Abort();
                }
            }
            return objectId;
        }
        #endregion

    }
}
