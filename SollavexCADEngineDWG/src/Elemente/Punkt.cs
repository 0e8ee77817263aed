using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsSystem;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Ein 3D-Punkt.
    /// </summary>
    public class Punkt : Objekt
    {

        #region Eigenschaften
        /// <summary>
        /// Cache of the last position read from or written to the drawing entity; X, Y and Z of
        /// this instance are independent of it.
        /// </summary>
        private Punkt _einfügePunkt;
        /// <summary>
        /// Der Punkt der eingefügt wird
        /// </summary>
        /// <returns>Der Punkt der eingefügt wird</returns>
        public Punkt EinfügePunkt { get { return _HoleEinfügePunkt(); } set { _SetzeEinfügePunkt(value); } }
        /// <summary>
        /// Reads the DBPoint position from the working database on every access.
        /// </summary>
        private Punkt _HoleEinfügePunkt()
        {
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    DBPoint objekt = transaction.GetObject(ObjektID.GibObjectID(), OpenMode.ForRead) as DBPoint;
                    if ((objekt != null) && objekt.IsReadEnabled)
                    {
                        // The cached point is kept if the object is missing or not a DBPoint, so
                        // the getter may return an older value or null.
                        _einfügePunkt = GibPunkt(objekt.Position);
                    }
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    Fehler.Info(
                        this,
                        ex,
                        true);
                    transaction.Abort();
                }
            }
            // On an exception the error is logged and the last cached value is still returned.
            return ((object)_einfügePunkt != null) ? new Punkt(_einfügePunkt.X, _einfügePunkt.Y, _einfügePunkt.Z) : null;
        }
        private void _SetzeEinfügePunkt(Punkt value)
        {
            // Writes only when the value differs from the cached one; a null value is ignored.
            if (((object)value != null) && (value != _einfügePunkt))
            {
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        DBPoint objekt = transaction.GetObject(ObjektID.GibObjectID(), OpenMode.ForWrite) as DBPoint;
                        if ((objekt != null) && objekt.IsWriteEnabled)
                        {
                            // The cache is updated only after the entity opened for write, so it
                            // stays in step with the drawing.
                            _einfügePunkt = value;
                            objekt.Position = _einfügePunkt.GibPoint3d();
                        }
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        Fehler.Info(
                            this,
                            ex,
                            true);
                        transaction.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// True wenn es ein Punkt ist, ansonsten false
        /// </summary>
        /// <returns>True wenn es ein Punkt ist, ansonsten false</returns>
        public bool Ist { get { return (IstPunkt(ObjektID)); } }

        private double _x = 0;
        /// <summary>
        /// X
        /// </summary>
        /// <returns>X</returns>
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        private double _y = 0;
        /// <summary>
        /// Y
        /// </summary>
        /// <returns>Y</returns>
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        private double _z = 0;
        /// <summary>
        /// Z
        /// </summary>
        /// <returns>Z</returns>
        public double Z
        {
            get { return _z; }
            set { _z = value; }
        }

        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Punkt()
        {
            // Default point is the origin.
            X = 0;
            Y = 0;
            Z = 0;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="objektID">OkjektID</param>
        public Punkt(ObjektID objektID) : base(objektID)
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="z">Z</param>
        public Punkt(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Überladung zum prüfen auf Gleichheit.
        /// </summary>
        /// <param name="vergleiche">Zu vergleichendes Objekt</param>
        /// <param name="mit">Das was verglichen wird</param>
        /// <returns>True bei Gleichheit</returns>
        public static bool operator ==(Punkt vergleiche, Punkt mit) { return (((object)vergleiche == null) ? ((object)mit == null) : vergleiche.Equals(mit)); }

        /// <summary>
        /// Überladung zum prüfen auf Ungleichheit.
        /// </summary>
        /// <param name="vergleiche">Zu vergleichendes Objekt</param>
        /// <param name="mit">Das was verglichen wird</param>
        /// <returns>True bei Ungleichheit</returns>
        public static bool operator !=(Punkt vergleiche, Punkt mit) { return !(vergleiche == mit); }

        /// <summary>
        /// Prüft Punkt auf Gleichheit
        /// </summary>
        /// <param name="mit">Mit wem verglichen werden soll</param>
        /// <returns>True wenn es gleich ist ansonsten false</returns>
        public override bool Equals(Object mit) { return ((mit != null) && (GetType() == mit.GetType()) && ((X == ((Punkt)mit).X) && (Y == ((Punkt)mit).Y) && (Z == ((Punkt)mit).Z))); }

        /// <summary>
        /// Prüft zwei Punkt-Listen auf Gleichheit
        /// </summary>
        /// <param name="vergleicheListe">Liste welche verglichen werden soll</param>
        /// <param name="mitListe">Liste mit welcher verglichen werden soll</param>
        /// <returns>True wenn es gleich ist ansonsten false</returns>
        public static bool IstPunkteListeGleich(List<Punkt> vergleicheListe, List<Punkt> mitListe)
        {
            bool gleich = true;
            // Two null lists, or lists of different length, count as unequal; two empty lists
            // count as equal.
            if ((vergleicheListe != null) && (mitListe != null) && (vergleicheListe.Count == mitListe.Count))
            {
                for (int indexPunkt = 0; indexPunkt < vergleicheListe.Count; indexPunkt++)
                {
                    // Compares element by element in order with the != operator; two null entries
                    // count as equal.
                    if (vergleicheListe[indexPunkt] != mitListe[indexPunkt])
                    {
                        gleich = false;
                        break;
                    }
                }
            }
            else
            {
                gleich = false;
            }
            return gleich;
        }

        /// <summary>
        /// Holt 32-bit-Wert-Typ für die instanziierte Objekt-Instanz
        /// </summary>
        /// <returns>Typ als Nummer</returns>
        public override int GetHashCode()
        {
            // Sum of the coordinates truncated to int; equal points always give equal hashes, and
            // e.g. (1.4/1.4/0) and (2.9/0/0) share the hash 2.
            return (int)(this.X + this.Y + this.Z);
        }

        /// <summary>
        /// Berechnet aus zwei Punkten (Voriausgesetzt von links unten nach rechts oben) den Mittelpunkt.
        /// </summary>
        /// <param name="punktMin">Punkt unten links</param>
        /// <param name="punktMax">Punkt oben Rechts</param>
        /// <returns>Mittelpunkt</returns>
        public static Punkt BerechneMittelpunkt(Punkt punktMin, Punkt punktMax)
        {
            Point3d punkt1 = punktMin.GibPoint3d();
            Point3d punkt2 = punktMax.GibPoint3d();

            // The difference is built as a point by subtracting punkt1 as a vector, so each
            // component is punktMax minus punktMin.
            Point3d differenz = punkt2 - punkt1.GetAsVector();

            // Midpoint is punktMin plus half the difference: (0/0/0) and (4/2/6) give (2/1/3). The
            // formula gives the same result if the corners are swapped.
            Point3d mittelPunkt = new Point3d(punkt1.X + (differenz.X / 2), punkt1.Y + (differenz.Y / 2), punkt1.Z + (differenz.Z / 2));

            return Punkt.GibPunkt(mittelPunkt);
        }

        /// <summary>
        /// Berechnet die Distanz anhand der Position(X, Y, Z)
        /// </summary>
        /// <param name="punkt1">Punkt zu einem anderen Punkt gehend</param>
        /// <param name="punkt2">Punkt von einem anderen Punkt kommend</param>
        /// <returns>Distanz</returns>
        public static Punkt Distanz(Punkt punkt1, Punkt punkt2)
        {
            return GibPunkt(punkt1.GibPoint3d() - punkt2.GibPoint3d());
        }

        /// <summary>
        /// Prüft ob die ObjektID zu einem Punkt gehört
        /// </summary>
        /// <param name="elementId">ObjektID des Elements</param>
        /// <returns>True wenn es ein Punkt ist, ansonsten false</returns>
        public static bool IstPunkt(ObjektID elementId)
        {
            bool punkt = false;
            using (Transaction eineTransaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    DBObject objekt = eineTransaction.GetObject(elementId.GibObjectID(), OpenMode.ForRead);
                    if ((objekt != null) && objekt.IsReadEnabled)
                    {
                        // True only for objects that are DBPoint; any other entity type yields
                        // false.
                        punkt = (objekt is DBPoint);
                    }
                    eineTransaction.Commit();
                }
                catch (Exception ex)
                {
                    Fehler.Info(
                        "IstPunkt(...)",
                        ex,
                        true);
                    eineTransaction.Abort();
                }
            }
            return punkt;
        }

        public static Punkt GibEinfügePunkt(ObjektID elementID)
        {
            return GibPunkt(elementID);
        }

        /// <summary>
        /// Holt den Punkt
        /// </summary>
        /// <param name="elementID">ObjektID des Elements</param>
        /// <returns>Punkt</returns>
        public static Punkt GibPunkt(ObjektID elementID)
        {
            // Non-point objects and failures return the origin, not null.
            Punkt punkt = new Punkt(0, 0, 0);
            using (Transaction eineTransaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    DBPoint objekt = eineTransaction.GetObject(elementID.GibObjectID(), OpenMode.ForRead) as DBPoint;
                    if ((objekt != null) && objekt.IsReadEnabled)
                    {
                        punkt = Punkt.GibPunkt(objekt.Position);
                    }
                    eineTransaction.Commit();
                }
                catch (Exception ex)
                {
                    Fehler.Info(
                        "HolePunkt(...)",
                        ex,
                        true);
                    eineTransaction.Abort();
                }
            }
            return punkt;
        }

        /// <summary>
        /// Erstellt einen Punkt3d
        /// </summary>
        /// <returns>Point3d</returns>
        internal Point3d GibPoint3d()
        {
            return new Point3d(X, Y, Z);
        }

        /// <summary>
        /// Erstellt einen Punkt2d
        /// </summary>
        /// <returns>Point2d</returns>
        internal Point2d GibPoint2d()
        {
            return new Point2d(X, Y);
        }

        /// <summary>
        /// Erstellt einen Vektor2d
        /// </summary>
        /// <returns>Vector2d</returns>
        internal Vector2d GibVector2d()
        {
            return new Vector2d(X, Y);
        }

        /// <summary>
        /// Erstellt einen Vektor3d
        /// </summary>
        /// <returns>Vector3d</returns>
        internal Vector3d GibVector3d()
        {
            return new Vector3d(X, Y, Z);
        }

        /// <summary>
        /// Erstellt einen Skalierungspunkt3d
        /// </summary>
        /// <returns>Skalierungspunkt3d</returns>
        internal Scale3d GibScale3d()
        {
            return new Scale3d(X, Y, Z);
        }

        /// <summary>
        /// Erstellt einen Punkt oder lädt ihn
        /// </summary>
        /// <param name="point3d">Point3d</param>
        /// <returns>Punkt</returns>
        internal static Punkt GibPunkt(Point3d point3d)
        {
            return new Punkt(point3d.X, point3d.Y, point3d.Z);
        }

        /// <summary>
        /// Erstellt einen Punkt oder lädt ihn
        /// </summary>
        /// <param name="vector2d">Vector2d</param>
        /// <returns>Punkt</returns>
        internal static Punkt GibPunkt(Vector2d vector2d)
        {
            return new Punkt(vector2d.X, vector2d.Y, 0);
        }

        /// <summary>
        /// Erstellt einen Punkt oder lädt ihn
        /// </summary>
        /// <param name="vector3d">Vector3d</param>
        /// <returns>Punkt</returns>
        internal static Punkt GibPunkt(Vector3d vector3d)
        {
            return new Punkt(vector3d.X, vector3d.Y, vector3d.Z);
        }

        /// <summary>
        /// Erstellt einen Punkt oder lädt ihn
        /// </summary>
        /// <param name="scale3d">Scale3d</param>
        /// <returns>Punkt</returns>
        internal static Punkt GibPunkt(Scale3d scale3d)
        {
            return new Punkt(scale3d.X, scale3d.Y, scale3d.Z);
        }

        /// <summary>
        /// WCS
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <returns>Punkt</returns>
        public static Punkt GibWCS(int x, int y)
        {
            Punkt wcs = new Punkt();
            try
            {
                // Without a helper device or active view the result stays the origin (0/0/0)
                // rather than failing.
                if ((CADengineService.GibSingleton().HelperDevice != null) && (CADengineService.GibSingleton().HelperDevice.ActiveView != null))
                {
                    View aktuelleAnsicht = CADengineService.GibSingleton().HelperDevice.ActiveView;
                    Point3d bildschirmPunkt = new Point3d(x, y, 0);
                    // Undoes screen and projection matrices together, taking the pixel position
                    // back into eye coordinates.
                    bildschirmPunkt = bildschirmPunkt.TransformBy((aktuelleAnsicht.ScreenMatrix * aktuelleAnsicht.ProjectionMatrix).Inverse());
                    // Z is dropped after the inverse so the point lies on the view plane before it
                    // is mapped to world coordinates.
                    bildschirmPunkt = new Point3d(bildschirmPunkt.X, bildschirmPunkt.Y, 0);
                    using (AbstractViewPE viewPE = new AbstractViewPE(aktuelleAnsicht))
                    {
                        // EyeToWorld then places the eye-plane point in world coordinates for the
                        // active view.
                        wcs = Punkt.GibPunkt(bildschirmPunkt.TransformBy(viewPE.EyeToWorld));
                    }
                }
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }
            return wcs;
        }

        #region Einfügen
        /// <summary>
        /// Fügt als Punkt ein
        /// </summary>
        /// <param name="punkt">Der Punkt wo eingefügt wird</param>
        /// <param name="layerId">Der Layer wo der Punkt eingefügt wird</param>
        /// <param name="farbe">Die Farbe die der Punkt hat</param>
        /// <returns>ObjektID des Punktes</returns>
        public static ObjektID FügeEin(Punkt punkt, ObjektID layerId, Farbe farbe)
        {
            // Stays null when the current space can't be opened for write or insertion throws.
            ObjektID objectId = null;
            Database database = HostApplicationServices.WorkingDatabase;
            using (Transaction eineTransaction = database.TransactionManager.StartTransaction())
            {
                try
                {
                    DBPoint eingefügt = new DBPoint()
                    {
                        Position = punkt.GibPoint3d(),
                        LayerId = layerId.GibObjectID(),
                        Color = farbe.GibColor()
                    };
                    BlockTableRecord currentSpace = eineTransaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    if ((currentSpace != null) && currentSpace.IsWriteEnabled)
                    {
                        currentSpace.AppendEntity(eingefügt);
                        // The new entity must be registered with the transaction after appending,
                        // or it is not committed with it.
                        eineTransaction.AddNewlyCreatedDBObject(eingefügt, true);
                        objectId = ObjektID.Gib(eingefügt.Id);
                    }
                    eineTransaction.Commit();
                    // Redraw happens only after a successful commit.
                    Zeichnung.Aktualisiere(false);
                }
                catch (Exception ex)
                {
                    Fehler.Info(ex, true);
                    eineTransaction.Abort();
                }
            }
            return objectId;
        }
        #endregion

        /// <summary>
        /// Setzt X, Y, Z
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="z">Z</param>
        public void Setze(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Zeigt den Punkt als Zeichenkette an.
        /// </summary>
        /// <returns>(X/Y/Z) als Zeichenkette</returns>
        public override string ToString()
        {
            // Formats as (X/Y/Z) with the current culture's number format.
            return "(" + X + "/" + Y + "/" + Z + ")";
        }

        #region Verschieben
        /// <summary>
        /// Verschiebt ein Punkt
        /// </summary>
        /// <param name="elementID">ObjektID des Elements</param>
        /// <param name="einfügePunkt">Einfüge-Punkt</param>
        public static void Verschiebe(ObjektID elementID, Punkt einfügePunkt)
        {
            using (Transaction eineTransaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // Entities that are not DBPoints are left untouched without an error.
                    DBPoint objekt = eineTransaction.GetObject(elementID.GibObjectID(), OpenMode.ForWrite) as DBPoint;
                    if ((objekt != null) && objekt.IsWriteEnabled)
                    {
                        objekt.Position = einfügePunkt.GibPoint3d();
                    }
                    eineTransaction.Commit();
                }
                catch (Exception ex)
                {
                    Fehler.Info(
                        "Verschiebe(...)",
                        ex,
                        true);
                    eineTransaction.Abort();
                }
            }
        }
        #endregion

    }
}
