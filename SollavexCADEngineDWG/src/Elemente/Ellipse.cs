/*
 * Reads and creates ellipses in the working database. GibPunkte opens an existing entity read-only
 * and, when it is an ellipse, reports its centre and its major and minor radius; for any other id
 * it leaves the defaults of an empty Punkt and two zeros. FügeEin builds a full ellipse from a
 * centre and two axis points, deriving the plane normal, major axis and radius ratio from those
 * points. It then appends the ellipse to the current space in its own transaction, commits,
 * refreshes the drawing and returns the new id or null.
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
    /// Eine Ellipse
    /// </summary>
    public class Ellipse : Objekt
    {
        /// <summary>
        /// Erstellt eine Ellipse anhand eine ObjektID
        /// </summary>
        public Ellipse(ObjektID objektID)
            : base(objektID)
        {

        }

        /// <summary>
        /// Gibt die Position und den Radius (haupt/neben) der Ellipse zurück
        /// </summary>
        /// <param name="elementID"> ElementenID </param>
        /// <param name="einfügePunkt"> der Einfügepunkt </param>
        /// <param name="hauptRadius"> der Hauptradius </param>
        /// <param name="nebenRadius"> der Nebenradius </param>
        public static void GibPunkte(ObjektID elementID, out Punkt einfügePunkt,
                                out double hauptRadius, out double nebenRadius)
        {
            // The out values are set first, so the caller gets them even when the id is not an
            // ellipse or reading throws.
            einfügePunkt = new Punkt();
            hauptRadius = 0;
            nebenRadius = 0;

            var db = Tdb.HostApplicationServices.WorkingDatabase;

            using (var transaction = db.TransactionManager.StartTransaction())
            {
                try
                {
                    // The as cast yields null for any entity that is not an ellipse, which leaves
                    // the defaults in place.
                    var ellipse = transaction.GetObject(elementID.GibObjectID(), OpenMode.ForRead) as Tdb.Ellipse;
                    if ((ellipse != null) && ellipse.IsReadEnabled)
                    {
                        einfügePunkt = Punkt.GibPunkt(ellipse.Center);

                        hauptRadius = ellipse.MajorRadius;
                        nebenRadius = ellipse.MinorRadius;
                    }
                }
                catch (System.Exception ex)
                {
                    // The error is logged and swallowed; the caller sees only the default values.
                    Clf.Info(ex);
                }
            }
        }

        //----------------------------------------------------------------

        /// <summary>
        /// Fügt ein Ellipse Element in die aktuelle Zeichnung ein
        /// </summary>
        public static ObjektID FügeEin(List<Punkt> punkte, ObjektID layerId, Farbe farbe)
        {
            // Stays null unless the ellipse is appended.
            ObjektID elementId = null;

            // Three points are needed: the centre first, then two axis end points. Otherwise
            // nothing is built and Sprache.S7809 is logged.
            if ((punkte != null)
                && (punkte.Count == 3) &&
                (layerId != null) &&
                (farbe != null))
            {
                var db = Tdb.HostApplicationServices.WorkingDatabase;

                using (var transaction = db.TransactionManager.StartTransaction())
                {
                    try
                    {
                        Point3d mittelpunkt = new Point3d(punkte[0].X, punkte[0].Y, punkte[0].Z);

                        //Normal
                        var view = Ec.GibSingleton().HelperDevice.ActiveView;
                        // The view direction serves only as a fallback normal; it is replaced
                        // below when the axis points span a plane.
                        Vector3d normal = view.Position.GetVectorTo(view.Target);

                        //Vektoren
                        Vector3d mittelpunktV = new Vector3d(punkte[0].X, punkte[0].Y, punkte[0].Z);
                        Vector3d AV = new Vector3d(punkte[1].X, punkte[1].Y, punkte[1].Z);
                        Vector3d BV = new Vector3d(punkte[2].X, punkte[2].Y, punkte[2].Z);

                        // vektorA runs from the centre to the third point and vektorB to the
                        // second.
                        Vector3d vektorA = BV - mittelpunktV;
                        Vector3d vektorB = AV - mittelpunktV;

                        // The normal of the plane spanned by the axis points; the view direction is
                        // only used when the points do not span a plane.
                        Vector3d ebenenNormal = vektorA.CrossProduct(vektorB);
                        if (!ebenenNormal.IsZeroLength())
                        {
                            normal = ebenenNormal;
                        }

                        Vector3d hauptAchse;
                        double radiusVerhältnis;

                        // The longer vector becomes the major axis and the ratio is short over
                        // long, so for non-zero vectors it lies in (0, 1]. Example: lengths 4 and
                        // 2 give ratio 0.5 with vektorA as the major axis; equal lengths pick
                        // vektorA with ratio 1.
                        if (vektorA.Length >= vektorB.Length)
                        {
                            radiusVerhältnis = vektorB.Length / vektorA.Length;
                            hauptAchse = vektorA;
                        }

                        else
                        {
                            radiusVerhältnis = vektorA.Length / vektorB.Length;
                            hauptAchse = vektorB;
                        }

                        // Parameters 0 to 2π make a closed ellipse rather than an elliptical arc.
                        // The length of hauptAchse is the major radius, and the minor radius is
                        // that length times the ratio.
                        var ellipse = new Tdb.Ellipse(mittelpunkt, normal, hauptAchse, radiusVerhältnis, 0, (2 * (Math.PI)))
                        {
                            LayerId = layerId.GibObjectID(),
                            Color = farbe.GibColor()
                        };

                        //Ellipse zum Zeichnungsobjekt hinzufügen
                        var blockRef = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as Tdb.BlockTableRecord;
                        // If the current space cannot be written, nothing is appended, the commit
                        // still runs and null is returned.
                        if (blockRef != null && blockRef.IsWriteEnabled)
                        {
                            blockRef.AppendEntity(ellipse);

                            transaction.AddNewlyCreatedDBObject(ellipse, true);

                            elementId = ObjektID.Gib(ellipse.Id);
                        }

                        transaction.Commit();

                        Zeichnung.AktualisiereMinimal();
                    }
                    catch (System.Exception ex)
                    {
                        // Logged and aborted; callers see only a null result.
                        Clf.Info(ex);

                        transaction.Abort();
                    }
                }
            }

            else // Construction failed.
            {
                Clf.Info(Sprache.S7809);
            }

            return elementId;
        }
    }
}
