/*
 * Reads, creates and moves circle entities in the working DWG database through the Teigha API, and
 * each static method opens its own transaction on HostApplicationServices.WorkingDatabase.
 * GibPunkte reads the center and radius. Both FügeEin overloads build a Circle whose normal
 * follows the active view's line of sight and append it to the current space. Verschiebe rewrites
 * the center. Exceptions are passed to Fehler.Info rather than rethrown, so a caller sees only
 * default results: an empty Punkt with radius 0, or a null ObjektID.
 */
using System;
using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.Gemeinsam.Basis;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Instances only carry the ID handed to Objekt; all the circle operations below are static and
    /// take the ID as a parameter.
    /// </summary>
    public class Kreis : Objekt
    {
        /**
         * <summary>Konstruktor</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Kreis(ObjektID objektID) : base(objektID)
        {
        }
        
        // =============================================================
        // Externe Methoden
        // =============================================================

        /**
         * <summary>Gibt den Mittelpunkt und den Radius von einem Kreis zurück.</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GibPunkte(ObjektID elementID, out Punkt einfügePunkt
            , out double radius)
        {
            // The defaults are set before the transaction starts, so the out parameters hold an
            // empty Punkt and radius 0 when the ID is not a circle, cannot be read, or the lookup
            // throws.
            einfügePunkt = new Punkt();
            radius = 0;
            
            using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager
                .StartTransaction())
            {
                try
                {
                    // The pattern match rejects any entity that is not a Circle. Nothing is
                    // written here, so the transaction ends by disposal without a Commit.
                    if (transaction.GetObject(elementID.GibObjectID(), OpenMode.ForRead) is Circle kreis
                        && kreis != null && kreis.IsReadEnabled)
                    {
                        einfügePunkt = Punkt.GibPunkt(kreis.Center);
                        radius = kreis.Radius;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, and the outputs keep whatever values
                    // were assigned before the throw.
                    Fehler.Info(ex, true);
                }
            }
        }

        /**
         * <summary>Fügt einen 3d-Kreis im aktuellen Bereich in die Zeichnung ein.</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID FügeEin(Punkt einfügePunkt, double radius, ObjektID layerId
            , Farbe farbe)
        {
            // This stays null unless the circle is actually appended, so a null return means
            // nothing was added to the drawing.
            ObjektID rückgabe = null;
            var database = HostApplicationServices.WorkingDatabase;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    var mittelpunkt = new Point3d(einfügePunkt.X, einfügePunkt.Y, einfügePunkt.Z);
                    // The normal is the vector from the active view's camera position to its
                    // target, so the circle lies in a plane perpendicular to the viewing
                    // direction. For example, a camera at (0,0,10) looking at the origin gives the
                    // normal (0,0,-10).
                    var kamera = CADengineService.GibSingleton().HelperDevice.ActiveView;
                    var normale = kamera.Position.GetVectorTo(kamera.Target);

                    var kreis = new Circle
                    {
                        Center = mittelpunkt,
                        Radius = radius,
                        LayerId = layerId.GibObjectID(),
                        Color = farbe.GibColor(),
                        Normal = normale
                    };

                    // CurrentSpaceId is the space that is active for editing. The circle is
                    // appended only if that record opens writable. The transaction is committed
                    // either way, and in that case the return value stays null.
                    if (transaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite)
                        is BlockTableRecord blockTableRecord
                        && blockTableRecord != null && blockTableRecord.IsWriteEnabled)
                    {
                        blockTableRecord.AppendEntity(kreis);
                        // The new circle must be registered with the transaction after
                        // AppendEntity has given it a database ID, so that it is committed or
                        // discarded together with the transaction.
                        transaction.AddNewlyCreatedDBObject(kreis, true);
                        rückgabe = ObjektID.Gib(kreis.Id);
                    }
                    transaction.Commit();
                    // The display refresh runs only after a successful commit; an exception skips
                    // it.
                    Zeichnung.AktualisiereMinimal();
                }
                catch (Exception ex)
                {
                    Fehler.Info(ex, true);
                    // Abort discards everything done in this transaction, including an append that
                    // happened before the failure.
                    transaction.Abort();
                }
            }
            return rückgabe;
        }
        /**
         * <summary>Fügt einen 3d-Kreis im aktuellen Bereich in die Zeichnung ein.</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID FügeEin(Punkt einfügePunkt, double radius, ObjektID layerId
            , Farbe farbe, LineWeight linienstärke, ObjektID linientypId)
        {
            // Follows the same flow as the shorter overload, and also applies the line weight and
            // the linetype taken from linientypId.
            ObjektID rückgabe = null;
            var database = HostApplicationServices.WorkingDatabase;

            using (var transaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    var mittelpunkt = new Point3d(einfügePunkt.X, einfügePunkt.Y, einfügePunkt.Z);
                    var kamera = CADengineService.GibSingleton().HelperDevice.ActiveView;
                    var normale = kamera.Position.GetVectorTo(kamera.Target);

                    var kreis = new Circle
                    {
                        Center = mittelpunkt,
                        Radius = radius,
                        LayerId = layerId.GibObjectID(),
                        Color = farbe.GibColor(),
                        Normal = normale,
                        LineWeight = linienstärke,
                        LinetypeId = linientypId.GibObjectID()
                    };

                    if (transaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite)
                        is BlockTableRecord blockTableRecord
                        && blockTableRecord != null && blockTableRecord.IsWriteEnabled)
                    {
                        blockTableRecord.AppendEntity(kreis);
                        transaction.AddNewlyCreatedDBObject(kreis, true);
                        rückgabe = ObjektID.Gib(kreis.Id);
                    }
                    transaction.Commit();
                    Zeichnung.AktualisiereMinimal();
                }
                catch (Exception ex)
                {
                    Fehler.Info(ex, true);
                    transaction.Abort();
                }
            }
            return rückgabe;
        }

        /**
         * <summary>Verschiebt die Position eines Kreises.</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Verschiebe(ObjektID elementID, Punkt einfügePunkt)
        {
            using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager
                .StartTransaction())
            {
                try
                {
                    // The entity is opened for write, and anything other than a writable Circle is
                    // left untouched.
                    if (transaction.GetObject(elementID.GibObjectID(), OpenMode.ForWrite) is Circle kreis
                        && kreis != null && kreis.IsWriteEnabled)
                    {
                        // Only the center moves, while the radius and normal stay as they were.
                        // The commit below runs even when the ID was not a circle, and the drawing
                        // is then unchanged.
                        kreis.Center = einfügePunkt.GibPoint3d();
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    Fehler.Info("Fehler bei Verschiebe Kreis", ex, true);
                    transaction.Abort();
                }
            }
        }
    }
}
