using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Zweidimensionale Polylinie
    /// </summary>
    public class Polylinie : Objekt
    {
        #region Eigenschaften

        /// <summary>
        /// Gibt den Einfügepunkt zurück oder legt ihn neu fest.
        /// </summary>
        public Punkt EinfügePunkt
        {
            get
            {
                // Reads vertex 0 on every get, so the cached field follows edits made elsewhere.
                // If the entity is not a polyline, the last cached value, possibly null, is
                // returned.
                BearbeiteEntity<Teigha.DatabaseServices.Polyline>((line, tr) =>
                {
                    _einfügePunkt = Punkt.GibPunkt(line.GetPoint3dAt(0));
                });

                return _einfügePunkt;
            }
            set
            {
                if (value != _einfügePunkt)
                {
                    BearbeiteEntity<Teigha.DatabaseServices.Polyline>((line, tr) =>
                    {
                        _einfügePunkt = value;
                        // The entity comes from BearbeiteEntity and must be upgraded before it can
                        // be written. The change only persists through the commit that follows.
                        line.UpgradeOpen();
                        // Only X and Y are written; a Z value of the Punkt is dropped.
                        line.SetPointAt(0, _einfügePunkt.GibPoint2d());
                        tr.Commit();
                    });
                }
            }
        }

        private Punkt _einfügePunkt;

        /// <summary>
        /// Zeigt an, ob das Element eine Polylinie ist.
        /// </summary>
        public virtual bool Ist
        {
            get
            {
                return IstPolylinie();
            }
        }

        /// <summary>
        /// Legt fest, ob die Polylinie geschlossen wird.
        /// </summary>
        public bool IstGeschlossen
        {
            get
            {
                return IstPolylinieGeschlossen();
            }
            set
            {
                Schließe(value);
            }
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Verwaltung für Polylinien
        /// </summary>
        /// <param name="elementID">ID des Elements</param>
        public Polylinie(ObjektID elementID)
            : base(elementID)
        {
        }

        /// <summary>
        /// Tries the two-dimensional type first, then the 3D one. Returns null when the ID is
        /// neither, so callers must check the result.
        /// </summary>
        internal static Polylinie GibPolylinie(ObjektID objektID)
        {
            if (IstPolylinie(objektID))
                return new Polylinie(objektID);
            else if (Polylinie3d.IstPolylinie3d(objektID))
                return new Polylinie3d(objektID);

            return null;
        }

        #endregion

        #region öffentliche Methoden

        /// <summary>
        /// Prüft, ob es sich um eine Polylinie handelt
        /// </summary>
        public bool IstPolylinie()
        {
            // Stays false when BearbeiteEntity does not run the callback, which is how
            // non-polylines are detected here.
            bool istPolylinie = false;
            BearbeiteEntity<Teigha.DatabaseServices.Polyline>((line, tr) =>
            {
                istPolylinie = true;
            });
            return istPolylinie;
        }

        /// <summary>
        /// Prüft, ob die Polylinie geschlossen ist.
        /// </summary>
        public virtual bool IstPolylinieGeschlossen()
        {
            bool istGeschlossen = false;
            
            BearbeiteEntity<Teigha.DatabaseServices.Polyline>((line, tr) =>
            {
                istGeschlossen = line.Closed;
            });

            return istGeschlossen;
        }

        /// <summary>
        /// Gibt den Einfügepunkt zurück.
        /// </summary>
        public Punkt GibEinfügePunkt()
        {
            // Falls back to the origin when the element is not a polyline, unlike the EinfügePunkt
            // property.
            Punkt einfuegePunkt = new Punkt(0, 0, 0);
            
            BearbeiteEntity<Teigha.DatabaseServices.Polyline>((line, tr) =>
            {
                // StartPoint is used here, while the property reads vertex 0; both give the first
                // vertex.
                einfuegePunkt = Punkt.GibPunkt(line.StartPoint);
            });

            return einfuegePunkt;
        }

        /// <summary>
        /// Gibt die Punkte der Polylinie zurück.
        /// </summary>
        /// <returns>[x, y, z]</returns>
        public virtual List<Punkt> GibPunkte()
        {
            List<Punkt> punkte = new List<Punkt>();
            
            BearbeiteEntity<Teigha.DatabaseServices.Polyline>((linie, tr) =>
            {
                // A closed polyline returns no repeated first point; the closing segment is
                // implied by Closed.
                for (int i = 0; i < linie.NumberOfVertices; i++)
                {
                    Teigha.Geometry.Point3d kante = linie.GetPoint3dAt(i);
                    punkte.Add(Punkt.GibPunkt(kante));
                }
            });

            return punkte;
        }

        /// <summary>
        /// Fügt der Polylinie nach dem angegebenen Index einen neuen Punkt hinzu.
        /// </summary>
        /// <param name="nachIndex"></param>
        /// <param name="neuerPunkt">[x, y, z]</param>
        public virtual void FügePunktEin(int nachIndex, Punkt neuerPunkt)
        {
            BearbeiteEntity<Teigha.DatabaseServices.Polyline>((line, tr) =>
            {
                line.UpgradeOpen();
                // Inserts at nachIndex + 1, so nachIndex = -1 inserts at the front. Width and
                // bulge are 0, giving straight segments.
                line.AddVertexAt(nachIndex + 1, neuerPunkt.GibPoint2d(), 0, 0, 0);
                // Marks the graphics as changed so the display picks up the new vertex.
                line.RecordGraphicsModified(true);
                tr.Commit();
            });
        }

        /// <summary>
        /// Löscht einen Punkt aus der Polylinie.
        /// </summary>
        /// <param name="index"></param>
        public virtual void LöschePunkt(int index)
        {
            BearbeiteEntity<Teigha.DatabaseServices.Polyline>((line, tr) =>
            {
                line.UpgradeOpen();
                // The index refers to the current vertex order and shifts every later vertex down
                // by one.
                line.RemoveVertexAt(index);
                tr.Commit();
            });
        }

        /// <summary>
        /// Öffnet die Polylinie an der angegebenen Stelle.
        /// </summary>
        /// <param name="index"></param>
        public virtual void Öffne(int index)
        {
            // The rotation must run before the closing flag is cleared. The open gap then falls
            // between the old vertices index-1 and index. An index of 0 only opens the polyline.
            RotierePunkte(index);
            Schließe(false);
        }

        /// <summary>
        /// Shifts the vertices so that the one at index a becomes vertex 0, keeping their cyclic
        /// order. With 4 vertices and a = 1, old vertices 1, 2, 3, 0 end up at indices 0, 1, 2, 3.
        /// </summary>
        private void RotierePunkte(int a)
        {
            if (a == 0)
                return;

            List<Punkt> punkteL = GibPunkte();
            // The start value is chosen so that, after wrapping, the first vertex lands at Count -
            // a. Any a, including negative or larger than Count, is reduced by Modulo.
            int i = punkteL.Count - a;
            var dict = new Dictionary<int, Punkt>();

            foreach (var p in punkteL)
            {
                i = Modulo(i, punkteL.Count);
                dict.Add(i, p);
                i++;
            }

            VerschiebePunkte(dict);
        }

        /// <summary>
        /// C# % keeps the sign of the dividend, so -1 % 4 is -1. Adding the count maps it to 3,
        /// which keeps indices in 0..anzahl-1.
        /// </summary>
        private static int Modulo(int wert, int anzahl)
        {
            wert %= anzahl;
            if (wert >= 0)
                return wert;
            return wert + anzahl;
        }

        /// <summary>
        /// Schließt die Polylinie oder nimmt diese Eigenschaft zurück.
        /// </summary>
        /// <param name="wirdGeschlossen"></param>
        public virtual void Schließe(bool wirdGeschlossen = true)
        {
            BearbeiteEntity<Teigha.DatabaseServices.Polyline>((line, tr) =>
            {
                line.UpgradeOpen();
                line.Closed = wirdGeschlossen;
                tr.Commit();
            });
        }

        /// <summary>
        /// Verschiebung der Punkte. Die Punkte werden der Reihe nach ab Index 0 gesetzt.
        /// </summary>
        /// <param name="punkte"></param>
        public virtual void Verschiebe(List<Punkt> punkte)
        {
            // Keys run from 0 upward. A list shorter than the polyline moves only the leading
            // vertices; the rest stay in place.
            var dict = new Dictionary<int, Punkt>();
            int i = 0;
            foreach (var p in punkte)
            {
                dict[i] = p;
                i++;
            }
            VerschiebePunkte(dict);
        }

        /// <summary>
        /// Verschiebung einzelner Punkte. Der Index bestimmt die Position des Punktes.
        /// </summary>
        /// <param name="punkte"></param>
        public virtual void VerschiebePunkte(Dictionary<int, Punkt> punkte)
        {
            BearbeiteEntity<Teigha.DatabaseServices.Polyline>((line, tr) =>
            {
                line.UpgradeOpen();

                // Each key must be an existing vertex index. Vertices not in the dictionary are
                // left unchanged.
                foreach (var p in punkte)
                    line.SetPointAt(p.Key, p.Value.GibPoint2d());

                line.RecordGraphicsModified(true);
                tr.Commit();
            });
        }


        #endregion

        #region öffentliche statische Methoden

        /// <summary>
        /// Prüft, ob es sich um eine Polylinie handelt
        /// </summary>
        /// <param name="elementID">ID des Elements</param>
        /// <returns>Wahr: Objekt ist eine Polylinie, Falsch: alle anderen Fälle</returns>
        [Obsolete]
        public static bool IstPolylinie(ObjektID elementID)
        {
            // Builds a throwaway wrapper only to run the instance check.
            return new Polylinie(elementID).IstPolylinie();
        }

        /// <summary>
        /// Prüft, ob die Polylinie geschlossen ist.
        /// </summary>
        /// <param name="elementID"></param>
        [Obsolete]
        public static bool IstPolylinieGeschlossen(ObjektID elementID)
        {
            return new Polylinie(elementID).IstPolylinieGeschlossen();
        }

        /// <summary>
        /// Gibt den Einfügepunkt zurück.
        /// </summary>
        /// <param name="elementID"></param>
        [Obsolete]
        public static Punkt GibEinfügePunkt(ObjektID elementID)
        {
            return new Polylinie(elementID).GibEinfügePunkt();
        }

        /// <summary>
        /// Gibt die Punkte der Polylinie zurück.
        /// </summary>
        /// <param name="elementID"></param>
        [Obsolete]
        public static List<Punkt> GibPunkte(ObjektID elementID)
        {
            return new Polylinie(elementID).GibPunkte();
        }

        /// <summary>
        /// Verschiebung der Punkte. Die Punkte werden der Reihe nach ab Index 0 gesetzt.
        /// </summary>
        /// <param name="punkte"></param>
        [Obsolete]
        public static void Verschiebe(ObjektID elementID, List<Punkt> punkte)
        {
            new Polylinie(elementID).Verschiebe(punkte);
        }

        /// <summary>
        /// Schließt die Polylinie oder nimmt diese Eigenschaft zurück.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="wirdGeschlossen"></param>
        [Obsolete]
        public static void Schließe(ObjektID elementID, bool wirdGeschlossen = true)
        {
            new Polylinie(elementID).Schließe(wirdGeschlossen);
        }

        /// <summary>
        /// Öffnet die Polylinie an der angegebenen Stelle.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="index"></param>
        [Obsolete]
        public static void Öffne(ObjektID elementID, int index)
        {
            new Polylinie(elementID).Öffne(index);
        }

        /// <summary>
        /// Löscht einen Punkt aus der Polylinie.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="index"></param>
        [Obsolete]
        public static void LöschePunkt(ObjektID elementID, int index)
        {
            new Polylinie(elementID).LöschePunkt(index);
        }

        /// <summary>
        /// Fügt der Polylinie nach dem angegebenen Index einen neuen Punkt hinzu.
        /// </summary>
        /// <param name="elementID"></param>
        /// <param name="nachIndex"></param>
        /// <param name="neuerPunkt"></param>
        [Obsolete]
        public static void FügePunktEin(ObjektID elementID, int nachIndex, Punkt neuerPunkt)
        {
            new Polylinie(elementID).FügePunktEin(nachIndex, neuerPunkt);
        }

        /// <summary>
        /// Fügt eine Polylinie in den aktuellen Bereich der Zeichnung ein.
        /// </summary>
        /// <param name="punkte">Liste mit allen gewünschten Punkten der Polylinie. Sind erster und letzter Punkt gleich, wird die Polylinie geschlossen.</param>
        /// <param name="layerId">ID des Layers</param>
        /// <param name="farbe"></param>
        public static Polylinie FügePolylinieEin(List<Punkt> punkte, ObjektID layerId, Farbe farbe)
        {
            return new Polylinie(FügeEin(punkte, layerId, farbe));
        }

        /// <summary>
        /// Fügt eine Polylinie in den aktuellen Bereich der Zeichnung ein.
        /// </summary>
        /// <param name="punkte">Liste mit allen gewünschten Punkten der Polylinie. Sind erster und letzter Punkt gleich, wird die Polylinie geschlossen.</param>
        /// <param name="layerId">ID des Layers</param>
        public static ObjektID FügeEin(List<Punkt> punkte, ObjektID layerId, Farbe farbe)
        {
            ObjektID layerblock = null;

            // Empty or null points, a null layer or a null colour create nothing and only log a
            // message; the method then returns null.
            if (punkte != null && punkte.Count > 0 && layerId != null && farbe != null)
            {
                var datenbank = HostApplicationServices.WorkingDatabase;

                using (var tr = datenbank.TransactionManager.StartTransaction())
                {
                    Polyline poly = null;
                    try
                    {
                        poly = new Polyline();
                        poly.LayerId = layerId.GibObjectID();
                        poly.Color = farbe.GibColor();
                        // Compares with the Punkt equality operator. The repeated last point is
                        // not added as its own vertex; the closing segment is implied by Closed.
                        if (punkte.First() == punkte.Last())
                            poly.Closed = true;
                        int anzahl = poly.Closed && punkte.Count > 1 ? punkte.Count - 1 : punkte.Count;
                        int i = 0;
                        foreach (var punkt in punkte.Take(anzahl))
                        {
                            // Vertices are appended in list order with zero width and bulge.
                            poly.AddVertexAt(i, punkt.GibPoint2d(), 0, 0, 0);
                            i++;
                        }
                        // If the current space cannot be opened for writing, the transaction still
                        // commits and the method returns null without adding the polyline.
                        BlockTableRecord ms = tr.GetObject(datenbank.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                        if (ms != null && ms.IsWriteEnabled)
                        {
                            ms.AppendEntity(poly);
                            tr.AddNewlyCreatedDBObject(poly, true);
                            layerblock = ObjektID.Gib(poly.Id);
                        }
                        else
                        {
                            poly.Dispose();
                            poly = null;
                        }
                        tr.Commit();

                        // Runs only after the commit, so the refresh sees the new entity.
                        Zeichnung.AktualisiereMinimal();
                    }
                    catch (Exception ex)
                    {
                        Gemeinsam.Logbuch.Fehler.Info(ex, true);
                        if (poly != null && poly.ObjectId.IsNull)
                            poly.Dispose();
                        tr.Abort();
                    }
                }
            }
            else
                Gemeinsam.Logbuch.Fehler.Info($"Objekt nicht erstellt.");

            return layerblock;
        }

        #endregion


    }
}
