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
    /// Eine Bemaßung
    /// </summary>
    public class Bemaßung : Objekt
    {
        /// <summary>
        /// Gibt Ist zurück
        /// </summary>
        public bool Ist
        {
            get { return IstBemaßung(ObjektID); }
        }

        /// <summary>
        /// Gibt den Abstand zu den Objekten zurück oder setzt ihn
        /// </summary>
        public static double AbstandZumObjekt
        {
            // Reads and writes the extension-line offset of the working database, so a change
            // affects every later dimension in that drawing.
            get { return Tdb.HostApplicationServices.WorkingDatabase.Dimexo; }
            set { Tdb.HostApplicationServices.WorkingDatabase.Dimexo = value; }
        }

        /// <summary>
        /// Erstellt eine Bemaßung
        /// </summary>
        public Bemaßung(ObjektID objektID)
            : base(objektID)
        {

        }

        //------------------------------------------------

        /// <summary>
        /// Ist eine Bemaßung
        /// </summary>
        public static bool IstBemaßung(ObjektID bemaßungID)
        {
            bool ist = false;

            var db = Tdb.HostApplicationServices.WorkingDatabase;

            using (var transaction = db.TransactionManager.StartTransaction())
            {
                try
                {
                    Tdb.DBObject dbObj = transaction.GetObject(bemaßungID.GibObjectID(), OpenMode.ForRead);

                    if ((dbObj != null) && dbObj.IsReadEnabled)
                    {
                        // Any derived dimension type counts, not only the base Dimension class.
                        ist = ((dbObj is Tdb.Dimension) || dbObj.GetType().IsSubclassOf(typeof(Tdb.Dimension)));
                    }
                }
                catch (System.Exception ex)
                {
                    // On error, for example an invalid id, the result stays false.
                    Clf.Info("Bemaßung.FügeEin(Element)", ex);
                }
            }

            return ist;
        }

        /// <summary>
        /// Gibt einen Punkt einer Platzierung zurück
        /// </summary>
        /// <param name="elementID">Element</param>
        internal static Punkt GibEinfügePunkt(ObjektID elementID)
        {
            return new Punkt();
        }

        /// <summary>
        /// Gibt die Positionen der Bemaßung zurück
        /// </summary>
        internal List<Punkt> GibPunkte()
        {
            return new List<Punkt>();
        }

        /// <summary>
        /// Fügt eine Bemaßung in die aktuelle Zeichnung ein
        /// </summary>
        /// <param name="punkt1"> Punkt 1 </param>
        /// <param name="punkt2"> Punkt 2 </param>
        public void FügeEin(Punkt punkt1, Punkt punkt2)
        {
            // Uses the database's current offset, the current layer and a new default colour.
            ObjektID = FügeEin(punkt1, punkt2, AbstandZumObjekt, Layerly.Layer.GibAktuellen(), new Farbe());
        }

        /// <summary>
        /// Fügt eine Bemaßung in die aktuelle Zeichnung ein
        /// </summary>
        /// <param name="punkt1"> Punkt 1 </param>
        /// <param name="punkt2"> Punkt 2 </param>
        /// <param name="abstandZumObjekt"> Abstand zum Objekt </param>
        public void FügeEin(Punkt punkt1, Punkt punkt2, double abstandZumObjekt)
        {
            ObjektID = FügeEin(punkt1, punkt2, abstandZumObjekt, Layerly.Layer.GibAktuellen(), new Farbe());
        }

        /// <summary>
        /// Fügt eine Bemaßung in die aktuelle Zeichnung ein
        /// </summary>
        /// <param name="punkt1"> Punkt 1 </param>
        /// <param name="punkt2"> Punkt 2 </param>
        /// <param name="abstandZumObjekt"> Abstand zum Objekt </param>
        /// <param name="layerId"> LayerID </param>
        /// <param name="farbe"> Farbe </param>
        public static ObjektID FügeEin(Punkt punkt1, Punkt punkt2, double abstandZumObjekt,
                                    ObjektID layerId, Farbe farbe)
        {
            ObjektID bemaßungId = null;

            var db = Tdb.HostApplicationServices.WorkingDatabase;

            using (var transaction = db.TransactionManager.StartTransaction())
            {
                try
                {
                    //Punkte
                    var p1 = punkt1.GibPoint3d();
                    var p2 = punkt2.GibPoint3d();

                    LineSegment3d l3d = new LineSegment3d(p1, p2);

                    //Mittelpunkt
                    Point3d mittelpunkt = l3d.MidPoint;

                    //DimLine
                    Point3d dimLine;

                    // The dimension line is offset perpendicular to the dominant direction.
                    // Example: from (0,0) to (10,2) the X component dominates, so with offset 5
                    // the dimension line passes through (5,6,0).
                    if (Math.Abs(l3d.Direction.X) > Math.Abs(l3d.Direction.Y))
                    {
                        // Horizontales Element
                        dimLine = new Point3d(mittelpunkt.X, mittelpunkt.Y + abstandZumObjekt, 0.0);
                    }

                    else
                    {
                        // Vertikales Element
                        dimLine = new Point3d(mittelpunkt.X + abstandZumObjekt, mittelpunkt.Y, 0.0);
                    }

                    //Bemaßung
                    var bemaßung = new AlignedDimension()
                    {
                        XLine1Point = punkt1.GibPoint3d(),
                        XLine2Point = punkt2.GibPoint3d(),
                        DimLinePoint = dimLine,
                        DimensionStyle = db.Dimstyle,
                        LayerId = layerId.GibObjectID(),
                        Color = farbe.GibColor()
                    };

                    //Bemaßung zum Zeichenobjekt hinzufügen
                    var blockRef = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as Tdb.BlockTableRecord;
                    // If the current space is not writable nothing is appended, but the
                    // transaction still commits and null is returned.
                    if (blockRef != null && blockRef.IsWriteEnabled)
                    {
                        blockRef.AppendEntity(bemaßung);

                        transaction.AddNewlyCreatedDBObject(bemaßung, true);

                        bemaßungId = ObjektID.Gib(bemaßung.Id);
                    }

                    transaction.Commit();

                    Zeichnung.AktualisiereMinimal();
                }
                catch (System.Exception ex)
                {
                    Clf.Info(ex);

                    transaction.Abort();
                }
            }
            return bemaßungId;
        }

        /// <summary>
        /// Verschiebt eine Bemaßung
        /// </summary>
        /// <param name="punkte"> Verschiebungspunkt</param>
        internal void Verschiebe(List<Punkt> punkte)
        {
            Verschiebe(ObjektID, punkte);
        }

        /// <summary>
        /// Verschiebt eine Bemaßung
        /// </summary>
        /// <param name="elementID"> BemaßungID</param>
        /// <param name="punkte"> Verschiebungspunkt</param>
        internal static void Verschiebe(ObjektID elementID, List<Punkt> punkte)
        {
            var db = Tdb.HostApplicationServices.WorkingDatabase;

            using (var transaction = db.TransactionManager.StartTransaction())
            {
                try
                {
                    // Only dimensions are opened here; any other type gives null, and
                    // nothing changes.
                    var element = transaction.GetObject(elementID.GibObjectID(), OpenMode.ForWrite) as Tdb.Dimension;

                    if ((element != null) && element.IsWriteEnabled)
                    {
                        for (int i = 0; i < (punkte.Count - 1); i++)
                        {
                        }
                    }

                    transaction.Commit();
                }
                catch (System.Exception ex)
                {
                    Clf.Info("Bemaßung.Verschiebe(...)", ex);
                    transaction.Abort();
                }
            }
        }
    }
}
