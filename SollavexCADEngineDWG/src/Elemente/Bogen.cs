/*
 * Creates arcs in the current space of the working database. One variant takes a centre, a radius
 * and start and end angles in degrees; the other two take three points, read as start point,
 * centre and end point. Each variant opens its own transaction, builds a Teigha Arc whose normal
 * is the direction from the active view's position to its target, appends it to the current space,
 * commits and then asks the drawing for a minimal refresh. The id of the new arc is returned. Null
 * comes back when the inputs are rejected, when the current space cannot be opened for writing, or
 * when a step throws; a throw is logged and the transaction aborted.
 */
using System;
using System.Collections.Generic;
using Clo = Sollavex.Gemeinsam.Logbuch;
using Clf = Sollavex.Gemeinsam.Logbuch.Fehler;
using Tdb = Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using System.Windows;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Ec = Sollavex.CAD.EngineDWG.CADengineService;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Ein Bogen
    /// </summary>
    public class Bogen : Objekt
    {
        /// <summary>
        /// Erstellt einen Bogen anhand eine ObjektID
        /// </summary>
        public Bogen(ObjektID objektID)
            : base(objektID)
        {

        }

        //----------------------------------------------------------------


        /// <summary>
        /// Fügt einen Bogen in die aktuelle Zeichnung ein
        /// </summary>
        /// <param name="zentrum"> Zentrum </param>
        /// <param name="radius"> Radius </param>
        /// <param name="startWinkel"> Startwinkel (in Grad) </param>
        /// <param name="endWinkel"> Endwinkel (in Grad) </param>
        /// <param name="layerId"> LayerID </param>
        /// <param name="farbe"> Farbe </param>
        public static ObjektID FügeEin(Punkt zentrum, double radius, double startWinkel, double endWinkel,
                            ObjektID layerId, Farbe farbe)
        {
            // Stays null unless the arc is actually appended, so a null result tells the caller
            // that nothing was added.
            ObjektID bogenId = null;

            var db = Tdb.HostApplicationServices.WorkingDatabase;

            using (var transaction = db.TransactionManager.StartTransaction())
            {
                try
                {
                    // Needs an active view on the engine's helper device; if reading it throws,
                    // the catch below logs the error and no arc is created.
                    var view = Ec.GibSingleton().HelperDevice.ActiveView;
                    // The arc below takes this unnormalised view direction as its normal. Its
                    // angles are converted from degrees to radians, so startWinkel 90 becomes π/2
                    // and endWinkel 270 becomes 3π/2.
                    Vector3d normal = view.Position.GetVectorTo(view.Target);

                    //Bogen Objekt erstellen
                    var bogen = new Tdb.Arc()
                    {
                        Center = zentrum.GibPoint3d(),
                        Radius = radius,
                        Normal = normal,
                        StartAngle = Math.PI * startWinkel / 180,
                        EndAngle = Math.PI * endWinkel / 180,
                        LayerId = layerId.GibObjectID(),
                        Color = farbe.GibColor()
                    };

                    //Bogen Objekt zum Zeichnungsobjekt hinzufügen
                    var blockRef = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as Tdb.BlockTableRecord;
                    // If the current space is not a block table record or cannot be written, no
                    // arc is appended. The transaction is still committed and null is returned
                    // without any log entry.
                    if (blockRef != null && blockRef.IsWriteEnabled)
                    {
                        blockRef.AppendEntity(bogen);

                        // AppendEntity above gives the arc its id. Registering it with the
                        // transaction ties the new object to the commit or abort that follows.
                        transaction.AddNewlyCreatedDBObject(bogen, true);

                        bogenId = ObjektID.Gib(bogen.Id);
                    }

                    transaction.Commit();

                    // The refresh runs only after a successful commit; an exception anywhere above
                    // jumps to the catch and skips it.
                    Zeichnung.AktualisiereMinimal();
                }
                catch (System.Exception ex)
                {
                    // Errors are logged and not rethrown, so the caller sees a failure only as a
                    // null result.
                    Clf.Info(ex);
                    transaction.Abort();
                }
            }

            return bogenId;
        }

        /// <summary>
        /// Fügt ein Bogen Element in die aktuelle Zeichnung ein
        /// </summary>
        /// <param name="punkte"> BogenPunkte </param>
        /// <param name="layerId"> LayerID </param>
        /// <param name="farbe"> Farbe </param>
        public static ObjektID FügeEin(List<Punkt> punkte,
                                 ObjektID layerId, Farbe farbe)
        {
            // Stays null unless an arc is appended.
            ObjektID elementID = null;

            // Exactly three points are required, in the order start point, centre, end point. Any
            // other count, or a null list, layer or colour, skips the database entirely and logs
            // Sprache.S7809.
            if ((punkte != null) &&
                (punkte.Count == 3) &&
                (layerId != null) &&
                (farbe != null))
            {
                var db = Tdb.HostApplicationServices.WorkingDatabase;

                using (var transaction = db.TransactionManager.StartTransaction())
                {
                    try
                    {
                        //Punkte
                        Point3d startpunkt = new Point3d(punkte[0].X, punkte[0].Y, punkte[0].Z);
                        // The middle entry of the list is the centre, not a point on the arc.
                        Point3d mittelpunkt = new Point3d(punkte[1].X, punkte[1].Y, punkte[1].Z);
                        Point3d endpunkt = new Point3d(punkte[2].X, punkte[2].Y, punkte[2].Z);

                        // Vector copies of the same coordinates feed the radius and angle
                        // arithmetic. The radius is the distance from the start point to the
                        // centre, so the end point only fixes the end angle and its own distance
                        // is not used. Example: start (3,4,0) and centre (0,0,0) give radius 5.
                        Vector3d startpunktV = new Vector3d(punkte[0].X, punkte[0].Y, punkte[0].Z);
                        Vector3d mittelpunktV = new Vector3d(punkte[1].X, punkte[1].Y, punkte[1].Z);
                        Vector3d endpunktV = new Vector3d(punkte[2].X, punkte[2].Y, punkte[2].Z);

                        //Radius
                        double radius = Math.Abs((mittelpunktV - startpunktV).Length);

                        //Normal
                        var view = Ec.GibSingleton().HelperDevice.ActiveView;
                        // As in the first overload, the normal is the direction from the active
                        // view's position to its target.
                        Vector3d normal = view.Position.GetVectorTo(view.Target);

                        //Berechnung Winkel
                        Vector3d xAchse = startpunktV - mittelpunktV;
                        // BA points from the centre to the end point, just as xAchse points from
                        // the centre to the start point.
                        Vector3d BA = endpunktV - mittelpunktV;

                        double startWinkel = 0;
                        double endWinkel = 0;

                        // GetAngleTo gives the unsigned angle to the X axis, from 0 to π, so the Y
                        // comparison picks the formula. A start point below the centre gives π
                        // plus that angle; otherwise the result is π minus it. Example: offset
                        // (0,1) gives π/2 and is not below, so π − π/2 = π/2; offset (0,−1) gives
                        // π + π/2 = 3π/2.
                        if ((startpunkt.Y - mittelpunkt.Y) < 0)
                        {
                            startWinkel = Math.PI + xAchse.GetAngleTo(Vector3d.XAxis);
                        }

                        else
                        {
                            startWinkel = Math.PI - xAchse.GetAngleTo(Vector3d.XAxis);
                        }

                        // The end angle applies the same rule to the end point's offset from the
                        // centre.
                        if ((endpunkt.Y - mittelpunkt.Y) < 0)
                        {
                            endWinkel = Math.PI + BA.GetAngleTo(Vector3d.XAxis);
                        }

                        else
                        {
                            endWinkel = Math.PI - BA.GetAngleTo(Vector3d.XAxis);
                        }

                        //Bogen Element

                        var bogen = new Tdb.Arc()
                        {
                            Center = mittelpunkt,
                            Radius = radius,
                            Normal = normal,
                            StartAngle = startWinkel,
                            EndAngle = endWinkel,
                            LayerId = layerId.GibObjectID(),
                            Color = farbe.GibColor()
                        };

                        //Element zum Zeichenobjekt hinzufügen
                        var blockRef = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as Tdb.BlockTableRecord;
                        // As in the first overload, a current space that cannot be written leaves
                        // elementID null while the transaction is still committed.
                        if (blockRef != null && blockRef.IsWriteEnabled)
                        {
                            blockRef.AppendEntity(bogen);

                            transaction.AddNewlyCreatedDBObject(bogen, true);

                            elementID = ObjektID.Gib(bogen.Id);
                        }

                        transaction.Commit();

                        Zeichnung.AktualisiereMinimal();

                    }

                    catch (System.Exception ex)
                    {
                        // Logged and aborted; the method returns null rather than throwing.
                        Clf.Info(ex);

                        transaction.Abort();
                    }
                }
            }

            else
            {
                // Reached only when the input check fails; no transaction is started.
                Clf.Info(Sprache.S7809);
            }

            return elementID;
        }

        /// <summary>
        /// Fügt ein Bogen Element in die aktuelle Zeichnung ein
        /// </summary>
        /// <param name="punkte"> Bogen Punkte</param>
        /// <param name="layerId"> LayerID</param>
        /// <param name="farbe"> Farbe</param>
        /// <param name="linienstärke"> Linienstärke</param>
        /// <param name="linientypId"> LinientypID</param>
        internal static ObjektID FügeEin(List<Punkt> punkte, ObjektID layerId, Farbe farbe, LineWeight linienstärke, ObjektID linientypId)
        {
            // Builds the arc exactly as the overload above, and additionally sets the line weight
            // and line type on the new arc.
            ObjektID elementID = null;

            // Same input rule as above: three points, read as start point, centre and end point,
            // plus a layer and a colour.
            if ((punkte != null) &&
                (punkte.Count == 3) &&
                (layerId != null) &&
                (farbe != null))
            {
                var db = Tdb.HostApplicationServices.WorkingDatabase;

                using (var transaction = db.TransactionManager.StartTransaction())
                {
                    try
                    {
                        //Punkte
                        Point3d startpunkt = new Point3d(punkte[0].X, punkte[0].Y, punkte[0].Z);
                        Point3d mittelpunkt = new Point3d(punkte[1].X, punkte[1].Y, punkte[1].Z);
                        Point3d endpunkt = new Point3d(punkte[2].X, punkte[2].Y, punkte[2].Z);

                        //Vektoren
                        Vector3d startpunktV = new Vector3d(punkte[0].X, punkte[0].Y, punkte[0].Z);
                        Vector3d mittelpunktV = new Vector3d(punkte[1].X, punkte[1].Y, punkte[1].Z);
                        Vector3d endpunktV = new Vector3d(punkte[2].X, punkte[2].Y, punkte[2].Z);

                        //Radius
                        double radius = Math.Abs((mittelpunktV - startpunktV).Length);

                        //Normal
                        var view = Ec.GibSingleton().HelperDevice.ActiveView;
                        Vector3d normal = view.Position.GetVectorTo(view.Target);

                        //Berechnung Winkel
                        Vector3d xAchse = startpunktV - mittelpunktV;
                        Vector3d BA = endpunktV - mittelpunktV;

                        double startWinkel = 0;
                        double endWinkel = 0;

                        // Same angle rule as the previous overload. A point below the centre adds
                        // its unsigned angle to π, and any other point subtracts it from π.
                        if ((startpunkt.Y - mittelpunkt.Y) < 0)
                        {
                            startWinkel = Math.PI + xAchse.GetAngleTo(Vector3d.XAxis);
                        }

                        else
                        {
                            startWinkel = Math.PI - xAchse.GetAngleTo(Vector3d.XAxis);
                        }

                        if ((endpunkt.Y - mittelpunkt.Y) < 0)
                        {
                            endWinkel = Math.PI + BA.GetAngleTo(Vector3d.XAxis);
                        }

                        else
                        {
                            endWinkel = Math.PI - BA.GetAngleTo(Vector3d.XAxis);
                        }

                        //Bogen Element

                        var kreis = new Tdb.Arc()
                        {
                            Center = mittelpunkt,
                            Radius = radius,
                            Normal = normal,
                            StartAngle = startWinkel,
                            EndAngle = endWinkel,
                            LineWeight = linienstärke,
                            LinetypeId = linientypId.GibObjectID(),
                            LayerId = layerId.GibObjectID(),
                            Color = farbe.GibColor()
                        };

                        //Element zum Zeichenobjekt hinzufügen
                        var blockRef = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as Tdb.BlockTableRecord;
                        // linienstärke and linientypId were applied in the initializer above. From
                        // here on the flow matches the other overloads, including a commit even
                        // when nothing is appended.
                        if (blockRef != null && blockRef.IsWriteEnabled)
                        {
                            blockRef.AppendEntity(kreis);

                            transaction.AddNewlyCreatedDBObject(kreis, true);

                            elementID = ObjektID.Gib(kreis.Id);
                        }

                        transaction.Commit();

                        Zeichnung.AktualisiereMinimal();

                    }

                    catch (System.Exception ex)
                    {
                        // Logged and aborted; the caller gets null.
                        Clf.Info(ex);

                        transaction.Abort();
                    }
                }
            }

            else
            {
                // Input check failed; the database is not touched.
                Clf.Info(Sprache.S7809);
            }

            return elementID;
        }
    }
}
