using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Implementiert eine ***Kugel** in der Zeichnung.
    /// </summary>
    public class Kugel
        : Objekt
    {
        /// <summary>
        /// Erstellt ein neues Element. Vorsicht: Dieses Element ist noch nicht in der Zeichnung verfügbar.
        /// </summary>
        /// <param name="objektID"></param>
        public Kugel(ObjektID objektID)
            : base(objektID)
        { }

        /// <summary>
        /// Gibt die Ausdehnung der Kugel zurück.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="einfügePunkt"></param>
        /// <param name="radius"></param>
        public static
        void GibPunkte(ObjektID elementID, out Punkt einfügePunkt, out double radius)
        {
            // The insertion point stays a default Punkt and radius stays 0.0 on any failure or
            // for a non-solid id.
            einfügePunkt = new Punkt();
            radius = 0.0;
            using (var transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    if (transaktion.GetObject(elementID.GibObjectID(), OpenMode.ForRead) is Solid3d quader)
                    {
                        if (quader.IsReadEnabled)
                        {
                            var ecken = quader.GeometricExtents;
                            var size = ecken.MaxPoint - ecken.MinPoint;
                            // A sphere of radius r has extents 2r per axis, so half of one edge
                            // of the bounding box is the radius.
                            radius = size.X / 2.0;
                            // The sphere is inserted centred on its insertion point.
                            einfügePunkt = new Punkt(ecken.MinPoint.X + size.X / 2.0, ecken.MinPoint.Y + size.Y / 2.0, ecken.MinPoint.Z + size.Z / 2.0);
                        }
                    }
                    transaktion.Commit();
                }
                catch (Exception e)
                {
                    // Exceptions are logged and swallowed; callers get the defaults with no sign
                    // of failure.
                    Gemeinsam.Logbuch.Fehler.Info(e, true);
                    transaktion.Abort();
                }
            }
        }

        /// <summary>
        /// Fügt eine Kugel zu der aktuellen Zeichnung hinzu.
        /// </summary>
        /// <param name="einfügePunkt"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static
        ObjektID FügeEin(Punkt einfügePunkt, double radius, ObjektID layerId, Farbe farbe)
        {
            ObjektID elementID = null;
            var datenbank = HostApplicationServices.WorkingDatabase;

            using (var transaktion = datenbank.TransactionManager.StartTransaction())
            {
                try
                {
                    var einfügeP = new Point3d(einfügePunkt.X, einfügePunkt.Y, einfügePunkt.Z);

                    var kugel = new Solid3d { LayerId = layerId.GibObjectID(), Color = farbe.GibColor() };
                    // The sphere is created centred on the origin; the following displacement
                    // moves its centre onto the insertion point.
                    kugel.CreateSphere(radius);
                    var offset = Matrix3d.Displacement(einfügeP.GetAsVector());
                    kugel.TransformBy(offset);

                    // The target is the current space, so the sphere ends up in model space or in
                    // the active layout.
                    if (transaktion.GetObject(datenbank.CurrentSpaceId, OpenMode.ForWrite) is BlockTableRecord blockTabRec)
                    {
                        if (blockTabRec.IsWriteEnabled)
                        {
                            blockTabRec.AppendEntity(kugel);
                            // Appending before registering with the transaction is required; the
                            // Id used next exists only after AppendEntity.
                            transaktion.AddNewlyCreatedDBObject(kugel, addToTransaction: true);
                            elementID = ObjektID.Gib(kugel.Id);
                        }
                    }
                    transaktion.Commit();
                    // The redraw runs only when Commit succeeded; an exception skips it.
                    Sollavex.CAD.EngineDWG.Elemente.Zeichnung.AktualisiereMinimal();
                }
                catch (Exception e)
                {
                    Gemeinsam.Logbuch.Fehler.Info(e, true);
                    transaktion.Abort();
                }
            }
            // Null signals that nothing was added: either the space was not writable or an error
            // was logged.
            return elementID;
        }

        /// <summary>
        /// Fügt eine Kugel zu der aktuellen Zeichnung hinzu.
        /// </summary>
        /// <param name="einfügePunkt"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static 
        ObjektID FügeEin(Punkt einfügePunkt, double radius, ObjektID layerId, Farbe farbe, LineWeight linienstärke, ObjektID linientypId)
        {
            ObjektID elementID = null;
            var datenbank = HostApplicationServices.WorkingDatabase;

            using (var transaktion = datenbank.TransactionManager.StartTransaction())
            {
                try
                {
                    var einfügeP = new Point3d(einfügePunkt.X, einfügePunkt.Y, einfügePunkt.Z);

                    var kugel = new Solid3d { LayerId = layerId.GibObjectID(), Color = farbe.GibColor() };
                    // Line weight and line type are applied in addition to layer and colour.
                    kugel.LineWeight = linienstärke;
                    kugel.LinetypeId = linientypId.GibObjectID();
                    kugel.CreateSphere(radius);
                    var offset = Matrix3d.Displacement(einfügeP.GetAsVector());
                    kugel.TransformBy(offset);

                    if (transaktion.GetObject(datenbank.CurrentSpaceId, OpenMode.ForWrite) is BlockTableRecord blockTabRec)
                    {
                        if (blockTabRec.IsWriteEnabled)
                        {
                            blockTabRec.AppendEntity(kugel);
                            transaktion.AddNewlyCreatedDBObject(kugel, addToTransaction: true);
                            elementID = ObjektID.Gib(kugel.Id);
                        }
                    }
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
        /// Verschiebt eine Kugel innerhalb der Zeichnung.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="einfügePunkt"></param>
        public static 
        void Verschiebe(ObjektID elementID, Punkt einfügePunkt)
        {
            using (var transaktion = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    if (transaktion.GetObject(elementID.GibObjectID(), Teigha.DatabaseServices.OpenMode.ForWrite) is Solid3d kasten)
                    {
                        if (kasten.IsWriteEnabled)
                        {
                            // The sphere moves by the point's position vector, relative to where
                            // it is now, not to an absolute position.
                            var transform = Matrix3d.Displacement(einfügePunkt.GibPoint3d().GetAsVector());
                            kasten.TransformBy(transform);
                        }
                    }
                    // If the id does not resolve to a Solid3d, the transaction commits with no
                    // change and no log entry.
                    transaktion.Commit();
                }
                catch (Exception e)
                {
                    Gemeinsam.Logbuch.Fehler.Info("Fehler beim Verschieben des Objektes.", e, true);
                    transaktion.Abort();
                }
            }
        }
    }
}
