/*
 * Creates, measures and moves cylinder-shaped 3D solids in the working database, with each
 * operation running in its own transaction. FügeEin builds a Solid3d cylinder of fixed height 10
 * and the given radius around the origin, shifts it to the insertion point, appends it to the
 * current space and returns its wrapped id. GibPunkte turns a solid's bounding box back into a
 * centre point and a radius. Verschiebe shifts an existing solid by a vector. Exceptions raised
 * inside a transaction are logged and the transaction aborted, so callers get default or null
 * results instead.
 */
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Implementiert einen ***Zylinder** in der Zeichnung.
    /// </summary>
    public class Zylinder
        : Objekt
    {
        /// <summary>
        /// Erstellt ein neues Element. Vorsicht: Dieses Element ist noch nicht in der Zeichnung verfügbar.
        /// </summary>
        /// <param name="objektID"></param>
        public Zylinder(ObjektID objektID)
            : base(objektID)
        { }

        /// <summary>
        /// Gibt die Ausdehnung des Zylinders zurück.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="einfügePunkt"></param>
        /// <param name="radius"></param>
        public static
        void GibPunkte(ObjektID elementID, out Punkt einfügePunkt, out double radius)
        {
            // The insertion point stays a default Punkt, and radius stays 0.0 if the id is not a
            // Solid3d or reading fails.
            einfügePunkt = new Punkt();
            radius = 0.0;
            using (var transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // An id that opens as anything other than a Solid3d leaves both out values at
                    // their defaults.
                    if (transaktion.GetObject(elementID.GibObjectID(), OpenMode.ForRead) is Solid3d quader)
                    {
                        if (quader.IsReadEnabled)
                        {
                            var ecken = quader.GeometricExtents;
                            // Size holds width, depth and height of the world-aligned extents: a
                            // cylinder of radius 3 and height 10 along Z gives (6,6,10), so radius
                            // 3 and centre at the middle of the box.
                            var size = ecken.MaxPoint - ecken.MinPoint;
                            // The extents span 2r across the x axis, so half of that width is
                            // the radius.
                            radius = size.X / 2.0;
                            // The cylinder is inserted centred on its insertion point.
                            einfügePunkt = new Punkt(ecken.MinPoint.X + size.X / 2.0, ecken.MinPoint.Y + size.Y / 2.0, ecken.MinPoint.Z + size.Z / 2.0);
                        }
                    }
                    // The read-only transaction is committed so it ends normally rather than
                    // through the catch path.
                    transaktion.Commit();
                }
                catch (Exception e)
                {
                    Gemeinsam.Logbuch.Fehler.Info(e, true);
                    // Abort rolls back the transaction; the out values keep whatever was assigned
                    // before the failure.
                    transaktion.Abort();
                }
            }
        }

        /// <summary>
        /// Fügt einen Zylinder zu der aktuellen Zeichnung hinzu.
        /// </summary>
        /// <param name="einfügePunkt"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static
        ObjektID FügeEin(Punkt einfügePunkt, double radius, ObjektID layerId, Farbe farbe)
        {
            // Stays null unless the solid is actually appended, so a null result means nothing was
            // added.
            ObjektID elementID = null;
            // Declared outside the try so the solid can still be reached for disposal after the
            // using block ends.
            Solid3d zylinder = null;
            var datenbank = HostApplicationServices.WorkingDatabase;

            using (var transaktion = datenbank.TransactionManager.StartTransaction())
            {
                try
                {
                    var einfügeP = new Point3d(einfügePunkt.X, einfügePunkt.Y, einfügePunkt.Z);

                    zylinder = new Solid3d { LayerId = layerId.GibObjectID(), Color = farbe.GibColor() };
                    // CreateFrustum takes height, x radius, y radius and top radius; equal radii
                    // give a straight circular cylinder of height 10 along Z, centred on the
                    // origin and spanning -5..5 in Z.
                    zylinder.CreateFrustum(10, radius, radius, radius);
                    var offset = Matrix3d.Displacement(einfügeP.GetAsVector());
                    // Displacing by the insertion point's vector puts the cylinder's centre on
                    // that point, e.g. (0,0,20) makes it span 15..25 in Z.
                    zylinder.TransformBy(offset);

                    // CurrentSpaceId is whichever space is active, opened for write so the new
                    // entity can be appended.
                    if (transaktion.GetObject(datenbank.CurrentSpaceId, OpenMode.ForWrite) is BlockTableRecord blockTabRec)
                    {
                        if (blockTabRec.IsWriteEnabled)
                        {
                            blockTabRec.AppendEntity(zylinder);
                            // Registering the solid with the transaction lets the commit keep it
                            // and an abort undo it.
                            transaktion.AddNewlyCreatedDBObject(zylinder, addToTransaction: true);
                            elementID = ObjektID.Gib(zylinder.Id);
                        }
                    }
                    transaktion.Commit();
                    // Runs only after a successful commit; an exception jumps past it to the
                    // catch.
                    Sollavex.CAD.EngineDWG.Elemente.Zeichnung.AktualisiereMinimal();
                }
                catch (Exception e)
                {
                    Gemeinsam.Logbuch.Fehler.Info(e, true);
                    transaktion.Abort();
                }
            }
            // A solid that never got appended has a null ObjectId and no database owning it, so it
            // is disposed here; an appended solid belongs to the database and is left alone.
            if (zylinder != null && zylinder.ObjectId.IsNull)
                zylinder.Dispose();
            return elementID;
        }

        /// <summary>
        /// Fügt einen Zylinder zu der aktuellen Zeichnung hinzu.
        /// </summary>
        /// <param name="einfügePunkt"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static 
        ObjektID FügeEin(Punkt einfügePunkt, double radius, ObjektID layerId, Farbe farbe, LineWeight linienstärke, ObjektID linientypId)
        {
            // Builds the same height-10 cylinder as the four-argument overload through the same
            // append-and-commit steps.
            ObjektID elementID = null;
            var datenbank = HostApplicationServices.WorkingDatabase;

            using (var transaktion = datenbank.TransactionManager.StartTransaction())
            {
                try
                {
                    var einfügeP = new Point3d(einfügePunkt.X, einfügePunkt.Y, einfügePunkt.Z);

                    var zylinder = new Solid3d { LayerId = layerId.GibObjectID(), Color = farbe.GibColor() };
                    zylinder.CreateFrustum(10, radius, radius, radius);
                    var offset = Matrix3d.Displacement(einfügeP.GetAsVector());
                    zylinder.TransformBy(offset);

                    if (transaktion.GetObject(datenbank.CurrentSpaceId, OpenMode.ForWrite) is BlockTableRecord blockTabRec)
                    {
                        if (blockTabRec.IsWriteEnabled)
                        {
                            blockTabRec.AppendEntity(zylinder);
                            transaktion.AddNewlyCreatedDBObject(zylinder, addToTransaction: true);
                            elementID = ObjektID.Gib(zylinder.Id);
                        }
                    }
                    // The refresh below follows the commit, so it only happens when the commit did
                    // not throw.
                    transaktion.Commit();
                    Sollavex.CAD.EngineDWG.Elemente.Zeichnung.AktualisiereMinimal();
                }
                catch (Exception e)
                {
                    Gemeinsam.Logbuch.Fehler.Info(e, true);
                    transaktion.Abort();
                }
            }
            return elementID;
        }

        /// <summary>
        /// Verschiebt einen Zylinder innerhalb der Zeichnung.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="einfügePunkt"></param>
        public static 
        void Verschiebe(ObjektID elementID, Punkt einfügePunkt)
        {
            // Moves relative to the current position: the solid is shifted by the vector from the
            // origin to einfügePunkt, so a cylinder centred at (0,0,20) moved with (0,0,5) ends
            // centred at (0,0,25).
            using (var transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // An id that is not a Solid3d is committed without any change.
                    if (transaktion.GetObject(elementID.GibObjectID(), Teigha.DatabaseServices.OpenMode.ForWrite) is Solid3d kasten)
                    {
                        if (kasten.IsWriteEnabled)
                        {
                            var transform = Matrix3d.Displacement(einfügePunkt.GibPoint3d().GetAsVector());
                            kasten.TransformBy(transform);
                        }
                    }
                    transaktion.Commit();
                }
                catch (Exception e)
                {
                    // The logged message names the move failure; the abort discards any partial
                    // transform.
                    Gemeinsam.Logbuch.Fehler.Info("Fehler beim Verschieben des Objektes.", e, true);
                    transaktion.Abort();
                }
            }
        }
    }
}
