/*
 * Wraps a 3D polyline entity addressed by an ObjektID and works on it through
 * BearbeiteEntity<Polyline3d>, whose callbacks receive the polyline and a transaction. Vertices
 * are addressed by their zero-based position in the polyline's vertex ID sequence, which is copied
 * with ToArray at the start of each callback, so reading, deleting, moving and inserting share one
 * numbering. Each editing callback marks the graphics as modified and commits the transaction
 * itself. The obsolete static wrappers create a new instance per call. The static FügeEin builds a
 * new Polyline3d from a point list and appends it to the current space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    public class Polylinie3d : Polylinie
    {
        /// <summary>
        /// The value is evaluated anew on every read by calling IstPolylinie3d, so nothing is
        /// cached.
        /// </summary>
        public override bool Ist
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return IstPolylinie3d(); }
        }
        
        // =============================================================
        // Konstruktoren
        // =============================================================

        /**
         * <summary>
         * Konstruktor
         * 
         * Der Konstruktor ruft nur die Basisklasse auf!
         * </summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Polylinie3d(ObjektID elementID)
            : base(elementID)
        {
         }
        
        // =============================================================
        // Externe Methoden
        // =============================================================

        /**
        * <summary>Prüft ob es sich um eine Polylinie3d handelt</summary>
        */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IstPolylinie3d()
        {
            // The flag becomes true only if BearbeiteEntity runs the callback; otherwise the
            // method returns false.
            var istPolylinie = false;

            BearbeiteEntity<Polyline3d>((line, tr) =>
            {
                istPolylinie = true;
            });

            return istPolylinie;
        }

        /**
        * <summary>Prüft ob die gezeigte Polylinie3d geschlossen ist.</summary>
        */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IstPolylinieGeschlossen()
        {
            var istGeschlossen = false;

            BearbeiteEntity<Polyline3d>((line, tr) =>
            {
                // Reads the Closed property of the polyline; if the callback does not run, the
                // result stays false.
                istGeschlossen = line.Closed;
            });

            return istGeschlossen;
        }

        /**
         * <summary>Gibt die Punkte in der Polylinie zurück.</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Punkt> GibPunkte()
        {
            var punkte = new List<Punkt>();

            BearbeiteEntity<Polyline3d>((line, transaction) =>
            {
                // The polyline enumerates its vertex ObjectIds in order. Each ID is opened for
                // read and converted to a Punkt, so a list index here matches the index used by
                // LöschePunkt, VerschiebePunkte and FügePunktEin. IDs that do not open as
                // PolylineVertex3d are left out.
                foreach (var oid in line.Cast<ObjectId>().ToArray())
                {
                    if (transaction.GetObject(oid, OpenMode.ForRead) is PolylineVertex3d ponit
                        && ponit != null)
                    {
                        punkte.Add(Punkt.GibPunkt(ponit.Position));
                    }
                }
            });
            return punkte;
        }

        /**
         * <summary>Löscht ein Punkt einer Polylinie</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LöschePunkt(int index)
        {
            BearbeiteEntity<Polyline3d>((line, tr) =>
            {
                var oids = line.Cast<ObjectId>().ToArray();
                // An index outside 0..count-1 throws IndexOutOfRangeException inside the callback,
                // before anything is erased. For a polyline with four vertices, index 3 erases the
                // last vertex.
                var objektID = oids[index];

                if (tr.GetObject(objektID, OpenMode.ForWrite) is PolylineVertex3d vertex && vertex != null)
                {
                    vertex.Erase();
                }
                // The polyline is upgraded to write before RecordGraphicsModified, so the
                // shortened shape is redrawn when the transaction commits.
                line.UpgradeOpen();
                line.RecordGraphicsModified(true);
                tr.Commit();
            });
        }

        /**
         * <summary>Verschiebt die angegebenen Punkte.</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void VerschiebePunkte(Dictionary<int, Punkt> punkte)
        {
            BearbeiteEntity<Polyline3d>((line, tr) =>
            {
                var oids = line.Cast<ObjectId>().ToArray();
                // Each key is a vertex index and each value is that vertex's new position. For
                // example, {0: P, 2: Q} moves the first and third vertices and leaves the others
                // in place. A key outside the range throws IndexOutOfRangeException, and positions
                // already set in this transaction are then not committed here.
                foreach (var item in punkte)
                {
                    var objektID = oids[item.Key];
                    var p3d = item.Value.GibPoint3d();

                    if (tr.GetObject(objektID, OpenMode.ForWrite) is PolylineVertex3d vertex
                        && vertex != null && vertex.IsWriteEnabled)
                    {
                        vertex.Position = p3d;
                        // Each vertex goes back to read mode right after its position has been
                        // set.
                        vertex.DowngradeOpen();
                    }
                }
                // One graphics flag and one commit cover all the moved vertices together.
                line.RecordGraphicsModified(true);
                tr.Commit();
            });
        }

        /**
         * <summary>Fügt einen neuen Punkt ein (nach dem Index).</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FügePunktEin(int nachIndex, Punkt neuerPunkt)
        {
            BearbeiteEntity<Polyline3d>((line, tr) =>
            {
                var oids = line.Cast<ObjectId>().ToArray();
                // A nachIndex outside 0..count-1 throws here, before the new vertex is created or
                // inserted.
                var objektID = oids[nachIndex];
                
                var point = new PolylineVertex3d(neuerPunkt.GibPoint3d());

                line.UpgradeOpen();
                // InsertVertexAt places the new vertex after the vertex whose ID is given. With
                // vertices A,B,C and nachIndex 0, the result is A,N,B,C.
                line.InsertVertexAt(objektID, point);
                // The new vertex is registered with the transaction after it has been inserted, so
                // it is committed together with the polyline change.
                tr.AddNewlyCreatedDBObject(point, true);
                line.RecordGraphicsModified(true);
                
                tr.Commit();
            });

            // Aktualisiere runs after the callback has returned and uses this instance's ObjektID.
            Aktualisiere(ObjektID, true);
        }

        /**
        * <summary>Schließt die 3d-Polylinie</summary>
        */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Schließe(bool istGeschlossen = true)
        {
            BearbeiteEntity<Polyline3d>((line, tr) =>
            {
                line.UpgradeOpen();
                // Passing false opens a closed polyline again, so the same method sets the flag in
                // both directions.
                line.Closed = istGeschlossen;
                line.RecordGraphicsModified(true);
                tr.Commit();
            });
        }

        
        // =============================================================
        // Statische Methoden
        // =============================================================

        /**
        * <summary>Prüft ob es sich um eine Polylinie3d handelt</summary>
        */
        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstPolylinie3d(ObjektID elementID)
        {
            // This wrapper and the static wrappers below each build a new Polylinie3d for the
            // given ID and forward the call to the matching instance method.
            return new Polylinie3d(elementID).IstPolylinie3d();
        }

        /**
        * <summary>Prüft ob die gezeigte Polylinie3d geschlossen ist.</summary>
        */
        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IstPolylinieGeschlossen(ObjektID elementID)
        {
            return new Polylinie3d(elementID).IstPolylinieGeschlossen();
        }

        /**
         * <summary>Gibt den Einfügepunkt der Polylinie3d zurück.</summary>
         */
        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Punkt GibEinfügePunkt(ObjektID elementID)
        {
            return new Polylinie3d(elementID).GibEinfügePunkt();
        }

        /**
         * <summary>Gibt die Punkte in der Polylinie3d zurück.</summary>
         */
        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Punkt> GibPunkte(ObjektID elementID)
        {
            return new Polylinie3d(elementID).GibPunkte();
        }

        /**
         * <summary>Verschiebt die Punkte in der Polylinie3d.</summary>
         */
        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Verschiebe(ObjektID elementID, List<Punkt> punkte)
        {
            // Forwards to the inherited Verschiebe, which takes a whole point list, unlike the
            // index-based VerschiebePunkte.
            new Polylinie3d(elementID).Verschiebe(punkte);
        }

        /**
        * <summary>Schließt die 3d-Polylinie</summary>
        */
        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Schließe(ObjektID elementID, bool wirdGeschlossen = true)
        {
            new Polylinie3d(elementID).Schließe(wirdGeschlossen);
        }

        /**
         * <summary>Öffnet das Polylinie3d am Punkt.</summary>
         */
        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Öffne(ObjektID elementID, int index)
        {
            new Polylinie3d(elementID).Öffne(index);
        }

        /**
         * <summary>Löscht ein Punkt einer Polylinie</summary>
         */
        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LöschePunkt(ObjektID elementID, int index)
        {
            new Polylinie3d(elementID).LöschePunkt(index);
        }

        /**
         * <summary>Fügt einen neuen Punkt ein (nach dem Index).</summary>
         */
        [Obsolete]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FügePunktEin(ObjektID elementID, int nachIndex, Punkt neuerPunkt)
        {
            new Polylinie3d(elementID).FügePunktEin(nachIndex, neuerPunkt);
        }

        
        /**
         * <summary>Fügt die 3d-Polylinie in die Zeichnung ein.</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Polylinie3d FügePolylinie3dEin(List<Punkt> punkte, ObjektID layerId
            , Farbe farbe)
        {
            // The result of FügeEin is wrapped unchecked, so when insertion fails the instance is
            // built around a null ID.
            return new Polylinie3d(FügeEin(punkte, layerId, farbe));
        }

        /**
         * <summary>Fügt die 3d-Polylinie in die Zeichnung ein.</summary>
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObjektID FügeEin(List<Punkt> punkte, ObjektID layerId, Farbe farbe)
        {
            // This stays null when the parameters are missing, the current space is not writable,
            // or an exception occurs.
            ObjektID rückgabe = null;

            // An empty or null point list, or a null layer or color, logs the message below and
            // returns null without opening a transaction.
            if (punkte != null && punkte.Count > 0 && layerId != null && farbe != null)
            {
                var database = HostApplicationServices.WorkingDatabase;

                using (var transaction = database.TransactionManager.StartTransaction())
                {
                    try
                    {
                        var polyline = new Polyline3d
                        {
                            LayerId = layerId.GibObjectID(),
                            Color = farbe.GibColor()
                        };

                        // When the first and last entries compare equal with ==, the polyline is
                        // marked closed, so [A,B,C,A] becomes closed. The repeated end point is
                        // still appended as its own vertex. A single-point list passes the same
                        // entry to both sides of the comparison.
                        if (punkte.First() == punkte.Last())
                        {
                            polyline.Closed = true;
                        }

                        foreach (var punkt in punkte)
                        {
                            var point = new PolylineVertex3d(punkt.GibPoint3d());
                            // Vertices are appended in list order. That order defines the indices
                            // used by the instance methods. The polyline owns each vertex then.
                            polyline.AppendVertex(point);
                        }

                        // The vertices are appended to the polyline before the polyline itself is
                        // added to the current space. It is added only if that record opens
                        // writable, and the transaction commits either way.
                        if (transaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite)
                            is BlockTableRecord blockTableRecord
                            && blockTableRecord != null && blockTableRecord.IsWriteEnabled)
                        {
                            blockTableRecord.AppendEntity(polyline);
                            transaction.AddNewlyCreatedDBObject(polyline, true);
                            rückgabe = ObjektID.Gib(polyline.Id);
                        }
                        transaction.Commit();
                        // The display refresh runs only after a successful commit.
                        Zeichnung.AktualisiereMinimal();
                    }
                    catch (Exception ex)
                    {
                        Fehler.Info(ex, true);
                        // Abort discards the polyline and its vertices if anything in the block
                        // above throws.
                        transaction.Abort();
                    }
                }
            }
            else
            {
                Fehler.Info("Parameter nicht gesetzt!");
            }

            return rückgabe;
        }
    }
}
