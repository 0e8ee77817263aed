/*
 * Creates, measures and moves box-shaped 3D solids in the working database, with each operation
 * running in its own transaction. FügeEin builds a Solid3d cube whose edge length is the radius
 * argument, shifts it from the origin to the insertion point, appends it to the current space and
 * returns its wrapped id. GibPunkte reads a solid's bounding box back into a centre point and a
 * size value. Verschiebe shifts an existing solid by a vector. Exceptions raised inside a
 * transaction are logged and the transaction aborted, so callers get default or null results
 * instead.
 */
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Implementiert einen ***Quader** in der Zeichnung.
    /// </summary>
    public class Quader
        : Objekt
    {
        /// <summary>
        /// Erstellt ein neues Element. Vorsicht: Dieses Element ist noch nicht in der Zeichnung verfügbar.
        /// </summary>
        /// <param name="objektID"></param>
        public Quader(ObjektID objektID)
            : base(objektID)
        { }

        /// <summary>
        /// Gibt die Ausdehnung des Quaders zurück.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="einfügePunkt"></param>
        /// <param name="radius"></param>
        public static
        void GibPunkte(ObjektID elementID, out Punkt einfügePunkt, out double radius)
        {
            // The insertion point stays a default Punkt, and radius stays 0.0 when the id is not a
            // Solid3d or an error occurs.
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
                            // GeometricExtents is the axis-aligned bounding box of the solid in
                            // world coordinates.
                            var ecken = quader.GeometricExtents;
                            var size = ecken.MaxPoint - ecken.MinPoint;
                            // Radius receives the length of the extents' diagonal: a box from
                            // (0,0,0) to (2,2,2) gives size (2,2,2), radius √12 ≈ 3.46 and centre
                            // (1,1,1).
                            radius = size.Length;
                            // The box is inserted centred on its insertion point.
                            einfügePunkt = new Punkt(ecken.MinPoint.X + size.X / 2.0, ecken.MinPoint.Y + size.Y / 2.0, ecken.MinPoint.Z + size.Z / 2.0);
                        }
                    }
                    // The read-only transaction is still committed so it ends normally rather than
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
        /// Fügt einen Quader zu der aktuellen Zeichnung hinzu.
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
            Solid3d quader = null;
            var datenbank = HostApplicationServices.WorkingDatabase;

            using (var transaktion = datenbank.TransactionManager.StartTransaction())
            {
                try
                {
                    var einfügeP = new Point3d(einfügePunkt.X, einfügePunkt.Y, einfügePunkt.Z);

                    quader = new Solid3d { LayerId = layerId.GibObjectID(), Color = farbe.GibColor() };
                    // CreateBox makes a cube centred on the origin with every edge equal to
                    // radius: radius 4 spans -2..2 on each axis.
                    quader.CreateBox(radius, radius, radius);
                    var offset = Matrix3d.Displacement(einfügeP.GetAsVector());
                    // Displacing by the insertion point's vector moves the centre from the origin
                    // onto that point, e.g. (10,5,0) makes the radius-4 cube span 8..12, 3..7 and
                    // -2..2.
                    quader.TransformBy(offset);

                    // CurrentSpaceId is whichever space is active, opened for write so the new
                    // entity can be appended.
                    if (transaktion.GetObject(datenbank.CurrentSpaceId, OpenMode.ForWrite) is BlockTableRecord blockTabRec)
                    {
                        if (blockTabRec.IsWriteEnabled)
                        {
                            blockTabRec.AppendEntity(quader);
                            // Registering the solid with the transaction lets the commit keep it
                            // and an abort undo it.
                            transaktion.AddNewlyCreatedDBObject(quader, addToTransaction: true);
                            elementID = ObjektID.Gib(quader.Id);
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
            if (quader != null && quader.ObjectId.IsNull)
                quader.Dispose();
            return elementID;
        }


        /// <summary>
        /// Fügt einen Quader zu der aktuellen Zeichnung hinzu.
        /// </summary>
        /// <param name="einfügePunkt"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static
        ObjektID FügeEin(Punkt einfügePunkt, double radius, ObjektID layerId, Farbe farbe, LineWeight linienstärke, ObjektID linientypId)
        {
            // Same flow as the four-argument overload, with line weight and line type set on the
            // solid as well.
            ObjektID elementID = null;
            var datenbank = HostApplicationServices.WorkingDatabase;

            using (var transaktion = datenbank.TransactionManager.StartTransaction())
            {
                try
                {
                    var einfügeP = new Point3d(einfügePunkt.X, einfügePunkt.Y, einfügePunkt.Z);

                    // Line weight and line type are applied in addition to layer and colour.
                    var quader = new Solid3d { LayerId = layerId.GibObjectID(), Color = farbe.GibColor(), LineWeight = linienstärke, LinetypeId = linientypId.GibObjectID() };
                    quader.CreateBox(radius, radius, radius);
                    var offset = Matrix3d.Displacement(einfügeP.GetAsVector());
                    quader.TransformBy(offset);

                    if (transaktion.GetObject(datenbank.CurrentSpaceId, OpenMode.ForWrite) is BlockTableRecord blockTabRec)
                    {
                        if (blockTabRec.IsWriteEnabled)
                        {
                            blockTabRec.AppendEntity(quader);
                            transaktion.AddNewlyCreatedDBObject(quader, addToTransaction: true);
                            elementID = ObjektID.Gib(quader.Id);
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
        /// Verschiebt einen Quader innerhalb der Zeichnung.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="einfügePunkt"></param>
        public static void Verschiebe(ObjektID elementID, Punkt einfügePunkt)
        {
            // Moves relative to the current position: the solid is shifted by the vector from the
            // origin to einfügePunkt, so a box centred at (1,1,1) moved with (2,0,0) ends centred
            // at (3,1,1).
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
